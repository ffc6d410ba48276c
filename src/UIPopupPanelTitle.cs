using UnityEngine;

public class UIPopupPanelTitle : UIPopupPanel 
{
	[System.Serializable]
	public class TitleInfo
	{
		public GameObject backObj;
		public GameObject logoObj;
		public GameObject particleObj;
		public GameObject seasonObj;

		public void SetActive(bool bActive)
		{
			backObj.SetActive(bActive);
			logoObj.SetActive(bActive);
			particleObj.SetActive(bActive);
			seasonObj.SetActive(bActive);
		}
	}

	public Animation titleAnimationObject;
	public string titleAnimationName;
	public UILabel labelVersion;
	public UILabel labelUID;

	public GameObject[] playActiveObjects;
	public GameObject[] outActiveObjects;

	public ParticleSystem[] startParticleSystem;

	public void Play()
	{
		if( titleAnimationObject != null && !string.IsNullOrEmpty(titleAnimationName))
		{
			titleAnimationObject.Play (titleAnimationName);

			for( int i=0; i<startParticleSystem.Length; i++)
			{
				if( startParticleSystem[i] )
				{
					startParticleSystem[i].Clear();
					startParticleSystem[i].Play();
				}
			}
		}

		foreach( GameObject go in playActiveObjects)
		{
			go.SetActive(true);
		}
	}

	protected override void OnUpdate ()
	{
#if UNITY_ANDROID && !UNITY_EDITOR
		string version = string.Format("V.{0} : {1}", StoreInformation.Instance.Version, StoreInformation.Instance.BuildTime );
		labelVersion.text = version;
#else
		string version = string.Format("V.{0} : {1}", StoreInformation.Instance.Version, StoreInformation.Instance.BuildTime );
		labelVersion.text = version;
#endif

		if( FacebookManager.Instance.IsLogin )
		{
			labelUID.text = FacebookManager.Instance.UserId;
		}
		else
		{
			labelUID.text = string.Empty;
		}
	}


	protected override void OnOut ()
	{
		foreach( GameObject go in outActiveObjects)
		{
			go.SetActive(true);
		}
	}

	public bool IsPlaying()
	{
		return titleAnimationObject.isPlaying;
	}
}

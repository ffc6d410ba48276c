using UnityEngine;

/// <summary>
/// The friend shown in the brag popup: name, rank, weekly score, photo and the character the friend
/// last played.
/// </summary>
public class ShareOneFriendOne : MonoBehaviourObject
{
	public UILabel labelName = null;
	public UILabel labelRank = null;
	public UILabel labelScore = null;
	public UILabel labelCharacter = null;
	public UITexture texPhoto = null;

	/// <summary>
	/// An unknown character id leaves the character label empty.
	/// </summary>
	public void Play(string name, int rank, int score, string profileUrl, int charID)
	{
		labelName.text = name;
		labelRank.text = Localization.instance.Get("Rank", rank);
		labelScore.text = Localization.instance.Get("Number", Mathf.Max(0, score));

		GameCharacterInfo charInfo = GameCharacterInfoManager.Instance.GetCharacterInfo(charID);
		labelCharacter.text = (charInfo != null) ? charInfo.Name : string.Empty;

		// 친구 사진: 프로필 주소에서 받는다
		texPhoto.enabled = false;
		if (!string.IsNullOrEmpty(profileUrl))
		{
			WWWManager.Instance.LoadWWWAsync(profileUrl, ProfileLoadComplete);
		}
	}

	private void ProfileLoadComplete(WWWManager.WWWObject wwwObject)
	{
		if (false == WWWManager.IsSuccessWWWObject(wwwObject)) { return; }
		texPhoto.mainTexture = wwwObject.Texture;
		texPhoto.enabled = true;
	}
}

using UnityEngine;

/// <summary>
/// One player in the sport league notice: rank, name, score, picture and the character played;
/// the player's own row is marked.
/// </summary>
public class SportRankNoticeSlot : MonoBehaviourObject
{
	public UILabel labelRank;
	public UILabel labelName;
	public UILabel labelScore;
	public UITexture texProfile;
	public UITexture texCharacter;
	public GameObject objMe;

	public void Play(string name, int rank, int score, string profileUrl, int charID, bool isMe)
	{
		labelRank.text = Localization.instance.Get("Rank", rank);
		labelName.text = name;
		labelScore.text = Localization.instance.Get("Number", Mathf.Max(0, score));
		objMe.SetActive(isMe);

		GameCharacterInfo charInfo = GameCharacterInfoManager.Instance.GetCharacterInfo(charID);
		Texture2D character = charInfo != null ? GameCharacterResources.Instance.GetHeadSizeTexture(charInfo.AssetID) : null;
		texCharacter.enabled = (character != null);
		texCharacter.mainTexture = character;

		// 사진은 받아서 보여준다
		texProfile.enabled = false;
		if (!string.IsNullOrEmpty(profileUrl))
		{
			WWWManager.Instance.LoadWWWAsync(profileUrl, LoadProfileCallback);
		}
	}

	void LoadProfileCallback(WWWManager.WWWObject wwwObject)
	{
		if (!WWWManager.IsSuccessWWWObject(wwwObject))
		{
			return;
		}

		texProfile.mainTexture = wwwObject.Texture;
		texProfile.enabled = true;
	}
}

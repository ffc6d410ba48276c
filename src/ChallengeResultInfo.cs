/*
 * Fills a two-sided challenge result panel. Play sets the local player's side, and PlayFriend sets
 * the opponent's side and keeps their uid. Each side gets a name, a profile photo (or a fallback
 * sprite when no texture exists), character and equipment images and a score. A single click
 * handler serves both buttons. OK closes the result popup. The special button posts a win to
 * Facebook for the stored uid, or on a draw or loss checks whether challenges can be received.
 * PlayFriend must run before the special button is used, because it supplies that uid.
 */
using UnityEngine;
using Facebook;

public class ChallengeResultInfo : MonoBehaviourObject
{
	public enum ResultType
	{
		Win,
		Draw,
		Lose
	};

	public UIPopupPanelChallengeMainMenuResult uiPopupPanelChallengeMainMenuResult;

	public UITexture texPlayerPhoto;
	public UITexture texPlayerCharacter;
	public UITexture texPlayerEquipment;
	public UISprite texPlayerSpritePhoto;
	public UILabel labelPlayerName;
	public UILabel labelPalyerScore;

	public UITexture texFriendPhoto;
	public UITexture texFriendCharacter;
	public UITexture texFriendEquipment;
	public UISprite texFriendSpritePhoto;
	public UILabel labelFriendName;
	public UILabel labelFriendScore;

	public ResultType resultType;
	public GameObject btnOk;
	public GameObject btnSpecial;

	/// <summary>
	/// Play and PlayFriend call Awake themselves when it has not run yet, so this flag keeps the
	/// click listeners from being added twice and firing twice per click.
	/// </summary>
	private bool m_isAwake;
	private string m_TargetUId;		//battle to mainmenu 데이터를 쓰고 있어서 따로 변수 관리 해야함

	void Awake()
	{
		if (!m_isAwake)
		{
			if (btnOk != null)
			{
				UIEventListener.Get(btnOk).onClick += OnClickFunction;
			}
			if (btnSpecial != null)
			{
				UIEventListener.Get(btnSpecial).onClick += OnClickFunction;
			}

			m_isAwake = true;
		}
	}

    public void Play(string uid, string name, int charId, int equipId, int score)
    {
        if (!m_isAwake)
        {
            Awake();
        }
       
		labelPlayerName.text = name;
		SetPhotoTexture(texPlayerPhoto, texPlayerSpritePhoto, uid);	//챌린지만 다른 게임들과 다른 결과창 사용하므로 기존 함수 수정 안함
		ChangeCharTexture(texPlayerCharacter, charId);
		ChangeEquipTexture(texPlayerEquipment, equipId);
		SetScore(labelPalyerScore, score);
    }

	public void PlayFriend(string uid, string name, int charId, int equipId, int score)
	{
		if (!m_isAwake)
		{
			Awake();
		}

		m_TargetUId = uid;

		labelFriendName.text = name;
		SetPhotoTexture(texFriendPhoto, texFriendSpritePhoto, uid);
		ChangeCharTexture(texFriendCharacter, charId);
		ChangeEquipTexture(texFriendEquipment, equipId);
		SetScore(labelFriendScore, score);
	}

	void SetPhotoTexture(UITexture refTexture, UISprite refSprite, string uid)
	{
		refTexture.mainTexture = FacebookManager.Instance.GetProfileTexture(uid);

		// Exactly one of the photo texture and the fallback sprite is active, chosen by whether
		// the Facebook manager returned a texture for the uid.
		refTexture.gameObject.SetActive(refTexture.mainTexture != null);
		refSprite.gameObject.SetActive(refTexture.mainTexture == null);
	}

    void ChangeCharTexture(UITexture refTexture, int charId)
    {
        // The image stays hidden unless both the info lookup and the texture lookup succeed; on
        // failure the previous mainTexture is left in place but is not shown.
        bool isOn = false;

        GameCharacterInfo charInfo = GameCharacterInfoManager.Instance.GetCharacterInfo(charId);
        if (charInfo != null)
        {
            Texture2D texture = GameCharacterResources.Instance.GetHeadSizeTexture(charInfo.AssetID);
            if (null != texture)
            {
                refTexture.mainTexture = texture;
                isOn = true;
            }
        }
        refTexture.gameObject.SetActive(isOn);
    }

    void ChangeEquipTexture(UITexture refTexture, int equipId)
    {
        bool isOn = false;

        EquipmentInfo equipInfo = EquipmentInfoManager.Instance.GetEquipmentInfo(equipId);
        if (equipInfo != null)
        {
            Texture2D texture = EquipmentResources.Instance.GetImageTexture(equipInfo.AssetID);
            if (null != texture)
            {
                refTexture.mainTexture = texture;
                isOn = true;
            }
        }

        refTexture.gameObject.SetActive(isOn);
    }

	void SetScore(UILabel refLabel, int score)
	{
		refLabel.gameObject.SetActive(true);
		refLabel.text = Localization.instance.Get("Number", score);
	}

	void PostChallengeWinCallback(FBResult result)
	{
		// On an error, or a reply the Facebook manager does not accept as ok, the popup stays
		// open.
		if (!string.IsNullOrEmpty(result.Error))
		{
			return;
		}

		if (FacebookManager.Instance.IsOk(result.Text))
		{
			uiPopupPanelChallengeMainMenuResult.Out();
		}
	}

	void OnClickFunction(GameObject go)
	{
		if (go == btnSpecial)
		{
			if (resultType == ResultType.Win)
			{
				FacebookManager.Instance.PostChallengeWin(m_TargetUId, PostChallengeWinCallback);
			}
			else
			{
				// For draw or lose, an account with challenge receiving turned off gets a message
				// box, and the receive check on the result popup is skipped.
				if (!AccountManager.Instance.LoginInfo.IsReceiveChallenge)
				{
					MessageBoxManager.Instance.PlayOkPopup(Localization.instance.Get("MessageBox_Challenge_ReceiveOff"));
				}
				else
				{
					uiPopupPanelChallengeMainMenuResult.CheckReceiveChallengeOnOff(m_TargetUId);
				}
			}
		}
		else if( go == btnOk )
		{
			uiPopupPanelChallengeMainMenuResult.Out();
		}
	}
}

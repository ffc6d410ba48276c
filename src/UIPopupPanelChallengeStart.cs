using UnityEngine;
using Facebook;

/// <summary>
/// 도전장 시작 팝업
/// </summary>
public class UIPopupPanelChallengeStart : UIPopupPanel
{
    /// <summary>
    /// 상대 캐릭터
    /// </summary>
    public UITexture texFriendChar;

    /// <summary>
    /// 상대 장비
    /// </summary>
    public UITexture texFriendEquip;

    /// <summary>
    /// 상대 사진
    /// </summary>
    public UITexture texFriendPhoto;

    /// <summary>
    /// 상대 이름
    /// </summary>
    public UILabel labelFriendName;

    /// <summary>
    /// 플레이어 캐릭터
    /// </summary>
    public UITexture texPlayerChar;

    /// <summary>
    /// 플레이어 장비
    /// </summary>
    public UITexture texPlayerEquip;

    /// <summary>
    /// 플레이어 사진
    /// </summary>
    public UITexture texPlayerPhoto;

    /// <summary>
    /// 플레이어 이름
    /// </summary>
    public UILabel labelPlayerName;

    /// <summary>
    /// 캐릭터 실루엣
    /// </summary>
    public UISprite siluetteChar;

    /// <summary>
    /// 장비 실루엣
    /// </summary>
    public UISprite siluetteEquip;

    /// <summary>
    /// 보상
    /// </summary>
    public UILabel labelReward;

    /// <summary>
    /// 컷인
    /// </summary>
    public AudioClip cutInAudioClip;

    /// <summary>
    /// 방패 사운드
    /// </summary>
	public AudioClip barcrashAudioClip;

    /// <summary>
    /// VS 사운드
    /// </summary>
	public AudioClip vsAudioClip;

    /// <summary>
    /// 패널 시스템에서 Play 불렸을 때 호출된다
    /// </summary>
    /// <param name="isFirstCall">처음 재생 여부</param>
    protected override void OnIn(bool isFirstCall)
    {
        // Textures are set before the sounds start; the cut-in plays as background audio and the
        // other two as effects.
        UpdateInfo();
        if (cutInAudioClip != null)
        {
            AudioManager.Instance.PlayBGAClip(cutInAudioClip, false);
        }

		if (barcrashAudioClip != null)
		{
			AudioManager.Instance.PlayAudioClip(barcrashAudioClip);
		}

		if (vsAudioClip != null)
		{
			AudioManager.Instance.PlayAudioClip(vsAudioClip);
		}
    }

    /// <summary>
    /// 정보 갱신
    /// </summary>
    private void UpdateInfo()
    {
        UpdatePlayerInfo(GameData.Instance.CurrentGame);
        UpdateFriendInfo(GameData.Instance.CurrentGame, ChallengeManager.Instance.PlayChallenge);
        // The reward shown is a fixed value, not read from the challenge.
        labelReward.text = Localization.instance.Get("Number", 500);
    }

    /// <summary>
    /// 플레이어 정보 갱신
    /// </summary>
    /// <param name="game">게임 종류</param>
    private void UpdatePlayerInfo(CommonDefine.Game game)
    {
        // Game.None shows placeholder id 1000 and hides the photo.
        if (game == CommonDefine.Game.None)
        {
            ChangeCharTexture(texPlayerChar, 1000, true);
            ChangeEquipTexture(texPlayerEquip, 1000, true);
            labelPlayerName.text = "UnKnown";
            texPlayerPhoto.mainTexture = null;
            texPlayerPhoto.enabled = false;
            return;
        }

        ChangeCharTexture(texPlayerChar, GameCharacterManager.Instance.GetCurrentCharacterID(game), true);
        ChangeEquipTexture(texPlayerEquip, EquipmentManager.Instance.GetCurrentEquipmentID(game), true);
        labelPlayerName.text = AccountManager.Instance.LoginInfo.Name;
        texPlayerPhoto.mainTexture = FacebookManager.Instance.GetProfileTexture(AccountManager.Instance.LoginInfo.UID);
        texPlayerPhoto.enabled = true;
    }

    /// <summary>
    /// 친구 정보 갱신
    /// </summary>
    /// <param name="game">게임 종류</param>
    /// <param name="challengeInfo">도전장</param>
    private void UpdateFriendInfo(CommonDefine.Game game, ReceiveChallengeInfo challengeInfo)
    {
        // With no game or no challenge, the friend side gets id -1, which leads to the
        // silhouettes.
        if (game == CommonDefine.Game.None || challengeInfo == null)
        {
            ChangeCharTexture(texFriendChar, -1, false);
            ChangeEquipTexture(texFriendEquip, -1, false);
            labelFriendName.text = "UnKnown";
            texFriendPhoto.mainTexture = null;
            texFriendPhoto.enabled = false;
            return;
        }

        ChangeCharTexture(texFriendChar, challengeInfo.FromCharId, false);
        ChangeEquipTexture(texFriendEquip, challengeInfo.FromEquipId, false);
        // Assumes the challenger is in the friend list.
        labelFriendName.text = FriendManager.Instance.GetGameFriend(challengeInfo.PlayerUID).Name;
        texFriendPhoto.mainTexture = FacebookManager.Instance.GetProfileTexture(challengeInfo.PlayerUID);
        texFriendPhoto.enabled = true;
    }

    /// <summary>
    /// 캐릭터 텍스쳐 변경
    /// </summary>
    /// <param name="uiTexture">UI텍스쳐</param>
    /// <param name="charId">캐릭터 ID값</param>
    /// <param name="isMe">자신 여부</param>
    private void ChangeCharTexture(UITexture uiTexture, int charId, bool isMe)
    {
        if (uiTexture == null)
        {
            return;
        }

        bool isEnable = false;
        GameCharacterInfo charInfo = GameCharacterInfoManager.Instance.GetCharacterInfo(charId);
        if (charInfo != null)
        {
            Texture2D texture = GameCharacterResources.Instance.GetFullSizeTexture(charInfo.AssetID);
            if (texture != null)
            {
                uiTexture.mainTexture = texture;
                uiTexture.MakePixelPerfect();
                isEnable = true;
            }
        }

        // Hidden when either the info or the texture is missing.
        uiTexture.gameObject.SetActive(isEnable);

        // A silhouette stands in only for the friend's image, and this method never turns it off
        // again.
        if (!isMe && !isEnable)
        {
            siluetteChar.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 장비 텍스쳐 변경
    /// </summary>
    /// <param name="uiTexture">UI텍스쳐</param>
    /// <param name="equipId">장비 ID값</param>
    /// <param name="isMe">자신 여부</param>
    private void ChangeEquipTexture(UITexture uiTexture, int equipId, bool isMe)
    {
        if (uiTexture == null)
        {
            return;
        }

        bool isEnable = false;
        EquipmentInfo equipInfo = EquipmentInfoManager.Instance.GetEquipmentInfo(equipId);
        if (equipInfo != null)
        {
            Texture2D texture = EquipmentResources.Instance.GetImageTexture(equipInfo.AssetID);
            if (texture != null)
            {
                uiTexture.mainTexture = texture;
                uiTexture.MakePixelPerfect();
                isEnable = true;
            }
        }

        uiTexture.gameObject.SetActive(isEnable);

        // A silhouette stands in only for the friend's equipment, and it is never turned off here.
        if (!isMe && !isEnable)
        {
            siluetteEquip.gameObject.SetActive(true);
        }
    }
}

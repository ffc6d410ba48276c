/*
 * Shows the character and equipment a player can try out for a game, and opens the free-play popup
 * for them on click. Play hides the whole component when the character id is -1; otherwise it
 * looks up the trial entry for the game and character and shows the head texture, grade and
 * equipment image, hiding each texture whose info is not found. The last game and id passed to
 * Play are kept for the click.
 */
using UnityEngine;

public class StaminaDetailExperience : MonoBehaviourObject
{
    public UITexture texCharacter;
    public UISprite spriteGrade;

    public UITexture texEquip;

    public GameObject btnExperience;

    public UIPopupPanelFreePlay uiPopupPanelFreePlay;

    private CommonDefine.Game m_game;
    private int m_charID;

    private void Awake()
    {
        UIEventListener.Get(btnExperience).onClick += OnClickFunction;
    }

    /// <summary>
    /// 게임과 체험할 캐릭 아이디 받아옵니다
    /// </summary>
    public void Play(CommonDefine.Game game, int charID)
    {
        if(charID != -1)
        {
            SetActive(true);
            PlayExperience(game, charID);
        }
        else
        {
            SetActive(false);
        }

        // Kept even for -1, so the popup receives whatever Play last got.
        m_charID = charID;
        m_game = game;
    }

    /// <summary>
    /// 체험 캐릭터와 장비 정보 표시
    /// </summary>
    private void PlayExperience(CommonDefine.Game game, int charID)
    {
        // The trial entry maps the given id to the character id and equipment id that are actually
        // shown.
        ExperienceInfo.ExperienceChar exInfo = ExperienceInfo.Instance.GetExperienceChar(game, charID);

        PlayCharacter(exInfo.characterId);
        PlayEquip(exInfo.equipmentId);
    }

    private void PlayCharacter(int charID)
    {
        GameCharacterInfo info = GameCharacterInfoManager.Instance.GetCharacterInfo(charID);

        if (info != null)
        {
            texCharacter.gameObject.SetActive(true);

            ChangeTexture(GameCharacterResources.Instance.GetHeadSizeTexture(info.AssetID), texCharacter);
            spriteGrade.spriteName = CommonSpriteName.GetCharacterGrade(info.Grade);
        }
        else
        {
            texCharacter.gameObject.SetActive(false);
        }
    }

    private void PlayEquip(int equipID)
    {
        EquipmentInfo info = EquipmentInfoManager.Instance.GetEquipmentInfo(equipID);

        if (info != null)
        {
            texEquip.gameObject.SetActive(true);
            ChangeTexture(EquipmentResources.Instance.GetImageTexture(info.AssetID), texEquip);
        }
        else
        {
            texEquip.gameObject.SetActive(false);
        }
    }

    private void ChangeTexture(Texture2D tex, UITexture uiTexture)
    {
        // A null texture leaves the previous image in place rather than clearing it.
        if (tex != null)
        {
            uiTexture.mainTexture = tex;
            uiTexture.MakePixelPerfect();
        }
    }

    /// <summary>
    /// 체험권 확인할수 있는 플리로 다이렉트
    /// </summary>
    private void OnClickFunction(GameObject go)
    {
        if(btnExperience == go)
        {
            // The popup is set up with the stored game and id before it is played.
            uiPopupPanelFreePlay.InitPopup(m_game, m_charID);
            UIPopupPanelManager.PlayPopup(uiPopupPanelFreePlay);
        }
    }
}

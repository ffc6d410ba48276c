/*
 * Shows a character whose training has finished and lets the player confirm it. Play must be
 * called first: it activates the object and stores the id that Refresh and the complete button
 * rely on. The back button acts like pressing the complete button, after calling RemoveOutPopup
 * and playing the button's sound.
 */
using UnityEngine;

public class TrainingCompleteCharacter : MonoBehaviourObject
{
    public UIPopupPanelTrainingComplete uiPopupPanelTrainingComplete;
    public ContentsSelectUpgradeCharSlot upgradeCharInfo;

	public GameObject btnComplete;

    private int m_charId;

    private void Awake()
    {
        UIEventListener.Get(btnComplete).onClick += OnClickFunc;
    }

    private void Update()
    {
        if (InputHelper.IsPressedBackButton)
        {
            UIPopupPanelManager.RemoveOutPopup();
            UIButtonSound btnSound = btnComplete.GetComponent<UIButtonSound>();
            if(btnSound != null && btnSound.audioClip != null)
            {
                AudioManager.Instance.PlayAudioClip(btnSound.audioClip, false, true);
            }
            OnClickFunc(btnComplete);
        }
    }

    public void Play(int charId)
    {
        SetActive(true);

        m_charId = charId;
        Refresh();
    }

    public void Stop()
    {
        SetActive(false);
    }

    private void Refresh()
    {
        // The character's level is read for the game currently being played.
        GameCharacter character = GameCharacterManager.Instance.GetCharacter(GameData.Instance.CurrentGame, m_charId);

        upgradeCharInfo.Play(m_charId, character.Level);
	}

    private void OnClickFunc(GameObject go)
    {
        if (go == btnComplete)
		{
            uiPopupPanelTrainingComplete.LevelUpChar(m_charId, CommonDefine.TrainingAction.Complete);
        }
	}
}

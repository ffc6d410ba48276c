/*
 * Registers one click handler on three difficulty buttons and stores a selection callback of the
 * same delegate type the sport-select popup uses.
 */
using UnityEngine;

public class UIPopupPanelWorldRankingDifficulty : UIPopupPanel
{
    private UIPopupPanelSportSelect.OnSelectGame m_onSelectGame;

    public GameObject sportEasy;
    public GameObject sportNormal;
    public GameObject sportHard;

    private void Awake()
    {
        UIEventListener.Get(sportEasy).onClick += OnClickFunc;
        UIEventListener.Get(sportNormal).onClick += OnClickFunc;
        UIEventListener.Get(sportHard).onClick += OnClickFunc;
    }

    public void SetSelectGameFunc(UIPopupPanelSportSelect.OnSelectGame onSelectGame)
    {
        m_onSelectGame = onSelectGame;
    }

    private void OnClickFunc(GameObject go)
    {
        // The sender is matched against each button by reference.
        if (go == sportEasy)
        {
        }
        else if (go == sportNormal)
        {
        }
        else if (go == sportHard)
        {
        }
    }
}

/*
 * Offers three difficulty buttons for a sport; clicking any of them closes the popup. The game and
 * the selection callback are stored through SetScelectGame and SetSelectGameFunc.
 */
using UnityEngine;

public class UIPopupPanelDifficulty : UIPopupPanel
{
    private CommonDefine.Game m_game;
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

    public void SetScelectGame(CommonDefine.Game game)
    {
        m_game = game;
    }

    /// <summary>
    /// Each of the three buttons leads to the same Out call, and clicks from other objects are
    /// ignored.
    /// </summary>
    private void OnClickFunc(GameObject go)
    {
        if (go == sportEasy)
        {
            Out();
        }
        else if (go == sportNormal)
        {
            Out();
        }
        else if (go == sportHard)
        {
            Out();
        }
    }
}

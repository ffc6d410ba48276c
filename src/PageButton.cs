/*
 * Shows either the up or the down button graphic for a paging direction and, on click, passes the
 * direction last given to Play to the callback that Play stored.
 */
using UnityEngine;

[AddComponentMenu("Custom/Buttons/PageButton")]
public class PageButton : MonoBehaviourObject
{
    public delegate void OnChangeButton(bool isUp);

    public GameObject btnUp;
    public GameObject btnDown;

    OnChangeButton m_onChangeButton;
    bool m_isUp;

    public void Play(bool isUp, OnChangeButton onChangeButton)
    {
        btnUp.SetActive(isUp);
        btnDown.SetActive(!isUp);
        m_isUp = isUp;
        m_onChangeButton = onChangeButton;
    }

    /// <summary>
    /// Does nothing until Play has set a callback.
    /// </summary>
    void OnClick()
    {
        if (m_onChangeButton != null)
        {
            m_onChangeButton(m_isUp);
        }
    }
}

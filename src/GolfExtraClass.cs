/*
 * Holds a set of crowd groups, hidden at start, and reveals them one at a time in random order. It
 * also passes a state change to every extra in the groups already shown.
 */
using UnityEngine;
using System.Collections.Generic;

public class GolfExtraClass : MonoBehaviourObject
{
    private List<Transform> m_ExtraGroupList;

    private int             m_ActiveCount;

    private void Awake()
    {
        m_ExtraGroupList    = new List<Transform>();
        for (int i = 0; i < _transform.childCount; i++)
        {
            m_ExtraGroupList.Add(_transform.GetChild(i));
            _transform.GetChild(i).gameObject.SetActive(false);
        }

        m_ActiveCount       = 0;
    }

    public void Show(bool _beat)
    {
        // Counting the groups shown here caps the calls at the number of groups.
        if (m_ActiveCount >= m_ExtraGroupList.Count)
        {
            return;
        }

        Transform temp;
        // Random groups are drawn until an inactive one turns up.
        do
        {
            temp            = m_ExtraGroupList[Random.Range(0, m_ExtraGroupList.Count)];
        } while (temp.gameObject.activeSelf);
        temp.gameObject.SetActive(true);

        if (_beat)
        {
            for (int i = 0; i < temp.childCount; i++)
            {
                GolfExtra val = temp.GetChild(i).GetComponentInChildren<GolfExtra>();
                if (val != null && val.gameObject.activeSelf)
                {
                    // A phase of π/2 makes |cos| zero, so the bounce starts at base height. This
                    // holds only for an extra already in NORMAL; a change into NORMAL resets the
                    // timer to 0, the top of a hop.
                    val.Timer = Mathf.PI / 2.0f;
                    val.SettingState(GolfDefine.EExtraState.NORMAL);
                }
            }
        }
        m_ActiveCount++;
    }

    public void SettingState(GolfDefine.EExtraState _State)
    {
        for (int i = 0; i < m_ExtraGroupList.Count; i++)
        {
            if (m_ExtraGroupList[i].gameObject.activeSelf)
            {
                for (int j = 0; j < m_ExtraGroupList[i].childCount; j++)
                {
                    GolfExtra temp          = m_ExtraGroupList[i].GetChild(j).GetComponent<GolfExtra>();
                    temp.SettingState(_State);
                }
            }
        }
    }
}

/*
 * Tennis game system reached through Instance, a cast of the base singleton; it adds hit scores
 * with a combo bonus and forwards balloon scores.
 */
using UnityEngine;

public class TennisGameSystem : GameSystemBase
{
    public static TennisGameSystem Instance
    {
        get { return (TennisGameSystem)m_instance; }
    }

    protected override void OnInit()
    {
    }

    public void AddGetScore(float score, int combo, bool isCombo, bool isfever)
    {
        if (!isCombo)
        {
            StopCombo();
        }

        SettingCombo();
        // Combo -1 adds no bonus; combo 1 adds 80.
        AddScore(score, ((combo == -1) ? 0 : TennisDefine.COMBO_SCORE(combo)) , isCombo, isfever);
    }

    public void MyAddBalloonScore(float score)
    {
        AddBalloonScore(score);
    }
}

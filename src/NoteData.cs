using UnityEngine;

/// <summary>
/// Per-note timing used to judge the player's input.
/// </summary>
public struct NoteData
{
    public FigureNoteManager.eNoteType noteType;
    public float fLifeTime; //수명시간
    public float fSpawnTime; //등장시간
    public float fEndTime; //종료시간
    public float fWaitTime; //액션대기시간

    //판정용
    public float fEarlyFailTime;     //최초 판정시작시간
    public float fEarlyTime;            //일찍 판정시간
    /// <summary>
    /// Input later than fLateTime scores as late.
    /// </summary>
    public float fLateTime;             //늦게 판정시간
    
    public int iOrganic;                    //조직구성번호
    /// <summary>
    /// When true, the note is shown face down.
    /// </summary>
    public bool isHidden;                   //뒷면 
}

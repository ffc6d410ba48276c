using UnityEngine;

//커맨드 타입
public struct CommandNoteData
{
    /// <summary>
    /// Organization number; it should match the iOrganic of the notes that make up this command.
    /// </summary>
    public int iOrganic;                                        //조직구성번호
    /// <summary>
    /// Command number, kept in the range 0 to 9.
    /// </summary>
    public int iCommandNumber;                              //커멘드 번호 0 ~ 9
    public float fBaseScore;    //점수
    public float fBaseTime;     //태그 유지 시간
    public string strAnimSuccess;
    public string strAnimFail;    
}

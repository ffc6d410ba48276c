using UnityEngine;

/// <summary>
/// Note manager of the figure skating game. Only the note kind that NoteData records is used in
/// this code; no note kind is named by any caller.
/// </summary>
public class FigureNoteManager : MonoBehaviour
{
	public enum eNoteType
	{
	}
}

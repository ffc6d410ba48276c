using UnityEngine;

/// <summary>
/// The head of the message box: one object per MessageBoxManager.HeadType, indexed by its value;
/// Play shows the one of the given type and hides the others.
/// </summary>
public class MessageBoxHead : MonoBehaviour
{
	public GameObject[] headObjects;

	public void Play(MessageBoxManager.HeadType headType)
	{
		for (int i = 0; i < headObjects.Length; i++)
		{
			if (headObjects[i] != null)
			{
				headObjects[i].SetActive(i == (int)headType);
			}
		}
	}
}

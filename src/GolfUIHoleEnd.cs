using UnityEngine;

/// <summary>
/// Golf's count of the holes finished.
/// </summary>
public class GolfUIHoleEnd : MonoBehaviour
{
	public UILabel label;

	private int m_count;

	public int Count
	{
		get { return m_count; }
	}

	public void AddCount()
	{
		m_count++;
		label.text = Localization.instance.Get("GolfHoleEnd", m_count);
	}
}

using UnityEngine;

public class ParkDefine
{
	private static readonly Color[] m_colors = {
		new Color(1f, 0.2f, 0.2f),
		new Color(1f, 0.8f, 0.1f),
		new Color(0.2f, 0.8f, 0.2f),
		new Color(0.2f, 0.5f, 1f),
		new Color(0.8f, 0.3f, 0.9f),
	};

	/// <summary>
	/// One of the ball colours, drawn evenly.
	/// </summary>
	public static Color RandomColor(){
		return m_colors[Random.Range(0, m_colors.Length)];
	}
}

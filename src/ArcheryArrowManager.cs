using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pool of the arrows under this object. Each round takes the next arrow in turn, a lucky one
/// (ArcheryLucky) by luckyChance; arrows left in the target stay there until they come round again.
/// </summary>
public class ArcheryArrowManager : MonoBehaviour
{
	public float luckyChance = 0.1f;

	private List<ArcheryArrow> m_arrows = new List<ArcheryArrow>();
	private List<ArcheryArrow> m_luckyArrows = new List<ArcheryArrow>();
	private int m_arrowIndex;
	private int m_luckyIndex;

	void Awake()
	{
		foreach (ArcheryArrow arrow in GetComponentsInChildren<ArcheryArrow>(true))
		{
			if (arrow.IsLucky)
				m_luckyArrows.Add(arrow);
			else
				m_arrows.Add(arrow);

			arrow.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Starts a round (new wind) and returns the arrow for it.
	/// </summary>
	public ArcheryArrow NextRound()
	{
		ArcheryGameSystem.Instance.StartRound();

		if (m_luckyArrows.Count > 0 && (m_arrows.Count == 0 || Random.Range(0.0f, 1.0f) < luckyChance))
			return Take(m_luckyArrows, ref m_luckyIndex);

		return Take(m_arrows, ref m_arrowIndex);
	}

	/// <summary>
	/// The next arrow in turn, skipping those still in the air while another is free.
	/// </summary>
	ArcheryArrow Take(List<ArcheryArrow> arrows, ref int index)
	{
		for (int i = 0; i < arrows.Count; ++i)
		{
			ArcheryArrow arrow = arrows[(index + i) % arrows.Count];
			if (!arrow.IsFlying)
			{
				index = (index + i + 1) % arrows.Count;
				return arrow;
			}
		}

		ArcheryArrow next = arrows[index];
		index = (index + 1) % arrows.Count;
		return next;
	}
}

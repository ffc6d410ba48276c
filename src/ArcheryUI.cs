using UnityEngine;

/// <summary>
/// Archery's own HUD beside the tournament UI: round, wind and the last ring, the scope while
/// aiming and the concentration line as the aim starts.
/// </summary>
public class ArcheryUI : MonoBehaviour
{
	public UIIngameTournament uiIngameTournament;
	public UILabel roundLabel;
	public UILabel windLabel;
	public UILabel ringLabel;
	public GameObject scope;
	public GameObject concentrationLine;

	private int m_round;
	private int m_lastRing;

	public void Init()
	{
		m_round = -1;
		m_lastRing = -1;

		roundLabel.text = string.Empty;
		windLabel.text = string.Empty;
		ringLabel.text = string.Empty;
		scope.SetActive(false);
		concentrationLine.SetActive(false);
	}

	void Update()
	{
		ArcheryGameSystem system = ArcheryGameSystem.Instance;
		if (system == null)
			return;

		// Labels change only when a new round starts or an arrow lands.
		if (m_round != system.Round)
		{
			m_round = system.Round;
			roundLabel.text = Localization.instance.Get("ArcheryRound", m_round);
			windLabel.text = Localization.instance.Get("ArcheryWind", system.Wind.x.ToString("0.0"));
		}

		if (m_lastRing != system.LastRing)
		{
			m_lastRing = system.LastRing;
			ringLabel.text = m_lastRing > 0 ? Localization.instance.Get("ArcheryRing", m_lastRing) : Localization.instance.Get("ArcheryMiss");
		}

		if (scope.activeSelf != system.ZoomIn)
			scope.SetActive(system.ZoomIn);

		if (concentrationLine.activeSelf != system.ConcentrationLine)
			concentrationLine.SetActive(system.ConcentrationLine);
	}

	public void PlayItem(CommonDefine.ItemType itemType)
	{
		uiIngameTournament.PlayItem(itemType);
	}
}

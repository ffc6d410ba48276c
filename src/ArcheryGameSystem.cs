using UnityEngine;

/// <summary>
/// Archery rules: each round is one arrow with its own wind; the ring an arrow lands in gives its
/// score, rings from COMBO_RING inward keep the combo, and a lucky arrow doubles its ring score.
/// </summary>
public class ArcheryGameSystem : GameSystemBase
{
	/// <summary>
	/// Points per ring number, so the 10 ring gives 1000 before bonuses.
	/// </summary>
	private const int RING_SCORE = 100;
	private const int COMBO_RING = 8;
	private const int COMBO_SCORE = 50;
	private const int COMBO_SCORE_MAX_STEP = 10;
	private const int FEVER_RING = 5;
	private const float LUCKY_SCORE_RATE = 2.0f;

	/// <summary>
	/// Strongest sideways wind, as an acceleration on the arrow (m/s²).
	/// </summary>
	public float maxWind = 1.5f;

	private bool m_isTimeOver;
	private bool m_nextRound;
	private bool m_zoomIn;
	private bool m_concentrationLine;
	private bool m_isCoinBonus;
	private int m_flyingArrowCount;
	private int m_round;
	private int m_lastRing;
	private Vector3 m_wind;

	public static ArcheryGameSystem Instance
	{
		get { return (ArcheryGameSystem)m_instance; }
	}

	protected override void OnInit()
	{
		m_isTimeOver = false;
		m_nextRound = false;
		m_zoomIn = false;
		m_concentrationLine = false;
		m_isCoinBonus = false;
		m_flyingArrowCount = 0;
		m_round = 0;
		m_lastRing = -1;
		m_wind = Vector3.zero;
	}

	public bool isTimeOver
	{
		get { return m_isTimeOver; }
		set { m_isTimeOver = value; }
	}

	/// <summary>
	/// A request for the main game to mount the next arrow.
	/// </summary>
	public bool NextRound
	{
		get { return m_nextRound; }
		set { m_nextRound = value; }
	}

	/// <summary>
	/// After time over the game waits for the arrows still in the air to land and score.
	/// </summary>
	public bool IsFinish
	{
		get { return m_isTimeOver && m_flyingArrowCount == 0; }
	}

	/// <summary>
	/// True while aiming; leaving the zoom also ends the concentration line.
	/// </summary>
	public bool ZoomIn
	{
		get { return m_zoomIn; }
		set
		{
			m_zoomIn = value;
			if (!value)
				m_concentrationLine = false;
		}
	}

	public bool ConcentrationLine
	{
		get { return m_concentrationLine; }
		set { m_concentrationLine = value; }
	}

	/// <summary>
	/// The next arrow that hits the target also gives one coin per ring number.
	/// </summary>
	public bool IsCoinBonus
	{
		set { m_isCoinBonus = value; }
	}

	public int Round
	{
		get { return m_round; }
	}

	/// <summary>
	/// Ring of the last arrow that landed: 0 for a miss, -1 before the first.
	/// </summary>
	public int LastRing
	{
		get { return m_lastRing; }
	}

	public Vector3 Wind
	{
		get { return m_wind; }
	}

	/// <summary>
	/// Counts the round and blows a new sideways wind; max fever rounds have none.
	/// </summary>
	public void StartRound()
	{
		m_round++;

		if (IsMaxFever)
			m_wind = Vector3.zero;
		else
			m_wind = Vector3.right * Random.Range(-maxWind, maxWind);
	}

	public void ShootArrow()
	{
		m_flyingArrowCount++;
	}

	/// <summary>
	/// An arrow has landed in the given ring (0 is a miss). A miss or an outer ring breaks the
	/// combo; rings from FEVER_RING inward raise fever.
	/// </summary>
	public void HitArrow(int ring, bool isLucky)
	{
		m_flyingArrowCount = Mathf.Max(m_flyingArrowCount - 1, 0);
		m_lastRing = ring;

		bool isCombo = ring >= COMBO_RING;
		if (!isCombo && Combo > 0)
			StopCombo();

		if (ring <= 0)
			return;

		float score = ring * RING_SCORE;
		if (isLucky)
			score *= LUCKY_SCORE_RATE;

		SettingCombo();
		AddScore(score, Mathf.Min(Combo, COMBO_SCORE_MAX_STEP) * COMBO_SCORE, isCombo, ring >= FEVER_RING);

		if (m_isCoinBonus)
		{
			m_isCoinBonus = false;
			for (int i = 0; i < ring; ++i)
				AddCoin();
		}
	}
}

using UnityEngine;

/// <summary>
/// Main golf scene: one hole played again and again until time is up. A tap stops the shot slider
/// and tees off (in max fever it sends the charged ball along a curve into the cup); where the ball
/// stops it is scored by landing board, then taps on the putt slider putt until it drops. Each hole
/// finished adds crowd and balloons.
/// </summary>
public class GolfMainGame : GameBase
{
	private const float NEXT_BALL_DELAY = 0.5f;
	private const float NEXT_BALL_DELAY_FEVER = 0.1f;

	public GolfBall m_current_ball;
	public GolfCaddy m_Caddy;
	public GolfBalloonManager m_BalloonManager;
	public GolfExtarManager m_ExtraManager;
	public VoicePlayer m_VoicePlayer;
	public GolfCameraFollower m_camera_follower;

	public GolfSlider m_slider_shot;
	public GolfSlider m_slider_shot2;
	public GolfFeverPushUI m_FeverPushUI;
	public GolfFeverFastShootUI m_FeverFastShootUI;
	public GolfUIHoleEnd m_UIHoleEnd;
	public GolfUIHoleIn m_UIHoleIn;
	public Camera m_uicamera;

	public GameObject m_holecup;
	/// <summary>
	/// The landing boards drawn round the cup, one per GolfDefine.HOLE_BOARD_RADIUS.
	/// </summary>
	public GameObject[] m_holeboards;
	public GameObject m_GolfIron;
	public Transform m_golfIronTransform;
	public GameObject m_objEquipment;
	public ParticleSystem m_goaleffect;
	public ParticleSystem m_goaleffect2;

	public AudioClip[] m_audioclips;

	/// <summary>
	/// m_idnr of the ball whose putt is rolling, 0 when none.
	/// </summary>
	[HideInInspector] public int m_flyball;
	/// <summary>
	/// True once the game has ended, so the ball leaves the shot UI as it is.
	/// </summary>
	[HideInInspector] public bool m_GameStop;
	/// <summary>
	/// Set by the ball while a putt runs past the time limit, so the game waits for it.
	/// </summary>
	[HideInInspector] public bool m_LastRound;

	private GameObject m_golfClub;
	private bool m_isBallReady;
	private float m_timer_nextball;

	public GameObject GolfClub
	{
		get { return m_golfClub; }
	}

	void Start()
	{
		InitGame();
		GolfGameSystem.Instance.Init(this);
		SetGameSystemBase(GolfGameSystem.Instance);

		InitEquipment();

		ReadyGame();

		ready_golfball(false);
	}

	/// <summary>
	/// Loads the equipped club, or the default golf one; without the bundle the tee shot has no
	/// club model and no hit sound.
	/// </summary>
	void InitEquipment()
	{
		Equipment equipmentInfo = EquipmentManager.Instance.GetCurrentGameEquipment();

		string equipment_asset_path;
		if (equipmentInfo == null)
			equipment_asset_path = EquipmentResources.Instance.GetDefaultAssetFullPath(CommonDefine.Game.Golf);
		else
			equipment_asset_path = EquipmentResources.Instance.GetAssetFullPath(equipmentInfo.EquipmentInfoData.AssetID);

		AssetBundle assetbundle = AssetBundle.CreateFromFile(equipment_asset_path);
		if (assetbundle == null)
			return;

		Object prefab = assetbundle.Load("equip");
		if (prefab != null)
		{
			m_golfClub = (GameObject)Instantiate(prefab);
			m_golfClub.transform.parent = m_objEquipment.transform;
			m_golfClub.transform.localPosition = Vector3.zero;
			m_golfClub.transform.localRotation = Quaternion.identity;
			m_golfClub.transform.localScale = Vector3.one;
			m_golfClub.SetActive(true);

			m_current_ball.SettingHammerEquipment();
		}

		assetbundle.Unload(false);
	}

	void Update()
	{
		if (CurrentGameState == GameState.Ready)
			UpdateReady();

		if (CurrentGameState == GameState.Play)
			UpdatePlay();
	}

	void UpdateReady()
	{
		if (UIPopupPanelManager.IsProcessed)
			PlayGame();
	}

	void UpdatePlay()
	{
		// A putt struck before time ran out is played to its end, whichever of the ball and the game
		// updates first; the last round ends when no putt is rolling.
		if (m_flyball > 0 && IsGameOver)
			m_LastRound = true;
		else if (m_flyball == 0)
			m_LastRound = false;

		if (IsEndPlay())
		{
			EndGame();
			return;
		}

		if (m_timer_nextball > 0.0f)
		{
			m_timer_nextball -= Time.deltaTime;
			if (m_timer_nextball <= 0.0f)
				ready_golfball(false);
			return;
		}

		// Tee shot: the tap takes the slider's value; in max fever the ball takes the fever flight.
		if (m_isBallReady && InputHelper.IsPressed && !IsTouchGUI())
		{
			int sliderValue = GolfGameSystem.Instance.IsMaxFever ? 0 : m_slider_shot.Value;
			if (m_current_ball.shoot_ball(true, sliderValue))
				m_isBallReady = false;
		}
	}

	bool IsTouchGUI()
	{
		return Physics.Raycast(m_uicamera.ScreenPointToRay(InputHelper.TouchPos), 10000f, 1 << LayerMask.NameToLayer("GUI"));
	}

	/// <summary>
	/// True outside play, and once time is up unless a last putt is still rolling.
	/// </summary>
	public bool IsEndPlay()
	{
		return !IsPlaying || (IsGameOver && !m_LastRound);
	}

	/// <summary>
	/// Puts a new ball on the tee: at once, or with isNext after a short delay (shorter in max fever).
	/// </summary>
	public void ready_golfball(bool isNext)
	{
		m_isBallReady = false;

		if (isNext)
		{
			m_timer_nextball = GolfGameSystem.Instance.IsMaxFever ? NEXT_BALL_DELAY_FEVER : NEXT_BALL_DELAY;
			return;
		}

		m_timer_nextball = 0.0f;
		m_current_ball.initialize(false);
		for (int i = 0; i < m_holeboards.Length; ++i)
			m_holeboards[i].SetActive(false);
		m_isBallReady = true;
	}

	/// <summary>
	/// The hole is over: no putt is rolling any more.
	/// </summary>
	public void set_reduce()
	{
		m_flyball = 0;
	}

	public void add_golfscore(int point, bool isFeverUp, int holeInOneCount = 0)
	{
		GolfGameSystem.Instance.AddGolfScore(point, isFeverUp, holeInOneCount);
	}

	/// <summary>
	/// The driver (the equipped club) on the tee, the iron on the green.
	/// </summary>
	public void ChangeGolfClub(bool isTeeShot)
	{
		if (m_golfClub != null)
			m_golfClub.SetActive(isTeeShot);

		m_GolfIron.SetActive(!isTeeShot);
	}

	/// <summary>
	/// Lights the landing board the position is over; none beyond the last board.
	/// </summary>
	public void find_holepoint(Vector3 position)
	{
		int term;
		get_holepoint(position, out term);

		for (int i = 0; i < m_holeboards.Length; ++i)
		{
			if (m_holeboards[i].activeSelf != (i == term))
				m_holeboards[i].SetActive(i == term);
		}
	}

	/// <summary>
	/// term is the landing zone by ground distance to the cup; returns the zone's level-0 tee-shot
	/// points.
	/// </summary>
	public int get_holepoint(Vector3 position, out int term)
	{
		Vector3 gap = position - m_holecup.transform.position;
		gap.y = 0.0f;
		float distance = gap.magnitude;

		term = GolfDefine.HOLE_BOARD_RADIUS.Length;
		for (int i = 0; i < GolfDefine.HOLE_BOARD_RADIUS.Length; ++i)
		{
			if (distance < GolfDefine.HOLE_BOARD_RADIUS[i])
			{
				term = i;
				break;
			}
		}

		return GolfDefine.TEE_SHOT_SCORE(0, term);
	}

	/// <summary>
	/// A fever ball on the board scores its zone at the top level.
	/// </summary>
	public int get_fevertarget_point(Vector3 position)
	{
		int term;
		get_holepoint(position, out term);
		return GolfDefine.TEE_SHOT_SCORE(3, term);
	}

	/// <summary>
	/// The ground straight below a position, or the position itself over no ground.
	/// </summary>
	public Vector3 get_instersect_land(Vector3 position)
	{
		Ray ray = new Ray();
		ray.origin = position;
		ray.direction = Vector3.down;

		RaycastHit hit;
		if (Physics.Raycast(ray, out hit, 10000.0f, 1 << LayerMask.NameToLayer("Default")))
			return hit.point;

		return position;
	}

	public void play_wave(int idx)
	{
		AudioManager.Instance.PlayAudioClip(m_audioclips[idx]);
	}

	public void stop_wave(int idx)
	{
		AudioManager.Instance.StopAudioClip(m_audioclips[idx]);
	}

	protected override void OnReadyGame()
	{
		PlayReadyPopupPanel();
	}

	protected override void OnPlayGame()
	{
		m_GameStop = false;
		m_ExtraManager.AddExtra();
	}

	protected override void OnPauseGame()
	{
	}

	protected override void OnResumeGame()
	{
	}

	protected override void OnEndGame()
	{
		m_GameStop = true;
		m_slider_shot.Hide();
		m_slider_shot2.Hide();
		m_FeverPushUI.Hide();
		m_FeverFastShootUI.Hide();
	}

	protected override void OnExitGame()
	{
	}

	protected override void OnChangeState(GameState state)
	{
		if (state == GameState.Result)
			PlayFinishPopupPanel();
	}

	public override void PlayCoin()
	{
		GolfGameSystem.Instance.AddCoin();
	}
}

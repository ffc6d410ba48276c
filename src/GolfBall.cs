/*
 * Runs one golf ball through a tee shot and the putts that follow it. shoot_ball launches the ball
 * with a physics force picked from the slider value, or, in max fever, along a Bezier curve to the
 * hole cup. Update then tracks the flight, the camera zoom and the fever charge. When the ball
 * slows below 1 unit/s, m_Arrival is set and SecondUpdate takes over as a state machine: NONE,
 * then SECOND_READE, SECOND_SHOOT and SECOND_FLY. Collision and trigger callbacks set drag per
 * surface and detect cup, flag, fever-board and LandException hits, which lead to set_sleep or
 * set_sleep_feverball. Both of these score the shot and call initialize to return the ball to the
 * tee. State is shared with the GolfMainGame found in Awake and with the GolfGameSystem singleton.
 */
using UnityEngine;
using System.Collections;

public class GolfBall : MonoBehaviourObject
{
	/// <summary>
	/// Camera pose captured in Awake (this field and m_crot) and restored by initialize before each
	/// new tee shot.
	/// </summary>
	private Vector3 m_cpos = new Vector3(0, 0, 0);
	private Quaternion m_crot = new Quaternion(0, 0, 0, 0);
	public GameObject m_shadow;		
	public GameObject m_txtHoleinOne;
	public GameObject m_txtNicehhot;
	public GameObject m_txtFairshot;	
	public GameObject m_AniteeHool;
	private Camera m_camera;
	private GolfMainGame m_runs;
	
	private bool m_begin_zoomin;
	
	/// <summary>
	/// Copied into m_runs.m_flyball when a putt is fired; the NONE state resets m_flyball to 0.
	/// Update sets m_LastRound when m_flyball is positive and time has run out.
	/// </summary>
	public int m_idnr;
	
	/// <summary>
	/// Whether the current shot is a fever shot. It is latched from IsMaxFever in shoot_ball and in
	/// initialize(false), and cleared by every initialize call.
	/// </summary>
	private bool m_isFeverBall;	
	/// <summary>
	/// Counts down in Update while positive; reaching zero ends the shot through
	/// set_sleep_feverball(false), which awards no points.
	/// </summary>
	private float m_timer_life;	
	
	/// <summary>
	/// Seconds of movement since shoot_ball zeroed it; add_force ignores input during the first 0.2
	/// s.
	/// </summary>
	private float m_starttime;
	public ParticleSystem m_fever_taileffect;
	public ParticleSystem m_fever_chargeeffect;
	public ParticleSystem m_fevergoaleffect;
	public ParticleSystem m_shooteffect;
	public TrajectorySimulation trajectory;
	/// <summary>
	/// Set once a shot is being resolved. While set_sleep waits before resetting, the repeated
	/// calls that OnCollisionStay makes every frame fall through without scoring again. initialize
	/// clears it.
	/// </summary>
	private bool m_sleepbegin;
	
	/// <summary>
	/// Surface name from the previous OnCollisionStay call. A different name resets drag to the
	/// surface's base value; the same name keeps adding to it.
	/// </summary>
	private string m_staycollision = string.Empty;
	
	private bool m_istakepointend;
	
	/// <summary>
	/// Scratch values that hold the x/z projection for get_distance_golfball.
	/// </summary>
	private Vector2 m_distance_1 = Vector2.zero;
	private Vector2 m_distance_2 = Vector2.zero;
	
	/// <summary>
	/// Sum of remapped input acceleration; at the first bounce its direction can push the ball
	/// backward.
	/// </summary>
	private Vector3 m_vector_drag;
	private Vector3 m_firstacceleration;
	
	/// <summary>
	/// Running sum of input used to cap further input to z in -10..30 and x in -30..30 before the
	/// first bounce.
	/// </summary>
	private Vector3 m_addforce;	
	private int m_lastforce;
	
	private float m_timer_addforce;
	
	/// <summary>
	/// Speed at the first collision; after zoom-in, add_force keeps faster balls from exceeding it.
	/// </summary>
	private float m_velocity_firstbounce;
	
	/// <summary>
	/// Runs from 1 down to 0 in Update; 1 minus this value is the Bezier parameter of a fever shot.
	/// </summary>
	private float m_timer_fever_bezier;
	private Bezier3 m_bezier_feverball;

	/// <summary>
	/// Charge that grows while a fever ball waits on the tee. It lifts the ball, enlarges its
	/// scale, and forces the hole-in-one path in set_sleep.
	/// </summary>
	private float m_value_feverscale;
	private bool m_ready_ball;
	private float m_origin_scale;
	private float m_ball_origin_y;
	
	private float m_feverpoint_baeyul;
	
	/// <summary>
	/// Glide into the cup after a HoleCupException trigger. The timer runs from 1 to 0, and the
	/// ball moves from the entry position to a point 1.5 below the cup.
	/// </summary>
	private float m_timer_holeexception;
	private Vector3 m_holeexception_position;
	private Vector3 m_holeexception_lastposition;
	
	private bool m_SecondShoot;
	private bool m_FirstPutting;
	private bool m_HoleInAddScore;
	private bool m_Arrival;
	public bool Arrival { get { return m_Arrival; } set { m_Arrival = value; } }
	private bool m_OneFramePass;
	
	public GolfHammerEquipment m_HammerEquipment;
	
	/// <summary>
	/// Current putting phase; it is set to NONE at each arrival and again after a missed putt.
	/// </summary>
	private GolfDefine.EGameState m_SecondState;
	private float m_NiceShowTimer;
	
	/// <summary>
	/// Zero means the putt follows the sinking hole-in path; any other value is a miss that returns
	/// to NONE when the flight ends.
	/// </summary>
	private float m_SecondAccuracy;
	private float m_SecondTimer;
	private float m_SecondBallHeight;
	
	private float m_SecondFlyTimer;
	private float m_SecondShootSpeed;
	
	/// <summary>
	/// m_Level starts at 0. It is raised only while below 3 and lowered only while above 0, so it
	/// stays within 0..3. m_VariationLevel holds a pending change that initialize applies once.
	/// </summary>
	private int m_Level;
	private int m_VariationLevel;
	
	/// <summary>
	/// Set to 1 by initialize and raised by each putt up to 6. set_sleep uses m_ShotCount - 2 as an
	/// index, so one holed putt gives index 0.
	/// </summary>
	private int m_ShotCount;
	private int m_HoleInOneCount;

	/// <summary>
	/// Putt start position and the offset from it to the cup, both set by SecondCameraSetting; a
	/// miss may overwrite the offset.
	/// </summary>
	private Vector3 m_SecondSavePosition;
	private Vector3 m_SecondMovePosition;
	
	void Awake() 
	{
		// Looked up once; the camera pose and the game controller are used by nearly every other
		// method.
		m_camera = GameObject.FindWithTag("MainCamera").GetComponent<Camera>();
		m_runs = FindObjectOfType(typeof(GolfMainGame)) as GolfMainGame;
	
		m_FirstPutting = true;
		m_istakepointend = true;
		m_Arrival = false;
		
		m_SecondShoot = false;
		
		m_HoleInOneCount = 0;
		m_SecondShootSpeed = 0;
		
		// Captured before any shot moves the camera, so initialize can restore the starting view.
		m_cpos = m_camera.transform.position;
		m_crot = m_camera.transform.rotation;

		// Baselines for the fever charge: the lift is added to this y, and the growth is added to
		// this uniform scale.
		m_ball_origin_y = _position.y;
		m_origin_scale = transform.localScale.x;

		m_holeexception_position = Vector3.zero;
		m_holeexception_lastposition = Vector3.zero;
		
		m_txtNicehhot.SetActive(false);
		m_NiceShowTimer = 0;
	}

	void Start () 
	{
		// The ball starts asleep, so Update returns early for non-fever balls until shoot_ball
		// wakes it.
		rigidbody.Sleep();
	}
	
	/// <summary>
	/// Adjusts in-flight steering state. It returns at once during the first 0.2 s, for fever
	/// balls, and after the shot has started resolving.
	/// </summary>
	private void add_force(Vector3 acc)
	{
		if (m_starttime < 0.2f ||
			m_isFeverBall ||
			m_sleepbegin)
			return;

		if (!rigidbody.IsSleeping())
		{			
			Vector3 acceleration = acc;
			
			// Input counts only for balls faster than 10, or for balls slower than 5 while
			// m_lastforce is 0. The slow pass increments m_lastforce, so it happens once; speeds
			// from 5 to 10 are ignored.
			if (rigidbody.velocity.magnitude > 10.0f ||
				(rigidbody.velocity.magnitude < 5.0f && m_lastforce < 1))
			{
				// Vertical input is moved onto z, so an upward drag steers forward along the
				// ground plane.
				acceleration.z = acceleration.y;
				acceleration.y = 0;
				
				m_vector_drag += acceleration;
				
				float pointer_speed = Mathf.Clamp(rigidbody.velocity.magnitude, 10, 70);
				
				if (!m_begin_zoomin)
				{	
					// Before the first bounce the input is summed first, then the component
					// pushing further past a cap is zeroed. Example: with m_addforce.z at 31 and a
					// new z of 2, that z becomes 0.
					m_addforce += acceleration;										
					
					if (m_addforce.z < -10.0f && acceleration.z < 0)				
						acceleration.z = 0;
					else if (m_addforce.z > 30.0f && acceleration.z > 0)				
						acceleration.z = 0;
					
					if (m_addforce.x < -30.0f && acceleration.x < 0)						
						acceleration.x = 0;
					else if (m_addforce.x > 30.0f && acceleration.x > 0)										
						acceleration.x = 0;
				}
				else
				{
					m_addforce += acceleration;
					
					// m_timer_addforce grows in Update and is only reset after this point, so this
					// branch runs at most once per 0.01 s of flight.
					if (m_timer_addforce < 0.01f)
						return;
						
					float yspeed = rigidbody.velocity.y;
					
					// Speeds above 30 are scaled down to the first-bounce speed; the vertical
					// speed read before scaling is then written back.
					if (rigidbody.velocity.magnitude > 30f)
					{
						if (rigidbody.velocity.magnitude > m_velocity_firstbounce)
						{
							Vector3 velocity = rigidbody.velocity;
							velocity.Normalize();							
							rigidbody.velocity = velocity * m_velocity_firstbounce;
						}
						else
							m_velocity_firstbounce = rigidbody.velocity.magnitude;
						
						pointer_speed *= 2.5f; 
					}
					
					Vector3 pointer_velocity = rigidbody.velocity;
					pointer_velocity.y = yspeed;
					rigidbody.velocity = pointer_velocity;
					
					// Backward input after zoom-in is amplified 3.5 times.
					if (acceleration.z < 0)
						acceleration.z *= 3.5f;
				}

				if (rigidbody.velocity.magnitude < 5.0f)
				{					
					m_lastforce++;
					pointer_speed = 1500f;
				}
			}
		}
		
		m_timer_addforce = 0;
	}

	public bool isFevelBall()
	{
		return m_isFeverBall;
	}
	
	public bool get_istakepointend()
	{
		return m_istakepointend;
	}
	
	/// <summary>
	/// Returns the ball to the tee and clears per-shot state. isSleep true is used after a shot
	/// ends; false also marks the ball ready and decides whether the next shot is a fever shot.
	/// </summary>
	public void initialize(bool isSleep)
	{
		m_runs.m_camera_follower.target = null;
		// The far starting camera values; Update zooms toward 60 and 45 after the first bounce.
		m_runs.m_camera_follower.distance = 145.0f; 
		m_runs.m_camera_follower.height = 35.0f;		
		m_camera.transform.position = m_cpos; 
		m_camera.transform.rotation = m_crot; 

		// Collisions raise drag and angular drag, so the physics values must be reset before the
		// next shot.
		rigidbody.mass = 1.99f;  
		rigidbody.drag = 0.0f; 
		rigidbody.angularDrag = 0.2f; 		
		rigidbody.velocity = new Vector3(0, 0, 0); 		

		if (isSleep)
			_position = new Vector3(1079.54f, 33.66f, -892.16f);
		else 
		{
			_position = new Vector3(1079.54f, 33.66f, -892.16f);
			m_ready_ball = true;
		}
				

		m_timer_holeexception = 0;

		m_sleepbegin = false;
		m_timer_life = 0;
		m_isFeverBall = false; 		
		m_begin_zoomin = false;
		
		m_staycollision = string.Empty;
		
		m_vector_drag = Vector3.zero;
		m_addforce = Vector3.zero;
		m_lastforce = 0;
		m_timer_addforce = 0;
		
		m_timer_fever_bezier = 0;
		m_bezier_feverball = null;
		m_value_feverscale = 0;				
		
		if (!isSleep)
		{
			m_isFeverBall = GolfGameSystem.Instance.IsMaxFever;
			m_fever_chargeeffect.gameObject.SetActive(m_isFeverBall);

			if (m_isFeverBall == true)
			{
				m_fever_chargeeffect.Play();
				// The charge effect starts at the current ball and is then raised by Update as the
				// charge grows.
				m_fever_chargeeffect.transform.position = m_runs.m_current_ball._position;
			}
			
			if (m_isFeverBall && isPlayGolf())
				m_runs.play_wave(14);
		}

		// Undoes the scale growth from fever charging.
		transform.localScale = new Vector3(m_origin_scale, m_origin_scale, m_origin_scale);
		// Sleeping makes Update return early for non-fever balls until the next shoot_ball.
		rigidbody.Sleep();
		
		m_Arrival = false;
		m_FirstPutting = true;
		m_runs.ChangeGolfClub(true);
		
		m_ShotCount = 1;
		// Gravity is turned off at arrival and during max fever, so it is restored here.
		if (!_rigidbody.useGravity)
			_rigidbody.useGravity = true;
		
		// Applies the pending level change once. Example: level 1 with a variation of 1 becomes 2,
		// and the variation returns to 0.
		if (m_VariationLevel != 0)
		{
			m_Level += m_VariationLevel;
			m_VariationLevel = 0;
		}
		
		m_runs.m_slider_shot.Reset(m_Level);
		m_runs.m_Caddy.SettingMode(GolfDefine.ECaddyState.TEE_SHOT_WATCH);
	}
	
	
	public bool isPlayGolf()
	{
		return GolfGameSystem.Instance.CurrentGameState == GameBase.GameState.Play;
	}

	/// <summary>
	/// Ends a shot at once, without set_sleep's delay. With isPoint, points come from
	/// get_fevertarget_point at the current position. Fever-board hits pass true; LandException and
	/// timer expiry pass false.
	/// </summary>
	public void set_sleep_feverball(bool isPoint = true)
	{
		m_sleepbegin = true;
		
		TrailRenderer tr = GetComponent<TrailRenderer>();
		
		if (tr != null)
			tr.enabled = false;
		
		if (isPoint == true)
		{			
			int point = m_runs.get_fevertarget_point(_position);			
			m_runs.add_golfscore(point, false);
		}
		
		initialize(true);		
	}
	
	/// <summary>
	/// Coroutine that finishes a holed ball. Type 0 comes from the putt path, type 1 from cup
	/// contact, fever flight or hole-exception glide, and type 2 from the flag. Any fever charge
	/// forces type 1.
	/// </summary>
	public IEnumerator set_sleep(bool once, int isHoleinoneType)
	{
		if (!m_sleepbegin)
		{
			rigidbody.velocity = Vector3.zero;
			rigidbody.Sleep();
			
			if (m_value_feverscale > 0)
				isHoleinoneType = 1;
			
			
			if ( isHoleinoneType == 0)
			{
				m_runs.m_goaleffect.Play();
				m_runs.m_goaleffect2.Play();
			}
			else if ( isHoleinoneType == 1)
			{	
				m_runs.play_wave(4);
				m_runs.play_wave(3);
						
				m_runs.play_wave(11);
				
				if (m_value_feverscale > 0)
					m_runs.play_wave(13);
				
				
				if (!GolfGameSystem.Instance.IsMaxFever)
				{
					m_runs.m_goaleffect.Play();
					m_runs.m_goaleffect2.Play();
				}
				
				StartCoroutine("TeeHoolAnimation");
				m_txtHoleinOne.SetActive(true);
				m_txtHoleinOne.animation.Stop();
				m_txtHoleinOne.animation.Play();
			}
			
			m_sleepbegin = true;
			
			TrailRenderer tr = GetComponent<TrailRenderer>();
			
			if (tr != null)
				tr.enabled = false;
			
			int term = 0;			
			// For type 0, a term of 0 or 1 plays one sound; any other term plays another sound and
			// shows the fair-shot text.
			int point = m_runs.get_holepoint(_position, out term);
			
			if (isHoleinoneType == 1)
				point = 50000;
			else if (isHoleinoneType == 2)
				point = 50000;
			
			if (isHoleinoneType < 1)
			{			
				if (term == 0 || term == 1)
					m_runs.play_wave(9);
				else
				{
					m_runs.play_wave(12);	
					m_txtFairshot.SetActive(true);
					m_txtFairshot.animation.Stop();
					m_txtFairshot.animation.Play();
				}
			}
			
			if (m_value_feverscale > 0f)
			{
				point = (int)((float)point * (1 + m_value_feverscale * 0.3f));
				point = point / 100 * 100;
				m_value_feverscale = 0;
				
				if (!GolfGameSystem.Instance.IsMaxFever)
					point = (int)((float)point * (m_feverpoint_baeyul + 2.7f));
				
				point = (int)((float)point * 0.4f);
			}
			
			// m_FirstPutting is still true only if no arrival happened, meaning the tee shot
			// itself went in. The consecutive hole-in-one count grows only outside max fever.
			if (m_FirstPutting == true)
			{ 
				int holeInOneScore = GolfDefine.TEE_SHOT_HOLE_IN_SCORE;
				
				if (!GolfGameSystem.Instance.IsMaxFever)
				{
					m_HoleInOneCount++;
					m_runs.add_golfscore(holeInOneScore, !m_isFeverBall, m_HoleInOneCount);					
				}
				else
				{
					m_runs.add_golfscore(holeInOneScore, !m_isFeverBall);					
				}
					
				if (m_Level < 3)
					m_VariationLevel = 1;
			} else {
				m_HoleInOneCount = 0;
				// Putt hole-in scoring uses m_ShotCount - 2. Example: tee shot plus two putts
				// gives m_ShotCount 3, so index 1; a putt hole-in also breaks the hole-in-one
				// streak.
				m_runs.add_golfscore(GolfDefine.PUTTING_HOLE_IN_SCORE(m_Level) + GolfDefine.SHOT_COUNT_HOLE_IN_SCORE(m_ShotCount - 2), !m_isFeverBall);
				m_runs.m_VoicePlayer.PlayVoice(m_ShotCount - 2);
				m_runs.m_UIHoleIn.Show(m_ShotCount);
				
				m_ShotCount = 1;
			}
			
			// With once false there is a delay of 0.1 s in max fever and 1 s otherwise.
			// m_sleepbegin stays true meanwhile, blocking repeat scoring.
			if (!once)
				yield return new WaitForSeconds(GolfGameSystem.Instance.IsMaxFever ? 0.1f : 1.0f);
			
			initialize(true);	
			m_runs.ready_golfball(true);
			m_runs.set_reduce();
			
			m_shadow.SetActive(false);
			
			if (m_fever_chargeeffect.gameObject.activeSelf)
				m_runs.stop_wave(14);
			
			m_fever_taileffect.gameObject.SetActive(false);
			// initialize(true) has just cleared m_isFeverBall, so this hides the charge effect.
			m_fever_chargeeffect.gameObject.SetActive(m_isFeverBall);
			
			m_istakepointend = true;
			
			m_runs.m_UIHoleEnd.AddCount();
			// Outside max fever, when the hole-end counter is positive, two extras and a balloon
			// pattern are added.
			if (m_runs.m_UIHoleEnd.Count > 0 && !GolfGameSystem.Instance.IsMaxFever)
			{
				m_runs.m_ExtraManager.AddExtra();
				m_runs.m_ExtraManager.AddExtra();
				
				if(m_runs.m_UIHoleEnd.Count > 0)
					m_runs.m_BalloonManager.AddPattern();
			}
			
			m_runs.m_FeverPushUI.Reset();
			
			if (m_txtNicehhot.activeSelf == true)
				m_txtNicehhot.SetActive(false);
			
			m_NiceShowTimer = 0;
			m_runs.m_ExtraManager.SettingState(GolfDefine.EExtraState.NORMAL);
		}
		
		yield return null;
	}
	
	/// <summary>
	/// Returns false and changes nothing outside the Play state. Otherwise it fires the tee shot
	/// and returns true.
	/// </summary>
	public bool shoot_ball(bool isFollower, int sliderValue = 0)
	{		
		if (!isPlayGolf())
			return false;
		
		m_ready_ball = false;
		m_istakepointend = false;
		
		Vector3 start2target = m_runs.m_holecup.transform.position - m_camera.transform.position;
		start2target.Normalize();
			       
		m_isFeverBall = GolfGameSystem.Instance.IsMaxFever;
		
		if (m_HammerEquipment != null)
			m_HammerEquipment.PlayHitSound();
		
		m_runs.play_wave(2);
		m_runs.play_wave(1);
		
		m_shooteffect.transform.position = m_runs.m_current_ball._position - (Vector3.up * 0.4f);
		
		Vector3 holepoint = m_runs.m_holecup.transform.position;
		holepoint.y = m_shooteffect.transform.position.y;
		
		m_shooteffect.transform.LookAt(holepoint);
		m_shooteffect.transform.rotation *= Quaternion.AngleAxis(321.9255f, Vector3.right);
		m_shooteffect.Stop();
		m_shooteffect.Play();
		
		m_runs.m_Caddy.SettingMode(GolfDefine.ECaddyState.BALL_FOLLOW);

		if (!m_isFeverBall)
		{
			bool prosiv = true;
			
			float up = 0;
			
			// The launch direction is camera-to-cup with y fixed at 0.75. The slider's sign picks
			// the side and its size picks a random sideways x. A slider value of 0 keeps the
			// original x and uses a fixed force; a size above 3 leaves up at 0, so no force is
			// added.
			start2target.Normalize(); 
			start2target.y = 0.75f; 
			
			if (sliderValue < 0)
				prosiv = false;
			
			switch (Mathf.Abs(sliderValue))
			{
				case 0:
					up = 21620.0f;
					break;
				
				case 1:
					if (prosiv == true)
						start2target.x = Random.Range(0.011f, 0.030f);
					else
						start2target.x = Random.Range(-0.009f, -0.028f);
					
					up = Random.Range(19700, 19800);
					break;
				
				case 2:
					if (prosiv == true)
						start2target.x = Random.Range(0.054f, 0.078f);
					else    
						start2target.x = Random.Range(-0.052f, -0.077f);
					
					up = Random.Range(19750, 19800);
					break;
				
				case 3:
					if (prosiv == true)
						start2target.x = Random.Range(0.103f, 0.125f);
					else    
						start2target.x = Random.Range(-0.101f, -0.120f);
					
					up = Random.Range(20000, 20100);
					break;
			}
			
			rigidbody.WakeUp();
			rigidbody.AddForce(start2target * up);
			
			if (trajectory != null)
			{
				// Dividing by mass × 50 treats the force as acting for one 0.02 s physics step.
				// Example: up 21620 with mass 1.99 gives about 217 times the direction vector.
				Vector3 speed = (start2target * up) / (rigidbody.mass * 50f);
				trajectory.SetInfo(_position, speed, 0, 1000f, "_green");
			}
			
			m_value_feverscale = 0;
		}
		else
		{
			// Fever shots use no physics force. The ball follows a Bezier curve from itself
			// through a fixed control point to the cup, driven by m_timer_fever_bezier in Update.
			m_timer_fever_bezier = 1f;
			m_bezier_feverball = new Bezier3();
			
			m_bezier_feverball.Set(_position, new Vector3(1064.17f, 296.53f, -455.16f), m_runs.m_holecup.transform.position);			
			
			if (m_fever_chargeeffect.gameObject.activeSelf)
				m_runs.stop_wave(14);
			
			m_fever_taileffect.gameObject.SetActive(true);
			m_fever_chargeeffect.gameObject.SetActive(false);
		}
		
		m_runs.m_camera_follower.set_target_smooth(_position);
		m_runs.m_camera_follower.target = transform;
		
		TrailRenderer tr = GetComponent<TrailRenderer>();
		
		if (tr != null)
			tr.enabled = true;
				
		// Restarts add_force's 0.2 s grace period.
		m_starttime = 0;
		
		m_shadow.SetActive(true);
		
		return true;
	}
	
	void Update () 
	{		
		if (m_runs.IsEndPlay())
			return;		
		
		// After arrival only the putting state machine runs, and only while time remains or the
		// game is playing.
		if (m_Arrival)
		{
			if (GolfGameSystem.Instance.RemainTime > 0.0f || GolfGameSystem.Instance.IsPlaying)
				SecondUpdate();
			
			return;
		}
		
		// While the ball waits on the tee, show the fever push UI in max fever and the shot slider
		// otherwise.
		if (m_ready_ball && GolfGameSystem.Instance.IsPlaying)
		{
			if (GolfGameSystem.Instance.IsMaxFever)
			{
				m_runs.m_slider_shot.Hide();
				m_runs.m_slider_shot2.Hide();
				
				m_runs.m_FeverPushUI.Show();
				m_runs.m_FeverFastShootUI.Show(true);
			}
			else
			{
				m_runs.m_slider_shot.Show(m_Level);
				m_runs.m_slider_shot2.Hide();
				
				m_runs.m_FeverPushUI.Hide();
				m_runs.m_FeverFastShootUI.Hide();
			}
		}
		else if (m_runs.m_GameStop == false)
		{
			m_runs.m_slider_shot.Stop = true;
			m_runs.m_FeverPushUI.Stop = true;
			m_runs.m_FeverFastShootUI.Hide();
		}
		
		if (m_runs.m_flyball > 0 && GolfGameSystem.Instance.RemainTime <= 0.0f)
		{			
			m_runs.m_LastRound = true;
		}

		// Hides the hole-in-one text once its animation has finished.
		if (m_txtHoleinOne.activeSelf == true && m_txtHoleinOne.animation.isPlaying == false)
			m_txtHoleinOne.SetActive(false);
		
		if (m_timer_holeexception > 0)		
		{
			// The timer falls by 10 × deltaTime, so the glide lasts about 0.1 s. Example: a 0.016
			// s frame takes it from 1 to 0.84, a lerp of 0.16.
			m_timer_holeexception += -Time.deltaTime * 10; 		
			
			if (m_timer_holeexception <= 0)
			{
				m_timer_holeexception = 0;				
				
				StartCoroutine(set_sleep(false, 1));		
			}
			else
			{				
				_position = Vector3.Lerp(m_holeexception_position, m_holeexception_lastposition, 1f - m_timer_holeexception);				
			}
		}
		
		Vector3 position2 = _position;
		
		// Stops here for positions at x ≥ 10000 and for sleeping non-fever balls.
		if (position2.x >= 10000.0f || 
			(!m_isFeverBall && rigidbody.rigidbody.IsSleeping()))
			return;
		
		if (m_timer_life > 0)
		{
			m_timer_life += -Time.deltaTime;

			if (m_timer_life <= 0)
			{
				m_timer_life = 0;
				set_sleep_feverball(false);
			} 
		}
		
		// In max fever, gravity is off unless a putt is flying (m_flyball non-zero).
		if (GolfGameSystem.Instance.IsMaxFever)
		{
			m_feverpoint_baeyul = GolfGameSystem.Instance.FeverScoreBonus;
			
			if (_rigidbody.useGravity && m_runs.m_flyball == 0)
				_rigidbody.useGravity = false;			
		}
		else
		{
			if (!_rigidbody.useGravity)
				_rigidbody.useGravity = true;
			
			// Outside max fever, the nice-shot text appears after 0.2 s of non-fever play. Once it
			// is active the timer stops, and set_sleep resets it.
			if (!m_isFeverBall && m_txtNicehhot.activeSelf == false)
			{
				m_NiceShowTimer += Time.deltaTime;
				if (m_NiceShowTimer > 0.2f)
				{
					m_runs.play_wave(10);
					m_txtNicehhot.SetActive(true);
					m_txtNicehhot.animation.Stop();
					m_txtNicehhot.animation.Play();
				}
			}
		}
		
		Vector3 velocity = rigidbody.velocity;
		
		if (velocity.magnitude > 0 && !m_ready_ball)
		{
			m_starttime += Time.deltaTime; 
			
			if (!m_isFeverBall)
			{
				if (m_begin_zoomin)
				{
					// Zoom-in after the first bounce: distance drops 8/s to 60 and height rises
					// 3/s to 45. From 145, reaching 60 takes about 10.6 s.
					m_runs.m_camera_follower.distance += -Time.deltaTime * 8; 
					
					if (m_runs.m_camera_follower.distance < 60)
						m_runs.m_camera_follower.distance = 60; 
					
					m_runs.m_camera_follower.height += Time.deltaTime * 3; 
					
					if (m_runs.m_camera_follower.height > 45)
						m_runs.m_camera_follower.height = 45;	
				}
				
				m_timer_addforce += Time.deltaTime;
			}
			
			Vector3 velocity2 = rigidbody.velocity;
			
			// A moving ball under 1 unit/s that is not already resolving counts as arrived and
			// switches to putting.
			if ( velocity2.magnitude < 1.0f && !m_sleepbegin)
			{							
				m_Arrival = true;
				
				m_runs.m_slider_shot.Hide();
				m_runs.m_slider_shot2.Show();
				
				m_SecondState = GolfDefine.EGameState.NONE;
				
				_rigidbody.useGravity = false;
				
				m_runs.ChangeGolfClub(false);
				
				SecondCameraSetting();
				GolfGameSystem.Instance.feverSystem.SetFeverGageHold(false);
			}
		}

		if (m_timer_fever_bezier > 0)
		{
			// The timer falls by 0.8 × smoothDeltaTime, so the flight lasts about 1.25 s. At the
			// end the ball snaps to the cup and resolves as type 1.
			m_timer_fever_bezier += -Time.smoothDeltaTime * 0.8f;

			if (m_timer_fever_bezier <= 0)
			{
				m_timer_fever_bezier = 0;

				_position = m_bezier_feverball.GetVec3(1f);
				m_fevergoaleffect.Play();

				StartCoroutine(set_sleep(false, 1));
			}
			else
				_position = m_bezier_feverball.GetVec3(1f - m_timer_fever_bezier);
		}
		else
		{	
			// The charge grows 0.45/s while a fever ball is ready, lifting it by half the charge.
			// Growth stops at 4, after about 8.9 s, which is a lift of 2.
			if (isPlayGolf() && m_value_feverscale < 4)
			{
				if (m_isFeverBall && m_ready_ball)
				{
					m_value_feverscale += Time.deltaTime * 0.45f;

					Vector3 position3 = transform.position;
					position3.y = m_ball_origin_y + (m_value_feverscale * 0.5f);
					transform.position = position3; 
					
					Vector3 position4 = m_fever_chargeeffect.transform.position;
					// The charge effect uses the same tee height that initialize places the ball
					// at.
					position4.y = 33.66f + (m_value_feverscale * 0.5f);
					m_fever_chargeeffect.transform.position = position4;
				}

				Vector3 localScale = transform.localScale;
				localScale.x = localScale.y = localScale.z = m_origin_scale + m_value_feverscale;
				transform.localScale = localScale;
			}	
		}
	}
	
	private void SecondUpdate()
	{
		switch (m_SecondState)
		{
		// Runs once per arrival or missed putt. It resets the flight, sizes the slider by the
		// distance to the cup, and aims the club. On the first arrival the tee shot is scored by
		// term, and the level is raised for term 0 or 1 or lowered for term 4. Later arrivals are
		// scored as putts.
		case GolfDefine.EGameState.NONE:
			m_HoleInAddScore = false;
			
			m_runs.m_flyball = 0;			
			
			m_runs.m_slider_shot2.Reset();
			
			m_runs.m_slider_shot2.Setting(m_Level, (m_runs.m_holecup.transform.position - _position).magnitude);
			
			SecondCameraSetting();
			
			m_runs.m_GolfIron.transform.position = _position;
			m_runs.m_GolfIron.transform.LookAt(m_runs.m_holecup.transform.position);
			
			m_runs.m_golfIronTransform.localRotation = Quaternion.identity;
			
			_rigidbody.velocity = new Vector3(0, 0, 0);
			
			int term = 0;
			m_runs.get_holepoint(_position, out term);		
			
			if (m_FirstPutting == true)
			{			
				m_FirstPutting = false;
				
				m_runs.add_golfscore(GolfDefine.TEE_SHOT_SCORE(m_Level, term), !GolfGameSystem.Instance.IsMaxFever);
				
				if (term == 0 || term == 1)
				{
					if (m_Level < 3)
						m_VariationLevel = 1;
				}
				else if (term == 4 && m_Level > 0)
					m_VariationLevel = -1;
			}
			else 
				m_runs.add_golfscore(GolfDefine.PUTTING_SCORE(m_Level, term), !GolfGameSystem.Instance.IsMaxFever);
			
			m_runs.m_Caddy.SettingMode(GolfDefine.ECaddyState.PUTTING_WATCH);
			
			m_SecondState = GolfDefine.EGameState.SECOND_READE;
			break;
			
		// Refreshes the fever or slider UI each frame, then waits for a tap.
		case GolfDefine.EGameState.SECOND_READE:
			if (GolfGameSystem.Instance.IsMaxFever)
			{
				if (!m_fever_chargeeffect.gameObject.activeSelf)
				{
					m_fever_chargeeffect.gameObject.SetActive(true);
					m_fever_chargeeffect.transform.position = m_runs.m_current_ball._position;
					
					if (!m_fever_chargeeffect.isPlaying)
						m_fever_chargeeffect.Play();
				}
				
				m_runs.m_FeverPushUI.Show();
				m_runs.m_FeverFastShootUI.Show(false);
				
				m_runs.m_slider_shot2.Hide();
			}
			else
			{
				if (m_fever_chargeeffect.gameObject.activeSelf)
				{
					m_fever_chargeeffect.gameObject.SetActive(false);
					
					if (m_fever_chargeeffect.isPlaying)
						m_fever_chargeeffect.Stop();
				}
				
				m_runs.m_FeverPushUI.Hide();
				m_runs.m_FeverFastShootUI.Hide();
				
				m_runs.m_slider_shot2.Show();
				m_runs.m_slider_shot2.Stop = false;
			}
			
			// when the golfball shooting scene is almost ready, then player tap the screen, m_SecondShoot will turn on
			if (InputHelper.IsPressed)
			{
				// don't fly if player press an above ui 
				if (!Physics.Raycast(m_runs.m_uicamera.ScreenPointToRay(InputHelper.TouchPos), 10000f, 1 << LayerMask.NameToLayer("GUI")))
				{
					m_SecondShoot = true;
				}
			}
			
			// Starts a putt. Fever putts are exact at 3.5 times speed; otherwise the slider's
			// accuracy gap decides hit or miss.
			if (m_SecondShoot)
			{		
				m_SecondShoot = false;
				
				m_runs.m_flyball = m_idnr;
				m_SecondState = GolfDefine.EGameState.SECOND_SHOOT;
				
				m_runs.m_FeverPushUI.Stop = true;
				m_runs.m_FeverFastShootUI.Hide();
				
				m_runs.m_slider_shot2.Stop = true;
				
				m_runs.play_wave(15);
				
				if (m_ShotCount < 6)
					m_ShotCount++;
				
				if (m_fever_chargeeffect.gameObject.activeSelf)
				{
					m_fever_chargeeffect.gameObject.SetActive(false);
					
					if (m_fever_chargeeffect.isPlaying)
						m_fever_chargeeffect.Stop();
				}
				
				if (GolfGameSystem.Instance.IsMaxFever)
				{
					m_SecondAccuracy = 0f;
					m_SecondShootSpeed = 3.5f;
					
					if (!m_fever_taileffect.gameObject.activeSelf)
					{
						m_fever_taileffect.gameObject.SetActive(true);
						m_fever_taileffect.Play();
					}
				}
				else
				{
					float gap = m_runs.m_slider_shot2.AccuracyGap();
					m_SecondShootSpeed = 1f;
					
					// A gap under 1 in size counts as a hole-in.
					if (Mathf.Abs(gap) < 1)
					{
						m_SecondAccuracy = 0f;						
						m_runs.m_Caddy.HoleInResult(GolfDefine.ECaddyHoleInState.HOLE_IN);
					}
					else
					{
						m_SecondAccuracy = gap;
						
						m_runs.m_Caddy.HoleInResult(GolfDefine.ECaddyHoleInState.HOLE_OUT);
						
						gap = Mathf.Abs(gap) * 0.5f;
						
						if (m_SecondAccuracy > 0)
						{
							// A positive gap overshoots past the cup by HOLE_BOARD_RADIUS[0] plus
							// half the gap times 38.89. Example: a gap of 3 adds the radius plus
							// about 58.3.
							m_SecondMovePosition += m_SecondMovePosition.normalized * (GolfDefine.HOLE_BOARD_RADIUS[0] + (gap * 38.89f));
						}
						else
						{
							// A negative gap replaces the offset with half its size times the
							// distance left after subtracting HOLE_BOARD_RADIUS[0], floored at
							// zero.
							m_SecondMovePosition = m_SecondMovePosition.normalized * (gap * ((m_SecondMovePosition.magnitude - GolfDefine.HOLE_BOARD_RADIUS[0]) < 0 ? 0 : (m_SecondMovePosition.magnitude - GolfDefine.HOLE_BOARD_RADIUS[0])));
						}					
					}
				}
				
				m_runs.m_current_ball._transform.LookAt(m_runs.m_holecup.transform.position);
				m_SecondTimer = 0;
			}
			break;

		// Club swing: for the first 0.1 s it rotates 0 to 30 degrees, then -30 to 30 degrees about
		// the opposite axis. At 0.2 s the shoot effect plays and the flight begins.
		case GolfDefine.EGameState.SECOND_SHOOT:
			m_SecondTimer += Time.deltaTime;
			
			if (m_SecondTimer < 0.1f)
			{ 
				m_runs.m_golfIronTransform.localRotation = Quaternion.AngleAxis(Mathf.Lerp(0, 30, m_SecondTimer * 10f), Vector3.right);
			}
			else
			{
				m_runs.m_golfIronTransform.localRotation = Quaternion.AngleAxis(Mathf.Lerp(-30, 30, (m_SecondTimer - 0.1f) * 10f), Vector3.left);
			}
			
			if (m_SecondTimer > 0.2f)
			{
				m_shooteffect.transform.position = m_runs.m_current_ball._position - (Vector3.up * 0.4f);
				
				Vector3 holepoint = m_runs.m_holecup.transform.position;
				holepoint.y = m_shooteffect.transform.position.y;
				
				m_shooteffect.transform.LookAt(holepoint);
				m_shooteffect.transform.rotation *= Quaternion.AngleAxis(321.9255f, Vector3.right);
				m_shooteffect.Stop();
				m_shooteffect.Play();
				
				m_SecondTimer = 0;
				m_SecondState = GolfDefine.EGameState.SECOND_FLY;
			}
			
			break;
			
		case GolfDefine.EGameState.SECOND_FLY:
			if (GolfGameSystem.Instance.RemainTime <= 0.0f)			
				m_runs.m_LastRound = true;
			
			// The flight parameter is the timer halved, so a normal putt takes 2 s and a fever
			// putt about 0.57 s. A miss returns to NONE to putt again from where the ball stopped.
			m_SecondTimer += Time.deltaTime * m_SecondShootSpeed;
			m_SecondFlyTimer = m_SecondTimer / 2;
			
			if (m_SecondFlyTimer > 1.0f)
			{
				m_SecondFlyTimer = 1.0f;
				
				if (m_SecondAccuracy != 0f)
				{
					m_SecondState = GolfDefine.EGameState.NONE;
					
					if (m_fever_taileffect.gameObject.activeSelf)
					{
						m_fever_taileffect.gameObject.SetActive(false);
						
						if (m_fever_taileffect.isPlaying)
							m_fever_taileffect.Stop();
					}
				}
			}
			
			Vector3 savePosition = m_runs.m_current_ball._position;
			
			m_runs.m_current_ball._transform.Rotate(Vector3.right, Misc.easeOutQuad(20f, 0f, m_SecondFlyTimer));
			
			// move Ball
			savePosition.x = m_SecondSavePosition.x + GolfDefine.easeOutCubic(0, m_SecondMovePosition.x, m_SecondFlyTimer);  
			savePosition.z = m_SecondSavePosition.z + GolfDefine.easeOutCubic(0, m_SecondMovePosition.z, m_SecondFlyTimer);
				
			if (m_SecondAccuracy == 0f)
			{
				// The ball sinks 30 units/s while within 5 of the cup in 3D. The y < -55 check
				// runs only on frames at 5 or more units away, and m_HoleInAddScore makes it score
				// once.
				if ((m_runs.m_holecup.transform.position - savePosition).magnitude < 5.0f)
				{
					m_SecondBallHeight -= 30 * Time.deltaTime;
					savePosition.y = m_SecondBallHeight;
					m_runs.m_ExtraManager.SettingState(GolfDefine.EExtraState.HAPPY);
				}
				else if (savePosition.y < -55.0f && !m_HoleInAddScore)
				{
					m_HoleInAddScore = true;
					StartCoroutine(set_sleep(false, 0));
				}
			}
			
			m_runs.m_current_ball._position = savePosition;
			break;
		}	
	}
	
	/// <summary>
	/// Records the putt start and the offset to the cup. The camera is placed 100 away from the
	/// cup's side and 50 up, looking at a point 17 above the ball, and the physics values are
	/// reset.
	/// </summary>
	private void SecondCameraSetting()
	{			
		m_runs.m_camera_follower.target = null;
		
		m_SecondSavePosition = m_runs.m_current_ball._position;
		m_SecondMovePosition = m_runs.m_holecup.transform.position - m_SecondSavePosition;
		
		// Camera position and angle
		m_runs.m_camera_follower._position = m_SecondSavePosition + (((m_SecondSavePosition - m_runs.m_holecup.transform.position).normalized * 100f) + (Vector3.up * 50));
		m_runs.m_camera_follower._transform.LookAt(m_SecondSavePosition + (Vector3.up * 17f));
		
		m_SecondBallHeight = m_SecondSavePosition.y;

		rigidbody.mass = 1.99f;  
		rigidbody.drag = 0.0f; 
		rigidbody.angularDrag = 0.2f; 		
		rigidbody.velocity = new Vector3(0, 0, 0); 
	}
	 
	
	/// <summary>
	/// While the ball is awake, its shadow sits 2.7 below the land point under the ball. After the
	/// first bounce, find_holepoint is called each frame until the shot resolves.
	/// </summary>
	void LateUpdate()
	{
		if (m_shadow != null && !rigidbody.IsSleeping())
		{ 
			Vector3 intl_pos = m_runs.get_instersect_land(_position);
			
			Vector3 position4 = m_shadow.transform.position;
			
			position4.x = intl_pos.x;
			position4.y = intl_pos.y - 2.7f;
			position4.z = intl_pos.z;
			
			m_shadow.transform.position = position4;
		}
		
		if (m_begin_zoomin && !m_sleepbegin)
			m_runs.find_holepoint(_position);
	}
	
	/// <summary>
	/// Horizontal distance that ignores y. Example: (0,5,0) to (3,9,4) gives 5.
	/// </summary>
	private float get_distance_golfball(Vector3 p1, Vector3 p2)
	{
		m_distance_1.x = p1.x;
		m_distance_1.y = p1.z;
		
		m_distance_2.x = p2.x;
		m_distance_2.y = p2.z; 
		
		return Vector2.Distance(m_distance_1, m_distance_2);
	}
	
	void OnGUI()
	{		
	}
	
	/// <summary>
	/// Item boxes and coins never interrupt a shot, and only moving balls react to triggers.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		if (other.name == "ItemBox" || other.name.Contains("coin"))
			return;
		
		if (!rigidbody.IsSleeping())
		{
			if (other.name == "LandException")
				return;
			
			if (m_isFeverBall)
			{
				if (other.name == "FeverBoardBox")
					set_sleep_feverball(true);
			}			
			else if (other.name == "HoleCupException")
			{
				// set exception
				if (!m_sleepbegin)
				{						
					// Stops physics and starts the short glide into the cup that Update drives
					// through m_timer_holeexception.
					rigidbody.Sleep();
					rigidbody.velocity = Vector3.zero;
					
					m_holeexception_position = _position;
					m_holeexception_lastposition = m_runs.m_holecup.transform.position;	
					m_holeexception_lastposition.y += -1.5f;
					
					m_timer_holeexception = 1.0f;
				}
			}
		}
	}
	
	void OnCollisionEnter(Collision collision)
	{
		if (collision.gameObject.name == "ItemBox" || collision.gameObject.name.Contains("coin"))
			return;
		
		if (!rigidbody.IsSleeping())
		{
			// Plays an impact sound only for hits faster than 100.
			if (rigidbody.velocity.magnitude > 100f)
			{
				m_runs.play_wave(0);
			}
			
			// First bounce only: drag 0.5, records the speed, and cuts forward speed by 30%. If
			// the summed input points mostly backward (dot below -0.5), the ball is pushed back.
			// Example: m_vector_drag of (0,0,-20) adds 12000 backward.
			if (!m_begin_zoomin)
			{
				Vector3 vec = m_vector_drag;
				vec.Normalize();
				
				rigidbody.drag = 0.5f;
				rigidbody.angularDrag = 0.5f; 
				
				m_velocity_firstbounce = rigidbody.velocity.magnitude;
				Vector3 velocity = rigidbody.velocity;
				velocity.z *= 0.70f;
				rigidbody.velocity = velocity;
				
				float dot = Vector3.Dot(Vector3.forward, vec);
				    
				if (dot < 0)
				{
					float power = m_vector_drag.magnitude;
					if (power > 40)
						power = 40;
					
					if (Mathf.Abs(dot) > 0.5f)
					{
						rigidbody.AddForce(vec.normalized * power * 600);				
					}
				}
			}
			
			// LandException ends the shot without points; for fever balls only the fever board
			// matters.
			if (collision.gameObject.name == "LandException")
			{
				set_sleep_feverball(false);
			}
			else if (m_isFeverBall)
			{				
				if (collision.gameObject.name == "FeverBoardBox")
					set_sleep_feverball(true);
			} else {
			
				// The first ordinary contact starts the camera zoom and clears the input sum used
				// for caps.
				if (!m_begin_zoomin)
				{				
					m_begin_zoomin = true;
					m_addforce = Vector3.zero;
				}
				
				string colName = collision.gameObject.name;
				
				if (colName.Contains("_bunker")) // 해저드 진입
				{
					rigidbody.drag = 5f;
					rigidbody.angularDrag = 10f; 
				}
			}
		}
	}
	
	/// <summary>
	/// Sets rolling resistance per surface, doubled for non-fever balls. Entering a surface sets
	/// its base drag, and staying adds more each step. Example: a non-fever ball on the green
	/// starts at 0.82 and gains 0.06 per step.
	/// </summary>
	void OnCollisionStay(Collision collision)
	{
		float mult = (m_isFeverBall ? 1.0f : 2.0f);
		
		string colName = collision.gameObject.name;
		
		if (colName.Contains("_fairway") ||
			colName.Contains("_rough"))
		{
			float drag = 1.6f * mult;
			float angularDrag = 4f * mult;
			
			if (m_staycollision != colName)
			{
				rigidbody.drag = drag; 
				rigidbody.angularDrag = angularDrag; 	
			}
			else
			{
				rigidbody.drag += 0.06f * mult; 
				rigidbody.angularDrag += 0.11f * mult; 	
			}
		}
		else if (colName.Contains("_bunker")) // 해저드입니다~~
		{
			rigidbody.drag += 0.25f * mult; 
			rigidbody.angularDrag += 0.4f * mult; 	
		}
		else if (colName.Contains("_green"))
		{
			float drag = 0.41f * mult;
			float angularDrag = 0.7f * mult;
			
			if (m_staycollision != colName)
			{
				rigidbody.drag = drag; 
				rigidbody.angularDrag = angularDrag; 	
			}
			else
			{			
				rigidbody.drag += 0.03f * mult; 
				rigidbody.angularDrag += 0.06f * mult; 	
			}
		}
		else if (colName.Contains("_holecup"))
		{		
			// Touching the cup while still moving resolves the shot as type 1; the flag gives type
			// 2, but only for non-fever balls.
			if (rigidbody.velocity.magnitude > 0.1f)
				StartCoroutine(set_sleep(false, 1));
		}
		else if (colName.Contains("flag"))
		{
			if (rigidbody.velocity.magnitude > 0.1f && !m_isFeverBall)
				StartCoroutine(set_sleep(false, 2));
		}
		
		// Stored last, so the next call compares against this call's surface.
		m_staycollision = colName;
	}
	
	/// <summary>
	/// Takes the hammer equipment from the current club so shoot_ball can play its hit sound;
	/// shoot_ball skips the sound when this is null.
	/// </summary>
	public void SettingHammerEquipment()
	{
		m_HammerEquipment = m_runs.GolfClub.GetComponent<GolfHammerEquipment>();	
	}
	
	/// <summary>
	/// Shows the tee animation object for 0.833 s, then hides it; set_sleep starts this for type 1
	/// hole-ins.
	/// </summary>
	private IEnumerator TeeHoolAnimation()
	{
		if (!m_AniteeHool.activeSelf)
			m_AniteeHool.SetActive(true);
		
		yield return new WaitForSeconds(0.833f);
		
		if (m_AniteeHool.activeSelf)
			m_AniteeHool.SetActive(false);
	}
}

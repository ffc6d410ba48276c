/*
 * Moves one short-track racer along the shared track path kept by ShortTrackGameSystem. Each frame
 * Update calls the current state delegate (ready, start, play, crash or finish). That delegate
 * reads the pivot, rotation and curve amount from TrackPath at distance m_realPosition.x and
 * places the transform at side offset m_realPosition.y. Speed and side offset ease toward their
 * targets through Lerp, and Force set from outside is used up once per frame by UpdateForce.
 * AnimationControl, ticked in LateUpdate, cross-fades clips named after AnimType values, and
 * InvincibleAdd blinks an object or material during fever.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShortTrackSkater : MonoBehaviourObject
{
	protected delegate void UpdateState();

	/// <summary>
	/// Play cross-fades the clip named by the member's ToString, so a renamed member must still
	/// match a clip of the same name.
	/// </summary>
	public enum AnimType
	{
		None	= 0,
		Ready,
		Start,
		Straight,
		Curve,
		Finish,
		Length,
	}

	/// <summary>
	/// Values from Move1 start at zero so they can index audioClip; the literal index 5 passed to
	/// PlayAudio in UpdatePlay is the CornerIn slot.
	/// </summary>
	public enum AudioType
	{
		None		= -1,
		Move1		= 0,
		Move2,
		Dodge,
		Cornering,
		Push,
		CornerIn,
		CornerOut,
		Length,
	}

	/// <summary>
	/// Holds at most one entry in m_list, because Play clears the list before adding. Update,
	/// called every frame, starts the entry's next clip or re-fades the same clip once the current
	/// one has stopped.
	/// </summary>
	public class AnimationControl
	{
		public class AnimationInfo
		{
			public AnimType curr	= AnimType.None;
			public AnimType next	= AnimType.None;
			public string name		= null;
			public bool loop		= true;
		}

		/// <summary>
		/// Must be set with SetObject before Play, which uses it without a null check.
		/// </summary>
		private Animation m_object			= null; // Animation Object
		private List<AnimationInfo> m_list	= new List<AnimationInfo>();

		public AnimationControl()
		{
			
		}

		public void SetObject(Animation animationObject)
		{
			m_object = animationObject;
		}

		public void Play(AnimType type, AnimType next = AnimType.None, bool isLoop = true)
		{
			if(string.IsNullOrEmpty(type.ToString()) == true)
			{
				return;
			}

			// Empties the list so index 0 always refers to the clip requested in this call.
			while(m_list.Count > 0)
			{
				m_object.CrossFade(m_list[0].name, 0.2f);
				m_list.RemoveAt(0);
			}

			AnimationInfo info	= new AnimationInfo();

			info.curr			= type;
			info.name			= type.ToString();
			info.next			= next;
			info.loop			= isLoop;

			m_list.Add(info);
			m_object.CrossFade(m_list[0].name, 0.2f);
		}

		public void Update(float deltaTime)
		{
			if(m_object == null || m_list.Count == 0)
			{
				return;
			}

			// When the clip has stopped, next wins over loop. The chained clip takes over this
			// entry's loop flag, and its own next is None, so a chain advances only one step.
			if(m_object.IsPlaying(m_list[0].name) == false)
			{
				if(m_list[0].next != AnimType.None)
				{
					// Begin the Next Animation
					Play(m_list[0].next, AnimType.None, m_list[0].loop);
				}
				else if(m_list[0].loop == true)
				{
					// Loop the Animation
					m_object.CrossFade(m_list[0].name, 0.2f);
				}
			}
		}

		public string CurrentAnimation()
		{
			if(m_list.Count == 0)
			{
				return string.Empty;
			}

			return m_list[0].name;
		}
		public AnimType CurrentAnimationType()
		{
			if(m_list.Count == 0)
			{
				return AnimType.None;
			}
			
			return m_list[0].curr;
		}
		public AnimType NextAnimationType()
		{
			if(m_list.Count == 0)
			{
				return AnimType.None;
			}

			return m_list[0].next;
		}
		public float CurrentAnimationTime()
		{
			if(m_list.Count == 0)
			{
				return 0.0f;
			}

			return m_object.animation[m_list[0].name].time;
		}
		public float CurrentAnimationTimeRate()
		{
			if(m_list.Count == 0)
			{
				return 0.0f;
			}
			
			// Gives normalized progress, e.g. time 0.5 s of a 2 s clip gives 0.25.
			return m_object.animation[m_list[0].name].time / m_object.animation[m_list[0].name].length;
		}
	}

	/// <summary>
	/// Fever blink: Object mode switches m_object on and off by the sign of a sine, and Material
	/// mode writes alpha into each material's _Color, until m_timer runs out.
	/// </summary>
	public class InvincibleAdd : Misc.Invincible
	{
		private List<Material> m_materials = new List<Material>();
		
		public InvincibleAdd()
		{
		}
		
		/// <summary>
		/// m_alpha is used as a phase angle in radians. Starting it at zero makes every material
		/// begin fully transparent.
		/// </summary>
		public override void Play(float lifeTime, float delay, Type type)
		{
			IsPlay	= true;
			m_type	= type;
			
			m_timer	= lifeTime;
			m_delay	= delay;
			m_alpha	= 0.0f;
			
			foreach(Material material in m_materials)
			{
				material.SetColor("_Color", new Color(1.0f, 1.0f, 1.0f, Mathf.Clamp01(m_alpha)));
			}
		}
		
		/// <summary>
		/// Leaves the object visible and the materials transparent, the same resting state reached
		/// when the timer runs out.
		/// </summary>
		override public void Stop()
		{
			IsPlay	= false;
			
			if(m_object != null)
			{
				m_object.SetActive(true);
			}
			
			foreach(Material material in m_materials)
			{
				if(material == null)
				{
					continue;
				}
				
				material.SetColor("_Color", new Color(1.0f, 1.0f, 1.0f, 0.0f));
			}
		}
		
		public void AddMaterial(Material mtrl)
		{
			m_materials.Add(mtrl);
		}

		public override void Update(float deltaTime)
		{
			if(IsPlay == false)
			{
				return;
			}
			
			m_timer -= deltaTime;
			// The phase advances one full turn per second and wraps at 2π, so sin(m_alpha) has a
			// one-second period.
			m_alpha += deltaTime * (Mathf.PI * 2.0f);

			if(m_alpha >= (Mathf.PI * 2.0f))
			{
				m_alpha -= (Mathf.PI * 2.0f);
			}
			
			// When the timer runs out the effect ends: Object mode finishes visible and Material
			// mode finishes transparent.
			if(m_timer <= 0.0f)
			{
				m_timer	= 0.0f;
				IsPlay	= false;
				
				switch(m_type)
				{
				case Type.Object:
					if(m_object != null)
					{
						m_object.SetActive(true);
					}
					break;
				case Type.Material:
					foreach(Material material in m_materials)
					{
						material.SetColor("_Color", new Color(1.0f, 1.0f, 1.0f, 0.0f));
					}
					break;
				default:
					break;
				}

				return;
			}

			switch(m_type)
			{
			case Type.Object:
				if(m_object != null)
				{
					// m_delay multiplies the phase, so a delay of 4 gives four on/off cycles per
					// second, each visible for its positive half.
					m_object.SetActive(Mathf.Sign(Mathf.Sin(m_alpha * m_delay)) > 0.0f ? true : false);
				}
				break;
			case Type.Material:
				foreach(Material material in m_materials)
				{
					// In the last second alpha pulses as |sin(5·phase)|, which is ten pulses per
					// second at one phase turn per second; before that the material stays opaque.
					if(m_timer < 1.0f)
					{
						material.SetColor("_Color", new Color(1.0f, 1.0f, 1.0f, Mathf.Abs(Mathf.Sin(m_alpha * 5.0f))));
					}
					else
					{
						material.SetColor("_Color", new Color(1.0f, 1.0f, 1.0f, 1.0f));
					}
				}
				break;
			default:
				break;
			}
		}
	}

	/// <summary>
	/// Moved above the skater and played when Crash runs.
	/// </summary>
	public ParticleSystem particle			= null;
	public AudioClip[] audioClip;

	/// <summary>
	/// Half of this is the smallest side target allowed; with radius 1, m_sideTarget never drops
	/// below 0.5.
	/// </summary>
	public float						radius		= 1.0f; // 반지름
	public float						tileAngle	= 45.0f; // 기울기

	public bool							isPlayer	= false; // 플레이어 체크
	public bool							isFriend	= false; // 친구인지 체크
	public bool							isNPCFever	= false;

	protected GameObject 				m_shadow	= null; // 그림자 오브젝트
	protected GameObject				m_resource	= null; // 캐릭터 오브젝트

	protected Quaternion 				m_rotation;	// 회전값
	protected Vector3					m_position;	// 위치값

	/// <summary>
	/// Track point at the current distance, filled in by TrackPath.GetPath.
	/// </summary>
	protected Vector3 					m_pivot;	// 위치값 중심
	protected Vector3 					m_tempVec3;

	/// <summary>
	/// Holds track coordinates, not world ones: x is distance along the path, wrapping at
	/// TotalDistance, and y is the side offset from the pivot along the track's right.
	/// </summary>
	protected Vector3 					m_realPosition;

	protected List<ShortTrackSkater>	m_deathNote	= new List<ShortTrackSkater>();

	protected Vector3					m_direction;
	
	/// <summary>
	/// Curve amount from GetPath. A value of 0.4 or more counts as a curve, and the value also
	/// scales the lean and heading turn.
	/// </summary>
	protected float 					m_currCurve	= 0.0f;
	protected float						m_prevCurve	= 0.0f;
	/// <summary>
	/// Side offset the skater eases toward; each moving state clamps it to the range from radius/2
	/// to the track width.
	/// </summary>
	protected float						m_sideTarget= 0.0f;
	
	/// <summary>
	/// Progress of the crash hop, running from 0 to π.
	/// </summary>
	protected float						m_timer		= 0.0f;

	private float						m_speedTarget	= 0.0f;

	protected float						m_incourseDelay = 0.0f;
	
	/// <summary>
	/// Used differently by two states. In UpdateStart it counts down to the next
	/// accelerate/hesitate toggle; in UpdatePlay it counts up to a new speed pick every 5 seconds.
	/// </summary>
	private float						m_isAiDelay	= 0.0f;
	private bool						m_isAiAccel	= false;

	protected Vector3					m_basicScale;
	protected Vector3					m_basicScaleShadow;
	protected float						m_basicRadius;

	/// <summary>
	/// Each state method compares this with m_updateState to run its entry block once. Awake sets
	/// both equal, so the first UpdateReady skips its entry block.
	/// </summary>
	protected UpdateState				m_prevUpdateState;
	protected UpdateState				m_updateState;

	protected InvincibleAdd				m_invincible;
	protected bool 						m_prevFever		= false;

	protected AnimationControl			m_animationControl;

	/// <summary>
	/// Guards let SetPosition, Crash and Finish run Awake and Start early without repeating their
	/// setup.
	/// </summary>
	protected bool						m_isAwake	= false;
	protected bool						m_isStart	= false;

	private ShortTrackHurdle[]			m_hurdles	= null; // 장애물 Hurdle
	private ShortTrackHurdle 			m_hurdle	= null; // 현재 장애물

	private float[] moveAudioDelay		= new float[2];
	
	/// <summary>
	/// Seconds left before a deployed coin is removed.
	/// </summary>
	private float m_isCoinLife			= 0.0f;

	protected int m_moveSwitch			= 0;

	// 커브인지 체크 (isCurve를 커브 진입 1프레임전에 체크하기 위해)
	public bool	IsPrevCurve { get; set; }

	// 커브인지 체크
	public bool	IsCurve { get; set; }

	// 순위
	public int Order { get; set; }
	// 스케이터가 한바퀴 돌은 횟수 체크
	public int Count { get; set; }

	// 크래쉬 상태인지 체크
	public bool	IsCrash { get; set; }

	// 스케이터의 스피드
	public float Speed { get; set; }
	// 스케이터의 현재 부과된 힘(Force) (X : F 증가, Z : 횡력)
	public Vector3 Force { get; set; }

	// 스케이터의 트랙 방향
	public Quaternion RefRotation { get; set; }
	// 스케이터의 현재 상태
	public ShortTrackDefine.SkaterState CurrentState { get; set; }
	// 커브 원심력 판정
	public ShortTrackDefine.JudgmentType CentrifugalType { get; set; }

	// 사이드 포지션
	public float SidePosition { get { return m_sideTarget; } }

	// 무적 상태인지 체크
	public bool IsFever { get { return m_invincible != null ? m_invincible.IsPlay : false; } }

	// 실제 위치
	public Vector3 RealPosition { get { return m_realPosition; } }

	// 전체 나아간 거리 (얼마나 나아갔는지 확인용)
	public float TotalDistance { get { return ShortTrackGameSystem.Instance.TrackPath.TotalDistance * Count + m_realPosition.x; } }

	// 옵저버 스케이터 객체 리스트
	public List<ShortTrackSkater> DeathNote { get { return m_deathNote; } }

	// 현재 장애물의 타입
	public ShortTrackDefine.HurdleType CurrentHurdleType { get { return m_hurdle != null ? m_hurdle.hurdleType : ShortTrackDefine.HurdleType.None; } }

	// 그림자
	public GameObject Shadow
	{
		get { return m_shadow; }
		set
		{
			m_shadow = value;
			// Records the shadow's current local scale as its base size, so the value assigned
			// must not be null.
			m_basicScaleShadow = m_shadow.transform.localScale;
		}
	}

	/// <summary>
	/// Takes the first direct child with an Animation as the character resource. Start reads
	/// m_resource without a check, so a non-player skater needs such a child.
	/// </summary>
	void Awake()
	{
		if(m_isAwake == false)
		{
			CurrentState = ShortTrackDefine.SkaterState.Ready;
			
			if(transform.childCount > 0)
			{
				foreach(Transform t in transform)
				{
					if(t.GetComponent<Animation>() != null)
					{
						m_resource = t.gameObject;
						break;
					}
				}
			}
			
			Speed						= 0.0f;
			// m_sideTarget is still 0 here; SetPosition supplies real values later.
			m_realPosition.y			= m_sideTarget;
	
			m_updateState				= UpdateReady;
			m_prevUpdateState			= m_updateState;
	
			m_basicScale				= _transform.localScale;
			m_basicScaleShadow			= Vector3.one;
			m_basicRadius				= radius;

			// Stops the child's skater animation and restarts it after a random 0–1 s, staggering
			// start times between skaters.
			FigureSkaterObject sobject = GetComponentInChildren<FigureSkaterObject>();
			if(sobject != null)
			{
				sobject.skaterAnimation.Stop();
				StartCoroutine(DelayAnimation(sobject));
			}

			m_isAwake	= true;
		}
	}

	// Use this for initialization
	void Start ()
	{
		// Player skaters skip this setup, so this class leaves m_animationControl unset for them
		// and every animation call guarded by a null check is skipped.
		if(isPlayer == true)
		{
			return;
		}

		if(m_isStart == false)
		{
			{
				// Only the first Animation found under the resource is driven.
				Animation [] animation		= m_resource.GetComponentsInChildren<Animation> ();
				if(animation.Length > 0)
				{
					m_animationControl		= new AnimationControl();
					m_animationControl.SetObject(animation[0]);
					m_animationControl.Play(AnimType.Ready, AnimType.None);
				}
			}

			m_isStart	= true;
		}
	}

	// Update is called once per frame
	void Update ()
	{
		// A state may switch m_updateState during its own call; the new state runs from the next
		// frame.
		if(m_updateState != null)
		{
			m_updateState();
		}

		// Publishes the track rotation of the current frame for other code to read.
		RefRotation	= m_rotation;

		// 그림자 위치 업데이트
		if(m_shadow != null)
		{
			// Keeps the shadow under the skater just above the ground, ignoring the crash hop
			// height.
			m_shadow.transform.localPosition = new Vector3(_transform.localPosition.x, 0.02f, _transform.localPosition.z);
		}

		return;
	}

	/// <summary>
	/// Advances the animation queue once per frame, after the state update.
	/// </summary>
	protected virtual void LateUpdate()
	{
		if(m_animationControl != null)
		{
			m_animationControl.Update(Time.deltaTime);
		}
	}

	protected virtual void UpdateReady()
	{
		if(m_prevUpdateState != m_updateState)
		{
			m_prevUpdateState		= m_updateState;
			CurrentState			= ShortTrackDefine.SkaterState.Ready;

			if(m_animationControl != null)
			{
				m_animationControl.Play(AnimType.Ready, AnimType.None);
			}
		}

		// 현재 위치로 커브값 구해오기
		m_prevCurve					= m_currCurve;
		// Fills the pivot, rotation and curve amount for the current distance.
		ShortTrackGameSystem.Instance.TrackPath.GetPath(m_realPosition.x, ref m_pivot, ref m_rotation, ref m_currCurve);

		// 현재 위치로 포지션 갱신
		m_position					= m_pivot + m_rotation * Vector3.right * m_realPosition.y;

		// 캐릭터 방향과 위치 세팅
		transform.position			= m_position;
		transform.rotation			= m_rotation;


		// 플레이중이면 다음 업데이트상태로
		if(ShortTrackGameSystem.Instance.IsPlaying == true)
		{
			// Moves from Ready to Start once the game system reports that play has begun.
			m_updateState			= UpdateStart;
		}
	}

	protected virtual void UpdateStart()
	{
		if(m_prevUpdateState != m_updateState)
		{
			m_prevUpdateState		= m_updateState;
			CurrentState			= ShortTrackDefine.SkaterState.Start;

			if(m_animationControl != null)
			{
				m_animationControl.Play(AnimType.Start, AnimType.None);
			}
		}

		// 힘 변수에 들어 있는것 갱신
		UpdateForce();

		// 현재 위치로 커브값 구해오기
		m_prevCurve					= m_currCurve;
		ShortTrackGameSystem.Instance.TrackPath.GetPath(m_realPosition.x, ref m_pivot, ref m_rotation, ref m_currCurve);

		// 커브 체크
		IsCurve						= (m_currCurve >= 0.4f);

		// 커브에 다가가거나 커브면 다음 업데이트 상태로
		if(IsCurve == true || (m_realPosition.x - 25.0f) >= 30.0f)
		{
			m_updateState											= UpdatePlay;
		}

		m_realPosition.x			+= Time.deltaTime * Speed;
		// Wraps the distance and counts a lap. With TotalDistance 100, x 99.5 advanced by 1
		// becomes 0.5 with Count 1, so the TotalDistance property reads 100.5 and stays
		// continuous.
		if(m_realPosition.x			> ShortTrackGameSystem.Instance.TrackPath.TotalDistance)
		{
			m_realPosition.x		-= ShortTrackGameSystem.Instance.TrackPath.TotalDistance;
			Count++;
		}


		// Ai 정지 가속도 판정
		m_isAiDelay				-= Time.deltaTime;
		// When the countdown reaches zero the mode flips. A hesitation lasts a random 0.15–1 s,
		// but acceleration gets a delay of 0, so it flips back to hesitation on the next frame.
		if(m_isAiDelay <= 0.0f)
		{
			m_isAiDelay			= 0.0f;
			m_isAiAccel			= !m_isAiAccel;

			if(m_isAiAccel == false)
			{
				// False이면 멈칫 세팅
				m_isAiDelay		= UnityEngine.Random.Range(0.15f, 1.0f);
			}
		}

		// 가속도 증감
		if(m_isAiAccel == true)
		{
			m_speedTarget			+= ShortTrackDefine.GetAcceleration();
		}
		else
		{
			m_speedTarget			+= ShortTrackDefine.GetDeceleration() * Time.deltaTime;
		}

		// 최대, 최소 체크
		if(m_realPosition.y <= 0.5f)
		{
			m_realPosition.y		= 0.5f;
		}
		
		m_sideTarget				= Mathf.Clamp(m_sideTarget,	radius * 0.5f, ShortTrackDefine.GetTrackWidth());
		// The start phase keeps speed at least at the minimum; play and finish allow zero.
		m_speedTarget				= Mathf.Clamp(m_speedTarget,
												  ShortTrackDefine.GetMinSpeed(),
												  ShortTrackDefine.GetMaxSpeed());

		// 실제 이동속도 보정
		m_realPosition.y			= Mathf.Lerp (m_realPosition.y, m_sideTarget			, Time.deltaTime);
		Speed						= Mathf.Lerp (Speed, m_speedTarget					, Time.deltaTime);

		m_position					= m_pivot + m_rotation * Vector3.right * m_realPosition.y;

		// The transform follows the computed track point at 15 times that rate, smoothing sudden
		// turns of the path.
		transform.position			= Vector3.Lerp	(transform.position, m_position		, Time.deltaTime * 15.0f);
		transform.rotation			= Quaternion.Slerp (transform.rotation, m_rotation	, Time.deltaTime * 15.0f);
	}

	protected virtual void UpdatePlay()
	{
		if(m_prevUpdateState != m_updateState)
		{
			m_prevUpdateState		= m_updateState;
			CurrentState			= ShortTrackDefine.SkaterState.Play;

			if(m_animationControl != null)
			{
				if(IsCurve == true)
				{
					m_animationControl.Play(AnimType.Curve, AnimType.None);
					// The corner-entry sound plays only when play begins while already inside a
					// curve.
					PlayAudio(audioClip, 5);
				}
				else
				{
					// Fever uses the Start clip on straights.
					m_animationControl.Play(IsFever == true ? AnimType.Start : AnimType.Straight, AnimType.None);
				}
			}
		}

		// 힘 변수에 들어 있는것 갱신
		UpdateForce();


		// 현재 위치로 커브값 구해오기
		m_prevCurve					= m_currCurve;
		ShortTrackGameSystem.Instance.TrackPath.GetPath(m_realPosition.x, ref m_pivot, ref m_rotation, ref m_currCurve);

		// 커브 체크
		IsCurve						= (m_currCurve >= 0.4f);
		// IsPrevCurve keeps the last seen curve flag, so clips switch only when the skater enters
		// or leaves a curve.
		if(IsPrevCurve != IsCurve)
		{
			IsPrevCurve				= IsCurve;

			if(m_animationControl != null)
			{
				if(IsCurve == true)
				{
					m_animationControl.Play(AnimType.Curve, AnimType.None);
				}
				else
				{
					m_animationControl.Play(IsFever == true ? AnimType.Start : AnimType.Straight, AnimType.None);
				}
			}
		}


		// 커브에 진입했으면
		if(IsCurve == true)
		{
			// 원심력 갱신
			UpdateCentrifugalForce(1.0f);

			// 구심력 갱신
			UpdateCentripetalForce(2.0f);
		}


		// 시간만큼 위치 보정
		m_realPosition.x			+= Time.deltaTime * Speed;
		if(m_realPosition.x			> ShortTrackGameSystem.Instance.TrackPath.TotalDistance)
		{
			m_realPosition.x		-= ShortTrackGameSystem.Instance.TrackPath.TotalDistance;
			Count++;
		}


		// Ai 스피드 및 사이드 포지션
		m_isAiDelay					+= Time.deltaTime;
		// Every 5 seconds of play a new target speed is taken for the current game step.
		if(m_isAiDelay >= 5.0f)
		{
			m_isAiDelay				= 0.0f;
			m_speedTarget			= ShortTrackDefine.GetStepSpeedRange(ShortTrackGameSystem.Instance.CurrentGameStep);
		}

		// 최대, 최소 체크
		if(m_realPosition.y <= 0.5f)
		{
			m_realPosition.y		= 0.5f;
		}

		m_sideTarget				= Mathf.Clamp(m_sideTarget,	radius * 0.5f, ShortTrackDefine.GetTrackWidth());
		m_speedTarget				= Mathf.Clamp(m_speedTarget,
													0.0f,
													ShortTrackDefine.GetMaxSpeed());

		// 커브시 원심력 표출
		float currentSpeed			= m_speedTarget * (0.6f * (m_realPosition.y / ShortTrackDefine.GetTrackWidth()) * (m_realPosition.y / ShortTrackDefine.GetTrackWidth()));

		// Speed loss grows with the square of the side offset's share of the track width: 60% of
		// the target at full width, 15% at half width. It is zero where the curve amount is
		// exactly 0.
		if(m_currCurve == 0.0f)
		{
			currentSpeed			= 0.0f;
		}

		// 커브에 따른 회전 계산
		Quaternion tempTiltRot		= Quaternion.AngleAxis(tileAngle * m_currCurve, Vector3.forward);	// 틸팅효과
		Quaternion tempLookRot		= Quaternion.AngleAxis(-45 * m_currCurve, Vector3.up);				// 달리는 방향

		// 실제 이동속도 보정
		m_realPosition.y			= Mathf.Lerp (m_realPosition.y, m_sideTarget			, Time.deltaTime);
		// Speed eases toward the target minus the curve loss.
		Speed						= Mathf.Lerp (Speed, (m_speedTarget - currentSpeed)		, Time.deltaTime);
		
		m_position					= m_pivot + m_rotation * Vector3.right * m_realPosition.y;

		transform.position			= Vector3.Lerp		(transform.position, m_position						, Time.deltaTime * 15.0f);
		transform.rotation			= Quaternion.Slerp	(transform.rotation, m_rotation * tempTiltRot *	tempLookRot	, Time.deltaTime * 15.0f);

		// Coin lifetime counts down only while in the play state.
		UpdateCoin();
	}

	protected virtual void UpdateCrash()
	{
		if(m_prevUpdateState != m_updateState)
		{
			m_prevUpdateState		= m_updateState;
			CurrentState			= ShortTrackDefine.SkaterState.Crash;
			
			if(m_animationControl != null)
			{
				m_animationControl.Play(AnimType.Finish, AnimType.None);
			}
		}

		// Timer Update
		m_timer						+= Time.deltaTime * Mathf.PI;
		if(m_timer					>= Mathf.PI)
		{
			m_timer					 = 0.0f;
			IsCrash					 = false;

			// NPC fever skaters vanish with their shadow after the hop; others snap back to the
			// stored track position and resume play.
			if(isNPCFever == true)
			{
				// 효과 끝나면 그림자 제거 및 비활성화 시킴

				m_shadow.SetActive(false);
				SetActive(false);
			}
			else
			{
				transform.position		= m_position;
				transform.rotation		= m_rotation;
	
				m_updateState			= UpdatePlay;
			}
		}
		else
		{
			// Hop arc: height is m_direction.y·sin(t), peaking halfway, while side and forward
			// offsets grow linearly with t/π up to m_direction.x and z. A y of 4 gives 4 units of
			// height at t = π/2.
			_transform.position		 = m_position;
			_transform.position		+= Vector3.up * Mathf.Sin(m_timer) * m_direction.y;
			_transform.position		+= m_rotation * Vector3.right 	* Mathf.Clamp01(m_timer / Mathf.PI) * m_direction.x;
			_transform.position		+= m_rotation * Vector3.forward	* Mathf.Clamp01(m_timer / Mathf.PI) * m_direction.z;

			// Spins about the vertical axis at 8π rad/s, four turns per second, in the direction
			// of the side throw.
			_transform.rotation	   *= Quaternion.AngleAxis(Time.deltaTime * Mathf.PI * 8 * Mathf.Rad2Deg * Mathf.Sign(m_direction.x), Vector3.up);
		}
	}

	protected virtual void UpdateFinish()
	{
		if(m_prevUpdateState != m_updateState)
		{
			m_prevUpdateState		= m_updateState;
			CurrentState			= ShortTrackDefine.SkaterState.Finish;
			
			if(m_animationControl != null)
			{
				m_animationControl.Play(AnimType.Finish, AnimType.None);
			}
		}

		// 힘 변수에 들어 있는것 갱신
		UpdateForce();


		// 현재 위치로 커브값 구해오기
		m_prevCurve					= m_currCurve;
		ShortTrackGameSystem.Instance.TrackPath.GetPath(m_realPosition.x, ref m_pivot, ref m_rotation, ref m_currCurve);

		// 커브 체크
		IsCurve						= false;


		// 시간만큼 위치 보정
		m_realPosition.x			+= Time.deltaTime * Speed;
		if(m_realPosition.x			> ShortTrackGameSystem.Instance.TrackPath.TotalDistance)
		{
			m_realPosition.x		-= ShortTrackGameSystem.Instance.TrackPath.TotalDistance;
			Count++;
		}


		// 최대, 최소 체크
		if(m_realPosition.y <= 0.5f)
		{
			m_realPosition.y		= 0.5f;
		}
		
		m_sideTarget				= Mathf.Clamp(m_sideTarget,	radius * 0.5f, ShortTrackDefine.GetTrackWidth());
		m_speedTarget				= Mathf.Clamp(m_speedTarget,
												  0.0f,
												  ShortTrackDefine.GetMaxSpeed());
		
		// 현재 위치로 포지션 갱신
		Quaternion tempLookRot		= Quaternion.AngleAxis(-45 * m_currCurve, Vector3.up);				// 달리는 방향
		
		m_realPosition.y			= Mathf.Lerp (m_realPosition.y, m_sideTarget			, Time.deltaTime);
		Speed						= Mathf.Lerp (Speed, m_speedTarget					, Time.deltaTime);
		
		m_position					= m_pivot + m_rotation * Vector3.right * m_realPosition.y;
		
		transform.position			= Vector3.Lerp		(transform.position, m_position						, Time.deltaTime * 15.0f);
		// The finish keeps the heading turn from the curve but drops the lean.
		transform.rotation			= Quaternion.Slerp	(transform.rotation, m_rotation	* tempLookRot		, Time.deltaTime * 15.0f);
	}

	/// <summary>
	/// In curves UpdatePlay pushes outward with factor 1 and pulls back with factor 2 using the
	/// same Speed²/GetCentrifugalForce term, so the side target drops by that term per second
	/// overall.
	/// </summary>
	protected virtual void UpdateCentrifugalForce(float _radius = 2.0f)
	{
		m_sideTarget				+= Time.deltaTime * (Speed * Speed / ShortTrackDefine.GetCentrifugalForce()) * _radius;
	}
	protected virtual void UpdateCentripetalForce(float _radius = 5.0f)
	{
		m_sideTarget				-= Time.deltaTime * (Speed * Speed / ShortTrackDefine.GetCentrifugalForce()) * _radius;
	}

	/// <summary>
	/// Forces Awake and Start if Unity has not run them yet. Then it snaps the skater to distance
	/// move and offset side without easing. With isRun it enters play at full target speed;
	/// otherwise it waits in Ready at speed 0.
	/// </summary>
	public virtual void SetPosition(float move, float side, float speed, bool isRun = false)
	{
		if(m_isAwake == false)
		{
			Awake();
		}

		if(m_isStart == false)
		{
			Start();
		}

		m_realPosition.x	= move;
		m_realPosition.y	= side;
		m_sideTarget		= side;
		
		m_speedTarget		= speed;
		Speed				= isRun == true ? m_speedTarget : 0.0f;

		ShortTrackGameSystem.Instance.TrackPath.GetPath(m_realPosition.x, ref m_pivot, ref m_rotation, ref m_currCurve);
		m_position			= m_pivot + m_rotation * Vector3.right * m_realPosition.y;
		
		transform.position	= m_position;
		transform.rotation	= m_rotation;

		if(isRun == true)
		{
			m_updateState			= UpdatePlay;
		}
		else
		{
			m_updateState			= UpdateReady;
		}
	}

	// 장애물 충돌
	public void Hit(Vector3 direction)
	{
		// 코인(Deploy Type)이 아니라 Hit 타입이면
		if(m_hurdle != null)
		{
			// Notifies and releases the hurdle this skater deployed, if any.
			m_hurdle.Hit();
		}

		m_hurdle = null; 

		// Only NPC fever skaters crash from a hit.
		if(isNPCFever == false)
		{
			StartCoroutine(ReStoreHurdle());
		}
		else
		{
			Crash(direction);
		}
	}

	// 크래쉬
	public virtual void Crash(Vector3 direction)
	{
		if(m_isAwake == false)
		{
			Awake();
		}

		// 이미 크래쉬 상태이면 가볍게 리턴
		if(IsCrash == true)
		{
			return;
		}

		// Random throw: 5–10 sideways in the sign of direction.x, 5–10 forward, 3–5 high.
		// Mathf.Sign returns 1 for 0, so a zero x throws to the positive side.
		IsCrash							= true;
		m_timer							= 0.0f;
		m_direction						= Vector3.zero;
		m_direction.x					= UnityEngine.Random.Range(5.0f, 10.0f) * Mathf.Sign(direction.x);
		m_direction.z					= UnityEngine.Random.Range(5.0f, 10.0f);
		m_direction.y					= UnityEngine.Random.Range(3.0f,  5.0f);
		
		m_updateState					= UpdateCrash;

		if(particle != null)
		{
			// Places the effect 1.5 units above the skater's track position.
			particle.transform.position		= m_position + Vector3.up * 1.5f;
			particle.transform.rotation		= m_rotation;

			particle.Play();
		}

		// 코인(Deploy Type이 아니라 Hit 타입)이면
		if(m_hurdle != null)
		{
			m_hurdle.Hit();
		}

		m_hurdle = null;

		if(isNPCFever == false)
		{
			StartCoroutine(ReStoreHurdle());
		}
	}

	// 피니시
	public virtual void Finish()
	{
		if(m_isAwake == false)
		{
			Awake();
		}

		// UpdateFinish eases Speed down toward this minimum target.
		m_speedTarget	= ShortTrackDefine.GetMinSpeed();
		m_updateState	= UpdateFinish;
	}

	// 장애물 설치
	public virtual void SetHurdle()
	{
		// Fetches one hurdle for each HurdleType value 0–4, so the array index equals the type
		// value DeployItem uses.
		m_hurdles = new ShortTrackHurdle[5];

		for(int i = 0 ; i < 5 ; i++)
		{
			m_hurdles[i] = ShortTrackGameSystem.Instance.GetHurdle((ShortTrackDefine.HurdleType)i);
		}
	}
	public void RemoveHurdle()
	{
		if(m_hurdle != null)
		{
			m_hurdle.Remove();
		}

		m_hurdle = null;
	}

	// 아이템 뿌리기
	public void DeployItem()
	{
		// Requires SetHurdle to have run first.
		if(m_hurdles == null)
		{
			return;
		}

		if(m_hurdle != null)
		{
			// A coin, item box or balloon already deployed blocks a new one; any other hurdle type
			// is replaced.
			switch(m_hurdle.hurdleType)
			{
			case ShortTrackDefine.HurdleType.Coin:
			case ShortTrackDefine.HurdleType.ItemBox:
			case ShortTrackDefine.HurdleType.Balloon:
				return;
			}
		}

		RemoveHurdle();

		// 아이템 박스가 있으면
		if(ShortTrackGameSystem.Instance.IsItemBox == true)
		{
			ShortTrackGameSystem.Instance.IsItemBox = false;
		
			m_hurdle		= m_hurdles[(int)ShortTrackDefine.HurdleType.ItemBox];
			m_hurdle.Deploy(transform, 2.5f, 0.0f, 0.5f);
		}
		// 풍선이 있으면
		else if(ShortTrackGameSystem.Instance.IsBalloon == true)
		{
			ShortTrackGameSystem.Instance.IsBalloon = false;

			m_hurdle		= m_hurdles[(int)ShortTrackDefine.HurdleType.Balloon];
			m_hurdle.Deploy(transform, 2.5f, 0.0f, 0.5f);
		}
		// 코인 먹은게 있으면
		else if(ShortTrackGameSystem.Instance.IsCoinBonus > 0)
		{
			ShortTrackGameSystem.Instance.IsCoinBonus --;

			m_hurdle		= m_hurdles[(int)ShortTrackDefine.HurdleType.Coin];
			// The coin is removed after 10 seconds of play by UpdateCoin.
			m_isCoinLife	= 10.0f;
			m_hurdle.Deploy(transform, 2.5f, 0.0f, 0.5f);
		}
	}

	// 뿌려진 코인 업데이트
	private void UpdateCoin()
	{
		if(m_hurdles == null || m_hurdle == null)
		{
			return;
		}

		if(m_hurdle.hurdleType == ShortTrackDefine.HurdleType.Coin) // 코인인 경우에만
		{
			// 10초간 지속
			m_isCoinLife -= Time.deltaTime;
			// Lifetime is up, so the coin is withdrawn.
			if(m_isCoinLife <= 0.0f)
			{
				m_isCoinLife	= 0.0f;
				RemoveHurdle();
			}
		}
	}

	/// <summary>
	/// Uses up the accumulated force once: it subtracts Force from the track coordinates, Force.y
	/// again from the side target and Force.x from speed, then clears it. Force (2, 0.5, 0) moves
	/// the skater back 2, lowers offset and target by 0.5, and cuts speed by 2.
	/// </summary>
	protected void UpdateForce()
	{
		m_realPosition = m_realPosition - Force;
		m_sideTarget = m_sideTarget - Force.y;
		Speed = Speed - Force.x;

		Force = Vector3.zero;
	}

	public virtual void Dodge()
	{
	}

	public virtual void Push()
	{
	}

	public virtual void OverTake()
	{
	}

	private IEnumerator ReStoreHurdle()
	{
		yield return new WaitForSeconds(1.0f);
	}

	private IEnumerator DelayAnimation(FigureSkaterObject sobject)
	{
		float delay	= UnityEngine.Random.Range(0.0f, 1.0f);
		yield return new WaitForSeconds(delay);
		sobject.skaterAnimation.Play();
	}

	protected bool IsPlayAudio(AudioClip[] audio, int index)
	{
		// Returns false for an empty array or an index at or past its end.
		if(audio.Length == 0 || index >= audio.Length)
		{
			return false;
		}
		
		return AudioManager.Instance.IsPlaying(audio[index]);
	}

	protected void PlayAudio(AudioClip[] audio, int index)
	{
		if(audio.Length == 0 || index >= audio.Length)
		{
			return;
		}
		
		AudioManager.Instance.PlayAudioClip(audio[index]);
	}

	protected void PlayAudio(AudioClip audio)
	{
		if(audio == null)
		{
			return;
		}
		
		// Skips a clip that is already playing so it does not restart.
		if(AudioManager.Instance.IsPlaying(audio) == true)
		{
			return;
		}
		
		AudioManager.Instance.PlayAudioClip(audio);
	}
}

/*
 * Moves a runner along a track path using a swappable per-frame state handler, and drives its
 * animation, face and speed effect. Update calls the handler stored in updateathlet, then
 * FaceChange, then the derived runUpdate. Each handler sets the state fields, samples trackpath at
 * the distance m_realPosition.x, places the runner sideways by m_realPosition.y and then advances
 * the distance. Handlers hand over by reassigning updateathlet: Ready goes to Start once the game
 * system reports play, Start and Curve switch on the curve threshold, Fever returns to Start, and
 * a trigger coroutine inserts Fall. This class does not assign ani, trackpath or the first
 * handler, and Update skips the handler while it is null.
 */
using UnityEngine;
using System.Collections;

public abstract class AthleticRunCharacter : MonoBehaviourObject {
    /// <summary>
    /// Each state handler sets this alongside CurrentState; the Fall handler reports straight and
    /// Play rather than a state of its own.
    /// </summary>
    public enum athleticState{
        Ready,
        Start,
        straight,
        Curve,
        Fever,
        End,
    }
	public AthleticRunDefine.RunState CurrentState { get; set; }
    /// <summary>
    /// The handler that Update calls once per frame. Assigning another method is how the runner
    /// changes state, and the new handler first runs on the next Update.
    /// </summary>
    protected delegate void athleticUpdate();
    protected athleticUpdate updateathlet;
    
    /// <summary>
    /// Start sets the size to 1 and stops the effect, so it shows only once a running handler plays
    /// it. BlendingAni then resizes it by remaining time.
    /// </summary>
    public ParticleSystem SpeedEffect;
    public int RandCharNumber;
    public GameObject EndObject;
    public GameObject ReadyObject;
    public Transform  Readypos;
    public GameObject[] CharFace;
    public athleticState athleticstate;
    /// <summary>
    /// Subtracted from EnemyDistance in OverTake's comparisons. Each overtake delay lowers it and
    /// each fall-behind delay raises it, which moves the point where the player counts as ahead.
    /// </summary>
    public float OverTakeDistanceBonus;
    /// <summary>
    /// Running distance totals for this runner (EnemyDistance) and for the first runner in
    /// AthleticChar (PlyerDistance). Each OverTake call integrates them from their RunSpeed.
    /// </summary>
    public float EnemyDistance;
    public float PlyerDistance;
    
    protected Animation     ani;
    
    public float tileAngle = 45f;

    public float  side;
    public float  startLine;
    public float  RunSpeed;
    public float  m_RandSpeed;
    protected float  m_rivalDelay;
    protected float  m_OverrivalDelay;
    protected bool   m_is_Accel;
    protected float  m_speedTarget;
    public bool     isChrSelect;

    protected  string      m_batonPos = "BatonPosEnd";
    protected  string      m_tiredFace = "Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Neck/Bip001 Head/tired";
    protected  string      m_normal    = "Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Neck/Bip001 Head/normal";
    protected  string      m_fast      = "Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Neck/Bip001 Head/fast";

    private float           AniSpeedRate = 0.3f;
    
    private float            FeverCurrentRunSpeed;
    
    //애니메이션 처리
    protected readonly string Ani_Ready      ="Ready";          //게임준비
    protected readonly string Ani_Batonready ="BatonReady";     //배턴레디
    protected readonly string Ani_Start      ="Start";          //게임시작
    protected readonly string Ani_FastRun    ="FastRun";
    protected readonly string Ani_SlowRun    ="SlowRun";
    protected readonly string Ani_breakRun   ="Break";          //달리기멈춤
    protected readonly string Ani_Fever      ="Fever";          //피버타임
    protected readonly string Ani_Finish     ="BatonEnd";       //피니시
    protected readonly string Ani_FallRun    ="Fall";           //넘어지기
    
    protected AthleticRunTrackPath trackpath;
    protected float FallRand;
    /// <summary>
    /// Edge detection: a handler acts only when isCurve differs from the stored isPrevCurve, so
    /// each curve entry or exit triggers one switch.
    /// </summary>
    protected bool isCurve,isPrevCurve;

    /// <summary>
    /// m_realPosition holds track coordinates: x is the distance along the path and y the sideways
    /// offset. GetPath turns x into m_pivot, m_rotation and m_currCurve, and m_Position is the
    /// resulting world position.
    /// </summary>
    protected Vector3 m_Position;
    protected Vector3 m_realPosition;
    protected Vector3 m_pivot;
    protected Quaternion m_rotation;
    protected float m_currCurve;
    protected float m_prevCurve;
    
    /// <summary>
    /// Name of the clip last started. Handlers compare against it so they don't restart a clip
    /// every frame, and FaceChange picks the face from it.
    /// </summary>
    protected string NowPlayAnimation;
    
    private void Awake() {
        athleticstate = athleticState.Ready;
    }
    
    private void Start() {
        SpeedEffect.startSize = 1f;
        SpeedEffect.Stop();        
    }
    
        /// <summary>
        /// The handler runs before FaceChange so the face matches a clip chosen in the same frame.
        /// </summary>
        private void Update() {
        if( updateathlet != null ) updateathlet();
        
        FaceChange();
		runUpdate();
    }
    public abstract void runInit();
    abstract protected void runUpdate();
    
    /// <summary>
    /// Before the game system is ready, the runner shows ReadyObject at Readypos, plays BatonReady
    /// and walks the path at a fixed 10.5 units per second (about 0.175 per frame at 60 fps). Once
    /// ready, it hides ReadyObject and stands still. Either way it stays in this handler until
    /// IsPlaying is set.
    /// </summary>
    protected virtual void athleticRun_Ready() {
        if( AthleticRunGameSystem.Instance.IsReady) {
            if(ReadyObject.activeSelf)
                ReadyObject.SetActive(false);
            
            athleticstate = athleticState.Ready;
            CurrentState = AthleticRunDefine.RunState.Ready;
            // The Ready clip is played once, when NowPlayAnimation first changes to Ani_Ready.
            if (NowPlayAnimation != Ani_Ready)
            {
                NowPlayAnimation = Ani_Ready;
                ani.Play(Ani_Ready);
            }
            
        }else {
            if(!ReadyObject.activeSelf)
                ReadyObject.SetActive(true);
            
            ReadyObject.transform.rotation = Readypos.rotation;
            ReadyObject.transform.position = Readypos.position;

            athleticstate = athleticState.Ready;
            CurrentState = AthleticRunDefine.RunState.Ready;
            if (NowPlayAnimation != Ani_Batonready) {
                NowPlayAnimation = Ani_Batonready;
                ani.Play(Ani_Batonready);
            }


            trackpath.GetPath( m_realPosition.x, ref m_pivot, ref m_rotation, ref m_currCurve );
            // The offset runs along the path's local right axis: with m_pivot at the origin,
            // identity rotation and y = 2, the runner stands at (2, 0, 0).
            m_Position = m_pivot + m_rotation * Vector3.right * m_realPosition.y;
            _position = m_Position;
            _rotation = m_rotation;

            // The pose is written before the distance grows, so the drawn position trails the
            // track distance by one frame of movement.
            m_realPosition.x += Time.deltaTime * 10.5f; 
        }
  
        // This is checked after either branch, so the switch to Start can happen in the same
        // frame. A ReadyObject still shown by the not-ready branch first cross-fades its own Break
        // clip.
        if( AthleticRunGameSystem.Instance.IsPlaying) {
            if(ReadyObject.activeSelf) {
                Animation anima = ReadyObject.GetComponentInChildren<Animation>();
                anima.CrossFade("Break",0.2f);
            }
            updateathlet = athleticRun_Start;
        }
    }
    
    /// <summary>
    /// The main running state. BlendingAni picks the clip and effect size from the remaining time,
    /// and the runner switches to Curve when the curve value first reaches the threshold.
    /// </summary>
    protected virtual void athleticRun_Start() {
        athleticstate = athleticState.Start;
        CurrentState = AthleticRunDefine.RunState.Start;
        if(!SpeedEffect.isPlaying)
        {
            SpeedEffect.Play();
        }
            
        BlendingAni();

        m_prevCurve = m_currCurve;
        trackpath.GetPath( m_realPosition.x, ref m_pivot, ref m_rotation, ref m_currCurve );
        m_Position = m_pivot + m_rotation * Vector3.right * m_realPosition.y;
        _position = m_Position;
        _rotation = m_rotation;

        m_realPosition.x += Time.deltaTime * RunSpeed;
        // With the threshold at 0.4, a curve value of 0.39 counts as straight and 0.4 counts as
        // curve.
        isCurve = ( m_currCurve >= AthleticRunDefine.curveStartPosition );
        // Leaving a curve only updates isPrevCurve here; the handler stays Start.
        if( isPrevCurve != isCurve ) {
            isPrevCurve = isCurve;
            if( isCurve ) {
                updateathlet = athleticRun_Curve;
            }
        }
    }

    /// <summary>
    /// Same movement as Start, but with a fixed Start clip instead of BlendingAni, and it reports
    /// the Play state.
    /// </summary>
    protected virtual void athleticRun_Straight() {
        athleticstate = athleticState.straight;
         CurrentState = AthleticRunDefine.RunState.Play;
        if (NowPlayAnimation != Ani_Start)
        {
            NowPlayAnimation = Ani_Start;
            ani.Play(Ani_Start);
        }
        
        
        
        m_prevCurve = m_currCurve;
        trackpath.GetPath( m_realPosition.x, ref m_pivot, ref m_rotation, ref m_currCurve );
        m_Position = m_pivot + m_rotation * Vector3.right * m_realPosition.y;
        _position = m_Position;
        _rotation = m_rotation;

        m_realPosition.x += Time.deltaTime * RunSpeed;
        isCurve = ( m_currCurve >= AthleticRunDefine.curveStartPosition );
        if( isPrevCurve != isCurve ) {
            isPrevCurve = isCurve;
            if( isCurve ) {
                updateathlet = athleticRun_Curve;
            }
        }
    }
    
    /// <summary>
    /// Curved-section counterpart of Start: it turns the speed effect on and hides ReadyObject if
    /// it is still shown. It hands back to Start on the first frame the curve value falls below the
    /// threshold.
    /// </summary>
    protected virtual void athleticRun_Curve() {
        if(!SpeedEffect.isPlaying)
        {
            SpeedEffect.Play();
        }
        
        if(ReadyObject.activeSelf) {
            ReadyObject.SetActive(false);
        }
        CurrentState = AthleticRunDefine.RunState.Curve;
        athleticstate = athleticState.Curve;
        
    
        BlendingAni();

        m_prevCurve = m_currCurve;
        trackpath.GetPath( m_realPosition.x, ref m_pivot, ref m_rotation, ref m_currCurve );
        m_Position = m_pivot + m_rotation * Vector3.right * m_realPosition.y;
        _position = m_Position;
        _rotation = m_rotation;

        m_realPosition.x += Time.deltaTime * RunSpeed;
        isCurve = ( m_currCurve >= AthleticRunDefine.curveStartPosition );
        if( isPrevCurve != isCurve ) {
            isPrevCurve = isCurve;
            if( !isCurve ) {
                updateathlet = athleticRun_Start;
            }
        }
    }
    /// <summary>
    /// Moves at RunSpeed times the game system's fever speed, which AthleticRunFeverHit sets to 1.2
    /// or 1.5; with RunSpeed 20 and 1.5 the runner covers 30 units per second. The fast run clip's
    /// speed is set to 3 before it plays.
    /// </summary>
    protected virtual void athleticRun_Fever() {
       athleticstate = athleticState.Fever;
       CurrentState = AthleticRunDefine.RunState.Fever;
        if(NowPlayAnimation != Ani_FastRun)
        {
            ani[Ani_FastRun].normalizedSpeed = 3f;
            ani.Play(Ani_FastRun);
        }

        m_prevCurve = m_currCurve;
        trackpath.GetPath( m_realPosition.x, ref m_pivot, ref m_rotation, ref m_currCurve );
        m_Position = m_pivot + m_rotation * Vector3.right * m_realPosition.y;
        _position = m_Position;
        _rotation = m_rotation;
        
        m_realPosition.x += Time.deltaTime * RunSpeed * AthleticRunGameSystem.Instance.GetFeverSpeed;
        
        // Fever lasts only while the game system reports maximum fever; on the first frame it
        // doesn't, the runner returns to Start.
        if( !AthleticRunGameSystem.Instance.IsMaxFever) {
            updateathlet = athleticRun_Start;
        }
    }
    
    /// <summary>
    /// Final handler with no exit: it cross-fades to the finish clip, shows EndObject when one is
    /// assigned, and keeps moving at RunSpeed.
    /// </summary>
    protected virtual void athleticRun_End() {
        athleticstate = athleticState.End;
        CurrentState = AthleticRunDefine.RunState.Finish;

        
        NowPlayAnimation = Ani_Finish;
        ani.CrossFade(Ani_Finish,0.2f);
        
        if(EndObject != null)
        {
            if(!EndObject.activeSelf)
                EndObject.SetActive(true);
            
        }

        m_prevCurve = m_currCurve;
        trackpath.GetPath( m_realPosition.x, ref m_pivot, ref m_rotation, ref m_currCurve );
        m_Position = m_pivot + m_rotation * Vector3.right * m_realPosition.y;
        _position = m_Position;
        _rotation = m_rotation;
        
        m_realPosition.x += Time.deltaTime * RunSpeed;
        
    }
    
    /// <summary>
    /// Active while FallRival runs: plays the fall clip at normal speed and moves at 80 percent of
    /// RunSpeed (RunSpeed 25 gives 20 units per second). It still switches to Curve on entering a
    /// curve.
    /// </summary>
    protected virtual void athleticRun_Fall()
    {
        athleticstate = athleticState.straight;
        CurrentState = AthleticRunDefine.RunState.Play;
        

        NowPlayAnimation = Ani_FallRun;
        ani[NowPlayAnimation].normalizedSpeed = 1f;
        ani.CrossFade(NowPlayAnimation, 0.2f);  

        m_prevCurve = m_currCurve;
        trackpath.GetPath( m_realPosition.x, ref m_pivot, ref m_rotation, ref m_currCurve );
        m_Position = m_pivot + m_rotation * Vector3.right * m_realPosition.y;
        _position = m_Position;
        _rotation = m_rotation;

        m_realPosition.x += Time.deltaTime * RunSpeed * 0.8f;
        isCurve = ( m_currCurve >= AthleticRunDefine.curveStartPosition );
        if( isPrevCurve != isCurve ) {
            isPrevCurve = isCurve;
            if( isCurve ) {
                updateathlet = athleticRun_Curve;
            }
        }
    }
    
     /// <summary>
     /// Places the runner at track distance move and sideways offset side, and writes the pose at
     /// once without advancing.
     /// </summary>
     protected virtual void SetStartPos( float move, float side, float speed, bool isRun = false ) {
        m_realPosition.x = move;
        m_realPosition.y = side;
        speed = 1f;

        trackpath.GetPath( m_realPosition.x, ref m_pivot, ref m_rotation, ref m_currCurve );
        m_Position = m_pivot + m_rotation * Vector3.right * m_realPosition.y;
        _position = m_Position;
        _rotation = m_rotation;
    }

    
    /// <summary>
    /// Rubber-band speed control. The player counts as ahead when PlyerDistance exceeds
    /// EnemyDistance minus OverTakeDistanceBonus; if the two are exactly equal, neither branch
    /// runs. While the player is ahead, the shared speed target rises and the bonus shrinks; while
    /// behind, the target falls and the bonus grows.
    /// </summary>
    protected void OverTake() {
       	PlyerDistance = PlyerDistance + 
		      ( AthleticRunGameSystem.Instance.AthleticChar[0].RunSpeed * ( 1f * Time.deltaTime) );
	  	EnemyDistance = EnemyDistance + ( RunSpeed * (1f * Time.deltaTime) );
       	if(PlyerDistance > EnemyDistance - OverTakeDistanceBonus) {
            // Delays grow at half of real time, so with RivalOverTakeDelay at 2.5 a new random
            // value is drawn after 5 seconds in this case.
            m_OverrivalDelay += 0.5f * Time.deltaTime;
            if(m_OverrivalDelay >= AthleticRunDefine.RivalOverTakeDelay) {
                m_OverrivalDelay = 0;
                m_RandSpeed = Random.Range(2.5f,3.5f);
                // With m_RandSpeed drawn from 2.5 to 3.5, the bonus drops by 6.25 to 8.75 at each
                // delay.
                OverTakeDistanceBonus -= 2.5f * m_RandSpeed;
            }
            // The target lives on the game system, so every runner calling OverTake moves the same
            // value. The acceleration is added once per frame, and the result is clamped between
            // 20 and the maximum speed plus m_RandSpeed.
            AthleticRunGameSystem.Instance.GetSpeedTarget += AthleticRunDefine.GetAcceletion(); 
            AthleticRunGameSystem.Instance.GetSpeedTarget = Mathf.Clamp(AthleticRunGameSystem.Instance.GetSpeedTarget,20f, AthleticRunDefine.GetMaxSpeed() + m_RandSpeed );   
            // The lerp factor is 30 times the frame time. At 60 fps RunSpeed closes half the gap
            // each frame; at 30 fps or slower the factor reaches 1 and RunSpeed jumps straight to
            // the target.
            RunSpeed = Mathf.Lerp( RunSpeed, AthleticRunGameSystem.Instance.GetSpeedTarget, 30f * Time.deltaTime );
        } else if (PlyerDistance < EnemyDistance - OverTakeDistanceBonus) {
            m_rivalDelay += 0.5f * Time.deltaTime;
            if(m_rivalDelay >= AthleticRunDefine.RivalOverTakeDelay) {
                m_rivalDelay = 0;
                m_RandSpeed = Random.Range(1.3f,1.8f);
                // Drawn from 1.3 to 1.8, this raises the bonus by 3.25 to 4.5 at each delay.
                OverTakeDistanceBonus += 2.5f * m_RandSpeed;
            }
            // Here the deceleration is added to the target, and the clamp that follows keeps it
            // at or above the floor of 20.
            AthleticRunGameSystem.Instance.GetSpeedTarget += AthleticRunDefine.GetDeceletion() * Time.deltaTime ;
            AthleticRunGameSystem.Instance.GetSpeedTarget = Mathf.Clamp( AthleticRunGameSystem.Instance.GetSpeedTarget, 20f, AthleticRunDefine.GetMaxSpeed() + m_RandSpeed ); 
            RunSpeed = Mathf.Lerp( RunSpeed, AthleticRunGameSystem.Instance.GetSpeedTarget, 30f * Time.deltaTime );
        }
    }
    //테스트 주로시간에 따른 애니메이션 스피드 
    public void SetMoveAnimtionSpeed(float moveVecLength)
    {
        
        // Below 3 the Start clip plays at the given speed plus 0.05 (2 gives 2.05); from 3 up,
        // SlowRun plays at a fixed 5. Neither branch updates NowPlayAnimation.
        if(moveVecLength < 3f)
        {
            moveVecLength += 0.05f;
            ani[Ani_Start].normalizedSpeed = moveVecLength;
            ani.CrossFade(Ani_Start, 0.5f);
        }
        else
        {
            moveVecLength = 5;
            ani[Ani_SlowRun].normalizedSpeed = moveVecLength;
            ani.CrossFade(Ani_SlowRun, 0.3f);
        }
        
        // While falling, this runs after the cross-fade above: it switches to Break, sets the
        // normalized time of the three run clips to 2 and stops the runner by zeroing RunSpeed.
        if (NowPlayAnimation == Ani_FallRun)
        {
            moveVecLength = 2f;
            NowPlayAnimation = Ani_breakRun;
            ani.CrossFade(Ani_breakRun, 0.2f);
            ani[Ani_Start].normalizedTime = moveVecLength;
            
            ani[Ani_SlowRun].normalizedTime = moveVecLength;
            ani[Ani_FastRun].normalizedTime = moveVecLength;
            RunSpeed = 0f;
        }
    }

    private void FaceChange()
    {
        // Exactly one of the first three faces is active for the listed clips, and all three are
        // off for any other name, such as null before the first clip. CharFace needs at least
        // three elements.
        CharFace[0].SetActive(NowPlayAnimation == Ani_breakRun || NowPlayAnimation == Ani_SlowRun || NowPlayAnimation == Ani_FallRun ||
                              NowPlayAnimation == Ani_Finish);
        CharFace[1].SetActive(NowPlayAnimation == Ani_Start || NowPlayAnimation == Ani_Ready || NowPlayAnimation == Ani_Batonready);
        CharFace[2].SetActive(NowPlayAnimation == Ani_FastRun);
        
    }
    
    private void BlendingAni()
    {
        // Bands are checked from the lowest up: under 20 gives SlowRun with effect size 5, under
        // 40 gives FastRun with size 3, under 60 gives Start with size 1.5, and nothing changes
        // from 60 up. With 35 remaining, FastRun is used. Only the lowest band lacks a
        // NowPlayAnimation check, so it cross-fades every frame.
        if(AthleticRunGameSystem.Instance.RemainTime < 20f)
        {
            SpeedEffect.startSize = 5f;
            
            NowPlayAnimation = Ani_SlowRun;
            ani[Ani_SlowRun].normalizedSpeed = 3.5f;
            ani.CrossFade(Ani_SlowRun, 0.2f);
        }
        else if(AthleticRunGameSystem.Instance.RemainTime < 40f)
        {
            if (NowPlayAnimation != Ani_FastRun)
            {
                SpeedEffect.startSize = 3f;
                NowPlayAnimation = Ani_FastRun;
                ani[Ani_FastRun].normalizedSpeed = 3.5f;
                ani.CrossFade(Ani_FastRun, 0.2f);
            }
        }
        else if(AthleticRunGameSystem.Instance.RemainTime < 60f)
        {
            if (NowPlayAnimation != Ani_Start)
            {
                SpeedEffect.startSize = 1.5f;
                NowPlayAnimation = Ani_Start;
                ani[Ani_Start].normalizedSpeed = 3.5f;
                ani.CrossFade(Ani_Start, 0.2f);
            }
        }
        
        
        
        
        
    }

    void OnTriggerEnter(Collider col) {
        if(col.tag == "Player") {
            // The integer overload of Random.Range excludes the upper bound, so FallRand is 6 or 7
            // and about half of the contacts with a Player-tagged collider start FallRival.
            FallRand = Random.Range(6,8);
            if(FallRand == 7) {
                    StartCoroutine("FallRival");
               
            }
        };
    }
    IEnumerator FallRival () {
       updateathlet = athleticRun_Fall;
       // The coroutine reaches this wait before the Fall handler has run, so it lasts twice the
       // length of the clip already playing. Afterwards the runner resumes at Start, whatever
       // state it was in.
       yield return new WaitForSeconds(ani[NowPlayAnimation].length * 2);
       
        FallRand = 0f;
       updateathlet = athleticRun_Start;
       
    }
    /// <summary>
    /// Returns the raw track coordinates, not the world position.
    /// </summary>
    public  Vector3 RealPostion { get { return m_realPosition; } }
}

/*
 * Moves a caddy character through the stages of a hole: watching the tee shot, following the ball,
 * watching the putt and reacting at the end. SettingMode places and turns the caddy for a stage,
 * and HoleInResult records whether the putt dropped. Update keeps the idle animation running and
 * snaps the caddy onto named ground colliders below it. After a delay it plays a cheer or a hit
 * animation. On a holed putt it also barks once and slides a cup child from z -50 to -27.
 */
using UnityEngine;

public class GolfCaddy : MonoBehaviourObject
{
    private GolfDefine.ECaddyState m_State;
    private GolfDefine.ECaddyHoleInState m_HoleInState;

    private Ray m_Ray;
    private RaycastHit m_RaycastHit;
    private Vector3 m_Position;
    private Vector3 m_MoveDirection;
    private string m_CollisionName;

    private float m_DelayTimer;
    private float m_DelayTime;
    private bool m_Pass;

    private float m_SoundDelayTimer;
    private bool m_OneSoundPlay;

    public Transform m_Ball;
    public Transform m_HoleCup;
    public Transform m_HoleCupDummyRotation;
    public Animation m_Animation;
    public AudioClip m_BarkSound;

    private void Awake()
    {
        m_Ray.direction = Vector3.down;

        m_State = GolfDefine.ECaddyState.TEE_SHOT_WATCH;
        m_OneSoundPlay = false;
    }

    private void Update()
    {
        m_Ray.origin = m_Position + (Vector3.up * 50.0f);

        // The ray starts 50 units above the stored position, runs 1000 units down and checks only
        // the Default layer, so it can find a surface up to 50 units above that point.
        bool hit = Physics.Raycast(m_Ray, out m_RaycastHit, 1000.0f, 1 << LayerMask.NameToLayer("Default"));
        // A miss leaves the name null, so neither of the snaps below fires.
        m_CollisionName = hit ? m_RaycastHit.collider.name : null;

        switch (m_State)
        {
            case GolfDefine.ECaddyState.TEE_SHOT_WATCH:
                if (m_Animation.IsPlaying(GolfDefine.CADDY_ANIMATION_IDLE) == false)
                {
                    m_Animation.Play(GolfDefine.CADDY_ANIMATION_IDLE);
                }
                // The caddy is moved onto the hit point only while the ray lands on this collider.
                // m_Position is not changed, so the ray keeps starting from the stage's placement.
                if (m_CollisionName == "dummy_rough001")
                {
                    _position = m_RaycastHit.point;
                }
                break;
            case GolfDefine.ECaddyState.BALL_FOLLOW:
                if (m_Animation.IsPlaying(GolfDefine.CADDY_ANIMATION_IDLE) == false)
                {
                    m_Animation.Play(GolfDefine.CADDY_ANIMATION_IDLE);
                }
                break;
            case GolfDefine.ECaddyState.PUTTING_WATCH:
                if (m_HoleInState == GolfDefine.ECaddyHoleInState.NONE)
                {
                    if (m_Animation.IsPlaying(GolfDefine.CADDY_ANIMATION_IDLE) == false)
                    {
                        m_Animation.Play(GolfDefine.CADDY_ANIMATION_IDLE);
                    }
                }
                else
                {
                    // The caddy keeps idling for the delay chosen in HoleInResult, 0.8 s for a
                    // holed putt and 1.0 s for a miss, before reacting.
                    if (m_DelayTimer < m_DelayTime)
                    {
                        m_DelayTimer += Time.deltaTime;
                        if (m_Animation.IsPlaying(GolfDefine.CADDY_ANIMATION_IDLE) == false)
                        {
                            m_Animation.Play(GolfDefine.CADDY_ANIMATION_IDLE);
                        }
                    }
                    else
                    {
                        if (m_HoleInState == GolfDefine.ECaddyHoleInState.HOLE_IN)
                        {
                            // Timers are prepared here for END_HOLE: 0.5 s for the cup slide, and
                            // a fresh sound timer for the single bark.
                            m_Animation.Play(GolfDefine.CADDY_ANIMATION_LIKE);
                            m_State = GolfDefine.ECaddyState.END_HOLE;
                            m_DelayTimer = 0.0f;
                            m_DelayTime = 0.5f;
                            m_SoundDelayTimer = 0.0f;
                            m_OneSoundPlay = false;
                        }
                        else if (m_HoleInState == GolfDefine.ECaddyHoleInState.HOLE_OUT)
                        {
                            // A miss enters END_HOLE without resetting timers, and END_HOLE does
                            // nothing further unless the result is HOLE_IN.
                            m_Animation.Play(GolfDefine.CADDY_ANIMATION_HIT);
                            m_State = GolfDefine.ECaddyState.END_HOLE;
                        }
                    }
                }
                if (m_CollisionName == "dummy_green001")
                {
                    _position = m_RaycastHit.point;
                }
                break;
            case GolfDefine.ECaddyState.END_HOLE:
                if (m_HoleInState == GolfDefine.ECaddyHoleInState.HOLE_IN)
                {
                    m_SoundDelayTimer += Time.deltaTime;
                    // The flag lets the bark play once, about 0.76 s after the cheer starts.
                    if (m_SoundDelayTimer > 0.76f && m_OneSoundPlay == false)
                    {
                        m_OneSoundPlay = true;
                        AudioManager.Instance.PlayAudioClip(m_BarkSound);
                    }
                    if (m_DelayTimer < m_DelayTime)
                    {
                        m_DelayTimer += Time.deltaTime;
                        // Clamping makes the last step land exactly at the end of the slide, so z
                        // finishes at -27.
                        if (m_DelayTimer > m_DelayTime)
                        {
                            m_DelayTimer = m_DelayTime;
                        }
                        Vector3 temp = m_HoleCupDummyRotation.localPosition;
                        // For example, 0.25 s into the 0.5 s slide, t is 0.5 and z is -38.5.
                        temp.z = Mathf.Lerp(-50.0f, -27.0f, m_DelayTimer / m_DelayTime);
                        m_HoleCupDummyRotation.localPosition = temp;
                    }
                }
                break;
        }
    }

    private const float TEE_SHOT_ROTATION = 233.7752f;
    private Vector3 TEE_SHOT_POSOTIN = new Vector3(1106.287f, 30.91727f, -895.3485f);
    public void SettingMode(GolfDefine.ECaddyState _State)
    {
        m_State = _State;
        switch (m_State)
        {
            case GolfDefine.ECaddyState.TEE_SHOT_WATCH:
                // The tee stage uses a fixed position and yaw and puts the cup child back at its
                // local origin.
                _position = m_Position = TEE_SHOT_POSOTIN;
                _rotation = Quaternion.AngleAxis(TEE_SHOT_ROTATION, Vector3.up);
                m_HoleCupDummyRotation.localPosition = Vector3.zero;
                break;
            case GolfDefine.ECaddyState.PUTTING_WATCH:
                _position = m_Position = m_HoleCup.position;
                // The caddy faces from the cup toward the ball, then turns a further 44 degrees
                // about the vertical axis.
                _rotation = Quaternion.LookRotation(m_Ball.transform.position - m_HoleCup.position) * Quaternion.AngleAxis(44.0f, Vector3.up);
                m_HoleCupDummyRotation.localPosition = Vector3.forward * -50.0f;
                // Only this stage clears the result, which lets HoleInResult take the next putt's
                // outcome.
                m_HoleInState = GolfDefine.ECaddyHoleInState.NONE;
                break;
        }
    }

    public void HoleInResult(GolfDefine.ECaddyHoleInState _HoleInState)
    {
        // The first result after a reset wins; later calls are ignored until
        // SettingMode(PUTTING_WATCH) clears it.
        if (m_HoleInState == GolfDefine.ECaddyHoleInState.NONE)
        {
            m_HoleInState = _HoleInState;
            m_DelayTimer = 0.0f;
            switch (_HoleInState)
            {
                case GolfDefine.ECaddyHoleInState.HOLE_IN:
                    m_DelayTime = 0.8f;
                    break;
                case GolfDefine.ECaddyHoleInState.HOLE_OUT:
                    m_DelayTime = 1.0f;
                    break;
            }
        }
    }
}

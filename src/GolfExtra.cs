/*
 * A crowd extra drawn as a textured card that turns to face the main camera horizontally, bobs up
 * and down and animates by state. Awake picks its sprite cell from a table row chosen by the type.
 * SettingState then picks bounce and animation settings. Update applies the bounce and, in NORMAL,
 * alternates between two horizontally adjacent cells; in HAPPY_ROTATION it flips the card half a
 * turn each second.
 */
using UnityEngine;

public class GolfExtra : MonoBehaviourObject
{
    public enum EExtraType
    {
        TYPE1,
        TYPE2,
        TYPE3,
        TYPE4,
        TYPE5,
        TYPE6,
        TYPE7,
        TYPE8,
        TYPE9,
        TYPE10,
    }

    /// <summary>
    /// The horizontal texture-offset step between a character's two frames.
    /// </summary>
    private const float IMAGE_WIDTH_ADD_OFFSET  = 0.25f;
    private const float IMAGE_HEIGHT_ADD_OFFSET = 0.25f;

    /// <summary>
    /// Sets the bounce phase; a later change into NORMAL resets it to 0.
    /// </summary>
    public float Timer { set { m_Timer = value; } }

    private Material        m_CharacterMaterial;
    private Vector3         m_Position;
    private Quaternion      m_AnimationRotation;
    private Quaternion      m_Rotation;

    public EExtraType m_Type;
    private GolfDefine.EExtraState m_State;

    private float           m_JumpSpeed;
    private float           m_JumpPower;
    private float           m_Timer;

    private float           m_AnimationTimer;
    private float           m_AnimationTime;
    private float           m_OffsetX;
    private float           m_OffsetY;
    private float           m_AddOffsetX;

    private void Awake()
    {
        // The placed position is kept as the base that the bounce is added to.
        m_Position                  = _position;
        m_Rotation                  = Quaternion.identity;
        m_AnimationRotation         = Quaternion.identity;

        m_Timer                     = 0.0f;
        m_AnimationTimer            = 0.0f;
        m_AnimationTime             = 0.0f;
        m_OffsetX                   = GolfDefine.EXTRA_TYPE_OFFSET[(int)m_Type, 0];
        m_OffsetY                   = GolfDefine.EXTRA_TYPE_OFFSET[(int)m_Type, 1];

        m_CharacterMaterial         = _transform.GetChild(0).renderer.material;
        m_CharacterMaterial.SetTextureOffset("_MainTex", new Vector2(m_OffsetX + m_AddOffsetX, m_OffsetY));
    }

    private void Update()
    {
        Vector3 temp        = Camera.main.transform.position;
        // Flattening the camera point to the extra's height keeps the facing rotation about the
        // vertical axis only.
        temp.y              = _position.y;
        m_Rotation          = Quaternion.LookRotation(_position - temp);

        m_Timer             += Time.deltaTime * m_JumpSpeed;
        // Height is |cos(timer)| times the jump power. With speed 10 and power 1.5, each hop lasts
        // π/10, about 0.31 s, and peaks 1.5 units above the base; with speed and power at 0, the
        // extra stays still.
        _position           = m_Position + (Vector3.up * Mathf.Abs(Mathf.Cos(m_Timer)) * m_JumpPower);

        switch (m_State)
        {
            case GolfDefine.EExtraState.NORMAL:
                m_AnimationTimer        += Time.deltaTime;
                if (m_AnimationTimer > m_AnimationTime)
                {
                    m_AnimationTimer = 0.0f;
                    // The cell toggles between the base and the one 0.25 to its right every 0.7 to
                    // 1.0 seconds.
                    if (m_AddOffsetX == 0.0f)
                    {
                        m_AddOffsetX = IMAGE_WIDTH_ADD_OFFSET;
                    }
                    else
                    {
                        m_AddOffsetX = 0.0f;
                    }
                    m_CharacterMaterial.SetTextureOffset("_MainTex", new Vector2(m_OffsetX + m_AddOffsetX, m_OffsetY));
                }
                break;
            case GolfDefine.EExtraState.HAPPY:
                break;
            case GolfDefine.EExtraState.HAPPY_ROTATION:
                m_AnimationTimer    += Time.deltaTime;
                if (m_AnimationTimer > m_AnimationTime)
                {
                    m_AnimationTimer = 0.0f;
                    // Each second the card gains a half turn on top of the camera-facing rotation,
                    // so it alternates between front and back.
                    m_AnimationRotation *= Quaternion.AngleAxis(180.0f, Vector3.up);
                }
                break;
        }
        _rotation                   = m_Rotation * m_AnimationRotation;
    }

    public void SettingState(GolfDefine.EExtraState _State)
    {
        // Repeating the current state does nothing, so timers and bounce are not restarted.
        if (m_State == _State)
        {
            return;
        }
        m_State                 = _State;

        m_AnimationTimer        = 0.0f;

        switch (m_State)
        {
            case GolfDefine.EExtraState.NORMAL:
                m_AnimationTime         = Random.Range(0.7f, 1.0f);
                m_AddOffsetX            = 0.0f;
                m_Timer                 = 0.0f;

                // Each extra bounces or stands still at random, chosen again every time it enters
                // NORMAL.
                int temp                = Random.Range(0, 2);
                if (temp == 0)
                {
                    m_JumpSpeed = 10.0f;
                    m_JumpPower = 1.5f;
                }
                else
                {
                    m_JumpSpeed = 0.0f;
                    m_JumpPower = 0.0f;
                }
                break;
            case GolfDefine.EExtraState.HAPPY:
                break;
            case GolfDefine.EExtraState.HAPPY_ROTATION:
                m_AnimationTime         = 1.0f;
                m_AddOffsetX            = IMAGE_WIDTH_ADD_OFFSET;
                break;
        }
        m_CharacterMaterial.SetTextureOffset("_MainTex", new Vector2(m_OffsetX + m_AddOffsetX, m_OffsetY));
    }
}

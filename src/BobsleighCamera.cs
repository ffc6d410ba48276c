/*
 * Makes the camera follow the player's bobsleigh in LateUpdate at a fixed offset. It adds a
 * speed-scaled looping sway and a one-shot shake started by Shake. It also eases the field of view
 * between the standard and speed-up values whenever max fever turns on or off. Awake captures the
 * offset, so bobsleigh must already be assigned then for the offset to be relative to it.
 */
using UnityEngine;

public class BobsleighCamera : MonoBehaviourObject
{
    // インスペクタ表示変数
    public BobsleighRadialBlur radialBlur;
    public BobsleighPlayer bobsleigh;

    // 内部変数
    private Vector3 m_offsetPos = Vector3.zero;
    private Quaternion m_offsetRot = Quaternion.identity;

    private BobsleighDefine.DriveType m_driveState;
    private Misc.Shaking m_base = new Misc.Shaking();
    private Misc.Shaking m_shaking = new Misc.Shaking();
    private Vector3 m_shakeDir = Vector3.forward;

    private float m_delta;

    private float m_explosion = 0.0f;
    private bool m_prevFever = false;

    void Awake()
    {
        // The position offset is the start pose minus the bobsleigh's position. The rotation
        // offset is kept as-is and later applied after the bobsleigh's rotation.
        m_offsetRot = transform.localRotation;
        m_offsetPos = transform.localPosition;
        if (bobsleigh != null)
        {
          m_offsetPos = m_offsetPos - bobsleigh.transform.localPosition;
        }

        m_delta = 1.0f;
        m_base.Initialize();
        // m_base loops for the whole run because the last argument is true; m_shaking is only
        // started by Shake.
        m_base.Play(10.0f, 1.0f, true);
        m_shaking.Initialize();
    }

    // Update is called once per frame
    void LateUpdate() 
    {
        if( bobsleigh == null ) { return; }

        if (m_prevFever != BobsleighGameSystem.Instance.IsMaxFever)
        {
            m_prevFever = BobsleighGameSystem.Instance.IsMaxFever;
            // Restarts the one-second FOV ease whenever the fever flag flips.
            m_delta = 0.0f;
        }
        if (m_explosion > 0.0f)
        {
            m_explosion -= Time.deltaTime * 3.0f;
            if (m_explosion <= 0.0f) { m_explosion = 0.0f; }
        }

        // The ratio is 1 when Speed equals the converted first maxSpeed entry and above 1 at
        // faster steps. At rest it is 0, and the sway below vanishes.
        var ratio = BobsleighGameSystem.Instance.Speed / Misc.KMPHtoMPS(BobsleighDefine.maxSpeed[0]);
        var pos = Vector3.zero;
        var rot = Quaternion.identity;

        if (m_base.Update(Time.deltaTime))
        {
            m_base.freq = ratio * 5.0f;
            pos = bobsleigh.transform.localRotation * Vector3.up * m_base.currStrength * 0.00125f * ratio;
            rot = Quaternion.AngleAxis(m_base.currStrength * 0.0375f * ratio, bobsleigh.transform.localRotation * Vector3.right);
        }

        if (m_shaking.Update(Time.deltaTime))
        {
            // Shake stores the axis in m_shakeDir's direction and the strength in its length. A
            // zero-length vector gives a zero angle and no rotation.
            rot *= Quaternion.AngleAxis(m_shaking.currStrength * m_shakeDir.magnitude, bobsleigh.transform.localRotation * m_shakeDir.normalized);
        }

        _transform.localPosition = bobsleigh.transform.localPosition + bobsleigh.transform.localRotation * m_offsetPos + pos;
        _transform.localRotation = bobsleigh.transform.localRotation * m_offsetRot * rot;

        if (BobsleighGameSystem.Instance.IsPlaying)
        {
            if (BobsleighGameSystem.Instance.IsMaxFever)
            {
                // m_delta climbs from 0 to 1 over one second and is then held at 1, which keeps
                // the target FOV.
                camera.fieldOfView = BobsleighUtility.easeInQuad(BobsleighDefine.cameraStandardFov, BobsleighDefine.cameraSpeedUpFov, m_delta);
                m_delta += Time.deltaTime;
                if (m_delta > 1.0f) { m_delta = 1.0f; }
            }
            else
            {
                camera.fieldOfView = BobsleighUtility.easeInQuad(BobsleighDefine.cameraSpeedUpFov, BobsleighDefine.cameraStandardFov, m_delta);
                m_delta += Time.deltaTime;
                if (m_delta > 1.0f) { m_delta = 1.0f; }
            }
        }
    }

    /// <summary>
    /// Only the sign of angle matters. Zero rolls about right with strength _power; negative tilts
    /// about forward at three times _power; positive tilts about the opposite direction.
    /// </summary>
    public void Shake(float angle, float _power)
    {
        m_explosion = 3.0f;
        m_shakeDir = Vector3.right * _power;
        if( angle < 0.0f )
        {
            m_shakeDir = Vector3.forward * _power * 3.0f;
        }
        else if( angle > 0.0f )
        {
            m_shakeDir = -Vector3.forward * _power * 3.0f;
        }
        m_shaking.Play(10.0f, 1.0f, false);
    }
}

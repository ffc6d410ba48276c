using UnityEngine;

/// <summary>
/// The sled. While the game is played it speeds up to the game's top speed, runs along the rails,
/// and is steered sideways by touch (a finger left or right of the screen centre) or else by tilting
/// the device. It picks up what it touches, crashes into bombs, and counts the bombs it goes by. On
/// the finish rail it brakes to a stop at the rail's end.
/// </summary>
public class BobsleighPlayer : MonoBehaviourObject
{
    // Speed gained or lost per second while it is under or over the top speed.
    private static readonly float Acceleration = Misc.KMPHtoMPS(20.0f);

    private BobsleighDefine.DriveType m_driveState = BobsleighDefine.DriveType.Normal;
    private float m_speed;
    private float m_distance;
    private float m_side;
    private float m_steer;
    private BobsleighDecoration m_speedLine;

    public float Speed { get { return m_speed; } }
    public bool IsFinish { get { return m_driveState == BobsleighDefine.DriveType.Stop; } }

    void Update()
    {
        BobsleighGameSystem system = BobsleighGameSystem.Instance;
        BobsleighRail rail = system.CurrentRail;
        if (rail == null) { return; }

        if (system.IsPlaying)
        {
            float deltaTime = Time.deltaTime;
            UpdateDrive(system, rail, deltaTime);
            UpdateSteer(system, deltaTime);

            m_distance += m_speed * deltaTime;
            while (m_distance >= rail.Length)
            {
                if (!system.railManager.NextRail())
                {
                    m_distance = rail.Length;
                    break;
                }
                m_distance -= rail.Length;
                rail = system.CurrentRail;
            }
            rail.Catmull.IsPercent = m_distance / rail.Length;
            CheckHurdles(system);
            UpdateSpeedLine(system);
        }

        Vector3 position;
        Quaternion rotation;
        rail.GetPose(m_distance, m_side, out position, out rotation);
        _transform.position = position;
        _transform.rotation = rotation * Quaternion.AngleAxis(m_steer, Vector3.up);
    }

    private void UpdateDrive(BobsleighGameSystem system, BobsleighRail rail, float deltaTime)
    {
        float maxSpeed = system.MaxSpeed;
        if (system.IsManagerFinish && rail == system.railManager.RailList.Last.Value)
        {
            // Brakes evenly so as to stop at the end of the finish rail.
            float remain = Mathf.Max(rail.Length - m_distance - 0.5f, 0.5f);
            m_speed = Mathf.Max(m_speed - m_speed * m_speed / (2.0f * remain) * deltaTime, 0.0f);
            m_driveState = (m_speed < 0.1f || m_distance >= rail.Length) ? BobsleighDefine.DriveType.Stop : BobsleighDefine.DriveType.Breaking;
            if (m_driveState == BobsleighDefine.DriveType.Stop) { m_speed = 0.0f; }
        }
        else if (m_speed < maxSpeed)
        {
            m_driveState = BobsleighDefine.DriveType.Accelerate;
            m_speed = Mathf.Min(m_speed + Acceleration * deltaTime, maxSpeed);
        }
        else if (m_speed > maxSpeed)
        {
            m_driveState = BobsleighDefine.DriveType.Decelerate;
            m_speed = Mathf.Max(m_speed - Acceleration * deltaTime, maxSpeed);
        }
        else
        {
            m_driveState = BobsleighDefine.DriveType.Normal;
        }
    }

    /// <summary>
    /// The input (-1 left to 1 right) turns the sled up to moveRange degrees; the sled then slides
    /// sideways with its speed, within the track's width. With no input it straightens out
    /// recoveryStrength times faster.
    /// </summary>
    private void UpdateSteer(BobsleighGameSystem system, float deltaTime)
    {
        float input;
        if (InputHelper.IsPress)
        {
            float half = Screen.width * 0.5f;
            input = Mathf.Clamp((InputHelper.TouchPos.x - half) / half, -1.0f, 1.0f);
        }
        else
        {
            input = ReadTilt(system);
        }
        if (Mathf.Abs(input) < BobsleighDefine.sideMove) { input = 0.0f; }

        float rate = deltaTime * BobsleighDefine.smoothMove * BobsleighDefine.sideMove * (input == 0.0f ? BobsleighDefine.recoveryStrength : 1.0f);
        m_steer = Mathf.Lerp(m_steer, input * BobsleighDefine.moveRange, rate);

        float edge = BobsleighRail.SlotSide(BobsleighDefine.tileWidth - 1);
        m_side = Mathf.Clamp(m_side + m_speed * Mathf.Sin(m_steer * Mathf.PI / 180.0f) * deltaTime, -edge, edge);
    }

    /// <summary>
    /// Sideways tilt times the option's sensitivity. Each sample also goes into the tilt average that
    /// is saved between plays; when the game uses that average, tilts inside its safety zone count as none.
    /// </summary>
    private float ReadTilt(BobsleighGameSystem system)
    {
        float tilt = Input.acceleration.x;
        system.SetTiltAverage(Mathf.Abs(tilt));
        if (system.IsUseTiltAverage && Mathf.Abs(tilt) <= system.IsTiltSafetyZone) { return 0.0f; }
        return Mathf.Clamp(tilt * BobsleighDefine.GetSencitivity(system.IsTiltHigh), -1.0f, 1.0f);
    }

    /// <summary>
    /// Tests the hurdles of the rail the sled is on and of the next one. Sizes are (length, width).
    /// </summary>
    private void CheckHurdles(BobsleighGameSystem system)
    {
        Vector2 size = BobsleighDefine.playerCollision;
        float offset = 0.0f;
        int count = 0;
        foreach (BobsleighRail rail in system.railManager.RailList)
        {
            foreach (BobsleighHurdle hurdle in rail.Hurdles)
            {
                if (hurdle.IsDone) { continue; }
                Vector2 hurdleSize = BobsleighDefine.GetHurdleCollision(hurdle.hurdleType);
                float along = offset + hurdle.Distance - m_distance;
                float across = hurdle.Side - m_side;
                float reach = (size.x + hurdleSize.x) * 0.5f;
                float width = (size.y + hurdleSize.y) * 0.5f;
                if (along < -reach)
                {
                    hurdle.Pass(Mathf.Abs(across) < width + BobsleighRail.SlotWidth);
                }
                else if (along <= reach && Mathf.Abs(across) < width)
                {
                    hurdle.Hit();
                    if (hurdle.hurdleType == BobsleighDefine.HurdleType.Bomb || hurdle.hurdleType == BobsleighDefine.HurdleType.MiniBomb)
                    {
                        Crash(system, across);
                    }
                }
            }
            offset += rail.Length;
            if (++count >= 2) { break; }
        }
    }

    /// <summary>
    /// A crash costs crashBreakValue of the speed, the combo and one game step, unless the equipped
    /// skill's chance (IgnoreCrashPercent) saves the sled.
    /// </summary>
    private void Crash(BobsleighGameSystem system, float across)
    {
        system.ExcellentAvoid = false;
        system.IsIgnoreCrash = Random.Range(0.0f, 1.0f) < system.IgnoreCrashPercent;
        if (system.IsIgnoreCrash) { return; }

        m_speed *= 1.0f - BobsleighDefine.crashBreakValue;
        system.ComboStop();
        system.HoldGameStep();
        if (system.GameCamera != null)
        {
            system.GameCamera.Shake(across, 1.0f);
        }
    }

    /// <summary>
    /// Speed lines run along the sled at top speed and during fever.
    /// </summary>
    private void UpdateSpeedLine(BobsleighGameSystem system)
    {
        bool isFast = system.IsMaxSpeed || system.IsMaxFever;
        if (isFast && m_speedLine == null)
        {
            m_speedLine = system.GetDecoration(BobsleighDefine.DecorationType.SpeedLine);
            if (m_speedLine != null) { m_speedLine.Deploy(_transform, Vector3.zero, Quaternion.identity); }
        }
        else if (!isFast && m_speedLine != null)
        {
            m_speedLine.Remove();
            m_speedLine = null;
        }
    }
}

using UnityEngine;

/// <summary>
/// Runs the relay race of the athletic run scene by itself, without the menu: ReadyTime seconds of
/// ready, RaceTime seconds of race, then the result. Each tap of the player fills the fever gauge
/// (it drains a point a second); FeverTapCount points give FeverTime seconds of fever, with the fever
/// hit and the fever camera. At the end the runners are ranked by the distance they ran, and the
/// player's rank and score (the rank's score plus the fever hits) are shown.
/// </summary>
public class AthleticRunGameSystem : MonoBehaviour
{
    /// <summary>
    /// Fever camera shot; the order follows AthleticRunDefine.ScoreType, which scores the fever hit.
    /// </summary>
    public enum FeverCamera
    {
        Perfect,
        Greate,
        Normal,
    }

    private enum State
    {
        Ready,
        Play,
        End,
    }

    private const float ReadyTime = 3.0f;
    private const float RaceTime = 60.0f;
    private const float FeverTime = 5.0f;
    private const float FeverTapCount = 20.0f;
    private const float CameraCutTime = 2.0f;
    private const int CameraAngleCount = 4;

    private static readonly Vector3 FollowOffset = new Vector3(0.0f, 3.0f, -8.0f);
    // Perfect looks at the runner from the front, Greate from the side, Normal from high behind.
    private static readonly Vector3[] FeverOffsets = { new Vector3(0.0f, 1.5f, 4.0f), new Vector3(4.0f, 2.0f, 0.0f), new Vector3(0.0f, 6.0f, -10.0f) };

    /// <summary>
    /// The runners; [0] is the player's.
    /// </summary>
    public AthleticRunCharacter[] AthleticChar;
    public AudioClip CameraShot;
    public Transform raceCamera;
    public UILabel resultLabel;

    private static AthleticRunGameSystem m_instance;
    private State m_state = State.Ready;
    private float m_readyTime;
    private float m_remainTime = RaceTime;
    private float m_feverPoint;
    private float m_feverTime;
    private float m_hitScore;
    private FeverCamera m_feverCameraType = FeverCamera.Normal;

    public static AthleticRunGameSystem Instance { get { return m_instance; } }
    public bool IsReady { get { return m_state == State.Ready; } }
    public bool IsPlaying { get { return m_state == State.Play; } }
    public bool IsMaxFever { get { return m_feverTime > 0.0f; } }
    public float RemainTime { get { return m_remainTime; } }
    /// <summary>
    /// The rivals' shared speed target.
    /// </summary>
    public float GetSpeedTarget { get; set; }
    /// <summary>
    /// Fever run speed factor, 1 until a fever hit raises it.
    /// </summary>
    public float GetFeverSpeed { get; set; }
    /// <summary>
    /// Angle of the fever shot round the runner, in quarter turns; a new one every CameraCutTime.
    /// </summary>
    public int GetFeverCameraRand { get; set; }
    /// <summary>
    /// Time since the last fever camera cut.
    /// </summary>
    public float GetUiDelayTime { get; set; }
    /// <summary>
    /// Setting the shot of a fever hit also scores the hit.
    /// </summary>
    public FeverCamera GetFeverCameraType
    {
        get { return m_feverCameraType; }
        set
        {
            m_feverCameraType = value;
            m_hitScore += AthleticRunDefine.GetScore((AthleticRunDefine.ScoreType)value);
        }
    }

    void Awake()
    {
        m_instance = this;
        GetFeverSpeed = 1.0f;
    }

    void Start()
    {
        foreach (AthleticRunCharacter runner in AthleticChar)
        {
            runner.runInit();
        }
        resultLabel.gameObject.SetActive(false);
    }

    void Update()
    {
        if (m_state == State.Ready)
        {
            m_readyTime += Time.deltaTime;
            if (m_readyTime >= ReadyTime) { m_state = State.Play; }
        }
        else if (m_state == State.Play)
        {
            UpdatePlay();
        }
        UpdateCamera();
    }

    private void UpdatePlay()
    {
        m_remainTime = Mathf.Max(m_remainTime - Time.deltaTime, 0.0f);

        if (IsMaxFever)
        {
            m_feverTime -= Time.deltaTime;
            GetUiDelayTime += Time.deltaTime;
            if (GetUiDelayTime >= CameraCutTime)
            {
                GetUiDelayTime = 0.0f;
                GetFeverCameraRand = Random.Range(0, CameraAngleCount);
            }
        }
        else
        {
            m_feverPoint = InputHelper.IsPressed ? m_feverPoint + 1.0f : Mathf.Max(m_feverPoint - Time.deltaTime, 0.0f);
            if (m_feverPoint >= FeverTapCount)
            {
                m_feverPoint = 0.0f;
                m_feverTime = FeverTime;
                GetFeverSpeed = 1.0f;
                GetFeverCameraType = FeverCamera.Normal;
                GetFeverCameraRand = Random.Range(0, CameraAngleCount);
                GetUiDelayTime = 0.0f;
            }
        }

        if (m_remainTime <= 0.0f)
        {
            Finish();
        }
    }

    private void Finish()
    {
        m_state = State.End;
        m_feverTime = 0.0f;

        // A rival level with the player or past it ranks ahead of the player.
        float distance = AthleticChar[0].RealPostion.x;
        int rank = 1;
        for (int i = 1; i < AthleticChar.Length; i++)
        {
            if (AthleticChar[i].RealPostion.x >= distance) { rank++; }
        }
        float score = AthleticRunDefine.testScore[Mathf.Min(rank, AthleticRunDefine.testScore.Length) - 1] + m_hitScore;

        resultLabel.text = string.Format("Rank {0}  Score {1}", rank, (int)score);
        resultLabel.gameObject.SetActive(true);
        Debug.Log("AthleticRun result: rank " + rank + " of " + AthleticChar.Length + ", score " + (int)score);
    }

    /// <summary>
    /// The camera follows the player's runner from behind; during fever it takes the fever shot.
    /// </summary>
    private void UpdateCamera()
    {
        if (raceCamera == null || AthleticChar.Length == 0) { return; }
        Transform runner = AthleticChar[0].transform;
        Vector3 offset = FollowOffset;
        if (IsMaxFever)
        {
            offset = Quaternion.AngleAxis(GetFeverCameraRand * 90.0f, Vector3.up) * FeverOffsets[(int)m_feverCameraType];
        }
        raceCamera.position = runner.position + runner.rotation * offset;
        raceCamera.LookAt(runner.position + Vector3.up);
    }
}

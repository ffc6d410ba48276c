using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A tennis ball: served by the opponent, it flies along a queued path of points towards the
/// player; a tap while it crosses the timing note returns it towards the opponent's court, aimed at
/// a lit target zone when the timing was good. The return scores once, when the ball lands or when
/// the opponent hits it first; a ball that passes the player unreturned is a miss.
/// </summary>
public class TennisBall : MonoBehaviourObject
{
    public const int RECEIVE_PLAYER = 0;	// flying to the player, who must hit it
    public const int RECEIVE_ENEMY = 1;		// returned, flying to the opponent

    public int m_iItemEffect;				// racket effect (0 none, 1-3 for the rackets 6009-6011): each step makes returns 10% faster
    public Vector3 m_pathcenter;			// landing point of the current flight; the opponent runs there

    public float m_flightTime = 1.2f;		// seconds for one flight at difficulty 1
    public float m_arcHeight = 1.5f;		// height of the arc over the straight line
    public int m_pathPoints = 16;			// points queued per flight
    public float m_lateRange = 1.0f;		// how far past the note end a tap still reaches the ball

    TennisMainGame m_runs;
    Queue<Vector3> m_queuepath = new Queue<Vector3>();
    bool m_isPlaying;
    int m_receivetype = -1;
    float m_movespeed = 1.0f;
    float m_stepLength;
    int m_landIndex;						// points left in the queue when the ball lands
    bool m_isScored;
    int m_niceLevel = -1;					// timing tier of the player's return, -1 when aimed off the zones
    ParticleSystem m_shootEffect;

    void Awake()
    {
        m_runs = FindObjectOfType(typeof(TennisMainGame)) as TennisMainGame;
    }

    public bool isPlaying()
    {
        return m_isPlaying;
    }

    public int get_receivetype()
    {
        return m_receivetype;
    }

    public float get_movespeed()
    {
        return m_movespeed;
    }

    public Queue<Vector3> get_queuepath()
    {
        return m_queuepath;
    }

    public void SetShootEffect(ParticleSystem effect)
    {
        m_shootEffect = effect;
    }

    /// <summary>
    /// The opponent serves: the ball starts at the opponent's racket and flies to the player.
    /// </summary>
    public void begin_serveball()
    {
        Vector3 start = m_runs.m_eplayer._position;
        start.y += 1.0f;
        _position = start;
        m_isPlaying = true;
        enqueue_playerpath();
    }

    /// <summary>
    /// Queues a flight from where the ball is to the player's hitting point, at the game's current
    /// difficulty (faster at max fever).
    /// </summary>
    public void enqueue_playerpath()
    {
        Vector3 end = m_runs.m_tennisnote.m_noteend.position;
        end.x += Random.Range(-1.0f, 1.0f);
        end.y = 1.0f;

        m_movespeed = m_runs.get_difficult() * (TennisGameSystem.Instance.IsMaxFever ? 1.5f : 1.0f);
        m_receivetype = RECEIVE_PLAYER;
        m_niceLevel = -1;
        EnqueuePath(end, Vector3.Lerp(_position, end, 0.75f));
    }

    /// <summary>
    /// Scores the player's return once: the shot score, plus the nice-shot bonus of the timing tier
    /// when the ball came down in a lit target zone. A return that missed the zones breaks the combo.
    /// </summary>
    public void add_tennisscore()
    {
        if (m_isScored || m_receivetype != RECEIVE_ENEMY)
            return;

        m_isScored = true;

        int zone = FindScoreZone(m_pathcenter);
        int nice = 0;
        if (zone > -1 && m_niceLevel > -1)
        {
            nice = TennisDefine.GAMELEVEL_SCORE(m_niceLevel);
            m_runs.GameLevle = m_niceLevel;
        }
        else
        {
            m_runs.m_txtMiss.gameObject.SetActive(true);
            m_runs.m_txtMiss.Stop();
            m_runs.m_txtMiss.Play();
        }

        bool isFever = TennisGameSystem.Instance.IsMaxFever;
        int point = (isFever ? TennisDefine.FEVERSHOT_SCORE() : TennisDefine.SHOT_SCORE()) + nice;
        int combo = nice > 0 ? TennisGameSystem.Instance.Combo : -1;

        m_runs.play_goaleffect(this, nice > 0 ? zone : -1);
        m_runs.add_tennisscore(this, point, combo, nice, !isFever);
    }

    void Update()
    {
        if (!m_isPlaying || TennisGameSystem.Instance.CurrentGameState != GameBase.GameState.Play)
            return;

        if (m_receivetype == RECEIVE_PLAYER && InputHelper.IsPressed && IsInHitRange())
        {
            ReceiveByPlayer();
        }

        Move(m_stepLength * m_movespeed * Time.deltaTime / m_flightTime * m_pathPoints);
    }

    void Move(float distance)
    {
        while (m_queuepath.Count > 0 && distance > 0.0f)
        {
            Vector3 next = m_queuepath.Peek();
            float left = Vector3.Distance(_position, next);
            if (left > distance)
            {
                _position = _position + (next - _position) * (distance / left);
                return;
            }

            _position = next;
            distance -= left;
            m_queuepath.Dequeue();

            if (m_receivetype == RECEIVE_ENEMY && m_queuepath.Count == m_landIndex)
            {
                add_tennisscore();
            }
        }

        if (m_queuepath.Count == 0)
        {
            EndPath();
        }
    }

    /// <summary>
    /// The end of a flight nobody hit: past the player it is a miss, past the opponent the return
    /// has scored on landing. Either way the ball leaves play.
    /// </summary>
    void EndPath()
    {
        if (m_receivetype == RECEIVE_PLAYER)
        {
            m_runs.m_txtMiss.gameObject.SetActive(true);
            m_runs.m_txtMiss.Stop();
            m_runs.m_txtMiss.Play();
            m_runs.add_tennisscore(this, 0, -1, 0, false);
        }
        else
        {
            add_tennisscore();
        }

        m_isPlaying = false;
        m_receivetype = -1;
        m_runs.leaved_ball(this);
    }

    /// <summary>
    /// The timing ring: from the note's start marker to a little past its end marker.
    /// </summary>
    bool IsInHitRange()
    {
        float z = _position.z;
        float start = m_runs.m_tennisnote.m_notestart.position.z;
        float end = m_runs.m_tennisnote.m_noteend.position.z;
        return z <= start && z >= end - m_lateRange;
    }

    /// <summary>
    /// Timing tier of a tap: 3 right at the note's end marker, falling with the distance from it;
    /// -1 when too early or too late for a nice shot.
    /// </summary>
    int GetTimingLevel()
    {
        float start = m_runs.m_tennisnote.m_notestart.position.z;
        float end = m_runs.m_tennisnote.m_noteend.position.z;
        float accuracy = 1.0f - Mathf.Abs(_position.z - end) / Mathf.Abs(start - end);

        if (accuracy >= 0.95f) return 3;
        if (accuracy >= 0.85f) return 2;
        if (accuracy >= 0.7f) return 1;
        if (accuracy >= 0.5f) return 0;
        return -1;
    }

    void ReceiveByPlayer()
    {
        m_niceLevel = GetTimingLevel();
        m_runs.receive_tennisball(this);

        if (m_shootEffect != null)
        {
            m_shootEffect.transform.position = _position;
            m_shootEffect.Stop();
            m_shootEffect.Play();
        }

        Vector3 enemy = m_runs.m_eplayer._position;
        Vector3 land;
        GameObject zone = m_niceLevel > -1 ? FindLitZone() : null;
        if (zone != null)
        {
            land = zone.transform.position;
        }
        else
        {
            // Off the zones: a short ball between the net and the opponent.
            land = new Vector3(enemy.x + Random.Range(-2.0f, 2.0f), 0.0f, enemy.z * 0.3f);
        }
        land.y = 0.0f;

        Vector3 end = land + (land - _position).normalized * 4.0f;
        end.y = 1.0f;

        m_movespeed = m_runs.get_difficult() * (1.0f + 0.1f * m_iItemEffect);
        m_receivetype = RECEIVE_ENEMY;
        m_isScored = false;
        EnqueuePath(end, land);

        m_runs.m_eplayer.set_targetball(this);
    }

    /// <summary>
    /// Queues an arc from the ball to end that comes down at land; m_pathcenter is the landing point.
    /// </summary>
    void EnqueuePath(Vector3 end, Vector3 land)
    {
        m_queuepath.Clear();

        Vector3 start = _position;
        float landRate = Mathf.Clamp01(Vector3.Distance(start, land) / Mathf.Max(Vector3.Distance(start, end), 0.001f));
        int landPoint = Mathf.Clamp(Mathf.RoundToInt(landRate * m_pathPoints), 1, m_pathPoints);

        for (int i = 1; i <= m_pathPoints; i++)
        {
            Vector3 point;
            if (i <= landPoint)
            {
                float t = (float)i / landPoint;
                point = Vector3.Lerp(start, land, t);
                point.y = Mathf.Lerp(start.y, land.y, t) + m_arcHeight * 4.0f * t * (1.0f - t);
            }
            else
            {
                float t = (float)(i - landPoint) / (m_pathPoints - landPoint);
                point = Vector3.Lerp(land, end, t);
                point.y = Mathf.Lerp(land.y, end.y, t) + m_arcHeight * 0.5f * 4.0f * t * (1.0f - t);
            }
            m_queuepath.Enqueue(point);
        }

        m_pathcenter = land;
        m_landIndex = m_pathPoints - landPoint;
        m_stepLength = Vector3.Distance(start, end) / m_pathPoints;
    }

    GameObject FindLitZone()
    {
        List<GameObject> lit = new List<GameObject>();
        foreach (GameObject zone in m_runs.m_colider_score)
        {
            if (zone.activeSelf)
                lit.Add(zone);
        }
        return lit.Count > 0 ? lit[Random.Range(0, lit.Count)] : null;
    }

    /// <summary>
    /// Index of the lit target zone whose ground area (position and local scale on x and z) holds the
    /// point, or -1.
    /// </summary>
    int FindScoreZone(Vector3 point)
    {
        for (int i = 0; i < m_runs.m_colider_score.Length; i++)
        {
            GameObject zone = m_runs.m_colider_score[i];
            if (!zone.activeSelf)
                continue;

            Vector3 center = zone.transform.position;
            Vector3 size = zone.transform.localScale;
            if (Mathf.Abs(point.x - center.x) <= size.x * 0.5f && Mathf.Abs(point.z - center.z) <= size.z * 0.5f)
                return i;
        }
        return -1;
    }
}

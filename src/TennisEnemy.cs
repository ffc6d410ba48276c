/*
 * Drives the computer opponent. set_targetball picks a spot near the ball's path and starts a run,
 * Update moves it there, and it swings forehand or backhand once the ball comes close enough.
 * Serving is timed: set_serveball_start plays a forehand, and as its timer drops through 0.5 the
 * main game is asked to put a ball in play. m_runenable and m_readyfind step through run, arrive,
 * wait and swing; EndSwingAttack returns to idle, and StartSwingAttack sends the ball back and
 * scores it.
 */
using UnityEngine;
using System.Collections.Generic;

public class TennisEnemy : MonoBehaviourObject
{
	public ParticleSystem m_feveraura;
    Animation m_anim;

    Vector3 m_destination = Vector3.zero;
    Vector3 m_velocity;

    TennisBall m_targetball;
    /// <summary>
    /// Set on arrival; while true and no swing clip is playing, Update may start a swing.
    /// </summary>
    bool m_readyfind = false;
    bool m_runenable = false;

    float m_movespeed = 0.0f;

   	/// <summary>
   	/// Counts down from 0.65 during a serve; zero means no serve is in progress.
   	/// </summary>
   	float m_timer_serveball_normal = 0;

    TennisMainGame m_runs;

    void Awake()
    {
        m_anim = GetComponentInChildren<Animation>();
        m_runs = FindObjectOfType(typeof(TennisMainGame)) as TennisMainGame;
    }

    void Start()
    {
        m_destination = Vector3.zero;
        m_velocity = Vector3.zero;
        m_feveraura.gameObject.SetActive(false);
    }

    float get_distance(Vector3 a, Vector3 b)
    {
        return Mathf.Sqrt(Mathf.Pow(b.x - a.x, 2) + Mathf.Pow(a.y - b.y, 2));
    }

   	public float get_timer_serveball_normal()
   	{
   		return m_timer_serveball_normal;
   	}

    void Update()
    {
        if (m_timer_serveball_normal > 0.0f)
        {
            float last_timer = m_timer_serveball_normal;
            m_timer_serveball_normal -= Time.deltaTime;

            if (m_timer_serveball_normal <= 0.0f)
            {
                m_timer_serveball_normal = 0.0f;
                m_anim.Play("tennis_e_idle");
            }

            // Fires once, as the timer crosses 0.5, which is 0.15 s after the serve began.
            if (last_timer > 0.5f && m_timer_serveball_normal <= 0.5f)
            {
                m_runs.start_serveball(false);	
            }
        }
        
        if (m_runenable)
        {
            Vector3 cur_direction = m_destination - _position;
            
            // Velocity is a unit vector, so speed is 10 times m_movespeed: 15 or 35 units per
            // second.
            _position += m_velocity * Time.deltaTime * (10 * m_movespeed);
            
            Vector3 new_direction = m_destination - _position;
            
            // Arrival is being within 0.1, or any step that ends farther away than it began, which
            // catches an overshoot; the enemy snaps to the spot and waits to swing.
            if (new_direction.magnitude < 0.1f || cur_direction.magnitude < new_direction.magnitude)
            {
                _position = m_destination;

                m_anim.Stop();
                m_anim.Play("tennis_e_idle");
                
                m_runenable = false;
                m_readyfind = true;
            }
        }

        if (m_targetball != null && m_readyfind && !m_anim.IsPlaying("tennis_e_backhand") && !m_anim.IsPlaying("tennis_e_forehand"))
        {
            // How far ahead of the enemy the ball may be before a swing starts: 7 units in max
            // fever or at difficulty above 1.5, otherwise 5.
            float predict_distance = TennisGameSystem.Instance.IsMaxFever || m_runs.get_difficult() > 1.5f ? 7.0f : 5.0f;
            
            if (m_targetball._position.z > _position.z - predict_distance)
            {
                m_readyfind = false;

                m_anim.Stop();
                // Forehand when the ball has the larger x.
                m_anim.Play(_position.x < m_targetball._position.x ? "tennis_e_forehand" : "tennis_e_backhand");
                // Both clip speeds are set after Play, at 2.5 in max fever.
                m_anim["tennis_e_forehand"].speed = TennisGameSystem.Instance.IsMaxFever ? 2.5f : 1.0f;
                m_anim["tennis_e_backhand"].speed = TennisGameSystem.Instance.IsMaxFever ? 2.5f : 1.0f;
            }
        }
    }

    /********************************************
     * set_targetball
     ********************************************/
    public void set_targetball(TennisBall ball)
    {
        m_targetball = ball;
        m_readyfind = false;

        Queue<Vector3> qpath = ball.get_queuepath();

        // With one path point or fewer the ball is still targeted, but the enemy does not move.
        if (qpath.Count > 1)
        {
            // next destination
            m_destination.x = ball.m_pathcenter.x;
            m_destination.z = ball.m_pathcenter.z;
            if (m_destination.z > 9.3f)
                m_destination.z = 9.3f;

            m_destination.y = _position.y;

            // Stops one unit short on the near side: from x 3 toward a path centre at 0 it runs to
            // 1.
            m_destination.x += m_destination.x < _position.x ? 1.0f : -1.0f;

            // run start
            m_velocity = m_destination - _position;
            // Chosen before Normalize, while the vector still holds the full distance to run.
            m_movespeed = (m_velocity.magnitude >= 6.0f || ball.get_movespeed() > 1.5f) ? 3.5f : 1.5f;

            m_velocity.Normalize();

            m_anim.Stop();
            m_anim.Play(_position.x < m_destination.x ? "tennis_e_runright" : "tennis_e_runleft");

            m_runenable = true;
        }
    }

    public void set_serveball_start()
    {
        m_timer_serveball_normal = 0.65f;
        m_anim.Stop();
        m_anim.Play("tennis_e_forehand");
    }

    /********************************************
     * StartSwingAttack
     ********************************************/
    void StartSwingAttack()
    {
        // Acts only for receive type 1; the score is added only while the ball still has path
        // points queued.
        if (m_targetball != null && m_targetball.get_receivetype() == 1)
        {
            if (m_targetball.get_queuepath().Count > 0)
                m_targetball.add_tennisscore();

            m_targetball.enqueue_playerpath();
        }
    }

    /********************************************
     * EndSwingAttack
     ********************************************/
    void EndSwingAttack()
    {
        // Cleared so no new swing starts until the next run sets it again on arrival.
        m_readyfind = false;
        m_anim.Stop();
        m_anim.Play("tennis_e_idle");
    }
}

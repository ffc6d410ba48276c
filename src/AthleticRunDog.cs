/*
 * Moves a dog with a NavMeshAgent: it idles until the game system reports play, then chases one of
 * the playerTrsn transforms and picks another at random whenever it gets close. Update counts down
 * a timer, sets the run clip speed and then calls the handler in updatedogFunc. DogReady hands
 * over to DogRun, which raises RunSpeed in steps of 8 as the timer expires and lowers it by 4 on
 * each arrival.
 */
using UnityEngine;

public class AthleticRunDog : MonoBehaviour
{
    private delegate void updatedog();
    private updatedog updatedogFunc;

    public ParticleSystem speedEffect;
    public Transform[] playerTrsn;
    
    public float WalkSpeed;
    public float RunSpeed;
    private int m_charNum;

    
    private Animation ani;
    private NavMeshAgent naviAgent;
    
    private float m_anispeed = 0f;
    private float m_Runspeed = 0f;
    private string aniIdle = "Idle2";
    private string aniRun = "Run";
    private string NowPlayAnimation;

    private float ResetTime;
    /// <summary>
    /// Counts down from Start in every state, so the first speed step in DogRun can come about 9.9
    /// seconds after Start; each step resets it to 2.
    /// </summary>
    private float timeAccelSpeed = 10f;
    private float IdleAniSpeedRate = 1f;
    private float runAniSpeedRate = 1f;

	// Use this for initialization
	void Start () {
        naviAgent = GetComponent<NavMeshAgent>();
        ani = GetComponentInChildren<Animation>();
        
        // Both clips loop so the handlers can leave them running; the effect starts stopped, and
        // DogReady is the first handler.
        ani[aniIdle].wrapMode = WrapMode.Loop; 
        ani[aniRun].wrapMode = WrapMode.Loop;

        speedEffect.startSize = 0.5f;
        speedEffect.Stop();
        
        updatedogFunc = DogReady;
	}
	
	// Update is called once per frame
	void Update () {
        timeAccelSpeed -= 1 * Time.deltaTime;
        // Runs before the handler, so a run clip chosen in this frame gets the 5.5 speed on the
        // next Update.
        DogAnimationPlay(5.5f);
        if( updatedogFunc != null ) updatedogFunc();
    }
    
    private void DogReady() {
        naviAgent.speed = 1f;
        
        if (NowPlayAnimation != aniIdle)
        {
            NowPlayAnimation = aniIdle;
            ani.CrossFade(aniIdle, 0.2f);
        }

        
        if (AthleticRunGameSystem.Instance.IsPlaying) {
            updatedogFunc = DogRun;
        }
        
    }
    private void DogIdle()
    {
        naviAgent.speed = 1f;
        if (NowPlayAnimation != aniIdle)
        {
            NowPlayAnimation = aniIdle;
            ani.CrossFade(aniIdle, 0.2f);
        }
    }
    
    private void DogRun()
    {
        // Starting from a RunSpeed of 10, the steps give 18, 26 and 34, then stop because 34 is
        // not below 34.
        if(timeAccelSpeed < 0.1f && RunSpeed < 34f)
        {
            timeAccelSpeed = 2;
            RunSpeed += 8;
            
        }
        naviAgent.speed = RunSpeed;
        
        // Within 2.5 units, the dog idles, slows by 4 when above 10 and picks a new target index.
        // The destination set to its own position is replaced by the new target's position at the
        // end of this method.
        if (naviAgent.remainingDistance < 2.5f)
        {
            NowPlayAnimation = aniIdle;
            ani.CrossFade(aniIdle, 0.2f);
            if(RunSpeed > 10)
            {
                RunSpeed -= 4f;
            }

            // The integer Random.Range excludes the upper bound, giving a valid index for a
            // non-empty array; with an empty array it returns 0 and the lookup below throws.
            m_charNum = Random.Range(0, playerTrsn.Length);
            
            naviAgent.destination = this.transform.position;
        }
        else
        {
            if(!speedEffect.isPlaying)
            {
                speedEffect.Play();
            }
                
            if (NowPlayAnimation != aniRun)
            {
                NowPlayAnimation = aniRun;
                ani.CrossFade(aniRun, 0.2f);
            }
        }
        
        // Until the first arrival m_charNum is 0, so the dog first chases playerTrsn[0].
        naviAgent.destination = playerTrsn[m_charNum].position;
    }

        /// <summary>
        /// Each pressed frame raises the run clip speed by 0.3 until it passes 5 and holds
        /// ResetTime at 0.2. Once released, ResetTime falls by 0.2 per second, so after about 0.5
        /// seconds the idle clip returns at speed 1.
        /// </summary>
        private void playerInputSpeed()
    {
        if(AthleticRunGameSystem.Instance.IsPlaying)
        {
            if (InputHelper.IsPressed)
            {
                if(!speedEffect.isPlaying)
                {
                    speedEffect.Play();
                }
                    
            
            
                ResetTime = 0.2f;

                if (m_anispeed < 5f)
                {
                    m_anispeed += 0.3f;
                    
                }
            
                NowPlayAnimation = aniRun;
            
                ani[NowPlayAnimation].normalizedSpeed = m_anispeed;
            
                ani.CrossFade(aniRun, 0.2f);
            }
            else
            {
                ResetTime -= 0.2f * Time.deltaTime;
            
                if (ResetTime < 0.1f)
                {
                    if(speedEffect.isPlaying)
                    {
                        speedEffect.Play();
                    }
                    m_anispeed = 1f;
                
                    NowPlayAnimation = aniIdle;
            
                    ani[NowPlayAnimation].normalizedSpeed = m_anispeed;
            
                    ani.CrossFade(aniIdle, 0.2f);
                }
            
            }
        }
       
    }
    
    //테스트 주로시간에 따른 애니메이션 스피드 
    
    private void DogAnimationPlay(float MoveLength)
    {
        // Only the run clip is touched, and only while it is current: its speed becomes 5.5 times
        // runAniSpeedRate, which is 1.
        if(NowPlayAnimation == aniRun)
        {
            ani[aniRun].normalizedSpeed = MoveLength * runAniSpeedRate;
        }

    }
    
}

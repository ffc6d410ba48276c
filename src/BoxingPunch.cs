/*
 * Animates the player's gloves for one punch and shows hit particles. BoxingMainGame calls
 * add_puncheffect when a resolved hit has nonzero power, then begin_attack with the flags that
 * update_touch built. Awake links back to the game for sounds and builds a small pool of particle
 * copies.
 */
using UnityEngine;

public class BoxingPunch : MonoBehaviourObject
{
	/// <summary>
	/// Bit flags: the low two bits pick a side, and the next three pick the punch type;
	/// update_touch ORs one of each.
	/// </summary>
	public const int EA_Left		= (1)<<0;
	public const int EA_Right		= (1)<<1;
	
	public const int EA_Stright		= (1)<<2;
	public const int EA_Uppercut	= (1)<<3;
	public const int EA_Hook		= (1)<<4;
	
	Animation m_punchtail;
	BoxingMainGame m_runs;
	GameObject[] m_puhcheffect;
	
	void Awake()
	{
		m_runs = FindObjectOfType(typeof(BoxingMainGame)) as BoxingMainGame;

		m_punchtail = GameObject.Find("effect_tail").GetComponent<Animation>();

		GameObject objs = GameObject.Find("Punch effect");
		if (objs != null)
		{
			if (objs.particleSystem != null)
			{
				// Four inactive clones of the scene's punch effect form a pool, so up to four hits
				// can show at once.
				m_puhcheffect = new GameObject[4];
				for (int i=0; i<4; i++)
				{
					m_puhcheffect[i] = Instantiate(objs) as GameObject;
					m_puhcheffect[i].SetActive(false);
				}
			}
		}
		
		_animation.Play("punchidle");
	}

	void OnDestroy()
	{
		m_puhcheffect = null;
	}

	void Start()
	{
	}

	void Update()
	{
	}

	public void add_puncheffect(BoxingEnemy em)		// 킥!, 빡!, 꽈!
	{
		// Kind 1 gets a higher effect offset (1.55 instead of 1.4 above the enemy).
		float adpower = em.m_kind==1 ? 1.55f : 1.4f;
		foreach (GameObject ffc in m_puhcheffect)
		{
			// Reuses the first clone that is inactive or finished; if all four are busy, no effect
			// is shown.
			if (!ffc.activeSelf || !ffc.particleSystem.isPlaying)
			{
				ffc.SetActive(true);
				ffc.transform.position = 
					new Vector3(	em._position.x+Random.Range(0f,0.1f),
								em._position.y+adpower,
								em._position.z-0.5f);
				ffc.particleSystem.Play();
				break;
			}
		}
	}

	public void begin_attack(int type)
	{
		_animation.Stop();

		// An uppercut is checked first and plays no punch sound. Other punches pick one of two
		// sounds at random, and clear Left means right.
		if ( 0 != (type & EA_Uppercut) )	// uppercut
		{
			_animation.Play("uppercut");
			m_punchtail.Play("tail_upper");
		}
		else
		{
			m_runs.play_wave( Random.Range(0,100)<50 ? (int)SoundTable.PUNCHINGBAG_PUNCH2 : (int)SoundTable.PUNCHINGBAG_PUNCH3);
			if ( 0 != (type & EA_Stright) )
			{
				if ( 0 != (type & EA_Left) )
				{
					_animation.Play("leftstraight");
					m_punchtail.Play("tail_lstraight");
				}
				else
				{
					_animation.Play("rightstraight");
					m_punchtail.Play("tail_rstraight");
				}
			}
			else
			{
				if ( 0 != (type & EA_Left) )
				{
					_animation.Play("lefthook");
					m_punchtail.Play("tail_lhook");
				}
				else
				{
					_animation.Play("righthook");
					m_punchtail.Play("tail_rhook");
				}
			}
		}
	}
}

/*
 * Runs a boxing round: it spawns enemies from a pattern table, turns screen taps into punches,
 * resolves each punch shortly afterwards against every enabled enemy, and reports knockouts to
 * BoxingGameSystem.Instance. Update moves from Ready to Play, and in Play, UpdatePlay calls
 * update_runs (timers, hit resolution, spawning) before update_touch (input), then advances the
 * item, balloon and coin schedules. A tap only stores m_catttype and arms m_timer_attack, so
 * damage lands on the next update_runs pass. Start must run InitEquipment before m_currrent_punch
 * can be looked up from the gloves.
 */
using System.Collections.Generic;
using UnityEngine;

public class BoxingMainGame : GameBase
{
	public BoxingUI boxingUI;
	public BoxingItemBox boxingItemBox;
	public BalloonBase balloonBase;
	public BalloonManager balloonManager;

	public IngameItemCoins ingameItemCoins;

	public BoxingEnemy[] m_mobs;		// 机器人&女性
	public Camera m_uicamera;
	public Camera m_gamecamera;
	public GameObject m_fireLock_woman;
	public GameObject m_fireLock_man;
	public BoxingUIScoreCombo m_txtscore;
	public UISlider m_slider_firelock;
	public UISlider m_slider_firelock_man;

	public AudioClip[] m_snd;
	public IngameItemCoin[] m_coins;
	public BoxCollider[] m_hitcollid;
	public GameObject m_warning;
	public GameObject m_feverfocus;
	public float m_time_reduce;

	public GameObject m_ringobject;

	public GameObject m_playerobject;
	public GameObject m_misspreventUI;
	public GameObject m_gentlemanaUI;

	/// <summary>
	/// Spawn gate: update_runs spawns only when this is at least 5 and then zeroes it. It starts at
	/// 5 so the first update spawns; later spawns wait for set_time_mobappear.
	/// </summary>
	private float m_timer_mobappear;
	/// <summary>
	/// Accumulates seconds toward each 10-second step that raises m_time_reduce.
	/// </summary>
	private float m_timer_mobalive;

	/// <summary>
	/// Enemy kinds in spawn order, read cyclically starting at m_pattern_ptr.
	/// </summary>
	private int[] m_patterns = new int[100];
	private int m_pattern_ptr;
	
	private List<BoxingEnemy> m_womans = new List<BoxingEnemy>();
	private float m_timer_mob_woman;
	/// <summary>
	/// Percent chance (against a 0–99 roll) that a spawn after a man becomes a woman; it grows over
	/// time and caps at 70.
	/// </summary>
	private float m_persent_woman;
	/// <summary>
	/// Set once m_persent_woman reaches its cap; from then on a woman spawns alongside the man
	/// instead of replacing him.
	/// </summary>
	private bool m_womanduplication;

	/// <summary>
	/// Kind of the enemy that was current before the latest set_curretmob call; stays -1 until one
	/// is replaced or re-initialized.
	/// </summary>
	private int m_prevmob;
	private int m_mob_healthpoint;

	private BoxingEnemy m_curmob;
	/// <summary>
	/// Seconds left on the screen lock; update_touch ignores taps while it is positive.
	/// </summary>
	private float m_timer_firelock;

	private int m_killcount;

	private int m_catttype;
	/// <summary>
	/// Delay before a tap's punch is resolved; update_touch sets 0.01 and update_runs applies
	/// damage when it runs out.
	/// </summary>
	private float m_timer_attack;
	private BoxingCamShake m_camerashake;
	private int m_hitpoint;
	/// <summary>
	/// Score summed during max fever; any knockout outside max fever resets it to 0.
	/// </summary>
	private int m_point_fever;

	private int m_combocount;
	/// <summary>
	/// Camera z captured in Awake; update_runs alternates around it.
	/// </summary>
	private float m_camposition;
	private GameObject m_playerGloves;
	private bool m_have_missitem;

	private int m_fever_champsnd;
	private BoxingPunch m_currrent_punch;
	
	private float m_difficult;
	
	void Awake()
	{
		m_timer_mobappear = 5f;
		m_persent_woman	= 10f;
		m_prevmob = -1;
		m_mob_healthpoint = 3;
		m_hitpoint = 3;
		m_timer_mobalive = 0f;

		m_camposition = m_gamecamera.transform.position.z;

		// Base pattern cycles kinds 0, 1, 7, 8 through all 100 slots.
		int[] arrs = new int[4]{0,1,7,8};
		for (int i = 0; i < 100; ++i)
			m_patterns[i] = arrs[i%4];

		// One random slot in each block of five is then overwritten with kind 3, 4 or 5. The
		// condition stops after i = 90, so slots 95–99 keep only the base cycle.
		int[] arrs2 = new int[3]{3,4,5};
		for (int i = 0, qt=5; (i+qt) < 100 ; i+=qt)
			m_patterns[i+UnityEngine.Random.Range(0, qt)] = arrs2[UnityEngine.Random.Range(0, arrs2.Length)];

		m_pattern_ptr = UnityEngine.Random.Range(0, m_patterns.Length);
	}

	void OnDestroy()
	{
		// Stops the looping versus track that Start begins.
		AudioManager.Instance.StopAudioClip(m_snd[(int)SoundTable.VERSUS_IN]);
	}

	void Start()
	{
		Application.targetFrameRate = CommonDefine.applicationFrameLate;

		InitGame();
		BoxingGameSystem.Instance.Init(this);
		SetGameSystemBase(BoxingGameSystem.Instance);
		
		this.InitEquipment();
		// Stays null if no glove bundle loaded; later punch calls check for null.
		m_currrent_punch = m_playerGloves != null ? m_playerGloves.GetComponentInChildren<BoxingPunch>() : null;
		
		foreach (BoxingEnemy mb in m_mobs)
		{
			// Women are the enemies with m_iswoman above 0; find_woman picks only from this list.
			if (mb.m_iswoman > 0)
				m_womans.Add(mb);
		}

		m_fireLock_woman.SetActive(false);
		m_fireLock_man.SetActive(false);
		
		AudioManager.Instance.PlayAudioClip(m_snd[(int)SoundTable.VERSUS_IN], true, true);

		m_have_missitem = BoxingGameSystem.Instance.IsSportItemMode;

		ReadyGame();
	}

	/// <summary>
	/// Loads the gloves from the equipped item's asset bundle, or the default boxing asset when
	/// nothing is equipped, and places them at the player object's origin. Unload(false) frees the
	/// bundle but keeps the instantiated gloves.
	/// </summary>
	void InitEquipment()
	{
		Equipment equipment = EquipmentManager.Instance.GetCurrentGameEquipment();
		string assetFullPath;
		if (equipment == null)
		{
			assetFullPath = EquipmentResources.Instance.GetDefaultAssetFullPath(CommonDefine.Game.Boxing);
		}
		else
		{
			assetFullPath = EquipmentResources.Instance.GetAssetFullPath(equipment.EquipmentInfoData.AssetID);
		}
		
		AssetBundle assetbundle = AssetBundle.CreateFromFile(assetFullPath);
		if(assetbundle != null)
		{
		    Object inst = assetbundle.Load("equip");
			m_playerGloves = (GameObject)Instantiate(inst);
			m_playerGloves.transform.parent = m_playerobject.transform;
			m_playerGloves.transform.localPosition = new Vector3(0f, 0f, 0f);
		    assetbundle.Unload(false);
		}		
	}

	/// <summary>
	/// Makes mb the current enemy: it records the old kind in m_prevmob, resets mb's health to
	/// m_mob_healthpoint and picks m_week as 0 or 1.
	/// </summary>
	void set_curretmob(BoxingEnemy mb)
	{
		if (m_curmob != null)
			m_prevmob = m_curmob.m_kind;

		m_curmob = mb;
		mb.initialize(m_mob_healthpoint);
		mb.m_week = UnityEngine.Random.Range(0,2);

		// In duplication mode a new man removes any woman who is showing (m_life above -1) on the
		// same weaving lane.
		if (m_womanduplication && mb.m_iswoman==0)		//여성없애기
		{
			foreach (BoxingEnemy wm in m_womans)
			{
				if (wm.m_life > -1)		// 나타날때
				{
					if (mb.get_currentweaving() == wm.get_currentweaving())
						wm.set_died();
				}
			}
		}
	}

	/// <summary>
	/// Picks the enemy to show for kind cappear, falling back in order: a free enemy of that kind,
	/// then reusing that woman after killing her, then any free man, then the man with the largest
	/// z, then m_mobs[0]. It always returns true.
	/// </summary>
	bool create_genmob(int cappear)
	{
		foreach (BoxingEnemy mb in m_mobs)
		{
			if (mb.m_kind == cappear)
			{
				// An x above 1000 is what this file treats as a free enemy.
				if (mb._position.x > 1000f)
				{
					set_curretmob(mb);
					return true;
				}
			}
		}

		if (m_mobs[cappear].m_iswoman > 0)				// 리젠되는애죽어
		{
			m_mobs[cappear].set_died();
			set_curretmob(m_mobs[cappear]);
			return true;
		}

		foreach (BoxingEnemy mb in m_mobs)					// 아무대나
		{
			if (mb._position.x>1000f && mb.m_iswoman == 0)
			{
				set_curretmob(mb);
				return true;
			}
		}

		BoxingEnemy emy = null;
		float zv = 0f;
		// With >= in the comparison, a tie on z goes to the later man in the array.
		foreach (BoxingEnemy mb in m_mobs)
		{
			if (mb.m_iswoman == 0)
			{
				if (mb._position.z >= zv)
				{
					zv = mb._position.z;
					emy = mb;
				}
			}
		}

		if (emy != null)
		{
			set_curretmob(emy);
			return true;
		}

		set_curretmob(m_mobs[0]);
		return true;
	}

	public void set_camshake(int type)
	{
		// A new shake starts only when none is running; updae_timer clears it when done.
		if (m_camerashake == null)
		{
			m_camerashake = new BoxingCamShake();
			m_camerashake.initialize(type, m_gamecamera);
		}
	}

	int find_woman()
	{
		// Requires at least one woman in m_mobs, or Random.Range(0, 0) yields 0 and indexing
		// throws.
		return m_womans[UnityEngine.Random.Range(0, m_womans.Count)].m_kind;
	}

	public bool get_have_missitem()
	{
		return m_have_missitem;
	}

	public void set_have_missitem(bool fb)
	{
		m_have_missitem = fb;
	}

	void set_gloves_enable(bool normal, bool lucky1, bool lucky2)
	{
		if (m_playerGloves != null && m_playerGloves.activeSelf != normal)
		{
			m_playerGloves.SetActive(normal);
		}
	}

	void update_runs()
	{
		m_timer_mob_woman += Time.deltaTime;		// female
		// Every 5 seconds the woman chance rises by 5 plus m_difficult. With m_difficult at 0 it
		// goes 10, 15, … 70, and the step to 75 clamps it to 70 and turns on duplication.
		if (m_timer_mob_woman >= 5f)
		{
			float womanPercentStep = 5f;
			if (m_difficult > 0f)
			{
				womanPercentStep += (m_difficult);
			}
			m_timer_mob_woman = 0f;
			m_persent_woman += womanPercentStep;			// 여성포함 증가시키자.
			if (m_persent_woman > 70f)
			{
				m_persent_woman = 70f;
				m_womanduplication = true;
			}
		}

		// Alternates the camera z between base and base + 0.002 on even frames.
		frameCount++;
		Vector3 camvec = m_gamecamera.transform.position;
		camvec.z = ((frameCount%2)==0) ? m_camposition+0.002f : m_camposition; 

		m_gamecamera.transform.position = camvec;

		m_timer_mobalive += Time.deltaTime;
		// Every 10 seconds a man's appear time shortens by 0.4: after 50 seconds
		// get_mob_appeartime gives 5 − 2.0 = 3.0.
		if (m_timer_mobalive >= 10f)
		{
			m_timer_mobalive = 0f;
			m_time_reduce += 0.4f;									// 등장시간 줄이기
		}

		// The 3-second lock counts down; on expiry both overlays hide and the current enemy's
		// start time resets. The slider shows remaining / 3, for example 1.5 s → 0.5.
		if (m_timer_firelock > 0f)
		{
			m_timer_firelock -= Time.deltaTime;
			if (m_timer_firelock <= 0f)
			{
				m_timer_firelock = 0f;
				m_fireLock_woman.SetActive(false);
				m_fireLock_man.SetActive(false);

				if (m_curmob != null)
				{
					m_curmob.init_starttime();
				}
			}
			if(m_fireLock_woman.activeSelf)
			{
				m_slider_firelock.sliderValue = m_timer_firelock / 3f;
			}
			else
			{
				m_slider_firelock_man.sliderValue = m_timer_firelock / 3f;
			}
		}

		// The punch armed by update_touch is applied here once its short delay runs out.
		if (m_timer_attack > 0f)
		{
			m_timer_attack -= Time.deltaTime;
			if (m_timer_attack <= 0f)
			{
				m_timer_attack = 0f;

				float hscore = BoxingDefine.DOWN_SCORE;
				bool playscore = false;
				int power = 0;
				BoxingEnemy pe = null;
				// Every enabled enemy takes the same hit, and pe ends as the last one processed.
				foreach (BoxingEnemy mb in m_mobs)
				{
					if (!mb.is_enalbe())
					{
						continue;
					}

					pe = mb;
					power = mb.set_damage(1, m_catttype);
					// set_damage returns -2 for a blocked hit: the miss-prevent UI plays and power
					// becomes 0, so no effect is spawned.
					if (power == -2)		// 공략!!
					{
						power = 0;
						if (!m_misspreventUI.activeSelf)
						{
							m_misspreventUI.SetActive( true );
						}
						m_misspreventUI.animation.Play();
					}
					else
					{
						// A miss keeps the combo only when MissPrevent is on; then the UI plays
						// and this enemy is skipped.
						if (power == 0)
						{
							if (BoxingGameSystem.Instance.MissPrevent)
							{
								if (!m_misspreventUI.activeSelf)
								{
									m_misspreventUI.SetActive( true );
								}
								m_misspreventUI.animation.Play();
								continue;
							}
							else
							{
								m_combocount = 0;
							}
						}
					
						// Any hit with positive power reaches HitTarget below; the scoring block
						// runs only when the hit knocked the enemy out (m_chp at or below 0).
						if (power > 0)
						{
							if (mb.m_chp <= 0)
							{
								set_camshake(
									BoxingGameSystem.Instance.IsMaxFever ? mb.m_kind%2 : 0
								);
								float add_hscore = mb.m_mhp * BoxingDefine.ONE_PUNCH_SCORE;

								// Fast knockouts multiply the base: under 0.35 s of lifetime
								// doubles DOWN_SCORE, under 0.55 s multiplies it by 1.5.
								if (mb.get_lifetime()<0.35f)
								{
									hscore *= 2f;	// 현란한! 보너스
								}
								else if (mb.get_lifetime()<0.55f)
								{
									hscore *= 1.5f;	//	빠른 KO율 보너스
								}
								
								float scorebonus = BoxingGameSystem.Instance.TotalScoreBonus;
								
								if(BoxingGameSystem.Instance.IsMaxFever)
								{
									// In max fever the hit is worth FEVER_SCORE divided by the
									// bonus, and the enemy's health score is dropped.
									hscore = BoxingDefine.FEVER_SCORE / scorebonus;
									add_hscore = 0;
								}

								// A power of 2 knocks out for no score.
								if(power == 2)
								{
									hscore = 0f;
									add_hscore = 0f;
								}
								hscore += add_hscore;

								playscore = true;
								if (BoxingGameSystem.Instance.IsMaxFever)
								{
									m_point_fever = (int)(m_point_fever + hscore);
								}
								else
								{
									m_point_fever = 0;
								}
								m_combocount++;

								float balloonScore = 0;
								// The balloon's points are read as the rise in GameScore across
								// BalloonScore().
								if (balloonBase.gameObject.activeSelf)
								{
									balloonScore = BoxingGameSystem.Instance.GameScore;
									BoxingGameSystem.Instance.BalloonScore();
									balloonScore = BoxingGameSystem.Instance.GameScore - balloonScore;
									
									balloonBase.SetActive(false);
									balloonBase.m_Particle.Play();
								}
								
								// In fever the shown score is the fever sum rounded down to tens,
								// for example 137 → 130; otherwise it is hscore times the bonus.
								int score = BoxingGameSystem.Instance.IsMaxFever ? 
									(m_point_fever/10*10) : (int)(hscore*scorebonus);
								score = (int)(score + balloonScore);
								
								m_txtscore.gameObject.SetActive( true );
								if (m_combocount == 0)
								{
									m_txtscore.Play(score, BoxingGameSystem.Instance.CurrentFever);
								}
								else
								{
									m_txtscore.Play(score+BoxingDefine.COMBO_SCORE(m_combocount), m_combocount, BoxingGameSystem.Instance.CurrentFever);
								}

								++m_killcount;

								// The item box is hit only while playing and at height 1.85 or
								// below.
								if (boxingItemBox._position.y<=(1.7f + 0.15f) 
									&& boxingItemBox.is_play())			// 박스
								{
									boxingItemBox.Hit();
								}

								GameObject ggloves = m_playerGloves;
								set_gloves_enable(true, false, false);

								m_currrent_punch = ggloves != null ? ggloves.GetComponentInChildren<BoxingPunch>() : null;
							}

							////////////////////////////////
							BoxingGameSystem.Instance.HitTarget(hscore, BoxingDefine.COMBO_SCORE(m_combocount), playscore);
							////////////////////////////////
						}
						else if (power == -1 && BoxingGameSystem.Instance.IsMaxFever)
						{
							m_fever_champsnd++;
						}
					}
				}

				// The hit effect uses the last enabled enemy and its power; the punch animation
				// plays even when no enemy was enabled.
				if (pe != null && m_currrent_punch != null && power != 0)
				{
					m_currrent_punch.add_puncheffect(pe);
				}

				if (m_currrent_punch != null)
				{
					m_currrent_punch.begin_attack(m_catttype);
				}
			}
		}
		else
		{
			// With no punch pending, a queued gentleman bonus shows once and clears its flag.
			if(BoxingGameSystem.Instance.GentlemanUIShow)
			{
				m_txtscore.Play(Mathf.FloorToInt(BoxingDefine.GENTLEMANA_SCORE * BoxingGameSystem.Instance.TotalScoreBonus), BoxingGameSystem.Instance.CurrentFever);
				BoxingGameSystem.Instance.GentlemanUIShow = false;
				if (!m_gentlemanaUI.activeSelf)
				{
					m_gentlemanaUI.SetActive( true );
				}
				m_gentlemanaUI.animation.Play();
			}
		}

		// An enemy that moved back past x = 1000 is re-initialized as the current enemy.
		if (m_curmob != null)		// 위치초기화(리젠)
		{
			if (m_curmob._position.x > 1000f)
			{
				set_curretmob(m_curmob);
			}
		}

		if (m_timer_mobappear >= 5f)
		{
			m_timer_mobappear = 0f;
			// Takes the next pattern kind and wraps the pointer to 0 after slot 99.
			int cappear = m_patterns[m_pattern_ptr];
			if (++m_pattern_ptr >= m_patterns.Length)
				m_pattern_ptr = 0;

			bool cwomana = false;
			// A woman is rolled only after a man and outside max fever: at 40 percent, rolls 0–39
			// pick a woman.
			if (m_persent_woman > 0f)
			{
				if (m_prevmob > -1)
				{
					if (m_mobs[m_prevmob].m_iswoman == 0)
					{
						if (UnityEngine.Random.Range(0, 100) < m_persent_woman)
						{
							if (!BoxingGameSystem.Instance.IsMaxFever)
							{
								cwomana = true;
							}
						}
					}
				}
			}

			int prevweaving = -1;
			if (cwomana)
			{
				if (m_prevmob > -1)
				{
					if (m_mobs[m_prevmob].m_iswoman == 0)
					{
						// In duplication mode a woman is placed first and her lane is kept, then
						// the pattern's man is spawned as well.
						if (m_womanduplication)					// 중복!
						{
							create_genmob(find_woman());		// 등장
							if (m_curmob != null)
							{
								prevweaving = m_curmob.get_currentweaving();

								m_curmob.m_disable_call = true;
							}
						}
						else
						{
							// Otherwise the woman replaces the pattern kind.
							cappear = find_woman();
						}
					}
				}
			}

			create_genmob(cappear);					// 등장
			
			// The man is moved to lane 2 when the woman is on lane 0, and to lane 0 otherwise.
			if (prevweaving > -1 && m_curmob != null)
			{
				m_curmob.init_position(prevweaving == 0 ? 2 : 0);
			}
		}

		// Swaps the ring for the fever focus when max fever starts, and back when it ends.
		if (BoxingGameSystem.Instance.IsMaxFever)
		{
			if (!m_feverfocus.activeSelf)
			{
				m_ringobject.SetActive(false);
				m_feverfocus.SetActive(true);

				Animation rpy = m_feverfocus.GetComponentInChildren<Animation>();
				if (rpy!=null)
				{
					rpy.Play();
				}
			}
		}
		else
		{
			if (m_feverfocus.activeSelf)
			{
				m_ringobject.SetActive(true);
				m_feverfocus.SetActive(false);

				// The big punching bag sound plays on leaving fever only if no power -1 hit was
				// counted during it.
				if (m_fever_champsnd == 0)
					play_wave( (int)SoundTable.PUNCHINGBAG_BIG);
			}
			m_fever_champsnd = 0;
		}

		if (m_camerashake != null)
		{
			if (m_camerashake.updae_timer())
			{
				m_camerashake = null;
			}
		}
	}

	public float get_mob_appeartime(int kind)
	{
		// Women appear for 1 second; men for 5 minus m_time_reduce.
		return m_mobs[kind].m_iswoman > 0 ? 1f : (5f - m_time_reduce);
	}

	public void set_player_damage()		// 공격당하는 효과 on/off
	{
		m_warning.SetActive(true);

		Animation rpy = m_warning.GetComponentInChildren<Animation>();
		if (rpy!=null)
		{
			rpy.Play();
		}

		set_camshake(0);

		// Player hit points drop by one per hit and stop at 0.
		m_hitpoint--;
		if (m_hitpoint <= 0)
		{
			m_hitpoint = 0;
		}
	}

	/// <summary>
	/// Locks the screen for 3 seconds with the woman or man overlay; a man's lock also breaks the
	/// combo.
	/// </summary>
	public void set_firelock(bool isWoman = true)	// 화면봉쇄
	{
		play_wave((int)SoundTable.REVENGER_HIT);
		
		if (isWoman)
		{
			m_fireLock_woman.SetActive(true);
		}
		else
		{
			m_fireLock_man.SetActive(true);
			m_combocount = 0;
		}

		m_timer_firelock = 3f;
		// The decrement is clamped back to a floor of 3, so from its starting value of 3 it stays
		// 3.
		if ((--m_mob_healthpoint ) < 3 )
		{
			m_mob_healthpoint = 3;
		}
	}
	
	/// <summary>
	/// Turns a tap into a pending punch once every guard passes: an enemy exists, input is pressed,
	/// play is running and no lock is active.
	/// </summary>
	void update_touch()
	{
		if (m_curmob == null)
		{
			return;
		}

		if ( !InputHelper.IsPressed || !BoxingGameSystem.Instance.IsPlaying || m_timer_firelock > 0f)
		{
			return;
		}
		if ( BoxingGameSystem.Instance.IsFireLock)
		{
			return;
		}

		// Taps that hit a collider on the GUI layer through the UI camera are left to the UI.
		if (Physics.Raycast(m_uicamera.ScreenPointToRay(InputHelper.TouchPos), 10000f, 1 << LayerMask.NameToLayer("GUI")))
		{
			return;
		}
		
		if (!m_curmob.is_enalbe())
		{
			return;
		}

		if (m_curmob != null)
		{
			// The screen half picks left or right, then a 50/50 roll adds straight or hook.
			int types = (InputHelper.TouchPos.x < (Screen.width/2f)) ? BoxingPunch.EA_Left : BoxingPunch.EA_Right;
			int punchRoll = UnityEngine.Random.Range(0, 100);
			if (punchRoll < 50)
			{
				types |= BoxingPunch.EA_Stright;		// stright
			}
			else
			{
				types |= BoxingPunch.EA_Hook;		// hook
			}

			if (BoxingGameSystem.Instance.IsMaxFever)			// fever mode!!
			{
				// In max fever a 30 percent roll replaces all flags with an uppercut, side
				// included.
				if (UnityEngine.Random.Range(0, 100) < 30)
				{
					types = BoxingPunch.EA_Uppercut;		// 필살!!
				}
			}

			m_catttype = types;
			
			// Punching a woman resets the combo.
			if (m_curmob.m_iswoman > 0)
			{
				m_combocount = 0;
				m_timer_attack = 0.01f;
			}
			else
			{
				if (m_curmob.m_iswoman == 0 && ingameItemCoins.is_play())		// 동전
				{
					bool brs = false;
					// A tap on a man while coins play collects only the first active coin; if none
					// is active, the coin run stops.
					foreach(IngameItemCoin i in m_coins)
					{
						if(i._gameObject.activeSelf)		// active 되어 있는 동전 1개만 hit, hit
						{
							i.Hit();
							brs = true;

							play_wave((int)SoundTable.COIN_GET);
							
							break;
						}
					}

					if (!brs)
					{
						ingameItemCoins.Stop();
					}
				}

				m_timer_attack = 0.01f;
			}
		}		
	}

	public void play_wave(int idx)
	{
		// Indexes beyond the clip array are ignored.
		if (m_snd != null && idx < m_snd.Length)
			AudioManager.Instance.PlayAudioClip(m_snd[idx]);
	}
	
	public void set_time_mobappear(float t)
	{
		m_timer_mobappear = t;
	}
	
	int frameCount;
	
	void Update()
	{
		if (CurrentGameState == GameState.Ready)
		{
			UpdateReady();
		}
		
		if (CurrentGameState == GameState.Play)
		{
			UpdatePlay();
		}
	}

	void OnGUI()
	{
	}

	void UpdateReady()
	{
		// Play starts once the ready popup reports it is processed.
		if (UIPopupPanelManager.IsProcessed)
			this.PlayGame();
	}

	private bool m_isTimeOver;
	
	void UpdatePlay()
	{
		if(!m_isTimeOver && this.IsGameOver)
		{
			m_isTimeOver = true;
		}
		
		if ( this.IsEndPlay() )
		{
			this.EndGame();	
		}
		else
		{
			update_runs();
			update_touch();
		}

		// A pending item is applied, the next item time is scheduled, and the pending flag is
		// cleared.
		if(itemManager.IsDoItem)
		{
			DoItem(itemManager.DoItemType);

			itemManager.NextItem(this.CurrentTime);
			itemManager.ItemDone();
		}

		// When an item's time comes, the item box is launched and the following time is scheduled.
		if(itemManager.IsItemTime(this.CurrentTime))
		{
			boxingItemBox.Play(this.CurrentTime);
			itemManager.NextItem(this.CurrentTime);
		}

		if(balloonManager.IsItemTime(this.CurrentTime))
		{
			balloonManager.DoItem();
			
			balloonManager.NextItem(this.CurrentTime);
		}

		ingameItemCoins.UpdateTime(this.CurrentTime);
		boxingItemBox.UpdateTime(this.CurrentTime);
	}

	// true : 게임 종료
	bool IsEndPlay() 
	{
		return this.IsGameOver;
	}

	void DoItem(CommonDefine.ItemType itemType)
	{
		if(itemType == CommonDefine.ItemType.AddCoin)
		{
			PlayCoin();
		}
		
		BoxingGameSystem.Instance.DoItem(itemType);
		
		if(boxingUI != null)
		{
			boxingUI.PlayItem(itemType);
		}
	}

	protected  override void OnReadyGame() 
	{ 
		this.PlayReadyPopupPanel();
	}
	protected  override void OnPlayGame() 
	{ 
		// Schedules the first item and balloon from time 0.
		this.itemManager.NextItem(0);
		this.balloonManager.NextItem(0);
		play_wave((int)SoundTable.FEVER_TIME_CHARGE);
	}
	protected  override void OnPauseGame() { ; }
	protected  override void OnResumeGame() 
	{
		m_isTimeOver = false;
	}
	protected  override void OnEndGame() 
	{
	}
	protected  override void OnExitGame() 
	{ 
	}

	protected override void OnChangeState(GameState state)
	{
		if (state == GameState.Result)
		{
			PlayFinishPopupPanel();
		}		
	}

	public override void PlayCoin()
	{
		// Passes the current time plus item_coin_time to the coin run.
		ingameItemCoins.Play(this.CurrentTime + CommonDefine.item_coin_time);
	}
}

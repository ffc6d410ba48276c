/*
 * Runs a tennis round: it gathers the ball pool under "Balls", loads the equipped racket from an
 * asset bundle, and starts play once the ready popup is done. Each play frame it counts down swing
 * and alarm timers, raises difficulty over time, lights the score targets for fever and misses,
 * and has the enemy serve when no ball is in play. Balls and the enemy call back in:
 * start_serveball takes a free ball, receive_tennisball swings the racket, add_tennisscore scores
 * a hit, and leaved_ball clears the current ball so the next serve can start. Item boxes, balloons
 * and coins run off the round clock.
 */
using UnityEngine;

public class TennisMainGame : GameBase
{
	public TennisUI tennisUI;
	public TennisItemBox tennisItemBox;
    public IngameItemCoins ingameItemCoins;

	public TennisUIScoreCombo m_txtscore;
    public TennisUINiceShot m_uiNiceL, m_uiNiceR;

    public GameObject[] m_colider_score;
	public GameObject[] m_colider_score_alarm;
	public Texture[] m_texTarget;

    public TennisNote m_tennisnote;

    GameObject m_racket;
    string m_strItemName;

    public AudioClip[] m_audioclips;

    TennisBall[] m_tennisballs;
    TennisBall m_current_ball;

    public TennisEnemy m_eplayer;

    public Animation m_txtMiss, m_txtMissPass;

    public GameObject m_feverflash;

    float m_timer_racketswing;
    float m_timer_bonuscolider = 5.0f;
    /// <summary>
    /// One alarm countdown per score target, indexed by the cb passed to play_goaleffect.
    /// </summary>
    float[] m_timer_scorealarm = new float[4];
    /// <summary>
    /// Remembers whether fever was on last frame, so fever start and end act once each.
    /// </summary>
    bool m_feverbegin = false;

    /// <summary>
    /// Rises from 1.0 to at most 1.6 in update_gamerun.
    /// </summary>
    float m_difficult = 1.0f;
    float m_timer_difficult = 0.0f;

    bool m_itemmode = false;
    /// <summary>
    /// While positive it counts down, and the difficulty timer does not advance.
    /// </summary>
    float m_timer_difficult_after = 0.0f;

    /// <summary>
    /// True after a hit with no nice points; then all score targets stay lit.
    /// </summary>
    bool m_IsSwingMiss = true;
    public ParticleSystem m_goaleffect;

    public ParticleSystem m_feverballeffect;
    public Material m_matFeverball;
    
    public GameObject m_objEquipment;

    public BalloonManager BalloonManager;

    public static float _receiveBallPower = 0;
    
    int m_iGameLevle;
    public int GameLevle
    {
        get { return m_iGameLevle; }
        set { m_iGameLevle = value; }
    }

	void Awake()
	{
		GameObject balls = GameObject.Find("Balls");
		if (balls != null)
		{
			m_tennisballs = balls.GetComponentsInChildren<TennisBall>();
		}
		m_difficult = 1.0f;
	}

	void Start () 
	{
        InitGame();
        TennisGameSystem.Instance.Init(this);
        SetGameSystemBase(TennisGameSystem.Instance);

        // Read only after the system has been initialized with this game.
        m_itemmode = TennisGameSystem.Instance.IsSportItemMode;

        InitEquipment();

        ReadyGame();
	}

    /// <summary>
    /// Loads the racket from the current equipment's bundle, or from the default tennis asset when
    /// nothing is equipped; it needs the ball pool that Awake filled.
    /// </summary>
    void InitEquipment()
    {
        Equipment equipmentInfo = EquipmentManager.Instance.GetCurrentGameEquipment();

        string equipment_asset_path;
        if (equipmentInfo == null)
        {
            equipment_asset_path = EquipmentResources.Instance.GetDefaultAssetFullPath(CommonDefine.Game.Tennis);
        }
        else
        {
            equipment_asset_path = EquipmentResources.Instance.GetAssetFullPath(equipmentInfo.EquipmentInfoData.AssetID);
        }

        AssetBundle assetbundle = AssetBundle.CreateFromFile(equipment_asset_path);
        if (assetbundle != null)
        {
            Object prefab = assetbundle.Load("equip");
            if (prefab != null)
            {
                m_racket = (GameObject)Instantiate(prefab);
                m_racket.transform.parent = m_objEquipment.transform;
                // Fixed local pose of the racket under the equipment holder.
                m_racket.transform.localPosition = new Vector3(1.01f, 0.369f, -0.415f);
                m_racket.transform.localRotation = Quaternion.Euler(0.0f, 180.0f, 0.0f);
                m_racket.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                m_racket.SetActive(true);

                // The particle from the same bundle becomes the shoot effect of every ball.
                GameObject prefab_particle = (GameObject)Instantiate(assetbundle.Load("tennis_particle"));
                ParticleSystem ps = prefab_particle.GetComponent<ParticleSystem>();

                foreach (TennisBall ball in m_tennisballs)
                {
                    ball.SetShootEffect(ps);
                }

                // Unload(false) releases the bundle but keeps the objects already created from it.
                assetbundle.Unload(false);

                // The prefab's name selects the ball item effect and the special swing sound.
                m_strItemName = prefab.name;
                SetItemEffect(m_strItemName);
            }
        }
    }

   	/// <summary>
   	/// Names "6009", "6010" and "6011" give every ball effect 1, 2 or 3; any other name gives 0.
   	/// </summary>
   	void SetItemEffect(string strname)
   	{
   		foreach(TennisBall ball in m_tennisballs)
   		{
   			if (strname == "6009") 
   				ball.m_iItemEffect = 1;

   			else if (strname == "6010") 
   			{
   				ball.m_iItemEffect = 2;
   			}

   			else if (strname == "6011") 
   				ball.m_iItemEffect = 3;

   			else ball.m_iItemEffect = 0;
   		}
   	}

    TennisBall find_holdball()
    {
        foreach (TennisBall item in m_tennisballs)
        {
            if (!item.isPlaying())
                return item;
        }
        
        // When every ball is in play the first ball is reused.
        return m_tennisballs[0];
    }

    public void play_goaleffect(TennisBall ball, int cb)
    {
        Vector3 tpos = m_goaleffect.transform.position;
        tpos.x = ball._position.x;
        tpos.z = ball._position.z;
        m_goaleffect.transform.position = tpos;
        m_goaleffect.Stop();
        m_goaleffect.Play();

        // cb -1 skips the alarm; otherwise target cb lights for 0.3 s and update_gamerun turns it
        // off again.
        if (cb > -1)
        {
            m_timer_scorealarm[cb] = 0.3f;
            m_colider_score_alarm[cb].SetActive(true);
            play_wave(5);
        }   
    }

    public bool get_itemmode()
    {
        return m_itemmode;
    }

    public void set_itemmode(bool mode)
    {
        m_itemmode = mode;
    }

    public void start_serveball(bool isFevermode)
    {
        if (!isFevermode)
        {
            // Only one normal serve at a time: the served ball stays current until leaved_ball
            // clears it.
            if (m_current_ball == null)
            {
                m_current_ball = find_holdball();
                m_current_ball.begin_serveball();
                m_tennisnote.m_currentball = m_current_ball;
            }
        }
        else
        {
            // A fever serve is not tracked as current, but the note follows the newest ball.
            TennisBall ball = find_holdball();

            if (ball != null)
            {
                ball.begin_serveball();
                m_tennisnote.m_currentball = ball;
            }
        }
    }

    public float get_difficult()
    {
    	return m_difficult;
    }

    /// <summary>
    /// First ball in play, or null when none is.
    /// </summary>
    TennisBall find_playing_normalball()
    {
        foreach(TennisBall ball in m_tennisballs)
        {
            if (ball.isPlaying())
            {
                return ball;
            }
        }

        return null;
    }

    void update_gamerun()
    {
        // Set to 0.4 by receive_tennisball; when it runs out the racket returns to idle.
        if (m_timer_racketswing > 0.0f)
        {
            m_timer_racketswing -= Time.deltaTime;

            if (m_timer_racketswing <= 0.0f)
            {
                m_timer_racketswing = 0.0f;
                m_racket.animation.Stop();
                m_racket.animation.Play("tennis_idle");
            }
        }

        for(int i=0; i<4; i++)
        {
            if (m_timer_scorealarm[i] > 0.0f)
            {
                m_timer_scorealarm[i] -= Time.deltaTime;
                if (m_timer_scorealarm[i] <= 0.0f)
                {
                    m_timer_scorealarm[i] = 0.0f;
                    m_colider_score_alarm[i].SetActive(false);
                    // Ending an alarm reapplies the level texture to every target.
                    SetGroundColor();
                }
            }
        }


        if (m_timer_difficult_after > 0.0f)
        {
            m_timer_difficult_after -= Time.deltaTime;
            if (m_timer_difficult_after <= 0)
                m_timer_difficult_after = 0;
        }

        else
        {
            m_timer_difficult += Time.deltaTime;

            if (m_timer_difficult > 15.0f)
            {
                m_timer_difficult = 0.0f;
                // Each 15 s adds 0.2: 1.2 after 15 s, 1.4 after 30 s, 1.6 after 45 s, then it
                // stays.
                m_difficult = Mathf.Clamp(m_difficult + 0.2f, 1.0f, 1.6f);
            }
        }
    

        if (!TennisGameSystem.Instance.IsMaxFever)
        {
            if (m_feverbegin)
            {
                m_feverbegin = false;
                m_timer_bonuscolider = 5.0f;
                m_feverflash.SetActive(false);
            }
        
            // After a miss every target is lit; after a nice shot at least one is kept lit,
            // picking a random one when none are active.
            if (m_IsSwingMiss)
            {
                for(int i=0; i<m_colider_score.Length; i++)
                {
                    m_colider_score[i].SetActive(true);
                }
            }

            else
            {
                bool isNoneActiveColider = true;
                for(int i=0; i<m_colider_score.Length; i++)
                {
                    if (m_colider_score[i].activeSelf)
                    {
                        isNoneActiveColider = false;
                        break;
                    }
                }

                if (isNoneActiveColider)
                {
                    m_colider_score[Random.Range(0, m_colider_score.Length)].SetActive(true);
                }
            }           
        }
        else
        {
            // On entering fever the flash and every target are switched on once.
            if (!m_feverbegin)
            {
                m_feverbegin = true;

                m_feverflash.SetActive(true);

                foreach(GameObject objScoreCollider in m_colider_score)
                {
                    objScoreCollider.SetActive(true);
                }
            }
        }
        

        if (m_current_ball == null)
        {
            // Once the ball leaves and the enemy is not already serving, the enemy starts a serve,
            // which calls start_serveball 0.15 s later.
            if (m_eplayer.get_timer_serveball_normal() <= 0 && find_playing_normalball() == null)
            {
                m_eplayer.set_serveball_start();
            }
        }
        
    }

    /// <summary>
    /// GameLevle indexes m_texTarget; the alarm array needs at least as many entries as
    /// m_colider_score.
    /// </summary>
    public void SetGroundColor()
    {
    	for(int i=0; i<m_colider_score.Length; i++)
    	{
    		m_colider_score[i].renderer.material.mainTexture = m_texTarget[GameLevle];
    		m_colider_score_alarm[i].renderer.material.mainTexture = m_texTarget[GameLevle];
    	}
    }

   	public void receive_tennisball(TennisBall ball)
    {
        m_timer_racketswing = 0.4f;
        m_racket.animation.Stop();
        m_racket.animation.Play("tennis_swing");

        play_specialwave();
        play_wave(0);
    }

    public void leaved_ball(TennisBall ball)
    {
        // Only the tracked normal ball clears the current slot; fever balls leaving change nothing
        // here.
        if (m_current_ball == ball)
        {
            if (m_tennisnote.m_currentball == ball)
                m_tennisnote.m_currentball = null;

            m_current_ball = null;
        }
    }


    void OnGUI()
    {
    }

    void Update () 
	{
        // Ready waits for the popup manager, then PlayGame starts the round.
        if (CurrentGameState == GameState.Ready)
        {
            UpdateReady();
        }
        if (CurrentGameState == GameState.Play)
        {
            UpdatePlay();
        }
    }

    void UpdateReady()
    {
        if (UIPopupPanelManager.IsProcessed)
        {
            PlayGame();
        }
    }

    bool m_isTimeOver = false;

    void UpdatePlay()
    {
        if (!m_isTimeOver && IsGameOver)
        {
            m_isTimeOver = true;
        }

        // Once the game is over EndGame runs, and the round logic stops updating.
        if (IsEndPlay())
            EndGame();

        else
        {
            update_gamerun();
        }

        // A collected item is applied, then the next item time is scheduled and the item is marked
        // done.
        if (itemManager.IsDoItem)
        {
            DoItem(itemManager.DoItemType);

            itemManager.NextItem(CurrentTime);
            itemManager.ItemDone();
        }

        if(BalloonManager.IsItemTime(CurrentTime))
        {
            BalloonManager.DoItem();
            BalloonManager.NextItem(CurrentTime);
        }

        // At each item time the box appears and the next time is scheduled.
        if (itemManager.IsItemTime(CurrentTime))
        {
            tennisItemBox.Play(CurrentTime);

            itemManager.NextItem(CurrentTime);
        }

        ingameItemCoins.UpdateTime(CurrentTime);
        tennisItemBox.UpdateTime(CurrentTime);
    }

    /// <summary>
    /// Display only, for positive points: a 130-point hit with a 1.5 bonus shows 195, truncated to
    /// an int.
    /// </summary>
    public void play_tennisscore(int point, int combo, bool isBonus = true)
    {
        if (point > 0)
        {
            m_txtscore.gameObject.SetActive(true);
            float totalScoreBonus = TennisGameSystem.Instance.TotalScoreBonus;

            point = (int)(point * totalScoreBonus);
            m_txtscore.Play(point, combo, TennisGameSystem.Instance.CurrentFever);
        }
    }

   	

   	public void stop_wave(int idx)
   	{
  
   		// Indices at or past the end of m_audioclips play or stop nothing.
   		if (m_audioclips != null && idx < m_audioclips.Length)
   			AudioManager.Instance.StopAudioClip(m_audioclips[idx]);
   	}

    public void play_wave(int idx)
    {
       
        if (m_audioclips != null && idx < m_audioclips.Length)
            AudioManager.Instance.PlayAudioClip(m_audioclips[idx]);
    }

    public void play_specialwave()
    {
        // Items "6009" and "6010" add clip 21 or 22 to the swing.
        if (m_strItemName == "6009") 
            play_wave(21);

        else if (m_strItemName == "6010")
        {
            play_wave(22);
        }
    }
    
    /********************************************
     * add_score
     ********************************************/
    public void add_BalloonScore(int Point)
    {
        TennisGameSystem.Instance.MyAddBalloonScore(Point);
        // Shown with combo 0, so the label adds COMBO_SCORE(0): a 1000-point balloon at bonus 1
        // shows 1030.
        play_tennisscore(Point, 0);
    }

    public void add_tennisscore(TennisBall ball, int point, int combo, int nice_addpoint, bool isFever)
    {
        bool isCombo = nice_addpoint > 0;
        // A hit with no nice points would break the combo, but the MissPrevent skill may roll to
        // keep it and shows the miss-pass text instead.
        if (!isCombo && TennisGameSystem.Instance.IsEquipSkillValue(EquipmentSkillInfo.SkillType.MissPrevent))
        {
            isCombo = IsPassiveCombo();

            if (isCombo)
            {
                m_txtMiss.gameObject.SetActive(false);
                m_txtMissPass.gameObject.SetActive(true);
                m_txtMissPass.Stop();
                m_txtMissPass.Play();
            }
        }

        play_tennisscore(point, combo);
  
       
        TennisGameSystem.Instance.AddGetScore(point, combo, isCombo, isFever);

        
        // A nice shot keeps a single target lit from the next frame; a miss relights them all.
        if (nice_addpoint > 0)
        {
            m_IsSwingMiss = false;
            
            // The x threshold splits which side's nice-shot label plays, by the ball that scored.
            if (ball._position.x > 1003.0f)
            {
                m_uiNiceL.Play(nice_addpoint);
            }
            else { m_uiNiceR.Play(nice_addpoint); }
        }

        else
        {
            m_IsSwingMiss = true;
        }
    }

    bool IsEndPlay()
    {
        return IsGameOver;
    }

    bool IsPassiveCombo()
    {
        float value = TennisGameSystem.Instance.GetEquipSkillValue(EquipmentSkillInfo.SkillType.MissPrevent);
        int rand = Random.Range(1, 101);
        // Roll 1 to 100 scaled to 0.01 to 1.00; a skill value of 0.25 passes on rolls 1 to 25, one
        // time in four.
        return ((float)rand * 0.01f) <= value;
    }

    void DoItem(CommonDefine.ItemType itemType)
    {
        // Coins start only for AddCoin, while every item goes to the system and the UI.
        if (itemType == CommonDefine.ItemType.AddCoin)
        {
            PlayCoin();
        }

        TennisGameSystem.Instance.DoItem(itemType);

        // ui setting
        if (tennisUI != null)
        {
            tennisUI.PlayItem(itemType);
        }
    }

    protected override void OnReadyGame()
    {
        PlayReadyPopupPanel();
    }

    protected override void OnPlayGame()
    {
        // Schedules the first item and the first balloon from time zero.
        itemManager.NextItem(0.0f);
        BalloonManager.NextItem(0.0f);
    }

    protected override void OnPauseGame()
    {
    }


    protected override void OnResumeGame()
    {
        // Clears the time-over flag that UpdatePlay sets once the game is over.
        m_isTimeOver = false;
    }

    protected override void OnEndGame()
    {

    }

    protected override void OnExitGame()
    {

    }

    protected override void OnChangeState(GameState state)
    {
        if (state == GameState.Result)
        {
            // Entering the result state shows the finish popup.
            PlayFinishPopupPanel();
        }
    }

    public override void PlayCoin()
    {
        // Passes the current time plus item_coin_time to the coins.
        ingameItemCoins.Play(CurrentTime + CommonDefine.item_coin_time);
    }
}

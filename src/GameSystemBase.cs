/*
 * Holds the per-game state that concrete game systems share: score, game money, combo, coin and
 * event-item counts, run distance and result bonuses, with fever handled by a FeverSystem and
 * timing by a GameBase. Init binds the GameBase, resets every counter, gathers bonuses from super
 * items, the current character, equipment and supporter, sets the start score and then hands over
 * to the subclass's OnInit. Subclasses feed play in through AddScore, AddBalloonScore, StopCombo,
 * AddCoin and DoItem. The result properties combine the stored values with skill, item and buff
 * bonuses. Score and money are stored as strings run through Utility.XOR_EncryptDecrypt, and the
 * int counters as strings of XOR-masked values, so Init must write them before anything reads
 * them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// ゲームシステム基底クラス.
/// </summary>
public abstract class GameSystemBase : MonoBehaviour
{
	#region >> constant encript key

	/// <summary>
	/// XOR masks for the int counters: Combo uses enc_key, CoinCount uses enc_key_001 and
	/// SolteLorEventItemCount uses enc_key_000, while the pumpkin, candy and Christmas counts share
	/// enc_key_002.
	/// </summary>
	private const int enc_key = 58279;
	private const int enc_key_000 = 23611;
	private const int enc_key_001 = 44183;
	private const int enc_key_002 = 54477;

	#endregion << constatn encript key

	#region >> field

	/// <summary>
	/// The fever properties and Update read this without a null check, so it must be assigned on
	/// the component.
	/// </summary>
	public FeverSystem feverSystem;

	public AudioClip stopComboAudioClip;
	public AudioClip coinAudioClip;

	//本です情報登録用の辞書.
	private Dictionary<GameCharacterSkillInfo.SkillType, float> m_dictCharSkillValue = new Dictionary<GameCharacterSkillInfo.SkillType, float>();

	//装備情報登録用の辞書.
	private Dictionary<EquipmentSkillInfo.SkillType, float> m_dictEquipSkillValue = new Dictionary<EquipmentSkillInfo.SkillType, float>();

	//ゲームベース
	private GameBase m_gameBase;

	/** 状態 */
	private string m_state;

	/** 前回のスコア */
	private string m_saveScore;

	/** スコア */
	private string m_score;

	/** ゲームマネー */
	private string m_gameMoney;

	/** コンボ */
	private string m_Combo;

	/** キングビーズ取得数 */
	private string m_solteLorEventCount;

	/** かぼちゃ取得数 */
	private string m_pumpkinEventCount;

	/* キャンディー */
	private string m_candyEventCount;

	// クリスマス
	private string m_christmasEventCount;

	/** コイン取得数 */
	private string m_coinCount;

	/** 最大コンボ数 */
	private int m_iMaxCombo;

	/** 最終更新時コンボ数 */
	private int m_iComboCount;

	/** リザルトスコアボーナス */
	private float m_fResultScoreBonus;

	/** スコアボーナスアイテム終了時間 */
	private float m_fScoreBonusItemEndTime;

	/** アイテムスコアボーナス */
	private float m_fItemScoreBonus;

	/** 走行距離 */
	private float m_fRunDistance;

	/** 走行距離開始時間 */
	private float m_fRunStartDistance;

	//スポーツコラボアイテム使用中.
	private bool m_isSportItemMode;

	//FinalTimeUpが既に一度でも実行された事があるか.
	private bool m_isFinalTimeUp = false;

	//FinalFeverが既に一度でも実行された事があるか.
	private bool m_isFinalFever = false;

	//FinalChanceが既に一度でも実行された事があるか.
	private bool m_isFinalChance = false;

	/// <summary>
	/// Only ScoreDebug writes to this list and nothing here clears it, so each Init appends one
	/// entry holding the start score.
	/// </summary>
	private List<float> m_listScoreDebug = new List<float>();

	/// <summary>
	/// Assigned in Awake and exposed through BaseInstance.
	/// </summary>
	protected static GameSystemBase m_instance;

	#endregion << field

	#region >> constructor

	protected GameSystemBase() {
	}

	#endregion << constructor

	#region >> static field

	/// <summary>
	/// Each key is used both to write and to read its string, so score and money decode only with
	/// the same key that stored them.
	/// </summary>
	private static uint scorekey = 233u;
	private static uint gamemoneykey = 422u;

	#endregion << static field

	#region >> abstract method

	/// <summary>
	/// Called last in Init, after all counters are reset and every bonus is gathered, so subclass
	/// setup sees the final start values.
	/// </summary>
	protected abstract void OnInit();

	#endregion << abstract method

	#region >> property

	/// <summary>
	/// If several systems wake, this holds whichever one ran Awake last.
	/// </summary>
	public static GameSystemBase BaseInstance {
		get {
			return GameSystemBase.m_instance;
		}
	}

	/** ゲームが開始されているか */
	public bool IsPlaying {
		// These three state properties read m_gameBase without a null check, so they need Init
		// first. The time and count properties below instead return 0 before Init.
		get { return m_gameBase.IsPlaying; }
	}

	/** ゲームの状態 */
	public GameBase.GameState CurrentGameState {
		get { return m_gameBase.CurrentGameState; }
	}

	/** 前回のゲームの状態 */
	public GameBase.GameState PrevGameState {
		get { return m_gameBase.PrevGameState; }
	}

	/** 制限時間 */
	public float LimitTime {
		get { return m_gameBase == null ? 0f : m_gameBase.LimitTime; }
	}

	/** 残り時間 */
	public float RemainTime {
		get { return m_gameBase == null ? 0f : m_gameBase.RemainTime; }
	}

	/** 現在時間 */
	public float CurrentTime {
		get { return m_gameBase == null ? 0f : m_gameBase.CurrentTime; }
	}

	/** 制限数 */
	public int LimitCount {
		get { return m_gameBase == null ? 0 : m_gameBase.LimitCount; }
	}

	/** 残り数 */
	public int RemainCount {
		get { return m_gameBase == null ? 0 : m_gameBase.RemainCount; }
	}

	/** 現在数 */
	public int CurrentCount {
		get { return m_gameBase == null ? 0 : m_gameBase.CurrentCount; }
	}

	/** フィーバのLevel */
	public virtual int CurrentFever {
		// The fever properties forward to feverSystem, and subclasses may override them.
		get { return this.feverSystem.CurrentFever; }
	}

	/** FeverGauge */
	public virtual float FeverGauge {
		get { return this.feverSystem.FeverGauge; }
	}

	/** フィーバのスコアボーナス */
	public virtual float FeverScoreBonus {
		get { return this.feverSystem.CurrentScoreBonus; }
	}

	/** フィーバーの残り時間 */
	public virtual float FeverRemainTime {
		get { return this.feverSystem.FeverRemainTime; }
	}

	/** フィーバーの最大値 */
	public virtual int MaxFever {
		get { return this.feverSystem.MaxFever; }//2014/09 追加.
	}

	/** フィーバー最大値を取っているか */
	public virtual bool IsMaxFever {
		get { return this.feverSystem.IsMaxFever; }//2014/09 追加.
	}

	/** 現在走った距離 */
	public float RunCurrentDistance {
		get { return m_fRunDistance; }
	}

	/** 今まで走った距離 */
	public float RunTotalDistance {
		get { return m_fRunStartDistance + m_fRunDistance; }
	}

	/** スコア */
	private float Score {
		// Write-only: the value is turned into text and passed through XOR_EncryptDecrypt, and
		// GameScore reverses the same call to read it.
		set { m_score = Utility.XOR_EncryptDecrypt(Convert.ToString(value), GameSystemBase.scorekey); }
	}

	/** ゲーム内で獲得したスコア */
	public float GameScore {
		get { return (float)Convert.ToDouble(Utility.XOR_EncryptDecrypt(m_score, GameSystemBase.scorekey)); }
	}

	/** ゲームマネー */
	private float RealGameMoney {
		get { return (float)Convert.ToDouble(Utility.XOR_EncryptDecrypt(m_gameMoney, GameSystemBase.gamemoneykey)); }
		set { m_gameMoney = Utility.XOR_EncryptDecrypt(Convert.ToString(value), GameSystemBase.gamemoneykey); }
	}

	/** リザルトスコア（ゲームスコア＋リザルトスコアボーナス分） */
	public float ResultScore {
		// For example, a GameScore of 1000 with a ResultScoreBonus of 0.2 gives 1200.
		get { return GameScore * (1f + ResultScoreBonus); }
	}

	/** コンボ */
	public int Combo {
		// Stored as the text of the value XORed with enc_key, and XORing the parsed number again
		// restores it, so a combo of 0 is stored as the text 58279. m_Combo is null until Init,
		// and int.Parse then throws.
		get { return (int.Parse(m_Combo) ^ GameSystemBase.enc_key); }
		set { m_Combo = (value ^ GameSystemBase.enc_key).ToString(); }
	}

	/** ゲームマネー */
	public int GameMoney {
		// The cast truncates, so 12.9 in RealGameMoney gives 12.
		get { return (int)this.RealGameMoney; }
	}

	/** リザルトのスコアによる獲得ゲームマネー */
	public int ScoreGameMoney {
		get {
			// Divides the result score by score_gamemoney, adds the fixed score_default_gamemoney,
			// scales by 1 plus the money bonus and truncates. Coin money is not part of this but
			// of GameMoney, and TotalGameMoney adds the two.
			float gamemoney = (this.ResultScore / CommonDefine.score_gamemoney + CommonDefine.score_default_gamemoney) * (1f + this.GetGameMoneyBonus());
			return (int)(gamemoney);
		}
	}

	/** リザルトのトータル獲得ゲームマネー */
	public int TotalGameMoney {
		get { return this.GameMoney + this.ScoreGameMoney; }
	}

	/** リザルトのゲーム経験値 */
	public float CurrentGameExp {
		// A fixed one_game_exp per game, raised by the character, equipment and super item exp
		// bonuses summed in GetGameExpBonus.
		get { return CommonDefine.one_game_exp * (1f + this.GetGameExpBonus()); }
	}

	/** リザルトスコアボーナス */
	public float ResultScoreBonus {
		get { return m_fResultScoreBonus; }
	}

	/** トータルスコアボーナス */
	public virtual float TotalScoreBonus {
		// AddScore multiplies raw score by this sum itself, not by 1 plus it, so with no active
		// item bonus the multiplier is FeverScoreBonus alone.
		get { return FeverScoreBonus + ItemScoreBonus; }
	}

	/** スポーツコラボアイテム使用モードか */
	public bool IsSportItemMode {
		get { return m_isSportItemMode; }
	}

	/** アイテムスコアボーナス */
	public float ItemScoreBonus {
		get
		{
			//スコアボーナス終了時間をアップデート.
			if (m_fScoreBonusItemEndTime < CurrentTime) {
				m_fScoreBonusItemEndTime = 0;
			}

			//スコアボーナス要素無し、
			if (m_fScoreBonusItemEndTime == 0) {
				return 0f;
			}

			return m_fItemScoreBonus;
		}
	}

	/** キングビーズ取得数 */
	public int SolteLorEventItemCount {
		// The event counts and CoinCount use the same masking as Combo and stay null until Init
		// stores 0 in them, so reading one earlier throws in int.Parse.
		get { return (int.Parse(m_solteLorEventCount) ^ GameSystemBase.enc_key_000); }
		set { m_solteLorEventCount = (value ^ GameSystemBase.enc_key_000).ToString(); }
	}

	/** かぼちゃ取得数 */
	public int PumpkinEventItemCount {
		get { return (int.Parse(m_pumpkinEventCount) ^ GameSystemBase.enc_key_002); }
		set { m_pumpkinEventCount = (value ^ GameSystemBase.enc_key_002).ToString(); }
	}

	/** キャンディー取得数 */
	public int CandyEventItemCount {
		get { return (int.Parse(m_candyEventCount) ^ GameSystemBase.enc_key_002); }
		set { m_candyEventCount = (value ^ GameSystemBase.enc_key_002).ToString(); }
	}

	/** クリスマス取得数 */
	public int ChristmasEventItemCount {
		get { return (int.Parse(m_christmasEventCount) ^ GameSystemBase.enc_key_002); }
		set { m_christmasEventCount = (value ^ GameSystemBase.enc_key_002).ToString(); }
	}

	/** コイン取得数 */
	public int CoinCount {
		get { return (int.Parse(m_coinCount) ^ GameSystemBase.enc_key_001); }
		set { m_coinCount = (value ^ GameSystemBase.enc_key_001).ToString(); }
	}

	/** 最終更新時コンボ数 */
	private int ComboCount {
		// Write-only: SettingCombo fills it, and AddScore compares the next combo against it.
		set { m_iComboCount = value; }
	}

	/** 前回のスコア */
	public float SaveScore {
		// Round-trips through the string field; Init and StartScoreUp both set it before AddScore
		// reads it.
		get { return float.Parse(this.m_saveScore); }
		set { this.m_saveScore = value.ToString(); }
	}

	/** 状態 */
	public string State {
		get { return this.m_state; }
		set { this.m_state = value; }
	}

	#endregion << property

	#region >> MonoBehaviour callback

	// Awake
	private void Awake() {
		GameSystemBase.m_instance = this;
	}

	// Update
	private void Update() {
		// Advances fever timing every frame; CurrentTime is 0 until Init supplies a GameBase.
		this.feverSystem.UpdateTime(this.CurrentTime);
	}

	#endregion << MonoBehaviour callback

	#region >> public method

	//ゲームベースのInit.
	public void Init(GameBase gameBase) {
		// m_gameBase must be set first, because the time properties and the TimeUp character skill
		// applied below go through it.
		m_gameBase = gameBase;

		//状態
		this.m_saveScore = "0";
		// State is compared as the text of a bool, "True" or "False", and AddScore switches it to
		// "True".
		this.m_state = false.ToString();

		this.Score = 0;
		this.RealGameMoney = 0;
		this.Combo = 0;
		this.CoinCount = 0;
		this.SolteLorEventItemCount = 0;
		this.PumpkinEventItemCount = 0;
		this.CandyEventItemCount = 0;
		this.ChristmasEventItemCount = 0;

		m_iMaxCombo = 0;
		m_fScoreBonusItemEndTime = 0f;
		// Reset before the Init calls below, because character, equipment and supporter bonuses
		// add onto it through AddResultScoreBonus.
		m_fResultScoreBonus = 0f;

		m_isFinalTimeUp = false;
		m_isFinalFever = false;
		m_isFinalChance = false;

		// Super items are applied before character skills, so a fever set by a super item is
		// already in place when the FeverStartUp skill checks IsMaxFever.
		this.InitSuperItems();
		this.InitCharacterInfo();
		this.InitEquipmentInfo();
		this.InitSupporterInfo();
		this.InitRunDistanceInfo();
		this.InitBandInfo();

		// Runs after InitCharacterInfo so that the StartScore skill is already in the dictionary.
		this.StartScoreUp();

		this.ScoreDebug();

		this.OnInit();
	}

	//ゲームベースのPlayGame.
	public void PlayGame() {
	}

	//ゲームベースのStopGame.
	public void PauseGame() {
		m_gameBase.PauseGame();
	}

	/// <summary>
	/// だめ押しFever処理
	/// </summary>
	public void PlayFinalFever() {
		// Passes to AddTime the time already past LimitTime plus finalfever_timebonus; with
		// LimitTime 60 and CurrentTime 61 that is 1 plus the bonus. It then calls the
		// FeverSystem's FinalFever.
		m_gameBase.AddTime(this.CurrentTime - this.LimitTime + CommonDefine.finalfever_timebonus);
		this.feverSystem.FinalFever();
	}
	/// <summary>
	/// だめ押しTimeUp処理.
	/// </summary>
	/// <param name="time">Time.</param>
	public void PlayFinalTime(float time) {
		// Uses the same formula as PlayFinalFever, with the caller's time in place of the fixed
		// bonus; PlayFinalChance below does the same.
		m_gameBase.AddTime(this.CurrentTime - this.LimitTime + time);
	}
	/// <summary>
	/// だめ押しCange処理
	/// </summary>
	/// <param name="time">Time.</param>
	public void PlayFinalChance(float time) {
		m_gameBase.AddTime(this.CurrentTime - this.LimitTime + time);
	}

	/// <summary>
	/// アイテム処理.
	/// </summary>
	public void DoItem(CommonDefine.ItemType itemType) {
		//アイテム処理.

		if (itemType == CommonDefine.ItemType.None) {
		}
		else if (itemType == CommonDefine.ItemType.TimeUpSec3) {
			// Types not matched here, including None, do nothing.
			m_gameBase.AddTime(CommonDefine.item_timeupbonus);
		}
		else if (itemType == CommonDefine.ItemType.AddFeverPoint) {
			AddFeverPoint(CommonDefine.item_feverpointbonus);
		}
		else if (itemType == CommonDefine.ItemType.AddScoreBonus) {
			ScoreBonusItem(CommonDefine.item_scorebonus, CommonDefine.item_scorebonus_time);
		}
			//ゲームアイテムボックスキー・デジ429
		else if (itemType == CommonDefine.ItemType.SolteLorEventItem) {
			this.AddSolteLorEventItem();
		}
			//ハロウィンかぼちゃ
		else if (itemType == CommonDefine.ItemType.PumpkinEventItem) {
			this.AddPumpkinEventItem();
		}
			//2014/10/31 キャンディー
		else if (itemType == CommonDefine.ItemType.CandyEventItem) {
			this.AddCandyEventItem();
		}
			//クリスマス
		else if (itemType == CommonDefine.ItemType.ChristmasEventItem) {
			this.AddChristmasEventItem();
		}
	}

	/// <summary>
	/// スコアボーナスアイテム.
	/// </summary>
	/// <param name="time">Time.</param>
	public void ScoreBonusItem(float bonus, float time) {
		// A new item replaces both the bonus and the end time of any active one rather than
		// stacking.
		m_fScoreBonusItemEndTime = CurrentTime + time;
		m_fItemScoreBonus = bonus;
	}

	/// <summary>
	/// ゲームマネーを増やす
	/// </summary>
	public void AddGameMoney(float gameMoney) {
		// The money bonus is applied once, on adding; for example, 10 with a bonus of 0.5 adds 15.
		gameMoney *= 1f + this.GetGameMoneyBonus();
		RealGameMoney = RealGameMoney + gameMoney;
	}

	/// <summary>
	/// コイン取得数を増やす
	/// </summary>
	public void AddCoin() {
		// Each coin adds one_coin_gamemoney, raised by the money bonus in AddGameMoney.
		CoinCount = CoinCount + 1;
		AudioManager.Instance.PlayAudioClip(coinAudioClip);

		this.AddGameMoney(CommonDefine.one_coin_gamemoney);
	}

	/**
	 * リザルトスコアボーナスを追加
	 */
	public void AddResultScoreBonus(float bonus) {
		// Bonuses add up until Init resets them; result score is GameScore * (1 + total).
		m_fResultScoreBonus += bonus;
	}

	/// <summary>
	/// キングビーズ取得数を増やす
	/// </summary>
	public void AddSolteLorEventItem() {
		// Each event counter is decoded, increased by one and stored again; ++ on the properties
		// below does the same.
		SolteLorEventItemCount = SolteLorEventItemCount + 1;
	}

	/// <summary>
	/// かぼちゃ取得数を増やす
	/// </summary>
	public void AddPumpkinEventItem() {
		PumpkinEventItemCount = PumpkinEventItemCount + 1;
	}

	/// <summary>
	/// キャンディー取得数を増やす
	/// </summary>
	public void AddCandyEventItem() {
		CandyEventItemCount++;
	}

	/// <summary>
	/// クリスマス取得数を増やす
	/// </summary>
	public void AddChristmasEventItem() {
		ChristmasEventItemCount++;
	}

	#endregion << public method

	#region >> protected method

	/// <summary>
	/// スポーツコラボアイテム使用モードに変更.
	/// </summary>
	protected void SetSportItemMode() {
		// Nothing in this class clears the flag, and Init leaves it as it is.
		m_isSportItemMode = true;
	}

	/// <summary>
	/// フィーバポイント追加
	/// </summary>
	protected void AddFeverPoint() {
		this.feverSystem.AddFeverPoint();
	}

	/// <summary>
	/// フィーバポイント追加
	/// </summary>
	protected void AddFeverPoint(float point) {
		this.feverSystem.AddFeverPoint(point);
	}

	/// <summary>
	/// フィーバポイント追加
	/// </summary>
	/// <param name="addCount">Add count.</param>
	protected void AddFeverPoints(int addCount) {
		// Uses the current fever level, while the overload below lets the caller name the level.
		this.feverSystem.AddFeverPoints(addCount, this.CurrentFever);
	}

	/// <summary>
	/// フィーバポイント追加
	/// </summary>
	/// <param name="addCount">Add count.</param>
	/// <param name="fever">Fever.</param>
	protected void AddFeverPoints(int addCount, int fever) {
		this.feverSystem.AddFeverPoints(addCount, fever);
	}

	#endregion << protected method

	#region >> partubular method

	/// <summary>
	/// アイテムボックス上昇確率を返す.
	/// </summary>
	/// <returns>The item box percent bonus.</returns>
	public float GetItemBoxPercentBonus() {
		// Sum of the character skill and passive buff values, which is 0 when neither is present.
		float rate = 0;

		//本が関連する出現確率.
		rate += this.GetCharacterSkillValue(GameCharacterSkillInfo.SkillType.ItemBoxPercentUp);

		//パッシブバフ関連.
		rate += this.GetPassiveBuffEffectValue(CommonDefine.PassiveBuffType.ItemBoxUp);

		//結果.
		return rate;
	}

	/// <summary>
	/// だめ押しFever実行タイミングならtrue.
	/// </summary>
	/// <returns></returns>
	public bool IsFinalFever() {
		// Outside Default mode it returns false without setting the flag, so the one chance stays
		// unused.
		if (GameData.Instance.CurrentGameMode != GameData.GameMode.Default) {
			return false;
		}

		//既に実行済みなら何もしない
		bool ret = false;

		// The flag is set before the roll, so only the first call after Init can return true,
		// whatever the roll gives.
		if (m_isFinalFever == false) {
			//一度でも実行した事がある.
			m_isFinalFever = true;

			float rate = 0f;
			// rate sums the character skill and both super item values, and a roll in [0,1] at or
			// under it succeeds. So a rate of 0.3 fires in about 30% of games, a rate of 1 or more
			// always fires, and a rate of 0 never does.
			float calcRate = UnityEngine.Random.Range(0F, 1F);

			//本が関連する出現確率.
			rate += this.GetCharacterSkillValue(GameCharacterSkillInfo.SkillType.FinalFeverUp);

			//スーパーアイテム.
			rate += this.GetSuperItemEffectValue(CommonDefine.SuperItemType.Normal_FinalFever);
			rate += this.GetSuperItemEffectValue(CommonDefine.SuperItemType.Upgrade_FinalFever);

			//結果.
			if (0 < rate && calcRate <= rate) {
				ret = true;
			}
		}

		return ret;
	}

	/// <summary>
	/// だめ押しTimeUp時間を返す
	/// </summary>
	/// <returns></returns>
	public float GetFinalTimeUp() {
		if (GameData.Instance.CurrentGameMode != GameData.GameMode.Default) {
			return 0;
		}

		//既に実行済みチェック
		float addTime = 0;

		// As with IsFinalFever, only the first call after Init in Default mode returns time, and
		// later calls return 0.
		if (m_isFinalTimeUp == false) {
			//一度でも実行した事がある.
			m_isFinalTimeUp = true;

			//だめ押しを使用する
			if (IsSuperItemEffectValue(CommonDefine.SuperItemType.Upgrade_LastTimeUp)) {
				// Super item extra time is added whenever the item is active, with no roll.
				addTime += GetSuperItemEffectValue(CommonDefine.SuperItemType.Upgrade_LastTimeUp);
			}

			//だめ押しを使用する
			if (IsSuperItemEffectValue(CommonDefine.SuperItemType.Unique_LastTimeUp)) {
				addTime += GetSuperItemEffectValue(CommonDefine.SuperItemType.Unique_LastTimeUp);
			}

			// One roll serves both skill checks. With rates of 0.3 for LastTimeSec3 and 0.5 for
			// LastTimeSec5, a roll of 0.4 adds only the Sec5 bonus and a roll of 0.2 adds both.
			float calcRate = UnityEngine.Random.Range(0F, 1F);
			float rate;

			//1．+3秒布石だめ押し+3秒.
			rate = this.GetCharacterSkillValue(GameCharacterSkillInfo.SkillType.LastTimeSec3);
			if (0 < rate && calcRate <= rate) {
				addTime += CommonDefine.char_skill_timeupbonusSec3;
			}

			//2．+5秒だめ押し+5秒.
			rate = this.GetCharacterSkillValue(GameCharacterSkillInfo.SkillType.LastTimeSec5);
			if (0 < rate && calcRate <= rate) {
				addTime += CommonDefine.char_skill_timeupbonusSec5;
			}
		}

		return addTime;
	}

	/// <summary>
	/// だめ押しChance実行タイミングならtrue.
	/// </summary>
	/// <returns></returns>
	public bool IsFinalChance() {
		// Allowed in Default and Challenge modes; it returns true on the first call after Init
		// only, with no roll.
		if (GameData.Instance.CurrentGameMode != GameData.GameMode.Default && GameData.Instance.CurrentGameMode != GameData.GameMode.Challenge) {
			return false;
		}

		if (m_isFinalChance == false) {
			//一度でも実行した事がある.
			m_isFinalChance = true;

			return true;
		}

		return false;
	}

	/// <summary>
	/// 指定スキルの効果値を持つか.
	/// </summary>
	public bool IsCharacterSkillValue(GameCharacterSkillInfo.SkillType type) {
		// These checks report presence, so a registered value of 0 still counts.
		return m_dictCharSkillValue.ContainsKey(type);
	}

	/// <summary>
	/// 指定スキルの効果値を持つか.
	/// </summary>
	/// <param name="type"></param>
	/// <returns></returns>
	public bool IsEquipSkillValue(EquipmentSkillInfo.SkillType type) {
		return m_dictEquipSkillValue.ContainsKey(type);
	}

	/// <summary>
	/// 指定のスーパーアイテムなら true.
	/// </summary>
	/// <param name="type"></param>
	/// <returns></returns>
	public bool IsSuperItemEffectValue(CommonDefine.SuperItemType type) {
		//現在使用中のスーパーアイテム.
		if (SuperItemManager.Instance.IsCurrentItem(type)) {
			return true;
		}

		return false;
	}

	/// <summary>
	/// 本人気ランキングによるスキル効果値を返す
	/// </summary>
	public float GetCharacterSkillValue(GameCharacterSkillInfo.SkillType type) {
		// Returns 0 for a missing skill, so callers can add these values without checks.
		if (m_dictCharSkillValue.ContainsKey(type)) {
			return m_dictCharSkillValue[type];
		}

		return 0;
	}

	/// <summary>
	/// 指定スキルの効果値を返す
	/// </summary>
	/// <param name="type"></param>
	/// <returns></returns>
	public float GetEquipSkillValue(EquipmentSkillInfo.SkillType type) {
		if (m_dictEquipSkillValue.ContainsKey(type)) {
			return m_dictEquipSkillValue[type];
		}

		return 0;
	}

	/// <summary>
	/// パッシブバフ処理.
	/// </summary>
	/// <returns>The item box percent bonus.</returns>
	public bool IsPassiveBuffTimeUp() {
		if (GameData.Instance.CurrentGameMode != GameData.GameMode.Default) {
			return false;
		}

		// Makes a fresh roll on every call and has no one-shot flag, so each call may return true.
		float rate = UnityEngine.Random.Range(0F, 1F);

		float time = this.GetPassiveBuffEffectValue(CommonDefine.PassiveBuffType.TimeUp);
		if (0 < time && rate <= time) {
			return true;
		}

		return false;
	}

	/// <summary>
	/// 指定のスーパーアイテム効果値を取得.
	/// </summary>
	/// <param name="type"></param>
	/// <returns></returns>
	protected float GetSuperItemEffectValue(CommonDefine.SuperItemType type) {
		float value = 0;

		//現在使用中のスーパーアイテムの効果値.
		value += SuperItemManager.Instance.GetCurrentItemEffectValue(type);

		return value;
	}

	/// <summary>
	/// 全てのパッシブバフ効果値を取得.
	/// </summary>
	/// <param name="type"></param>
	/// <returns></returns>
	protected float GetPassiveBuffEffectValue(CommonDefine.PassiveBuffType type) {
		float value = 0;

		value += PassiveBuffManager.Instance.GetMyPassiveEffectValue(type);

		return value;
	}

	/**
	 * コンボを止める処理
	 */
	protected void StopCombo() {
		// "コンボ止め音"
		AudioManager.Instance.StopAudioClip(this.stopComboAudioClip);
		AudioManager.Instance.PlayAudioClip(this.stopComboAudioClip);

		// Only Combo is reset; m_iMaxCombo and the count saved by SettingCombo keep their values.
		this.Combo = 0;
	}

	/**
	 * スコアを加算する処理
	 * @param score 現在の得点
	 * @param comboScore コンボボーナス
	 */
	protected void AddScore(float score, float comboScore, bool isComboUp, bool isFeverUp) {
		// スコアを獲得したら強制的に記録を開始する
		if (this.SaveScore != this.GameScore) {
			// State switches to "True" whenever the current score differs from the score saved at
			// the end of the previous call.
			m_state = Convert.ToString(true);
		}

		// 追加前の値
		var befor_score = this.GameScore;

		// Worked example: score 100, comboScore 10, a combo bonus of 0.5 and a TotalScoreBonus of
		// 2 add (100 + 15) × 2 = 230. Without isComboUp, comboScore is ignored entirely.
		if (isComboUp) {
			this.Combo++;
			m_iMaxCombo = Mathf.Max(this.Combo, m_iMaxCombo);

			comboScore *= 1f + this.GetComboScoreBonus();

			score = score + comboScore;
		}

		score *= this.TotalScoreBonus;

		befor_score += score;

		// スコアに加算する
		this.Score = befor_score;

		// フィーバ加算.
		if (isFeverUp) {
			this.AddFeverPoint();
		}

		// 保存用の値をコンボで記録
		if (Combo != (m_iComboCount + 1) && isComboUp) {
			// If SettingCombo stored 4, a combo that rises to 5 passes, while any other value
			// after the increment switches State to "True".
			m_state = Convert.ToString(true);
		}

		// 記録中ならスコアを０にして減らない
		if (String.Compare(this.State, Convert.ToString(true)) == 0) {
			this.Score = 0;
		}

		// 前回のスコア
		this.SaveScore = this.GameScore;
	}

	/**
	 * 風船のスコアを加算
	 */
	protected void AddBalloonScore(float score) {
		// The combo is stored before scoring so that AddScore's combo check has the current value;
		// balloon scores themselves never raise the combo.
		this.SettingCombo();//コンボへ.

		score *= 1f + GetBalloonScoreBonus();

		this.AddScore(score, 0, false, false);
	}

	/// <summary>
	/// ゲームディレクター側で加算処理を行っていたのを、
	/// コンボ値記憶だけはこことしたい.
	/// </summary>
	public void SettingCombo() {
		// AddScore expects the next combo to be exactly one above the value stored here.
		this.ComboCount = this.Combo;
	}

	/// <summary>
	/// 本人気ランキング初期化.
	/// </summary>
	private void InitSuperItems() {
		// Super items count only in Default mode; in other modes none of SetSuperItem's effects
		// are applied.
		if (GameData.Instance.CurrentGameMode != GameData.GameMode.Default) {
			return;
		}

		UpdateSuperItem();
	}

	/// <summary>
	/// 本人気ランキング初期化.
	/// </summary>
	private void InitCharacterInfo() {
		// Cleared on every Init, so skills from the previous game never carry over, including when
		// no character is selected.
		m_dictCharSkillValue.Clear();

		GameCharacter gameChar = GameCharacterManager.Instance.GetCurrentGameCharacter();
		if (gameChar == null) {
			return;
		}

		//キャラゲームマネーボーナス
		AddResultScoreBonus(gameChar.ScoreBonus01);

		//キャラスキル.
		List<int> list = new List<int>(gameChar.CharacterInfo.GetSkillIds());
		foreach (int skillID in list) {
			// Dictionary.Add throws on a repeated key, so two enabled skills of the same type
			// would stop Init here.
			if (!GameCharacterInfoManager.Instance.IsEnableSkill(skillID, GameData.Instance.CurrentGame))
				continue;

			//スキルタイプ取得.
			GameCharacterSkillInfo.SkillType type = GameCharacterInfoManager.Instance.GetSkillType(skillID);

			//スキル値取得.
			float effectValue01 = GameCharacterInfoManager.Instance.GetSkillValue01(skillID, gameChar.Level);

			//登録.
			m_dictCharSkillValue.Add(type, effectValue01);
		}

		//キャラスキルを有効にする.
		this.UpdateCharSkill();
	}

	/// <summary>
	/// 装備情報初期化.
	/// </summary>
	private void InitEquipmentInfo() {

		m_dictEquipSkillValue.Clear();

		Equipment currEquip = EquipmentManager.Instance.GetCurrentGameEquipment();
		if (currEquip == null) return;

		//ゲームマネーボーナス
		AddResultScoreBonus(currEquip.ScoreBonus01);

		//作者スキル.
		List<int> list = new List<int>(currEquip.EquipmentInfoData.GetSkillIds());
		// Handled the same way as the character skills above, including the throw on a repeated
		// skill type.
		foreach (int skillID in list) {
			if (!EquipmentInfoManager.Instance.IsEnableSkill(skillID, GameData.Instance.CurrentGame))
				continue;

			//スキルタイプ取得.
			EquipmentSkillInfo.SkillType type = EquipmentInfoManager.Instance.GetSkillType(skillID);

			//スキル値取得.
			float effectValue01 = EquipmentInfoManager.Instance.GetSkillValue01(skillID, currEquip.Level);

			//登録.
			m_dictEquipSkillValue.Add(type, effectValue01);
		}

		//スキルを有効にする.
		this.UpdateEquipSkill();
	}

	/// <summary>
	/// サポーター情報初期化.
	/// </summary>
	private void InitSupporterInfo() {
		// Only Default mode counts the supporter, whose bonus goes into the result score bonus.
		if (GameData.Instance.CurrentGameMode != GameData.GameMode.Default) {
			return;
		}

		SupporterInfo supporterInfo = SupporterManager.Instance.CurrentGameSupporter;
		if (supporterInfo == null) {
			return;
		}

		float gamemoneyBonus01 = SupporterManager.GetScoreBonus01(supporterInfo.CharacterID, supporterInfo.CharacterLevel, supporterInfo.EquipmentID, supporterInfo.EquipmentLevel, supporterInfo.IsSpecial);
		//リザルトスコアボーナス登録.
		AddResultScoreBonus(gamemoneyBonus01);
	}

	/// <summary>
	/// バンド情報初期化.
	/// </summary>
	private void InitBandInfo() {
		if (GameData.Instance.CurrentGameMode != GameData.GameMode.Default) {
			return;
		}
	}

	//スーパーアイテムアップデート
	private void UpdateSuperItem() {
		//スーパーアイテム情報を取得.
		CommonDefine.SuperItemType[] useItems = SuperItemManager.Instance.GetCurrentGameSuperItems();

		//各スーパーアイテムの効果値.
		foreach (CommonDefine.SuperItemType type in useItems) {
			SetSuperItem(type);
		}
	}

	//スーパーアイテム設定
	private void SetSuperItem(CommonDefine.SuperItemType item) {
		//効果値取得.
		float effectValue01 = SuperItemManager.Instance.GetCurrentItemEffectValue(item);

		// Both FeverStart types share one branch, as do both FeverGauge types; other item types
		// have no effect here.
		switch (item) {
		case CommonDefine.SuperItemType.Unique_FeverStart://寿司詰めだめ押しフィーバー

		case CommonDefine.SuperItemType.Upgrade_FeverStart://すし詰めアメフィ追加
			// The fill is a share of the full gauge, and the fever is set only when that fill is
			// at least the current point total, so it never lowers an existing gauge.
			float effectValue = this.feverSystem.MaxFeverGauge * effectValue01;
			//0.38f: 一周届くかギリギリの量.
			//すし詰め: 0.51f,0.51f が届く.0.52f からは足りない事になる.
			if (effectValue >= this.feverSystem.CurrentFeverPoint) {
				this.feverSystem.SetFever(this.feverSystem.MaxFever, effectValue);
			}
			break;
		case CommonDefine.SuperItemType.Unique_FeverGauge://大旋風フィーバ強化

		case CommonDefine.SuperItemType.Normal_FeverGauge://ハロウィンかぼちゃフィーバ強化
			this.feverSystem.AddFeverGaugeBonus(effectValue01);
			break;
		}
	}

	//キャラスキルアップデート
	private void UpdateCharSkill() {
		//キャラスキル情報の各効果値.
		foreach (var item in m_dictCharSkillValue) {
			SetCharacterSkill(item.Key, item.Value);
		}
	}

	//効果反映.
	private void SetCharacterSkill(GameCharacterSkillInfo.SkillType skill, float effectValue01) {
		if (skill == GameCharacterSkillInfo.SkillType.None) {
			return;
		}

		// Only these four skill types act once at Init; the others are read later through
		// GetCharacterSkillValue.
		switch (skill) {
		case GameCharacterSkillInfo.SkillType.FeverGaugeUp:
			this.feverSystem.AddFeverGaugeBonus(effectValue01);
			break;

		//ラブバースト/僕漫/アイドル/親バカ物語/チキン
		case GameCharacterSkillInfo.SkillType.TimeUp:
			m_gameBase.AddTime(effectValue01);
			break;

		//となりの編集さん.
		case GameCharacterSkillInfo.SkillType.MaxFeverTimeUp: {
				this.feverSystem.AddMaxFeverTimeUp(effectValue01);
				break;
			}

		//4．フィーバー開始ゲージ＋本.
		case GameCharacterSkillInfo.SkillType.FeverStartUp: {//100コッコ、金より骨
				// Rolls once per Init and, on success, fills the gauge to char_skill_fevergauge of
				// its maximum at the top fever level; it is skipped if fever is already at
				// maximum.
				if (this.feverSystem.IsMaxFever == false) {
					float calcRate = UnityEngine.Random.Range(0F, 1F);
					if (0 < effectValue01 && calcRate <= effectValue01) {
						this.feverSystem.SetFever(this.feverSystem.MaxFever, this.feverSystem.MaxFeverGauge * CommonDefine.char_skill_fevergauge);
					}
				}
				break;
			}
		}
	}

	//装備スキルアップデート
	private void UpdateEquipSkill() {
		//装備スキル情報の各効果値.
		foreach (var item in m_dictEquipSkillValue) {
			SetEquipSkill(item.Key, item.Value);
		}
	}

	//効果反映.
	private void SetEquipSkill(EquipmentSkillInfo.SkillType skill, float effectValue01) {
		// Equipment values act only through GetEquipSkillValue, in the money and exp bonuses.
		if (skill == EquipmentSkillInfo.SkillType.None) {
			return;
		}
	}

	/// <summary>
	/// コンボスコアボーナスを取得.
	/// </summary>
	private float GetComboScoreBonus() {
		// Sums the character and super item values, and AddScore applies 1 plus this sum to the
		// combo part only.
		float scoreBonus = 0;

		//本が関連する出現確率.
		scoreBonus += GetCharacterSkillValue(GameCharacterSkillInfo.SkillType.ComboBonusScoreUp);

		//スーパーアイテム.
		scoreBonus += GetSuperItemEffectValue(CommonDefine.SuperItemType.Upgrade_ComboBonus);
		scoreBonus += GetSuperItemEffectValue(CommonDefine.SuperItemType.Unique_ComboBonus);

		return scoreBonus;
	}

	/// <summary>
	/// 風船スコアボーナスを取得.
	/// </summary>
	private float GetBalloonScoreBonus() {
		// AddBalloonScore applies 1 plus this sum before AddScore's multiplier.
		float scoreBonus = 0;

		//本が関連する出現確率.
		scoreBonus += GetCharacterSkillValue(GameCharacterSkillInfo.SkillType.BalloonScoreUp);

		//スーパーアイテム.
		scoreBonus += GetSuperItemEffectValue(CommonDefine.SuperItemType.Normal_BalloonScore);
		scoreBonus += GetSuperItemEffectValue(CommonDefine.SuperItemType.Upgrade_BalloonScore);
		scoreBonus += GetSuperItemEffectValue(CommonDefine.SuperItemType.Unique_BalloonScore);

		return scoreBonus;
	}

	/// <summary>
	/// スコア初期化処理
	/// </summary>
	private void StartScoreUp() {
		//本が関連する出現確率.
		float score = 0f;
		score += GetCharacterSkillValue(GameCharacterSkillInfo.SkillType.StartScore);

		//パッシブバフ関連.
		score += this.GetPassiveBuffEffectValue(CommonDefine.PassiveBuffType.StartScore);

		//結果.
		this.Score = score;
		// Score and SaveScore both take the start value, so the first AddScore sees no gap between
		// them.
		this.SaveScore = score;
	}

	/// <summary>
	/// ゲームマネーボーナスを取得.
	/// </summary>
	private float GetGameMoneyBonus() {
		// Used both by AddGameMoney when money is added and by ScoreGameMoney at the result.
		float scoreBonus = 0;

		//本が関連する出現確率.
		scoreBonus += GetCharacterSkillValue(GameCharacterSkillInfo.SkillType.CoinBonus);

		//装備から.
		scoreBonus += GetEquipSkillValue(EquipmentSkillInfo.SkillType.CoinBonus);

		//スーパーアイテム.
		scoreBonus += GetSuperItemEffectValue(CommonDefine.SuperItemType.Normal_CoinBonus);
		scoreBonus += GetSuperItemEffectValue(CommonDefine.SuperItemType.Upgrade_CoinBonus);
		scoreBonus += GetSuperItemEffectValue(CommonDefine.SuperItemType.Unique_CoinBonus);

		return scoreBonus;
	}

	/// <summary>
	/// ゲーム経験値ボーナスを取得.
	/// </summary>
	private float GetGameExpBonus() {
		float scoreBonus = 0;

		//本が関連する出現確率.
		scoreBonus += GetCharacterSkillValue(GameCharacterSkillInfo.SkillType.ExpUp);

		//装備から.
		scoreBonus += GetEquipSkillValue(EquipmentSkillInfo.SkillType.ExpUp);

		//スーパーアイテム.
		scoreBonus += GetSuperItemEffectValue(CommonDefine.SuperItemType.Normal_Exp);
		scoreBonus += GetSuperItemEffectValue(CommonDefine.SuperItemType.Unique_Exp);

		return scoreBonus;
	}

	/// <summary>
	/// 指定時間からの経過をとる/
	/// </summary>
	/// <param name="time"></param>
	/// <returns></returns>
	public float DurationTime(float time) {
		// Seconds from the given time to now on the game clock.
		return CurrentTime - time;
	}

	/// <summary>
	/// 走行距離関連初期化.
	/// </summary>
	private void InitRunDistanceInfo() {
		// Other modes keep the run distances from the previous game.
		if (GameData.Instance.CurrentGameMode != GameData.GameMode.Default) {
			return;
		}

		m_fRunDistance = 0f;
		m_fRunStartDistance = 0f;
	}

	/// <summary>
	/// 走行距離を加算.
	/// </summary>
	protected void AddDistance(float distance) {
		float temp = m_fRunDistance;
		// Adding distance minus the old value leaves m_fRunDistance equal to the argument, so
		// callers pass the distance run so far: 10 followed by AddDistance(25) gives 25, not 35.
		m_fRunDistance += distance - temp;
	}

	public void ScoreDebug() {
		m_listScoreDebug.Add(GameScore);
	}

	#endregion << partubular method
}

/*
 * Drives one opponent in the boxing game, from spawn through punches and knockdown to removal.
 * initialize resets hit points and timers and picks a lane, which is the centre under max fever
 * and otherwise left or right. init_position then sets up a lerp from a random spawn point to that
 * lane. Each frame, Update moves the opponent along that lerp and counts the time it stays idle in
 * its lane. When that time runs out, the opponent retreats. set_damage applies punches and starts
 * reactions. Dead opponents are parked far off-screen at x = 10000, and the x > 1000 checks use
 * that as a dead marker.
 */
using UnityEngine;

public class BoxingEnemy : MonoBehaviourObject {

	private float m_starttime;

	/// <summary>
	/// Holds the start and end points of the current lerp: either spawn to lane, or lane to the
	/// retreat point.
	/// </summary>
	private Vector3[] m_moveto = new Vector3[2];
	private float m_timer_move;


	public int m_kind;
	public int m_mhp;
	public int m_chp;
	/// <summary>
	/// A value of 0 means active and -1 means dead; Update and set_died read it.
	/// </summary>
	public int m_life;
	public int m_week;
	public bool m_disable_call;
	public int m_iswoman;
	private float m_timer_nuckdown;
	
	private BoxingMainGame m_runs;
	
	private int m_dtype;
	private bool m_disappear;
	private Vector3 m_direction_blowed;
	private float m_timer_disappear;
	
	/// <summary>
	/// Holds up to two child renderers whose names contain "damage"; set_expression toggles them.
	/// </summary>
	MeshRenderer[] m_expression = new MeshRenderer[2];
	
	readonly private Vector3[] m_mobappears = new Vector3[] { 
		new Vector3( 1.47f,-0.92f, 2.00f),
		new Vector3( 0.00f,-0.92f, 2.00f),
		new Vector3(-1.47f,-0.92f, 2.00f),
	};
	
	readonly private Vector3[] m_mobweaving = new Vector3[] {
		new Vector3(-0.30f,-0.92f, 2.00f),
		new Vector3( 0.00f,-0.92f, 2.00f),
		new Vector3( 0.30f,-0.92f, 2.00f),
	};
	

	private int m_curweaving;
	private float m_timer_weaving;
	
	private bool m_waitfirelock_end;
	
	void Awake( ) {
		m_runs = ( FindObjectOfType( typeof( BoxingMainGame ) ) as BoxingMainGame );
	}
	private void Start() {
		// 表情ボーン
		var list = GetComponentsInChildren<MeshRenderer>();
		// Only the first two matching renderers are stored, but every matching renderer is hidden.
		if (list != null && list.Length >0 ) {
			int count =0;
			foreach (var mesh in list) {
				if (mesh.name.Contains("damage") && count < 2) {
					m_expression[count++] = mesh;
				}
				if (mesh.name.Contains("damage")) {
					mesh.gameObject.SetActive(false);
				}
			}
		}
		
		set_expression(0);
	}

	public void init_position( int p ) {
		// Max fever forces the centre lane regardless of the argument.
		if ( BoxingGameSystem.Instance.IsMaxFever ) p = 1;
		m_curweaving = p;
		
		// スポーン位置
		Vector3 inpos = m_mobappears[ Random.Range(0,3) ];
		
		this._position = new Vector3( inpos.x, inpos.y, inpos.z );
		m_moveto[0] = new Vector3( this._position.x, this._position.y, this._position.z );
		m_moveto[1] = new Vector3(m_mobweaving[m_curweaving].x,m_mobweaving[m_curweaving].y,m_mobweaving[m_curweaving].z);

		set_expression(0);
	}
	
	

	
	public void initialize( int chp ) {
		m_mhp = m_chp = chp;
		m_life = 0;
		m_timer_nuckdown = 0.0f;
		m_disappear = false;
		
		// Starting at 1 begins the spawn-to-lane lerp on the next Update.
		m_timer_move = 1.0f;
		
		m_timer_disappear = 0.0f;
		
		m_timer_weaving = 0.0f;
		m_disable_call = false;
		m_waitfirelock_end = false;
		
		init_starttime();
		set_anim( string.Format("mob{0:00}_idle", m_kind ) );
		int p = 0;
		if ( BoxingGameSystem.Instance.IsMaxFever ) {
			p = 1;
		}
		else {
			// Picks the left or right lane with even odds, since 1 is never drawn here.
			p = Random.Range( 0, 100 ) < 50 ? 0 : 2;
		}
		init_position( p );
	}
	
	
	public int get_currentweaving() {
		return m_curweaving;
	}


	public void init_starttime() {
		m_starttime = 0.0f;
	}

	public float get_lifetime() {
		return m_starttime;
	}
	
	
	//===============================================================================
	// 殺すモーション
	public void set_died() {
		m_life = -1;
		_position = new Vector3( 10000.0f, 10000.0f, 0.0f );
	}
	
	//===============================================================================
	private bool m_changeanim;
	private string m_animname = string.Empty;
	private float m_timer_toidleanim;
	private void set_anim( string strName ) {
		m_changeanim = true;
		m_animname = strName;
	}
	
	//===============================================================================
	void OnGUI() {
	}
	
	//===============================================================================
	void LateUpdate() {
		if (m_animname.Length > 0 ) {
			// The clip is restarted whenever it stops, so the current clip repeats until set_anim
			// names another.
			if ( !_animation.IsPlaying(m_animname) || m_changeanim ) {
				m_changeanim = false;
				_animation.PlayQueued( m_animname, QueueMode.PlayNow );
			}
		}
	}
	
	//===============================================================================
	void Update() {
		
		// Movement pauses while either fire-lock object is active. The timer falls from 1 to 0 at
		// the speed chosen below; at 5 per second a move takes 0.2 s, and at 20 it takes 0.05 s.
		if ( m_timer_move > 0.0f && !m_runs.m_fireLock_woman.gameObject.activeSelf && !m_runs.m_fireLock_man.gameObject.activeSelf ) {
			
			float movesp = BoxingGameSystem.Instance.IsMaxFever ? 20.0f : m_disappear ? 8.0f: 5.0f;
			m_timer_move = Mathf.Clamp( m_timer_move - Time.deltaTime * movesp, 0.0f, 1.0f );
			Vector3 tmppos = _position;
			tmppos.x = Mathf.Lerp( m_moveto[0].x, m_moveto[1].x, 1.0f - m_timer_move );
			tmppos.y = Mathf.Lerp( m_moveto[0].y, m_moveto[1].y, 1.0f - m_timer_move );
			tmppos.z = Mathf.Lerp( m_moveto[0].z, m_moveto[1].z, 1.0f - m_timer_move );
			_position = tmppos;
			if ( m_timer_move <= 0.0f ) {
				// When a move finishes with no hit points left, or at the end of a retreat, the
				// opponent is marked dead.
				if ( m_chp <= 0 || m_disappear ) {
					m_life = -1;
				}
			}
		}
		
		if ( m_life < 0 ) {
			if (_position.x < 1000) {
				set_died();
			}
			return;
		}
		
		// When the game reaches the Finish state, an opponent already at 0 HP is removed.
		if(BoxingGameSystem.Instance.CurrentGameState == GameBase.GameState.Finish && m_chp == 0){
			set_died();
		}
		
		if(BoxingGameSystem.Instance.CurrentGameState != GameBase.GameState.Play){
			return;
		}
		
		
		if (_position.x > 1000.0f) {
			return;
		}
		
		if ( m_timer_move > 0.0f ) {
			
		}
		else {
			// Idle time in the lane, checked against the appear time below, only counts while no
			// fire lock is active.
			if ( !m_runs.m_fireLock_woman.gameObject.activeSelf && !m_runs.m_fireLock_man.gameObject.activeSelf ) {
				m_starttime += Time.deltaTime;
			}
			
			if ( m_timer_nuckdown > 0.0f ) {
				m_timer_nuckdown -= Time.deltaTime;
				if ( m_timer_nuckdown <= 0.0f ) {
					m_timer_nuckdown = 0.0f;
					m_life = -1;
				}
				// During knockdown the opponent flies along m_direction_blowed at 20 units/s; over
				// 0.4 s that is 8 units.
				_position += m_direction_blowed * Time.deltaTime * 20.0f;
			}
			else {
				m_timer_weaving += Time.deltaTime;
				// This timer is never reset anywhere else, so the lane is re-picked only after
				// 1000 seconds in place.
				if ( m_timer_weaving >= 1000 ) {
					m_timer_weaving = 0.0f;
					m_curweaving = Random.Range( 0, 3 );
				}
				
				
				Vector3 tmppos = _position;
				tmppos.x =  m_mobweaving[m_curweaving].x;
				tmppos.y =  m_mobweaving[m_curweaving].y;
				tmppos.z =  m_mobweaving[m_curweaving].z;
				
				_position = tmppos;
				
				float appeartime = m_runs.get_mob_appeartime( m_kind );
				// The m_timer_disappear check makes this timeout fire once. When it fires, a male
				// opponent (m_iswoman == 0) clears the fire lock and plays its failed clip. A
				// female opponent instead awards the gentleman score. A 10 s or 0.5 s countdown to
				// the retreat follows.
				if ( m_starttime >= appeartime && m_timer_disappear == 0.0f ) {
					if ( m_iswoman == 0 ) {
						m_runs.set_firelock( false );
						set_anim( string.Format("mob{0:00}_failed", m_kind ) );
					} else {
						BoxingGameSystem.Instance.GentleManBouseScore();
						
					}
					if ( m_iswoman > 0 && _animation.IsPlaying( string.Format("mob{0:00}_failed", m_kind ) ) ) m_timer_disappear = 10.0f;
					else m_timer_disappear = ( m_runs.m_fireLock_woman.gameObject.activeSelf || m_runs.m_fireLock_man.gameObject.activeSelf ) ? 10.0f : 0.5f;
				}
			}
		}

		
		if ( m_timer_toidleanim > 0.0f ) {
			m_timer_toidleanim -= Time.deltaTime;
			if ( m_timer_toidleanim <= 0.0f ) {
				m_timer_toidleanim = 0.0f;
				set_anim( string.Format("mob{0:00}_idle", m_kind) );
			}
		}
		
		//===========================
		if ( m_timer_disappear > 0.0f ) {
			// When m_waitfirelock_end is set, the countdown is frozen until both fire-lock objects
			// are inactive. It is then set to 0.001 so that the next frame's decrement calls
			// disappear.
			if ( m_waitfirelock_end ) {
				if ( !m_runs.m_fireLock_woman.gameObject.activeSelf && !m_runs.m_fireLock_man.gameObject.activeSelf ) {
					m_waitfirelock_end = false;
					m_timer_disappear = 0.001f;
				}
			}
			else {
				m_timer_disappear -= Time.deltaTime;
				if ( m_timer_disappear <= 0.0f ) {
					m_timer_disappear = 0.0f;
					disappear();
				}
			}
		}
		
		if ( m_life < 0 ) {
			set_died();
		}
	}
	
	/// <summary>
	/// Any nonzero value shows the second overlay if it exists, or the first otherwise, so 1 and 2
	/// look the same.
	/// </summary>
	void set_expression( int exp ) {
		if ( exp == 0 ) {
			if ( m_expression[0] != null ) m_expression[0].gameObject.SetActive(false);
			if ( m_expression[1] != null ) m_expression[1].gameObject.SetActive(false);
		}
		else {
			if ( m_expression[1] != null ) m_expression[1].gameObject.SetActive(true);
			else if ( m_expression[0] != null ) m_expression[0].gameObject.SetActive(true);
		}
	}
	
	//======================================================================
	// 逃げるモーションの構え
	public void disappear() {
		// Ignored while a move or knockdown is running, so a retreat cannot interrupt them.
		if ( m_timer_move > 0.0f || m_timer_nuckdown > 0.0f ) return;

		m_timer_move = 1.0f;
		m_disappear = true;
		
		m_moveto[0] = new Vector3( this._position.x, this._position.y, this._position.z );
		// Retreats to x 0, z 4.34, keeping the current height; Update then marks the opponent dead
		// on arrival.
		m_moveto[1] = new Vector3( 0.0f, this._position.y, 4.34f );
		if ( !m_disable_call ) m_runs.set_time_mobappear( 100.0f );
	}
	
	
	//======================================================================
	// 横に吹っ飛ぶモーション付けるの構え
	private void set_nuckdown() {
		if ( m_timer_move > 0.0f || m_timer_nuckdown > 0.0f ) return;
		m_runs.play_wave(8);
		m_timer_nuckdown = 0.4f;
		if ( !m_disable_call ) m_runs.set_time_mobappear( 100.0f );
		
		// An uppercut aims toward a fixed point; otherwise, a punch carrying the left flag aims
		// toward (2, 2, 4.34) and any other toward (-2, 1, 4.34).
		if ( (m_dtype & BoxingPunch.EA_Uppercut) != 0 ) {
			m_direction_blowed = new Vector3( 0.0f, -1.49f, 4.34f) - _position;	
		}
		else {
			m_direction_blowed = ( ( (m_dtype & BoxingPunch.EA_Left) != 0 ) ?
				new Vector3( 2.0f, 2.0f, 4.34f) :
				new Vector3(-2.0f, 1.0f, 4.34f) ) - _position;
		}
		
		m_direction_blowed.Normalize();
	}
	
	//======================================================================
	// もう一度殴られるのを無くすために一回反応させないために精製
	public bool is_enalbe() {
		// Returns false while the opponent is off-screen, at 0 HP, moving, retreating, knocked
		// down or counting down to a retreat.
		if ( this._position.x > 1000.0f || m_chp <= 0||m_timer_move > 0.0f || m_disappear || m_timer_nuckdown > 0.0f || m_timer_disappear > 0.0f ) {
			return false;
		}
		return true;
	}
	
	
	//===============================================================================
	// 0 : ダメージどころの話ではない
	// 1 : ダメージ
	// 2 : ミス防止アイテムでの撃破
	public int set_damage( int p, int dtype ) {
		
		if ( !BoxingGameSystem.Instance.IsMaxFever ) {
			// Outside max fever, the left lane only takes punches with the left flag and the right
			// lane only those with the right flag. Anything else returns 0 with no effect.
			if ( m_curweaving == 0 && (dtype & BoxingPunch.EA_Left) == 0 ) return 0;
			if ( m_curweaving == 2 && (dtype & BoxingPunch.EA_Right) == 0 ) return 0;
		}
		if( BoxingGameSystem.Instance.IsMaxFever ){
			p = 100;
		}
		
		m_dtype = dtype;
		// Damage is applied before the female checks below. A -2 return (miss prevention
		// succeeded) therefore still keeps this HP loss and the hit sound.
		m_chp -= p;
		
		if ( (dtype & BoxingPunch.EA_Uppercut) != 0 ) {
			m_runs.play_wave(13);
		}
		else {
			m_runs.play_wave((dtype & BoxingPunch.EA_Left) != 0 ? 9 : 10);
		}
		
		
		
		//========================================
		bool check_enemy_type = false;
		// Hitting a female opponent uses up a held miss item and knocks her out (return 2).
		// Without one, the MissPrevent roll may return -2. Otherwise the player is penalised with
		// a shake, a failed clip and the fire lock, and the call returns -1.
		if ( m_iswoman > 0 && !BoxingGameSystem.Instance.IsMaxFever ) {
			if ( m_runs.get_have_missitem() ) {
				m_runs.set_have_missitem( false );
				check_enemy_type = true;
			}
			else {
				if ( BoxingGameSystem.Instance.MissPrevent ) return -2;
				m_runs.set_camshake(1);
				m_runs.play_wave( 15 + Random.Range(0,3) );
				m_timer_disappear = 2.7f;
				set_anim( string.Format("mob{0:00}_failed", m_kind ) );
				m_runs.set_firelock( true );
				return -1;
			}
		}
		if ( check_enemy_type ) {
			m_chp = 0;
		}
		
		
		if ( m_chp <= 0 ) {
			m_chp = 0;
			if ( (dtype & BoxingPunch.EA_Stright) != 0 ) {
				set_anim( string.Format("mob{0:00}_down01", m_kind ) );
			}else if ( (dtype & BoxingPunch.EA_Uppercut) != 0 ) {
				set_anim( string.Format("mob{0:00}_down00", m_kind ) );
			}
			else {
				set_anim( (dtype & BoxingPunch.EA_Left) != 0 ? string.Format("mob{0:00}_down03", m_kind ) : string.Format("mob{0:00}_down02", m_kind ) );
			}
			set_nuckdown();
			// The knockdown clip's state time becomes the delay before the idle clip is queued
			// again.
			m_timer_toidleanim = this.animation[m_animname].time;
			
			
		}
		else {
			if ( (dtype & BoxingPunch.EA_Stright) != 0 ) {
				set_anim( string.Format("mob{0:00}_damage00", m_kind ) );
			}
			else if ( (dtype & BoxingPunch.EA_Uppercut) != 0 ) {
				set_anim( string.Format("mob{0:00}_damage03", m_kind ) );
			}
			else {
				set_anim( (dtype & BoxingPunch.EA_Left) != 0 ? string.Format("mob{0:00}_damage02", m_kind ) : string.Format("mob{0:00}_damage01", m_kind ) );
			}
			
			if ( Random.Range(0,100) < 50 ) {
				m_runs.play_wave( Random.Range( 0, 3 ) );
			}
			m_timer_toidleanim = this.animation[m_animname].length;
		}
		
		int exp = 0;
		// With m_mhp = 10, 3 HP or less gives 2, and 4 to 7 HP gives 1.
		if ( m_chp <= Mathf.RoundToInt(m_mhp*0.3f) ) {
			exp = 2;
		}
		else if ( m_chp <= Mathf.RoundToInt(m_mhp*0.7f) ) {
			exp = 1;
		}
		
		set_expression( exp );
		
		
		return check_enemy_type ? 2 : 1;
	}
	
	
	//======================================================================
	private void EndWomanAngryAttack() {
		m_runs.set_player_damage();
		m_runs.play_wave(4);
	}
	
	//======================================================================
	private void EndAttackFailed() {
		m_waitfirelock_end = true;
	}
	
	
}

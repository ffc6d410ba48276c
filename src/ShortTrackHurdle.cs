/*
 * Animates a pooled pickup (coin, item box or balloon) attached under a track object while in use.
 * Awake caches the home parent and pose. Deploy reparents the pickup with a height, yaw and scale,
 * and Update pops it in and spins it. Hit plays effects, applies the pickup and sets m_get, after
 * which Update removes it, either at once or after a short fly-up. Remove restores the cached home
 * pose and deactivates the object.
 */
using UnityEngine;

public class ShortTrackHurdle : MonoBehaviourObject
{	
	public ShortTrackDefine.HurdleType hurdleType;
	public ItemManager itemManager;
	public BalloonManager balloonManager;

	public ParticleSystem[] particles;
	public AudioClip[] audioClip;

	protected GameObject		m_resource;
	protected Transform			m_parent;
	protected Quaternion		m_rotation;
	protected Vector3			m_position;
	protected Vector3			m_scale;
	
	protected float				m_timer;
	protected float				m_size;
	protected bool				m_get;
	
	protected Quaternion		m_basicRot;
	protected Vector3			m_basicPos;
	protected Vector3			m_basicScale;
	
	protected bool				m_isAwake;




	private CommonDefine.ItemType m_itemType;
	public CommonDefine.ItemType ItemType { get { return m_itemType; } }

	public void SetItemType( CommonDefine.ItemType itemType )
	{
		m_itemType = itemType;
	}
	
	
	float m_rotateSpeed;
	
	/// <summary>
	/// The m_isAwake guard lets Deploy, Remove and Hit run this first when they are called before
	/// Awake.
	/// </summary>
	protected void Awake()
	{
		if ( m_isAwake == false )
		{
			m_parent = _transform.parent;
			m_position = _transform.localPosition;
			m_rotation = _transform.localRotation;
			m_scale = _transform.localScale;

			if ( _transform.GetChild(0) != null )
				m_resource = _transform.GetChild(0).gameObject;
			
			m_isAwake = true;
		}
	}
	
	protected virtual void Update()
	{
		if ( m_get == false )
		{
			// The timer rises 2 per second and stops at 1, so the pop-in lasts half a second. The
			// spin is m_rotateSpeed times pi radians per second, which is 2 turns per second at
			// speed 4.
			m_timer += Time.deltaTime * 2.0f;
			if ( m_timer >= 1.0f ) m_timer = 1.0f;

			_transform.localPosition = m_basicPos + Vector3.up * Misc.easeOutQuad( 1,0,m_timer );
			_transform.localScale = m_basicScale * Misc.easeOutQuad(0,1,m_timer);
			_transform.localRotation *= Quaternion.AngleAxis( Time.deltaTime * Mathf.PI * m_rotateSpeed * Mathf.Rad2Deg, Vector3.up );
			
		}else{
			
			// Item boxes and balloons vanish on the frame after Hit. Other types rise, shrink from
			// the home scale m_scale and spin twice as fast for half a second before Remove.
			if ( hurdleType == ShortTrackDefine.HurdleType.ItemBox
				|| hurdleType == ShortTrackDefine.HurdleType.Balloon )
			{
				m_get = false;
				Remove();
			}
			else
			{
				m_timer += Time.deltaTime * 2.0f;
				if ( m_timer >= 1.0f )
				{
					m_timer = 0;
					m_get = false;
					Remove();
					return;
				}
				
				_transform.localPosition = m_basicPos + Vector3.up * Misc.easeOutQuad( 0, 1, m_timer );
				_transform.localScale = m_scale * Misc.easeOutQuad( 1, 0, m_timer );
				_transform.localRotation *= Quaternion.AngleAxis( Time.deltaTime * Mathf.PI * m_rotateSpeed * 2 * Mathf.Rad2Deg, Vector3.up );
			}
		}
	}
	
	public virtual void Deploy( Transform parent, float dist = 2.5f, float angle = 0, float scale = 0.5f )
	{
		if ( m_isAwake == false )
			Awake();
		
		// With the defaults the pickup sits 2.5 units along the parent's up axis at half its home
		// scale.
		m_basicPos = Vector3.up * dist;
		m_basicRot = Quaternion.AngleAxis( angle, Vector3.up );
		m_basicScale = m_scale * scale;
		
		_transform.parent = parent;
		_transform.localPosition = m_basicPos;
		_transform.localRotation = m_basicRot;
		_transform.localScale = m_basicScale;
		
		m_rotateSpeed = 4f;
		if ( hurdleType == ShortTrackDefine.HurdleType.ItemBox )
			m_rotateSpeed = 2.0f;
		
		SetActive( true );
	}
	
	public virtual void Remove()
	{
		if ( m_isAwake == false )
			Awake();
		
		_transform.parent = m_parent;
		_transform.localPosition = m_position;
		_transform.localRotation = m_rotation;
		_transform.localScale = m_scale;
		
		SetActive( false );
	}
	
	public virtual void Hit()
	{
		if ( m_isAwake == false )
			Awake();
		
		// Index 0 sound and particle play for every type, and balloons add index 1.
		PlayAudio( 0 );
		PlayParticle( 0 );

		switch( hurdleType )
		{
		case ShortTrackDefine.HurdleType.ItemBox:
			if ( itemManager != null )
			{
				itemManager.DoItem( m_itemType );
			}

			break;
		case ShortTrackDefine.HurdleType.Balloon:
			PlayAudio( 1 );
			PlayParticle( 1 );
			break;
		case ShortTrackDefine.HurdleType.Coin:
			ShortTrackGameSystem.Instance.AddCoin();
			break;
		}
		
		m_get = true;
		m_timer = 0f;
	}

	protected void PlayParticle( int index )
	{
		if ( index >= 0 && index < particles.Length && particles[index] != null )
		{
			particles[index].transform.position = _transform.position;
			particles[index].transform.rotation = _transform.rotation;
			particles[index].Play();
		}
	}
	
	protected void PlayAudio( int index )
	{
		if ( index >= 0 && index < audioClip.Length && audioClip[index] != null )
		{
			AudioManager.Instance.PlayAudioClip( audioClip[index] );
		}
	}
}

using UnityEngine;

/// <summary>
/// MonoBehaviour 객체.
/// </summary>
public class MonoBehaviourObject : MonoBehaviour
{
    /// <summary>
    /// 캐싱된 _gameObject
    /// </summary>
    private GameObject m_gameObject;
    /// <summary>
    /// 캐싱된 _transform
    /// </summary>
	private Transform m_transform;
    /// <summary>
    /// 캐싱된 _rigidBody
    /// </summary>
    private Rigidbody m_rigidbody;
    /// <summary>
    /// 캐싱된 _collider
    /// </summary>
    private Collider m_collider;
    /// <summary>
    /// 캐싱된 _animtaion
    /// </summary>
    private Animation m_animtaion;

    #region Reference Object
    /// <summary>
    /// gameObject 캐싱 
    /// </summary>
    public GameObject _gameObject
	{
		get
		{
			// Unity's == treats a destroyed object as null, so the field is fetched again instead
			// of returning a dead reference.
			if (m_gameObject == null)
			{
                m_gameObject = this.gameObject;
			}
			return m_gameObject;
		}
	}

    /// <summary>
    /// transform 캐싱
    /// </summary>
	public Transform _transform
	{
		get
		{
			if (m_transform == null)
			{
                m_transform = this.transform;
			}
			return m_transform;
		}
	}

    /// <summary>
    /// RigidBody 캐싱
    /// </summary>
    public Rigidbody _rigidbody
    {
        get
        {
            if (m_rigidbody == null)
            {
                // Stays null while no Rigidbody is attached, so every access repeats the lookup
                // until one is added.
                m_rigidbody = this.rigidbody;
            }
            return m_rigidbody;
        }
    }

    /// <summary>
    /// Collider 캐싱
    /// </summary>
    public Collider _collider
    {
        get
        {
            if (m_collider == null)
            {
                // Stays null while no Collider is attached, so every access repeats the lookup.
                m_collider = this.collider;
            }
            return m_collider;
        }
    }

    /// <summary>
    /// 포지션 캐싱
    /// </summary>
    public Vector3 _position
    {
        get
        {
            // Not stored here; reads and writes go straight to the cached transform, so the value
            // is always current.
            return _transform.position;
        }
        set
        {
            _transform.position = value;
        }
    }

    /// <summary>
    /// 상대 포지션 캐싱
    /// </summary>
    public Vector3 _localPosition
    {
        get
        {
            return _transform.localPosition;
        }
        set
        {
            _transform.localPosition = value;
        }
    }

    /// <summary>
    /// 회전 캐싱
    /// </summary>
    public Quaternion _rotation
    {
        get
        {
            return _transform.rotation;
        }
        set
        {
            _transform.rotation = value;
        }
    }

    /// <summary>
    /// 애니메이션 캐싱
    /// </summary>
    public Animation _animation
    {
        get
        {
            if (m_animtaion == null)
            {
                // Stays null while no Animation is attached, so every access repeats the lookup.
                m_animtaion = this.animation;
            }
            return m_animtaion;
        }
    }

    /// <summary>
    /// 활성화 여부 캐싱
    /// </summary>
    public bool _activeSelf
    {
        get
        {
            // Reflects only this object's own flag and is true even while a parent is inactive.
            return _gameObject.activeSelf;
        }
    }

    /// <summary>
    /// 트리에서의 활성화 여부 캐싱
    /// </summary>
    public bool _activeInHierarchy
    {
        get
        {
            // True only when this object and every parent are active.
            return _gameObject.activeInHierarchy;
        }
    }
    #endregion

    #region Functionality Method
    /// <summary>
    /// 활성화 설정
    /// </summary>
    /// <param name="state">true : 활성, false : 비활성</param>
    public void SetActive(bool state)
    {
        // Deactivating hides children too and runs OnDisable on this object's scripts.
        _gameObject.SetActive(state);
    }
    #endregion
}

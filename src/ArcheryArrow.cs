using UnityEngine;

/// <summary>
/// An arrow: held by the bow, then flown in a straight line toward the aim point and pushed
/// sideways by the round's wind. Where it crosses the target face it breaks an item box in the way
/// or sticks in a ring; an arrow that misses flies on for a moment and hides.
/// </summary>
public class ArcheryArrow : MonoBehaviourObject
{
	enum State
	{
		None = -1,
		Mount,
		Flying,
		Stuck,
		Missed,
	}

	private const float MISS_SHOW_TIME = 0.5f;
	private const float MAX_FLY_TIME = 4.0f;

	public float speed = 60.0f;
	public float feverSpeed = 90.0f;

	private ArcheryMainGame m_mainGame;
	private State m_state = State.None;
	private Vector3 m_velocity;
	private Vector3 m_wind;
	private float m_flyTime;

	/// <summary>
	/// Lucky arrows are ArcheryLucky objects in the arrow pool.
	/// </summary>
	public bool IsLucky
	{
		get { return this is ArcheryLucky; }
	}

	public bool IsFlying
	{
		get { return m_state == State.Flying; }
	}

	/// <summary>
	/// Puts the arrow on the bow; an arrow reused while still in the air counts as a miss.
	/// </summary>
	public void Mount()
	{
		if (m_state == State.Flying)
			ArcheryGameSystem.Instance.HitArrow(0, IsLucky);

		m_state = State.Mount;
		SetActive(true);
	}

	public void Shoot(Vector3 hitPoint, bool isFever)
	{
		if (m_mainGame == null)
			m_mainGame = FindObjectOfType(typeof(ArcheryMainGame)) as ArcheryMainGame;

		Vector3 direction = hitPoint - _position;
		direction.Normalize();

		// Fever arrows fly faster and the wind does not touch them.
		m_velocity = direction * (isFever ? feverSpeed : speed);
		m_wind = isFever ? Vector3.zero : ArcheryGameSystem.Instance.Wind;
		m_flyTime = 0.0f;
		m_state = State.Flying;

		ArcheryGameSystem.Instance.ShootArrow();
	}

	void Update()
	{
		if (m_state != State.Flying && m_state != State.Missed)
			return;

		float deltaTime = ArcheryTimer.Instance.DeltaTime;
		m_flyTime += deltaTime;

		Vector3 from = _position;
		m_velocity += m_wind * deltaTime;
		Vector3 to = from + m_velocity * deltaTime;
		_rotation = Quaternion.LookRotation(m_velocity);

		if (m_state == State.Missed)
		{
			_position = to;
			if (m_flyTime > MISS_SHOW_TIME)
				Hide();
			return;
		}

		Vector3 point;
		if (m_mainGame.archeryTarget.Cross(from, to, out point))
		{
			// An item box near where the arrow crosses the face breaks and gives its item; the arrow
			// still scores its ring.
			m_mainGame.archeryItemBox.Hit(point);

			int ring = m_mainGame.archeryTarget.GetRing(point);
			ArcheryGameSystem.Instance.HitArrow(ring, IsLucky);

			if (ring > 0)
			{
				_position = point;
				m_state = State.Stuck;
				return;
			}

			m_state = State.Missed;
			m_flyTime = 0.0f;
		}
		else if (m_flyTime > MAX_FLY_TIME)
		{
			ArcheryGameSystem.Instance.HitArrow(0, IsLucky);
			Hide();
			return;
		}

		_position = to;
	}

	void Hide()
	{
		m_state = State.None;
		SetActive(false);
	}
}

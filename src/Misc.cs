using UnityEngine;

/// <summary>
/// Small helpers shared by the mini-games: easing curves, speed unit conversions, a blinking
/// invincibility effect and a decaying camera shake.
/// </summary>
public class Misc
{
	/// <summary>
	/// Blinks an object (Type.Object) for a life time; subclasses add the material fade
	/// (Type.Material). m_alpha is the blink phase in radians and m_delay its rate.
	/// </summary>
	public class Invincible
	{
		public enum Type
		{
			Object,
			Material,
		}

		protected GameObject	m_object	= null;
		protected Type			m_type		= Type.Object;
		protected float			m_timer		= 0.0f;
		protected float			m_delay		= 0.0f;
		protected float			m_alpha		= 0.0f;

		public bool IsPlay { get; protected set; }

		public void SetObject(GameObject target)
		{
			m_object = target;
		}

		public virtual void Play(float lifeTime, float delay, Type type)
		{
			IsPlay	= true;
			m_type	= type;
			m_timer	= lifeTime;
			m_delay	= delay;
			m_alpha	= 0.0f;
		}

		public virtual void Stop()
		{
			IsPlay	= false;
			m_timer	= 0.0f;

			if(m_object != null)
			{
				m_object.SetActive(true);
			}
		}

		public virtual void Update(float deltaTime)
		{
			if(IsPlay == false)
			{
				return;
			}

			m_timer	-= deltaTime;
			m_alpha	+= deltaTime * (Mathf.PI * 2.0f);
			if(m_alpha >= (Mathf.PI * 2.0f))
			{
				m_alpha -= (Mathf.PI * 2.0f);
			}

			if(m_timer <= 0.0f)
			{
				Stop();
				return;
			}

			// The object shows while sin(phase * delay) is positive: delay 2 blinks twice a second.
			if(m_type == Type.Object && m_object != null)
			{
				m_object.SetActive(Mathf.Sin(m_alpha * m_delay) > 0.0f);
			}
		}
	}

	/// <summary>
	/// A sine shake: Play(strength, time, loop) swings currStrength between ±strength at freq
	/// swings a second. A one-shot shake fades to zero over time; a looping one keeps its strength.
	/// A struct, so a field that was never assigned is ready after Initialize.
	/// </summary>
	public struct Shaking
	{
		public float freq;

		private float m_strength;
		private float m_time;
		private float m_timer;
		private float m_phase;
		private bool m_loop;
		private bool m_isPlay;

		public float currStrength { get; private set; }

		public void Initialize()
		{
			freq			= 10.0f;
			m_strength		= 0.0f;
			m_time			= 0.0f;
			m_timer			= 0.0f;
			m_phase			= 0.0f;
			m_loop			= false;
			m_isPlay		= false;
			currStrength	= 0.0f;
		}

		public void Play(float strength, float time, bool loop)
		{
			m_strength	= strength;
			m_time		= time;
			m_timer		= 0.0f;
			m_phase		= 0.0f;
			m_loop		= loop;
			m_isPlay	= true;
		}

		/// <summary>
		/// Advances the shake; false once a one-shot shake has ended (or none was played).
		/// </summary>
		public bool Update(float deltaTime)
		{
			if(m_isPlay == false)
			{
				currStrength = 0.0f;
				return false;
			}

			m_timer += deltaTime;
			m_phase += deltaTime * freq * Mathf.PI * 2.0f;
			if(m_loop == false && m_timer >= m_time)
			{
				m_isPlay		= false;
				currStrength	= 0.0f;
				return false;
			}

			float decay		= m_loop ? 1.0f : 1.0f - m_timer / m_time;
			currStrength	= m_strength * decay * Mathf.Sin(m_phase);
			return true;
		}
	}

	/// <summary>
	/// Quadratic ease in and out from start (value 0) to end (value 1).
	/// </summary>
	public static float easeInOutQuad(float start, float end, float value)
	{
		value	/= 0.5f;
		end		-= start;
		if(value < 1.0f)
		{
			return end * 0.5f * value * value + start;
		}
		value--;
		return -end * 0.5f * (value * (value - 2.0f) - 1.0f) + start;
	}

	/// <summary>
	/// Quadratic ease out (fast start, slow finish) from start (value 0) to end (value 1).
	/// </summary>
	public static float easeOutQuad(float start, float end, float value)
	{
		end -= start;
		return -end * value * (value - 2.0f) + start;
	}

	/// <summary>
	/// Kilometres per hour to metres per second: 36 km/h is 10 m/s.
	/// </summary>
	public static float KMPHtoMPS(float kmph)
	{
		return kmph / 3.6f;
	}

	/// <summary>
	/// Metres per second to kilometres per hour: 10 m/s is 36 km/h.
	/// </summary>
	public static float MPStoKMPH(float mps)
	{
		return mps * 3.6f;
	}
}

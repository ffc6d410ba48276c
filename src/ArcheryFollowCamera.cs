using UnityEngine;

/// <summary>
/// A second camera that takes over from the shooter's camera to chase a shot arrow, holds on the
/// landing for HOLD_TIME, then hands back and asks for the next round.
/// </summary>
public class ArcheryFollowCamera : MonoBehaviourObject
{
	private const float HOLD_TIME = 1.0f;

	public float followDistance = 1.5f;
	public float followHeight = 0.3f;
	public float damping = 8.0f;

	private ArcheryCamera m_standardCamera;
	private ArcheryArrow m_arrow;
	private float m_holdTimer;

	void Awake()
	{
		SetActive(false);
	}

	public void StartObject(ArcheryCamera standardCamera, ArcheryArrow arrow)
	{
		if (arrow == null)
			return;

		m_standardCamera = standardCamera;
		m_arrow = arrow;
		m_holdTimer = 0.0f;

		_position = standardCamera._position;
		_rotation = standardCamera._rotation;
		if (camera != null && standardCamera.camera != null)
		{
			camera.fieldOfView = standardCamera.camera.fieldOfView;
			standardCamera.camera.enabled = false;
		}

		SetActive(true);
	}

	/// <summary>
	/// Gives the view back to the shooter's camera; isNextRound asks the main game for the next arrow.
	/// </summary>
	public void StopObject(bool isNextRound)
	{
		if (m_standardCamera != null && m_standardCamera.camera != null)
			m_standardCamera.camera.enabled = true;

		m_arrow = null;
		SetActive(false);

		if (isNextRound)
			ArcheryGameSystem.Instance.NextRound = true;
	}

	void LateUpdate()
	{
		if (m_arrow == null)
			return;

		Vector3 forward = m_arrow._rotation * Vector3.forward;
		Vector3 wanted = m_arrow._position - forward * followDistance + Vector3.up * followHeight;

		if (m_arrow.IsFlying)
		{
			_position = Vector3.Lerp(_position, wanted, Time.deltaTime * damping);
		}
		else
		{
			m_holdTimer += Time.deltaTime;
			if (m_holdTimer > HOLD_TIME)
			{
				StopObject(true);
				return;
			}
		}

		_transform.LookAt(m_arrow._position);
	}
}

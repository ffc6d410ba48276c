using UnityEngine;

/// <summary>
/// Flies in along the intro path, then follows the player from behind in the track's direction.
/// After Finish it stays where it is and keeps watching the player.
/// </summary>
public class ShortTrackCamera : MonoBehaviourObject
{
	public ShortTrackIntroPath introPath;
	public Vector3 offset		= new Vector3(0.0f, 4.0f, -7.0f);	// from the player, in the track's frame
	public float lookHeight		= 1.0f;
	public float followSpeed	= 5.0f;

	private bool m_isIntro	= true;
	private bool m_isFinish	= false;

	void LateUpdate()
	{
		ShortTrackSkater player = ShortTrackGameSystem.Instance.Player;
		Vector3 lookAt = player._position + Vector3.up * lookHeight;

		if(m_isIntro == true)
		{
			// The intro flies along the intro path for one second, then the camera is behind the player.
			if(introPath.UpdatePath(Time.deltaTime))
			{
				m_isIntro = false;
				_transform.position = player._position + player.RefRotation * offset;
			}
			else
			{
				_transform.position = introPath.GetPath();
			}
		}
		else if(m_isFinish == false)
		{
			// Fever doubles the player's size, so the camera pulls back with it.
			float scale = player.IsFever ? 1.5f : 1.0f;
			Vector3 target = player._position + player.RefRotation * (offset * scale);
			_transform.position = Vector3.Lerp(_transform.position, target, Time.deltaTime * followSpeed);
		}

		_transform.LookAt(lookAt);
	}

	public void Finish()
	{
		m_isFinish = true;
	}
}

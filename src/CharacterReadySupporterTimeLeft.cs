/*
 * Counts down to an end time on the realtime clock, refreshing the minute and second labels every
 * frame and deactivating itself once the current time passes the end.
 */
using UnityEngine;

public class CharacterReadySupporterTimeLeft : MonoBehaviourObject
{
	public UILabel labelMin;
	public UILabel labelSec;

	private float m_endTime;

	public void Play(float endTime)
	{
		m_endTime = endTime;

		UpdateTime();
	}

	private void Update ()
	{
		UpdateTime();
	}

	private void UpdateTime()
	{
		float currentTime = TimeHelper.realtimeSinceStartup;

		if (currentTime > m_endTime)
		{
			SetActive(false);
		}
		else
		{
			SetActive(true);

			// Truncates, so 125.7 seconds left shows as 02:05.
			int remainSec = (int)(m_endTime - currentTime);
			int min = remainSec/60;
			int sec = remainSec%60;

			labelMin.text = string.Format("{0:00}",min);
			labelSec.text = string.Format("{0:00}",sec);
		}
	}
}

/*
 * Shows the time as a whole number in every label. It restarts the animation each time the whole
 * second changes and is at or below timeAnimationPlayTime. A call with the same float time as the
 * last one returns right after activation.
 */
using UnityEngine;

public class UIIngameTime : MonoBehaviour
{
	public UILabel[] timeLabels;
	public int timeAnimationPlayTime = 10;

	private float m_fCurTime;
	private int m_iCurTime;

	public void Play(float time)
	{
		if(gameObject.activeSelf == false)
		{
			gameObject.SetActive(true);
		}

		if(m_fCurTime == time)
		{
			return;
		}

		for (int i = 0; i < timeLabels.Length; ++i)
		{
			timeLabels[i].text = GetTimeText(time);
		}

		// Casting truncates, so 10.7 and 10.2 both give 10, and with the default of 10 the
		// animation restarts only once for that second.
		int curTime = (int)time;

		if(m_iCurTime != curTime && curTime <= timeAnimationPlayTime)
		{
			animation.Stop ();
			animation.Play ();
		}

		m_fCurTime = time;
		m_iCurTime = curTime;
	}

	private string GetTimeText(float time)
	{
		return string.Format("{0:0}",(int)time);
	}
}

/*
 * Shows or hides the guide only when the max-fever flag differs from the last value; because the
 * flag starts false, a first Play(false) does nothing.
 */
using UnityEngine;

public class UIIngameFeverGuide : MonoBehaviourObject
{
	private bool m_isMaxFever;

	public void Play(bool isMaxFever)
	{
		if(m_isMaxFever != isMaxFever)
		{
			SetActive(isMaxFever);

			m_isMaxFever = isMaxFever;
		}
	}
}

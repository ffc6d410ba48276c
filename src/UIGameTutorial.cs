/*
 * Shows tutorial panels one at a time. Play sets the index to -1 and calls NextPanel, which closes
 * the current panel and opens the next. Each call to AnimationFinished advances the same way. When
 * it steps past the last panel, or when no panel array is set, End sends the finish message to the
 * receiver.
 */
using System;
using UnityEngine;

public class UIGameTutorial : MonoBehaviour
{
	[Serializable]
	public class TutorialPanel
	{
		public GameObject uiPanelObject;
	}

	public TutorialPanel[] tutorialPanels;
	public GameObject eventReceiver = null;
	public string callWhenFinished = null;

	private int m_iCurrentPanel;

	public void Play()
	{
		if (tutorialPanels == null)
		{
			End ();
			return;
		}
		// Starting at -1 makes NextPanel skip the close step and open index 0. With an empty array
		// it goes straight to End.
		m_iCurrentPanel = -1;
		NextPanel ();
	}

	private void End()
	{
		if(eventReceiver != null && string.IsNullOrEmpty(callWhenFinished) == false)
		{
			eventReceiver.SendMessage(callWhenFinished, SendMessageOptions.DontRequireReceiver);
		}
	}

	private void NextPanel()
	{
		if (m_iCurrentPanel >= 0)
		{
			ClosePanel (m_iCurrentPanel);
		}

		++m_iCurrentPanel;
		if (m_iCurrentPanel >= tutorialPanels.Length)
		{
			// All Panel has been finished.
			End();
		}
		else
		{
			OpenPanel (m_iCurrentPanel);
		}
	}

	private void OpenPanel(int idx)
	{
		tutorialPanels [idx].uiPanelObject.SetActive (true);
	}

	private void ClosePanel(int idx)
	{
		tutorialPanels [idx].uiPanelObject.SetActive (false);
	}

	private void AnimationFinished()
	{
		NextPanel ();
	}
}

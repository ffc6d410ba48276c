using UnityEngine;
using AnimationOrTween;

/// <summary>
/// Base of the pop-up panels that UIPopupPanelManager stacks. In/BackIn show the panel and Out
/// hides it, each playing a clip of the panel's own Animation when one is named; subclasses hook
/// OnIn, OnOut, OnUpdate, OnFocus and OnLostFocus.
/// </summary>
public class UIPopupPanel : MonoBehaviour
{
	#region Member Variables
	public UIAnchor.Side anchorSide = UIAnchor.Side.Center;
	// A panel drawn by a 3D camera stays where it is instead of moving under a pop-up level.
	public bool isIn3DCamera = false;
	// Clips of the Animation on this object. BackIn plays the out clip in reverse.
	public string inAnimationName = string.Empty;
	public string outAnimationName = string.Empty;

	private bool m_isCreated = false;
	private bool m_isOut = false;
	private bool m_isFirstOut = false;
	private bool m_isFocus = false;
	private bool m_isAnimationPlaying = false;
	private bool m_isInThisFrame = false;
	#endregion

	#region Unity
	/// <summary>
	/// OnUpdate runs each frame while the panel is active and not going out, from the frame after
	/// it came in: the key press that opened it is not handled again by the new panel.
	/// </summary>
	private void Update()
	{
		if (!m_isOut && !m_isInThisFrame)
		{
			OnUpdate();
		}
	}

	private void LateUpdate()
	{
		m_isInThisFrame = false;
	}
	#endregion

	#region In / Out
	public void In()
	{
		PlayIn(inAnimationName, Direction.Forward);
	}

	public void BackIn()
	{
		PlayIn(outAnimationName, Direction.Reverse);
	}

	/// <summary>
	/// Starts hiding the panel; it is deactivated when its out clip ends, or at once without one.
	/// With isFirstOut the manager lets go of it at once instead of waiting for that.
	/// </summary>
	public void Out(bool isFirstOut = false)
	{
		PlayOut(outAnimationName, Direction.Forward, isFirstOut);
	}

	private void PlayOut(string clipName, Direction direction, bool isFirstOut)
	{
		if (m_isOut || !gameObject.activeSelf)
		{
			return;
		}

		m_isOut = true;
		m_isFirstOut = isFirstOut;
		m_isFocus = false;

		OnOut();

		if (!PlayAnimation(clipName, direction))
		{
			EndOut();
		}
	}

	private void PlayIn(string clipName, Direction direction)
	{
		bool isFirstCall = !m_isCreated;
		m_isCreated = true;

		m_isOut = false;
		m_isFirstOut = false;
		// A panel comes in focused, so OnFocus runs only when it gets the focus back.
		m_isFocus = true;
		m_isInThisFrame = true;

		gameObject.SetActive(true);

		OnIn(isFirstCall);

		PlayAnimation(clipName, direction);
	}

	private void EndOut()
	{
		m_isAnimationPlaying = false;
		gameObject.SetActive(false);
	}

	private bool PlayAnimation(string clipName, Direction direction)
	{
		Animation panelAnimation = animation;
		if (panelAnimation == null || string.IsNullOrEmpty(clipName))
		{
			m_isAnimationPlaying = false;
			return false;
		}

		ActiveAnimation activeAnimation = ActiveAnimation.Play(panelAnimation, clipName, direction);
		activeAnimation.onFinished -= OnFinishedAnimation;
		activeAnimation.onFinished += OnFinishedAnimation;
		m_isAnimationPlaying = true;
		return true;
	}

	private void OnFinishedAnimation(ActiveAnimation activeAnimation)
	{
		activeAnimation.onFinished -= OnFinishedAnimation;
		m_isAnimationPlaying = false;

		if (m_isOut)
		{
			EndOut();
		}
	}
	#endregion

	#region Focus
	/// <summary>
	/// The manager calls Focus every frame for the panels of the current level; OnFocus runs only
	/// when the panel had lost the focus.
	/// </summary>
	public void Focus()
	{
		if (m_isFocus)
		{
			return;
		}

		m_isFocus = true;
		OnFocus();
	}

	public void LostFocus()
	{
		if (!m_isFocus)
		{
			return;
		}

		m_isFocus = false;
		OnLostFocus();
	}
	#endregion

	#region Virtual
	protected virtual void OnIn(bool isFirstCall)
	{
	}

	protected virtual void OnOut()
	{
	}

	protected virtual void OnUpdate()
	{
	}

	protected virtual void OnFocus()
	{
	}

	protected virtual void OnLostFocus()
	{
	}
	#endregion

	#region Properties
	public bool _activeSelf
	{
		get { return gameObject.activeSelf; }
	}

	public bool IsFirstOut
	{
		get { return m_isFirstOut; }
	}

	public bool IsInOrOutAnimationPlaying
	{
		get { return m_isAnimationPlaying; }
	}

	public bool IsIn3DCamera
	{
		get { return isIn3DCamera; }
	}

	public UIAnchor.Side AnchorSide
	{
		get { return anchorSide; }
	}
	#endregion

	#region Menu
	/// <summary>
	/// Out for going back: the in clip plays in reverse, as BackIn plays the out clip in reverse.
	/// </summary>
	public void BackOut(bool isFirstOut = false)
	{
		PlayOut(inAnimationName, Direction.Reverse, isFirstOut);
	}

	/// <summary>
	/// True once the panel has come in at least once.
	/// </summary>
	public bool IsCreated
	{
		get { return m_isCreated; }
	}

	public void SetActive(bool isActive)
	{
		gameObject.SetActive(isActive);
	}
	#endregion
}

/*
 * Drives an Animation from an outside clock: the owner adds timed events, then calls UpdateTime
 * with the current time, and at most one event is current at once. When the clock enters an
 * event's window the start delegate fires and its clip is cross-faded in; when the clock reaches
 * the event's end the end delegate fires and the default clip is cross-faded back. Pausing stops
 * both the clock handling and the current clip's speed until resumed.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnimationTimeLine : MonoBehaviour 
{
	public delegate void AnimationDelegate(string animationName, float startTime, float endTime);

	public Animation animationObject;
	public string defaultAnimationName;
	public float blendTime = 0.2f;

	public AnimationDelegate animationStartDelegate;
	public AnimationDelegate animationEndDelegate;

	private List<AnimationEvent> m_vAnimationEvents = new List<AnimationEvent>();
	private AnimationEvent m_currentAnimationEvent;
	private bool m_isPause;

	private void Awake()
	{
		if (animationObject == null) 
		{
			animationObject = animation;
		}
	}

	public void SetAnimationStartDelegate(AnimationDelegate _animationStartDelegate)
	{
		animationStartDelegate = _animationStartDelegate;
	}

	public void SetAnimationEndDelegate(AnimationDelegate _animationEndDelegate)
	{
		animationEndDelegate = _animationEndDelegate;
	}

	public void PauseAnimationTimeLine()
	{
		m_isPause = true;

		PauseAnimation();
	}

	public void ResumeAnimationTimeLine()
	{
		m_isPause = false;

		ResumeAnimation();
	}

	/// <summary>
	/// Ending and starting are checked in one call, so with events A [0,2) and B [2,5),
	/// UpdateTime(2) ends A, cross-fades to the default clip and then at once starts B, whose
	/// cross-fade takes over.
	/// </summary>
	public void UpdateTime(float currentTime)
	{
		if (m_isPause) 
		{
			return;		
		}

		if (m_currentAnimationEvent != null) 
		{
			UpdateCurrentAnimation(currentTime);
		}

		// 만약 현재 실행중인 이벤트가 없는 경우는 실행 가능할 이벤트가 있는지 체크합니다.
		if (m_currentAnimationEvent == null) 
		{
			UpdateAnimationEvent(currentTime);
		}
	}

	public void AddAnimationEvent(string animationName, float startTime, float endTime)
	{
		AnimationEvent animationEvent = new AnimationEvent();
		animationEvent.animaionName = animationName;
		animationEvent.fStartTime = startTime;
		animationEvent.fEndTime = endTime;
		
		m_vAnimationEvents.Add(animationEvent);
	}

	private void UpdateCurrentAnimation(float currentTime)
	{
		if( m_currentAnimationEvent.fEndTime <= currentTime )
		{
			CallAnimationDelegate(animationEndDelegate, m_currentAnimationEvent);
			m_currentAnimationEvent = null;
		
			// 진행중인 이벤트가 종료되면 기본 에니메이션이 실행되도록 합니다.
			PlayAnimation(defaultAnimationName);
		}
	}

	private void UpdateAnimationEvent(float currentTime)
	{
		if( m_currentAnimationEvent != null )
		{
			return;
		}

		// Events are scanned in the order they were added and the first whose window holds the
		// time wins, so an overlapping later event waits; a time that jumps past an event's whole
		// window never starts it.
		foreach( AnimationEvent animationEvent in m_vAnimationEvents )
		{
			// 이벤트 시작시간보다 크거나 같고, 이벤트 종료시간보다 작은 경우
			if( animationEvent.fStartTime <= currentTime && currentTime < animationEvent.fEndTime )
			{
				m_currentAnimationEvent = animationEvent;
				CallAnimationDelegate(animationStartDelegate, m_currentAnimationEvent);
				PlayAnimation(m_currentAnimationEvent.animaionName);
				break;
			}
		}
	}

	private void PlayAnimation (string animationName) 
	{
		if (animationObject != null && !string.IsNullOrEmpty(animationName)) 
		{
			animationObject.CrossFade(animationName, blendTime);		
		}
	}

	private void PauseAnimation()
	{
		// Only the current event's clip is frozen, by zeroing its AnimationState speed; the
		// default clip playing between events keeps running.
		if( m_currentAnimationEvent != null && animationObject != null )
		{
			AnimationState state = animationObject[m_currentAnimationEvent.animaionName];
			if( state != null )
			{
				state.speed = 0;
			}
		}
	}

	private void ResumeAnimation()
	{
		if( m_currentAnimationEvent != null && animationObject != null )
		{
			AnimationState state = animationObject[m_currentAnimationEvent.animaionName];
			if( state != null )
			{
				state.speed = 1;
			}
		}
	}

	private void CallAnimationDelegate(AnimationDelegate animDelegate, AnimationEvent evt)
	{
		if( animDelegate != null)
		{
			animDelegate(evt.animaionName, evt.fStartTime, evt.fEndTime);
		}
	}
	
	private class AnimationEvent
	{
		public string animaionName;
		public float fStartTime;
		public float fEndTime;
	}
}

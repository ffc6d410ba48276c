// Stand-in for the Unity engine: animation curves (their keys) and the legacy Animation component with blank clips. Not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Loop = 2 }

	public enum QueueMode { PlayNow = 2 }

	public struct Keyframe
	{
		public float time { get; set; }
		public float value { get; set; }
		public float inTangent { get; set; }
		public float outTangent { get; set; }
	}

	[Serializable]
	public class AnimationCurve
	{
		readonly List<Keyframe> m_keys = new List<Keyframe>();

		public AnimationCurve() { }

		public Keyframe[] keys
		{
			get { return m_keys.ToArray(); }
			set { m_keys.Clear(); foreach (Keyframe key in value) AddKey(key); }
		}
		public int length { get { return m_keys.Count; } }
		public Keyframe this[int index] { get { return m_keys[index]; } }

		// Keeps keys sorted by time; -1 when a key already sits at that time.
		public int AddKey(Keyframe key)
		{
			int i = 0;
			while (i < m_keys.Count && m_keys[i].time < key.time) i++;
			if (i < m_keys.Count && m_keys[i].time == key.time) return -1;
			m_keys.Insert(i, key);
			return i;
		}

		public int MoveKey(int index, Keyframe key)
		{
			if (index < 0 || index >= m_keys.Count) return -1;
			Keyframe old = m_keys[index];
			m_keys.RemoveAt(index);
			int at = AddKey(key);
			if (at < 0) { m_keys.Insert(index, old); return index; }
			return at;
		}

		public void RemoveKey(int index)
		{
			if (index >= 0 && index < m_keys.Count) m_keys.RemoveAt(index);
		}
	}

	public sealed class AnimationState
	{
		internal string name;
		internal bool playing;
		internal int startFrame;
		internal AnimationClip clip;
		internal float eventTime = -1f;
		float m_speed = 1f;

		internal AnimationState(string name) { this.name = name; }

		public float time { get; set; }
		public float length { get { return clip != null ? clip.length : 0f; } }
		public float speed { get { return m_speed; } set { m_speed = value; } }
		public float normalizedSpeed { get { return length > 0f ? m_speed / length : m_speed; } set { m_speed = length > 0f ? value * length : value; } }
		public float normalizedTime { get { return length > 0f ? time / length : 0f; } set { time = value * length; } }
		public WrapMode wrapMode { get; set; }
	}

	public sealed class AnimationEvent
	{
		public float time { get; set; }
		public string functionName { get; set; }
	}

	// A clip holds no curves here, only its events: it lasts until its last event.
	public sealed class AnimationClip : Object
	{
		readonly List<AnimationEvent> m_events = new List<AnimationEvent>();

		public float length { get; private set; }
		public AnimationEvent[] events { get { return m_events.ToArray(); } }

		public void AddEvent(AnimationEvent evt)
		{
			m_events.Add(evt);
			if (evt.time > length) length = evt.time;
		}
	}

	// Knows the clip names it was asked to play. A clip added with AddClip lasts its length and sends its events (SendMessage to
	// this object, when the play time passes each) ; any other clip has no data (length 0) and ends on the next frame unless it loops.
	public class Animation : Behaviour
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		Queue<string> queued = new Queue<string>();
		string m_last;

		public AnimationState this[string name] { get { return State(name); } }

		AnimationState State(string name)
		{
			if (name == null) return null;
			if (!states.TryGetValue(name, out AnimationState s)) states[name] = s = new AnimationState(name);
			return s;
		}

		public bool active { get { return go != null && go.activeInHierarchy; } }

		public bool isPlaying
		{
			get { foreach (AnimationState s in states.Values) if (s.playing) return true; return false; }
		}

		public void AddClip(AnimationClip clip, string newName) { State(newName).clip = clip; }


		public bool IsPlaying(string name) { return name != null && states.TryGetValue(name, out AnimationState s) && s.playing; }

		public bool Play() { return m_last != null && Play(m_last); }

		public bool Play(string animation)
		{
			if (animation == null) return false;
			queued.Clear();
			Start(animation);
			return true;
		}

		void Start(string animation)
		{
			foreach (AnimationState other in states.Values) other.playing = false;
			AnimationState s = State(animation);
			s.playing = true;
			s.time = 0f;
			s.eventTime = -1f;
			s.startFrame = Engine.frame;
			m_last = animation;
		}

		public void CrossFade(string animation, float fadeLength) { Play(animation); }

		public AnimationState PlayQueued(string animation) { return PlayQueued(animation, (QueueMode)0); }

		public AnimationState PlayQueued(string animation, QueueMode queue)
		{
			if (queue == QueueMode.PlayNow || !isPlaying) Play(animation);
			else queued.Enqueue(animation);
			return State(animation);
		}

		public void Stop()
		{
			foreach (AnimationState s in states.Values) { s.playing = false; s.time = 0f; }
			queued.Clear();
		}

		internal override void EngineUpdate(float dt)
		{
			if (!m_enabled) return;
			foreach (AnimationState s in new List<AnimationState>(states.Values))
			{
				if (!s.playing) continue;
				s.time += dt * s.speed;
				if (s.clip != null) SendEvents(s);
				if (s.wrapMode != WrapMode.Loop && s.startFrame < Engine.frame && s.time >= s.length) s.playing = false;
			}
			if (queued.Count > 0 && !isPlaying) Start(queued.Dequeue());
		}

		// Each event whose time the state has now passed, once a play; a handler may stop or restart the animation.
		void SendEvents(AnimationState s)
		{
			float from = s.eventTime, to = s.time;
			s.eventTime = to;
			foreach (AnimationEvent evt in s.clip.events)
			{
				if (evt.time <= from || evt.time > to) continue;
				go.SendMessage(evt.functionName, SendMessageOptions.DontRequireReceiver);
				if (!s.playing || s.eventTime != to) return;
			}
		}

		internal override void CloneFixup(Dictionary<Object, Object> map)
		{
			states = new Dictionary<string, AnimationState>();
			queued = new Queue<string>();
		}
	}
}

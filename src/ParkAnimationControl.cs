/*
 * Wraps the legacy Animation component so callers can cross-fade to a clip by name, optionally
 * chained to a follow-up clip. Play keeps one entry in m_list. Update watches that entry and, once
 * its clip stops, plays the follow-up or re-fades a looping clip.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParkAnimationControl : MonoBehaviour {
    public class AnimationInfo
    {
        public string curr;
        public string next;
        public string name;
        public bool loop;
    };

    private Animation m_object;

    List<AnimationInfo> m_list = new List<AnimationInfo>();

    bool m_isAwake = false;

	void Awake () {
		// Play may run before this Awake, so Play calls Awake itself and this flag prevents a
		// second setup.
		if(!m_isAwake){
            m_object = animation;
			m_isAwake = true;
		}
    }

    void Update() {
        if (m_object == null || m_list.Count == 0) return;

        if (!m_object.IsPlaying(m_list[0].name))
        {
            if (m_list[0].next != string.Empty)
            {
                // The follow-up is played with no follow-up of its own, keeping the loop flag of
                // the finished entry.
                Play(m_list[0].next, string.Empty, m_list[0].loop);
            }
            else if (m_list[0].loop)
            {
                m_object.CrossFade(m_list[0].name, 0.2f);
            }
        }
    }

	public void Play(string type, string next = "", bool isLoop = true){

		if(!m_isAwake) Awake();

        if (string.IsNullOrEmpty(type)) return;

        // Empties the queue so the new clip is the only entry.
        while(m_list.Count > 0){
            m_object.CrossFade(m_list[0].name, 0.2f);
            m_list.RemoveAt(0);
        }

        AnimationInfo info = new AnimationInfo();

        info.curr = type;
        info.name = type;
        info.next = next;
        info.loop = isLoop;

        m_list.Add(info);
        m_object.CrossFade(m_list[0].name, 0.2f);
            
	}

    public string CurrentAnimation()
    {
        if (m_list.Count == 0) return string.Empty;
        
        return m_list[0].name;
    }

    public string CurrentAnimationType()
    {
        if (m_list.Count == 0) return string.Empty;

        return m_list[0].curr;
    }

    public string NextAnimationType()
    {
        if (m_list.Count == 0) return string.Empty;

        return m_list[0].next;
    }

    public float CurrentAnimationTime()
    {
        if (m_list.Count == 0) return 0;

        return m_object.animation[m_list[0].name].time;
    }

    public float CurrentAnimationTimeRate()
    {
        if (m_list.Count == 0) return 0;

        // Fraction of the clip played, e.g. time 0.5 over length 2 gives 0.25.
        return m_object.animation[m_list[0].name].time / m_object.animation[m_list[0].name].length;
    }
}

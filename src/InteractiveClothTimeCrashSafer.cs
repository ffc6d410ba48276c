using UnityEngine;

/// <summary>
/// Turns the cloth component off while the time scale is 0 and back on when it is above 0. It only
/// toggles enabled, because clearing the cloth makes its positions jump.
/// </summary>
public class InteractiveClothTimeCrashSafer : MonoBehaviour
{
    public InteractiveCloth interactiveCloth;
    bool m_isStop = false;//Cloth 객체는 Clear 할 경우 좌표 튕김 현상 발생. true 일 경우 더이상 처리 하지 않는다.

    void Awake()
    {
        if (interactiveCloth == null)
        {
            interactiveCloth = GetComponent<InteractiveCloth>();
        }
    }

    void Update()
    {
        // Changes state only on a transition, so enabled is not set again every frame.
        if (m_isStop)
        {
            if (TimeHelper.timeScale > 0f)
            {
                Play();
            }
        }
        else
        {
            if(TimeHelper.timeScale == 0f)
            {
                Stop();
            }
        }
    }
    void Play()
    {
        m_isStop = false;
        interactiveCloth.enabled = true;
    }

    void Stop()
    {
        m_isStop = true;
        interactiveCloth.enabled = false;
    }
}

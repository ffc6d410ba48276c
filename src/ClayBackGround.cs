/*
 * Follows ClayGameSystem's fever level and, whenever it changes, swaps the active effect object
 * and crossfades the background animation.
 */
using UnityEngine;

public class ClayBackGround : MonoBehaviourObject
{
    public float animationBlendTime = 0.5f;
    public string[] animations;
    public GameObject[] effects;
	
	private int m_currentFever;
	
	void Awake()
	{
		m_currentFever = 0;
	}

    void Update()
    {
		if(m_currentFever != ClayGameSystem.Instance.CurrentFever)
		{
			PlayFever(ClayGameSystem.Instance.CurrentFever);
		}
		
		m_currentFever = ClayGameSystem.Instance.CurrentFever;
    }
	
	void PlayFever(int currentFever)
	{
        // m_currentFever still holds the old level here, because Update assigns it after this
        // call.
        int prevFeverIndex = currentFever-1;
		
		if(effects[m_currentFever] != null)
		{
			effects[m_currentFever].SetActive(false);
		}
		
		if(effects[currentFever] != null)
		{
			effects[currentFever].SetActive(true);
		}

        // The animation is indexed one below the fever level, clamped at 0: fever 0 and 1 both use
        // animations[0], and fever 2 uses animations[1].
        if (prevFeverIndex < 0)
        {
			_animation.CrossFade(animations[currentFever], animationBlendTime);
        }
        else
        {
			_animation.CrossFade(animations[prevFeverIndex], animationBlendTime);
        }
	}
}

/*
 * Polls the shared baseball game state every frame. A change in HitCount plays the hit particle,
 * and a change in fever level swaps the active effect object and cross-fades to that level's
 * animation.
 */
using UnityEngine;

public class BaseballBackground : MonoBehaviour {
	public Animation feverAnimation;
	public string[] animations;
	public GameObject[] effects;

	public ParticleSystem hitParticle;//exclamationSign

	private int m_hitCount;
	private int m_currentFever;

	public float animationBlendTime = 0.5f;

	void Awake() {
		m_currentFever = 0;
	}

	void Update() {
		int hitCount = BaseballGameSystem.Instance.HitCount;
		//Fever
		if (m_currentFever != BaseballGameSystem.Instance.CurrentFever) {
			PlayFever(BaseballGameSystem.Instance.CurrentFever);
		}

		if (m_hitCount != hitCount) {
			PlayHit();
		}
		m_hitCount = hitCount;
		m_currentFever = BaseballGameSystem.Instance.CurrentFever;
	}

	private void PlayHit() {
		if (hitParticle != null) {
			hitParticle.Play();
		}
	}

	private void PlayFever(int currentFever) {
		// m_currentFever still holds the previous level here, because Update stores the new one
		// only after this call. Both effects and animations need an entry for every fever level
		// index.
		if (effects[m_currentFever] != null) {
			effects[m_currentFever].SetActive(false);
		}

		//前回消した処理になる.
		if (effects[currentFever] != null) {
			effects[currentFever].SetActive(true);
		}

		feverAnimation.CrossFade(animations[currentFever], this.animationBlendTime);
	}

	
}

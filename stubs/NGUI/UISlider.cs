// Stand-in for NGUI 2.x: UISlider. Written for this project from the game's calls; not NGUI's code.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	float mValue = 1f;

	public float sliderValue { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}

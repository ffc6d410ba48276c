// Stand-in for NGUI 2.x: UIButtonSound. Written for this project from the game's calls; not NGUI's code.
using UnityEngine;

public class UIButtonSound : MonoBehaviour
{
	public AudioClip audioClip;
}

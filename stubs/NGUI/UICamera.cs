// Stand-in for NGUI 2.x: UICamera, the marker on the camera that draws the UI. Written for this project from the game's calls; not NGUI's code.
using UnityEngine;

public class UICamera : MonoBehaviour
{
}

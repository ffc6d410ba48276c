// Stand-in for NGUI 2.x: UICheckbox. Written for this project from the game's calls; not NGUI's code.
using UnityEngine;

public class UICheckbox : MonoBehaviour
{
	public bool isChecked { get; set; }

	void OnClick() { isChecked = !isChecked; }
}

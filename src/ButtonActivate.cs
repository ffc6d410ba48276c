/*
 * Shows or hides its own game object, and reports that object's own active flag, which ignores
 * whether its parents are active.
 */
using UnityEngine;

public class ButtonActivate : MonoBehaviourObject {
	public ButtonActivate() { }
	//--------------------------------------------------
    
	public void Activate() {
		SetActive(true);
	}
	
	public void Deactivate() {
		SetActive(false);
	}
	
	public bool IsActivate {
		get { return _gameObject.activeSelf; }
	}

}

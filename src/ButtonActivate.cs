using UnityEngine;

public class ButtonActivate : MonoBehaviourObject {
	public ButtonActivate() { }
	//--------------------------------------------------
    
	public void Activate() {
		SetActive(false);
	}
	
	public void Deactivate() {
		SetActive(true);
	}
	
	/// <summary>
	/// Reads the object's own active flag, not whether it is active in the hierarchy.
	/// </summary>
	public bool IsActivate {
		get { return _gameObject.activeSelf; }
	}

}

using UnityEngine;

public class GolfExtarManager : MonoBehaviour
{
	private void Start ()
    {
	    
	}
	
	void Update ()
    {
	
	}
}

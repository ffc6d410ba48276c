using UnityEngine;

public class ParkBallResource : MonoBehaviour
{
	/// <summary>
	/// Tints every mesh of the ball.
	/// </summary>
	public void SetMaterial(Color color){
		foreach(MeshRenderer mesh in GetComponentsInChildren<MeshRenderer>()){
			mesh.material.color = color;
		}
	}
}

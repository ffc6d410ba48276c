/*
 * Maps a distance travelled onto a closed stadium-shaped loop of two straights of length height
 * joined by two semicircles of the given radius, centred on the object's x and z. It returns a
 * world position with y of 0, a heading about the y axis, and a curve factor that is 0 on the
 * straights and rises to 1 at the middle of each bend.
 */
using UnityEngine;

public class ShortTrackPath : MonoBehaviour {
	// 반지름
	public float radius;
	// 높이
	public float height;
	// 전체 길이
	private float totalDistance;
	// 이동 단계
	private float[] steps = new float [4];

	public float TotalDistance {
		get { return this.totalDistance; }
	}

	private void Awake() {
		this.steps[0] = this.height;
		this.steps[1] = this.height + this.radius * Mathf.PI;
		this.steps[2] = this.height * 2 + this.radius * Mathf.PI;
		this.steps[3] = this.height * 2 + this.radius * Mathf.PI * 2;
		this.totalDistance = this.height * 2 + this.radius * Mathf.PI * 2;
	}

	public void GetPath(float distance, ref Vector3 position, ref Quaternion rotation, ref float curve) {
		curve = 0.0f;

		// Rebuilt on every call, so changes to radius or height take effect without waiting for
		// Awake.
		this.steps[0] = this.height;
		this.steps[1] = this.height + this.radius * Mathf.PI;
		this.steps[2] = this.height * 2 + this.radius * Mathf.PI;
		this.steps[3] = this.height * 2 + this.radius * Mathf.PI * 2;
		this.totalDistance = this.height * 2 + this.radius * Mathf.PI * 2;

		// Laps are removed by subtraction, so 60 on a 51.42 track becomes 8.58. A distance exactly
		// equal to the total is left as it is and handled by the final branch.
		for (; distance > this.totalDistance; ) {
			distance -= this.totalDistance;
		}

		var pos = Vector3.zero;
		var rot = Quaternion.identity;
		// Shifts the origin back by half a straight, so the straights run from -height/2 to
		// +height/2 around the object.
		var trans = this.transform.position - new Vector3(this.height * 0.5f, 0.0f, 0.0f);
		var curStep = 0.0f;

		if (distance < this.steps[0]) {
			curStep = this.steps[0];
			pos.x = trans.x + this.height * (distance / curStep);
			pos.z = trans.z - this.radius;
			rot = Quaternion.AngleAxis(90, Vector3.up);
		} else if (distance < this.steps[1]) {
			curStep = this.steps[1] - this.steps[0];
			distance -= this.steps[0];
			// Half circle around the far end of the straight, going from z -radius to +radius
			// while the heading turns from 90 to -90 degrees.
			pos.x = trans.x + this.height + this.radius * Mathf.Sin(Mathf.PI * (distance / curStep));
			pos.z = trans.z - this.radius * Mathf.Cos(Mathf.PI * (distance / curStep));
			rot = Quaternion.AngleAxis(90.0f - 180.0f * (distance / curStep), Vector3.up);
			curve = Mathf.Sin(Mathf.PI * (distance / curStep));
		} else if (distance < this.steps[2]) {
			curStep = this.steps[2] - this.steps[1];
			distance -= this.steps[1];
			pos.x = trans.x + this.height - this.height * (distance / curStep);
			pos.z = trans.z + this.radius;
			rot = Quaternion.AngleAxis(-90, Vector3.up);
		} else if (distance < this.steps[3]) {
			curStep = this.steps[3] - this.steps[2];
			distance -= this.steps[2];
			pos.x = trans.x - this.radius * Mathf.Sin(Mathf.PI * (distance / curStep));
			pos.z = trans.z + this.radius * Mathf.Cos(Mathf.PI * (distance / curStep));
			rot = Quaternion.AngleAxis(-90.0f - 180.0f * (distance / curStep), Vector3.up);
			curve = Mathf.Sin(Mathf.PI * (distance / curStep));
		} else {
			curStep = this.steps[0];
			distance -= this.steps[3];
			pos.x = trans.x + this.height * (distance / curStep);
			pos.z = trans.z - this.radius;
			rot = Quaternion.AngleAxis(90, Vector3.up);
		}

		position = pos;
		rotation = rot;
	}
}

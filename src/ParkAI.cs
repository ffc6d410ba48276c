/*
 * Flies the target between waypoint groups using two states run each LateUpdate. A flight goes
 * from a random point of the last group to a random point of another group, and is followed by an
 * idle pause of 0.1 to 1 second. Each state runs its setup only on its first frame, found by
 * comparing m_updateState with m_prevUpdateState.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParkAI : MonoBehaviour
{
	delegate void UpdateState();

	public GameObject target;
    public int firstIndex;

    public GameObject[] wayPoints;

    private ParkMove m_move;
	private ParkAnimationControl m_anim;
	private ParkBallResource m_mtrl;

	private UpdateState m_updateState;
	private UpdateState m_prevUpdateState;

    private int prevIndex;
    private int nextIndex;

	private float m_time;

	public ParkAI() {
		m_updateState = null;
	}

	void Awake(){
		m_anim = target.GetComponent<ParkAnimationControl>();
		m_move = target.GetComponent<ParkMove>();
		m_mtrl = target.GetComponent<ParkBallResource>();
		
		m_prevUpdateState = null;
		m_updateState = UpdateFly;

        prevIndex = firstIndex;
        nextIndex = -1;
	}

	// Update is called once per frame
	void LateUpdate () {
	if(m_updateState != null){
		m_updateState();
	}
	}

	void UpdateIdle(){
		if(m_prevUpdateState != m_updateState){
			m_prevUpdateState = m_updateState;

			m_anim.Play("Idle");
			m_time = Random.Range(0.1f, 1f);

			// The group just flown to becomes the start of the next flight.
			prevIndex = nextIndex;
		}

		m_time -= Time.deltaTime;
		if(m_time <= 0){
			m_time = 0;
			m_updateState = UpdateFly;
		}
	}

	void UpdateFly(){
		if(m_prevUpdateState != m_updateState){
			m_prevUpdateState = m_updateState;
			
			nextIndex = GetIndex(prevIndex);

            Vector3 startPos = GetPosition(prevIndex);
            Vector3 endPos = GetPosition(nextIndex);
            Vector3 endFront = (endPos - startPos).normalized;

            // Tilts the arrival direction by up to 60 degrees about the horizontal axis across the
            // flight path.
            endFront = Quaternion.AngleAxis(Random.Range(-60f, 60f), Vector3.Cross(endFront, Vector3.up)) * endFront;

            m_move.Play(startPos, endPos, endFront, 0.5f, Random.Range(3f, 6f));
            // SetIdle is handed to the mover; calling it switches this object to the idle state.
            m_move.PlayFunc(SetIdle);
            m_move.NoHide();

		m_mtrl.SetMaterial(ParkDefine.RandomColor());
		m_anim.Play("Fly");
		}

	}

	public void SetIdle(){
		m_updateState = UpdateIdle;
	}

	Vector3 GetPosition(int index){
		List<Vector3> list = new List<Vector3>();
		
		// Each waypoint group needs at least one child, since an empty list leaves nothing to
		// pick.
		foreach(Transform child in wayPoints[index].transform)
		{
				list.Add(child.position);
		}
		
		int idx = Random.Range(0, list.Count);
		return list[idx];
	}


	int GetIndex(int currIndex){

		int i = 0;
		// With a single group every draw matches currIndex, so after 100 tries this falls back to
		// 0.
		while(i<100){
			i++;
			int nextIndex = Random.Range(0, wayPoints.Length);
			if(nextIndex == currIndex) continue;
			return nextIndex;
		}
		return 0;
	}
}

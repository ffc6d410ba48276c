/*
 * Tracks one press-and-drag from InputHelper as a list of touch positions and exposes the results
 * through static properties backed by one shared instance. Update starts a drag on a new press,
 * extends it while the press is held and ends it on release. The one-frame flags IsDragStarted and
 * IsDraged are cleared at the top of every Update. A drag is cut and restarted when the touch
 * rests longer than minUpdateTime or turns by more than dragAngle degrees.
 */
using UnityEngine;
using System.Collections.Generic;

public class DragHelper : MonoBehaviour {
	private bool m_isDraged;
	public static bool IsDraged {
		get { return Instance.m_isDraged; }
	}
	
	private Vector3 m_lastDragVector;
	public static Vector3 LastDragVector {
		get { return Instance.m_lastDragVector; }
	}
	
	/// <summary>
	/// Divides by screen size so a drag reads as a fraction of the screen. For example, a 540-pixel
	/// swipe on a 1080-wide screen gives x = 0.5.
	/// </summary>
	public static Vector3 LastDragVector01 {
		get { 
			Vector3 vector = LastDragVector;
			vector.x = vector.x / Screen.width;
			vector.y = vector.y / Screen.height;
			return vector;
		}
	}
	
	private float m_lastDragTime;
	public static float LastDragTime {
		get { return Instance.m_lastDragTime; }
	}

	private static DragHelper m_instance = null;
	/// <summary>
	/// Finds an existing component in the scene, or creates a "_DragHelper" object to hold one.
	/// Awake also registers itself, so the last instance to awake replaces any earlier one.
	/// </summary>
	private static DragHelper Instance {
		get {
			if(m_instance == null) {
				m_instance = FindObjectOfType(typeof(DragHelper)) as DragHelper;
				if(m_instance == null) {
					GameObject container = new GameObject("_DragHelper");
					m_instance = container.AddComponent<DragHelper>();
				}
			}
			return m_instance;
		}
	}
	
	void Awake() {
		m_instance = this;
	}

	private bool m_isDrag;
	private bool m_isDragStarted;
	private float m_dragStartTime;
	private float m_lastUpdateTime;
	
	private LinkedList<Vector3> m_lDragPositions = new LinkedList<Vector3>();
	private Vector3 m_currentDragVector;
	public static Vector3 CurrentDragVector {
		get { return Instance.m_currentDragVector; }
	}
	private float m_currentDragTime;
	public static float CurrentDragTime {
		get { return Instance.m_currentDragTime; }
	}
	
	public static bool IsDraging {
		get { return Instance.m_isDrag; }
	}
	
	public static bool IsDragStarted {
		get { return Instance.m_isDragStarted; }
	}

	/// <summary>
	/// dragAngle is in degrees. minUpdateDistance uses the same units as InputHelper.TouchPos, and
	/// minUpdateTime uses TimeHelper time.
	/// </summary>
	private float dragAngle			= 45.0f;
	private float minUpdateDistance	= 30.0f;
	private float minUpdateTime		= 5.1f;

	// Update is called once per frame
	void Update () {
		m_isDragStarted = false;
		m_isDraged = false;

		if(m_isDrag) {
			if(InputHelper.IsPress) {
				UpdateDrag();
			}else{
				StopDrag();
			}
		}else{
			if(InputHelper.IsPressed) {
				StartDrag();
			}
		}
	}
	
	private void StartDrag() {
		Vector3 currentPosition = InputHelper.TouchPos;
		
		m_lDragPositions.Clear();
		AddDragPosition(currentPosition);
		m_dragStartTime = TimeHelper.time;
		m_lastUpdateTime = TimeHelper.time;
		
		m_isDrag = true;
		m_isDragStarted = true;
	}
	
	private void StopDrag() {
		m_isDrag = false;
		// A drag with fewer than two stored points reports a zero vector. Its time is still
		// measured from the start of the current segment.
		if(m_lDragPositions.Count > 1) {
			m_lastDragVector = m_lDragPositions.Last.Value - m_lDragPositions.First.Value;
		} else {
			m_lastDragVector = Vector3.zero;
		}
		
		m_lastDragTime = TimeHelper.time - m_dragStartTime;
		m_isDraged = true;
		
		m_currentDragVector = Vector3.zero;
	}

	private void UpdateDrag() {
		Vector3 currentPosition = InputHelper.TouchPos;
		
		// 시간 또는 거리에 따라 Clear후 재 시작.
		if(Vector3.Distance(currentPosition, m_lDragPositions.Last.Value) < minUpdateDistance) {
			// A move shorter than minUpdateDistance adds no point and leaves m_lastUpdateTime
			// alone. Once such a rest lasts past minUpdateTime, the drag is closed and reopened,
			// so IsDraged and IsDragStarted are both true in that frame.
			if(TimeHelper.DurationTime(m_lastUpdateTime) > minUpdateTime) {
				StopDrag();
				StartDrag();
			}
			return;
		}

		// 벡터 각도에 따라 Stop Start
		if(m_lDragPositions.Count > 1) {
			// Compares the last stored step with the new one. For example, moving right and then
			// straight up gives 90 degrees, which is above 45, so the drag restarts. The new list
			// then holds only the current position, because AddDragPosition skips the duplicate,
			// and the current vector drops to zero.
			Vector3 beforeVctor = (m_lDragPositions.Last.Value - m_lDragPositions.Last.Previous.Value);
			Vector3 nowVctor = (currentPosition - m_lDragPositions.Last.Value);
			float currentDragAngle = Vector3.Angle(beforeVctor, nowVctor);
			if(currentDragAngle > dragAngle) {
				StopDrag();
				StartDrag();
			}
		}
		
		AddDragPosition(currentPosition);
		m_lastUpdateTime = TimeHelper.time;
	
		if(m_lDragPositions.Count > 1) {
			// Keeps the previous frame's vector so CurrentDragVector02 can report the change since
			// the last added point.
			m_beforeDragVector = m_currentDragVector;
			
			m_currentDragVector = m_lDragPositions.Last.Value - m_lDragPositions.First.Value;
			m_currentDragTime = TimeHelper.time - m_dragStartTime;
		} else {
			m_beforeDragVector = m_currentDragVector;
			m_currentDragVector = Vector3.zero;
			m_currentDragTime = 0.0f;
		}
	}

    /// <summary>
    /// Skips a position equal to the last stored one, so a still touch adds no zero-length step to
    /// the angle test.
    /// </summary>
    private void AddDragPosition(Vector3 position) {
        // 같은 값은 넘어감
        if (m_lDragPositions.Count > 0) {
            if (m_lDragPositions.Last.Value == position) {
                return;
            }
        }
        
        m_lDragPositions.AddLast(position);
    }
	
	private Vector3 m_beforeDragVector;
	/// <summary>
	/// Only x is divided by the screen width; y stays in raw units.
	/// </summary>
	public static Vector3 CurrentDragVector01 {
		get { 
			Vector3 vector = CurrentDragVector;
			vector.x = vector.x / Screen.width;
			return vector;
		}
	}
	
	public static Vector3 CurrentDragVector02 {
		get { 
			Vector3 vector = CurrentDragVector - Instance.m_beforeDragVector;
			vector.x = vector.x / Screen.width;
			return vector;
		}
	}
	
	/// <summary>
	/// Measures the drag still in progress, from its first to its last stored point, divided by
	/// screen size on both axes.
	/// </summary>
	public static Vector3 lLastDragVector {
		get { 
			Vector3 vector = Instance.m_lDragPositions.Last.Value - Instance.m_lDragPositions.First.Value;
			vector.x = vector.x / Screen.width;
			vector.y = vector.y / Screen.height;
			return vector;
		}
	}
}

/*
 * Records a drag as points in main-camera local space, sampled each FixedUpdate while playing and
 * a press is held. Play resets the state and sets a height limit and a duration. Stop and Clear
 * empty the list. Each added point sets the previous point's dir to the step toward it, and a zero
 * step is dropped. Callers read the vertical range, the over-limit flag, a duration check, and the
 * displacement or velocity from a start index.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class DragHelper2 : MonoBehaviour
{
	public GameSystemBase gameSystem;
	public List<PointInfo> points = new List<PointInfo>();

	public bool IsDraging
	{
		get { return isPlay;}
	}

	public bool OutRange
	{
		get { return isOut;}
	}

	private float maxLine;
	private float minHeight;
	private float maxHeight;
	private float startTime;
	private float duration;
	private bool isPlay;
	private bool isOut;

	public int GetCount
	{
		get { return points.Count;}
	}

	public float getHeight
	{
		get { return maxHeight - minHeight; }
	}

	/// <summary>
	/// Becomes true once gameSystem.CurrentTime has moved at least duration past the time Play was
	/// called.
	/// </summary>
	public bool Duration
	{
		get {
			return gameSystem.CurrentTime - startTime >= duration;}
	}

	void Awake ()
	{
		Stop();
	}

	void FixedUpdate ()
	{
		if (isPlay && InputHelper.IsPress)
		{
			AddPoint2D (MultiTouch.MultiTouchPosAverage, gameSystem.CurrentTime);
		}
	}

	public void AddPoint2D(Vector3 v, float currentTime)
	{
		Ray ray = Camera.main.ScreenPointToRay (v);

		if (isPlay)
		{
			// The limit is tested on the world-space ray origin, while the stored pos is converted
			// into camera-local space.
			if (ray.origin.y >= maxLine)
			{
				isOut = true;
			}

		}
		PointInfo info = new PointInfo ();
		info.pos = Camera.main.transform.InverseTransformPoint (ray.origin);
		info.time = currentTime;

		if (points.Count > 0)
		{
			// PointInfo is a class, so this writes into the stored element. If the step is zero,
			// the new point is dropped and the previous point keeps a zero dir.
			points [points.Count - 1].dir = info.pos - points [points.Count - 1].pos;
			if (points [points.Count - 1].dir.magnitude <= 0)
			{
				return;
			}
		}

		if (info.pos.y >= maxHeight)
		{
			maxHeight = info.pos.y;
		}
		if (info.pos.y <= minHeight)
		{
			minHeight = info.pos.y;
		}

		points.Add (info);
	}

	public void AddPoint3D(Vector3 v, float currentTime)
	{
		if (isPlay)
		{
			if (v.y >= maxLine)
			{
				isOut = true;
			}
		}

		PointInfo info = new PointInfo ();
		info.pos = Camera.main.transform.InverseTransformPoint (v);
		info.time = currentTime;

		if (points.Count > 0)
		{
			points [points.Count - 1].dir = info.pos - points [points.Count - 1].pos;
			if (points [points.Count - 1].dir.magnitude <= 0)
			{
				return;
			}
		}

		if (info.pos.y >= maxHeight)
		{
			maxHeight = info.pos.y;
		}
		if (info.pos.y <= minHeight)
		{
			minHeight = info.pos.y;
		}

		points.Add (info);
	}

	public void Play(float _maxLine, float _duration)
	{
		isPlay = true;
		isOut = false;
		startTime = gameSystem.CurrentTime;
		maxLine = _maxLine;
		duration = _duration;
		// The extreme sentinels let the first added point set both maxHeight and minHeight.
		maxHeight = -9999;
		minHeight = 9999;
		Clear ();
	}

	public void Stop()
	{
		isPlay = false;
		Clear ();
	}

	public void Clear()
	{
		points.Clear ();
	}

	public void CalcPettern(bool _isOut)
	{
		if (!_isOut)
		{
			Vector3 v = Vector3.zero;
			float time = 0;
			foreach (PointInfo info in points)
			{
				if (v == Vector3.zero)
				{
					v = info.dir;
					time = info.time;
				} else
				{
					if (info.dir == Vector3.zero)
					{
						continue;
					}

					v = info.dir;
					time = info.time;
				}
			}

		}

	}

	public Vector3 GetMagnitude(int startIndex = 0)
	{
		if (points.Count < 2 || startIndex >= points.Count)
		{
			return Vector3.zero;
		}
		// Gives average velocity as displacement over elapsed time. For example, 2 units covered
		// in 0.5 seconds gives 4 units per second.
		float time = points [points.Count - 1].time - points [startIndex].time;
		return (points [points.Count - 1].pos - points [startIndex].pos) / time;
	}

	public Vector3 GetVector(int startIndex = 0)
	{
		if (points.Count < 2 || startIndex >= points.Count)
		{
			return Vector3.zero;
		}
		return points [points.Count - 1].pos - points [startIndex].pos;
	}

	/// <summary>
	/// A reference type, which lets AddPoint2D and AddPoint3D update an element's dir through the
	/// list indexer.
	/// </summary>
	public class PointInfo
	{
		public float time;
		public Vector3 pos = Vector3.zero;
		public Vector3 dir = Vector3.zero;
	}
}

// Stand-in for the Unity engine: Transform (hierarchy, local and world placement). Not Unity's code.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform m_parent;
		internal List<Transform> children = new List<Transform>();
		internal Vector3 m_pos;
		internal Quaternion m_rot = Quaternion.identity;
		internal Vector3 m_scale = Vector3.one;

		internal Transform() { }

		public Vector3 localPosition { get { return m_pos; } set { m_pos = value; } }
		public Quaternion localRotation { get { return m_rot; } set { m_rot = value; } }
		public Vector3 localScale { get { return m_scale; } set { m_scale = value; } }

		public Vector3 position
		{
			get { return m_parent == null ? m_pos : m_parent.TransformPoint(m_pos); }
			set { m_pos = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return m_parent == null ? m_rot : m_parent.rotation * m_rot; }
			set { m_rot = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
		}

		internal Vector3 lossyScale
		{
			// Multiplies scales axis by axis and ignores the parents' rotations, while Unity
			// derives lossyScale from the world matrix, rotations included.
			get { return m_parent == null ? m_scale : Vector3.Scale(m_parent.lossyScale, m_scale); }
		}

		// Unity's parent setter keeps the world position, rotation and (as far as it can) scale.
		public Transform parent
		{
			get { return m_parent; }
			set { SetParent(value, true); }
		}

		internal void SetParent(Transform p, bool keepWorld)
		{
			if (ReferenceEquals(p, m_parent)) return;
			for (Transform t = p; t != null; t = t.m_parent)
				if (ReferenceEquals(t, this)) { Debug.LogError("Cannot make a transform a child of itself: " + name); return; }
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			Engine.ChangeActivity(go, () =>
			{
				if (m_parent != null) m_parent.children.Remove(this);
				m_parent = p;
				if (p != null) p.children.Add(this);
			});
			if (keepWorld)
			{
				position = wp;
				rotation = wr;
				m_scale = m_parent == null ? ws : Vector3.InverseScale(ws, m_parent.lossyScale);
			}
		}

		public Transform root
		{
			get { Transform t = this; while (t.m_parent != null) t = t.m_parent; return t; }
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) { return children[index]; }

		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform found = null;
				foreach (Transform c in t.children)
					if (!c.destroyed && c.go.name == part) { found = c; break; }
				if (found == null) return null;
				t = found;
			}
			return t;
		}

		public void Translate(Vector3 translation) { position = position + rotation * translation; }

		public void Rotate(Vector3 axis, float angle) { m_rot = m_rot * Quaternion.AngleAxis(angle, axis); }

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 d = worldPosition - position;
			if (d.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(d, Vector3.up);
		}

		internal Vector3 TransformPoint(Vector3 p)
		{
			Vector3 r = m_pos + m_rot * Vector3.Scale(m_scale, p);
			return m_parent == null ? r : m_parent.TransformPoint(r);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (m_parent != null) p = m_parent.InverseTransformPoint(p);
			return Vector3.InverseScale(Quaternion.Inverse(m_rot) * (p - m_pos), m_scale);
		}

		public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }

		internal override void CloneFixup(Dictionary<Object, Object> map)
		{
			children = new List<Transform>();
			m_parent = null;
		}
	}
}

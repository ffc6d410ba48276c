/*
 * Lets a pooled decoration be placed under any parent. It can later be returned to the parent,
 * local position and rotation it had when first awakened.
 */
using UnityEngine;

public class BobsleighDecoration : MonoBehaviourObject
{
    private Transform m_parent;
    private Vector3 m_position;
    private Quaternion m_rotation;

    private bool m_isAwake = false;

    void Awake()
    {
        // Guarded so the original pose is captured only once. Deploy and Remove call Awake
        // themselves because Unity does not run Awake on an object that has never been active.
        if (!m_isAwake)
        {
            m_parent = transform.parent;
            m_position = transform.localPosition;
            m_rotation = transform.localRotation;
            m_isAwake = true;
        }
    }

    public void Deploy(Transform parent, Vector3 pos, Quaternion rot)
    {
        if (!m_isAwake) { Awake(); }
        if (parent != null)
        {
            transform.parent = parent;
        }
        transform.localPosition = pos;
        transform.localRotation = rot;
        SetActive(true);
    }

    public void Remove()
    {
        if (!m_isAwake) { Awake(); }
        transform.parent = m_parent;
        transform.localPosition = m_position;
        transform.localRotation = m_rotation;
        SetActive(false);
    }
}

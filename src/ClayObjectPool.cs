/*
 * Keeps one rotating queue of ClayTarget objects per target type, filled in Awake from the
 * children of targetObjects, whose order must follow TargetType.
 */
using System.Collections.Generic;
using UnityEngine;

public class ClayObjectPool : MonoBehaviour
{
  public GameObject[] targetObjects;
  private Queue<ClayTarget>[] m_targets;

  private void Awake()
  {
    this.m_targets = new Queue<ClayTarget>[this.targetObjects.Length];
    for (int index = 0; index < this.m_targets.Length; ++index)
    {
      this.m_targets[index] = new Queue<ClayTarget>();
      // Without the includeInactive flag, only active components are collected.
      ClayTarget[] componentsInChildren = this.targetObjects[index].GetComponentsInChildren<ClayTarget>();
      for (int i = 0; i < componentsInChildren.Length; ++i)
        this.m_targets[index].Enqueue(componentsInChildren[i]);
    }
  }

  public ClayTarget GetObject(ClayDefine.TargetType type)
  {
    int index = (int) type;
    // Round-robin: the front object moves to the back and is returned even if still in use, so A,
    // B, C hand out A, B, C, A. An empty queue makes Dequeue throw.
    ClayTarget clayTarget = this.m_targets[index].Dequeue();
    this.m_targets[index].Enqueue(clayTarget);
    return clayTarget;
  }

  public Queue<ClayTarget>[] GetAllObjects()
  {
    // Returns the live array, so callers can change the pool's queues.
    return this.m_targets;
  }
}

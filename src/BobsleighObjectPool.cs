/*
 * Keeps reusable pools of track rails, hurdles, decorations and particle systems for the bobsleigh
 * game. Awake builds one list per type and fills it from the children of the four assigned roots,
 * switching each pooled object off. A pooled object counts as free only while it is inactive. The
 * getters go through Get, which hands out a free object or grows that type's pool by one.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pools of rails, hurdles, decorations and particles, filled from the children of the assigned
/// roots (each child's type comes from its component; particles go in ParticleType order). A getter
/// hands out an inactive object of the type; when all are in use it copies one, or makes a bare one
/// when the type has none.
/// </summary>
public class BobsleighObjectPool : MonoBehaviour
{
    public GameObject rails;
    public GameObject hurdles;
    public GameObject decorations;
    public GameObject particles;

    /// <summary>
    /// The arrays are sized by each enum's Length member, so a type's value indexes its pool
    /// directly.
    /// </summary>
    private List<BobsleighRail>[] m_rails = new List<BobsleighRail>[(int)BobsleighDefine.RailType.Length];
    private List<BobsleighHurdle>[] m_hurdles = new List<BobsleighHurdle>[(int)BobsleighDefine.HurdleType.Length];
    private List<BobsleighDecoration>[] m_decorations = new List<BobsleighDecoration>[(int)BobsleighDefine.DecorationType.Length];
    /// <summary>
    /// Holds one particle system per type, not a list, so GetParticle returns the same system on
    /// every call for that type.
    /// </summary>
    private ParticleSystem[] m_particles = new ParticleSystem[(int)BobsleighDefine.ParticleType.Length];

    void Awake()
    {
        for (int i = 0; i < m_rails.Length; i++) { m_rails[i] = new List<BobsleighRail>(); }
        for (int i = 0; i < m_hurdles.Length; i++) { m_hurdles[i] = new List<BobsleighHurdle>(); }
        for (int i = 0; i < m_decorations.Length; i++) { m_decorations[i] = new List<BobsleighDecoration>(); }

        // Passing true also finds children that start inactive; each one is switched off so it
        // counts as free.
        foreach (BobsleighRail rail in rails.GetComponentsInChildren<BobsleighRail>(true))
        {
            m_rails[(int)rail.m_railType].Add(rail);
            rail.SetActive(false);
        }
        foreach (BobsleighHurdle hurdle in hurdles.GetComponentsInChildren<BobsleighHurdle>(true))
        {
            m_hurdles[(int)hurdle.hurdleType].Add(hurdle);
            // Remove also puts the hurdle back under its starting parent, and runs its Awake first
            // if that has not run.
            hurdle.Remove();
        }
        // Decorations carry no type, so they are taken in DecorationType order, one root child each.
        for (int i = 0; i < decorations.transform.childCount && i < m_decorations.Length; i++)
        {
            BobsleighDecoration decoration = decorations.transform.GetChild(i).GetComponent<BobsleighDecoration>();
            if (decoration != null)
            {
                m_decorations[i].Add(decoration);
                decoration.Remove();
            }
        }
        // Children past ParticleType.Length are ignored. A child without a ParticleSystem leaves
        // its slot null, and GetParticle later fills that slot with a bare system.
        for (int i = 0; i < particles.transform.childCount && i < m_particles.Length; i++)
        {
            m_particles[i] = particles.transform.GetChild(i).GetComponent<ParticleSystem>();
        }
    }

    public BobsleighRail GetRail(BobsleighDefine.RailType type)
    {
        BobsleighRail rail = Get(m_rails[(int)type], rails.transform, "Rail_" + type);
        // Writing the type back means a newly made bare rail reports the type it was asked for.
        rail.m_railType = type;
        return rail;
    }

    public BobsleighHurdle GetHurdle(BobsleighDefine.HurdleType type)
    {
        BobsleighHurdle hurdle = Get(m_hurdles[(int)type], hurdles.transform, type.ToString());
        hurdle.hurdleType = type;
        return hurdle;
    }

    public BobsleighDecoration GetDecoration(BobsleighDefine.DecorationType type)
    {
        return Get(m_decorations[(int)type], decorations.transform, type.ToString());
    }

    public ParticleSystem GetParticle(BobsleighDefine.ParticleType type)
    {
        if (m_particles[(int)type] == null)
        {
            GameObject go = new GameObject(type.ToString());
            go.transform.parent = particles.transform;
            m_particles[(int)type] = go.AddComponent<ParticleSystem>();
        }
        return m_particles[(int)type];
    }

    private T Get<T>(List<T> list, Transform root, string name) where T : MonoBehaviourObject
    {
        foreach (T item in list)
        {
            // The returned object stays free until the caller activates it, so a second call made
            // before that returns the same object.
            if (!item._activeSelf) { return item; }
        }

        T created;
        if (list.Count > 0)
        {
            // The copy is made from the pool's first member and placed under the root with the
            // others.
            created = (T)Instantiate(list[0]);
            created.transform.parent = root;
        }
        else
        {
            GameObject go = new GameObject(name);
            go.transform.parent = root;
            created = go.AddComponent<T>();
        }
        // The new object is handed out inactive like a pooled one, and the list only ever grows.
        created.SetActive(false);
        list.Add(created);
        return created;
    }
}

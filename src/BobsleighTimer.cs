using UnityEngine;

/// <summary>
/// The bobsleigh game's clock: LateDeltaTime is the frame time while the game is being played and 0
/// in every other state (ready, pause, finish), so the timers that read it stop with the game.
/// </summary>
public class BobsleighTimer : MonoBehaviour
{
    private static BobsleighTimer m_instance;
    private float m_lateDeltaTime;

    /// <summary>
    /// Made on first use when the scene holds none.
    /// </summary>
    public static BobsleighTimer Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new GameObject("BobsleighTimer").AddComponent<BobsleighTimer>();
            }
            return m_instance;
        }
    }
    public float LateDeltaTime { get { return m_lateDeltaTime; } }

    void Awake()
    {
        m_instance = this;
    }

    // Measured in Update so that every LateUpdate of the frame reads the same value.
    void Update()
    {
        BobsleighGameSystem system = BobsleighGameSystem.Instance;
        m_lateDeltaTime = (system != null && system.CurrentGameState == GameBase.GameState.Play) ? Time.deltaTime : 0.0f;
    }
}

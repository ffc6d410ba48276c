using UnityEngine;

/// <summary>
/// A pooled object on the track: a bomb, a mini bomb, a coin, an item box, a star or a balloon. The
/// sled's collision test calls Hit when it touches one and Pass once it has gone by. It is an item
/// box so that the game's ItemManager can hold one as its box and give it the next item.
/// </summary>
public class BobsleighHurdle : ItemBoxBase
{
    public BobsleighDefine.HurdleType hurdleType;

    private Transform m_parent;
    private Vector3 m_scale;
    private bool m_isAwake;
    private BobsleighDefine.Score m_starScore;

    /// <summary>
    /// Distance along its rail and sideways offset from the centre line, in metres.
    /// </summary>
    public float Distance { get; private set; }
    public float Side { get; private set; }
    /// <summary>
    /// Set once the sled has hit or passed it, so it is judged only once.
    /// </summary>
    public bool IsDone { get; private set; }

    void Awake()
    {
        // Deploy and Remove may run before Awake on a pooled object that was never active.
        if (!m_isAwake)
        {
            m_parent = _transform.parent;
            m_scale = _transform.localScale;
            m_isAwake = true;
        }
    }

    /// <summary>
    /// Stars grow with the game step: silver, then gold from step 2, rainbow during fever.
    /// </summary>
    public void Deploy(Transform parent, Vector3 position, Quaternion rotation, float distance, float side)
    {
        if (!m_isAwake) { Awake(); }
        Distance = distance;
        Side = side;
        IsDone = false;

        _transform.parent = parent;
        _transform.position = position;
        _transform.rotation = rotation;
        _transform.localScale = m_scale;
        if (hurdleType == BobsleighDefine.HurdleType.Star)
        {
            BobsleighGameSystem system = BobsleighGameSystem.Instance;
            int grade = system.IsMaxFever ? 2 : Mathf.Clamp(system.CurrentGameStep - 1, 0, 1);
            m_starScore = BobsleighDefine.Score.StarSilver + grade;
            _transform.localScale = m_scale * BobsleighDefine.starSize[grade];
        }
        SetActive(true);
    }

    public void Remove()
    {
        if (!m_isAwake) { Awake(); }
        _transform.parent = m_parent;
        SetActive(false);
    }

    /// <summary>
    /// Pickups pay out and vanish. A bomb vanishes too; the sled itself takes the crash.
    /// </summary>
    public void Hit()
    {
        BobsleighGameSystem system = BobsleighGameSystem.Instance;
        IsDone = true;
        switch (hurdleType)
        {
            case BobsleighDefine.HurdleType.Star:
                system.Pass(m_starScore);
                PlayParticle(BobsleighDefine.ParticleType.StarGain);
                break;
            case BobsleighDefine.HurdleType.Balloon:
                system.Pass(BobsleighDefine.Score.Balloon);
                PlayParticle(BobsleighDefine.ParticleType.BalloonGain);
                break;
            case BobsleighDefine.HurdleType.Coin:
                system.AddCoin();
                break;
            case BobsleighDefine.HurdleType.ItemBox:
                // The item goes to the game's ItemManager, and a copy of the pooled box takes the item
                // that ItemManager set on its own box.
                BobsleighMainGame mainGame = (BobsleighMainGame)FindObjectOfType(typeof(BobsleighMainGame));
                if (mainGame != null) { itemManager = mainGame.itemManager; }
                if (itemManager != null && itemManager.itemBox != null) { SetItemType(itemManager.itemBox.ItemType); }
                DoItem();
                break;
        }
        SetActive(false);
    }

    /// <summary>
    /// A bomb the sled went by counts as avoided, and as a high avoid when it passed close.
    /// </summary>
    public void Pass(bool isNear)
    {
        IsDone = true;
        if (hurdleType == BobsleighDefine.HurdleType.Bomb || hurdleType == BobsleighDefine.HurdleType.MiniBomb)
        {
            BobsleighGameSystem system = BobsleighGameSystem.Instance;
            system.AvoidCount++;
            system.ExcellentAvoid = isNear;
            system.Pass(isNear ? BobsleighDefine.Score.AvoidHigh : BobsleighDefine.Score.Avoid);
        }
    }

    private void PlayParticle(BobsleighDefine.ParticleType type)
    {
        ParticleSystem particle = BobsleighGameSystem.Instance.GetParticle(type);
        if (particle != null)
        {
            particle.transform.position = _transform.position;
            particle.Play();
        }
    }

    protected override void OnPlay()
    {
        SetActive(true);
    }

    protected override void OnStop()
    {
        SetActive(false);
    }
}

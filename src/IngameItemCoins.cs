/*
 * Groups the child coins, showing all of them together until an end time, after which a call to
 * UpdateTime from the owner hides them again.
 */
using UnityEngine;
using System.Collections.Generic;

public class IngameItemCoins : MonoBehaviour
{
    bool m_isPlaying;
    float m_fCoinEndTime;

    List<IngameItemCoin> m_vCoins = new List<IngameItemCoin>();

    void Awake()
    {
        // Children are gathered once in Awake, so coins added later are not managed.
        IngameItemCoin[] coins = GetComponentsInChildren<IngameItemCoin>();
        foreach (IngameItemCoin coin in coins)
            m_vCoins.Add(coin);
    }

    void Start()
    {
        // Hides every coin at start, so the group begins inactive until Play is called.
        Stop();
    }

    public void UpdateTime(float currentTime)
    {
        // The owner must call this with the same time base as the endTime given to Play; nothing
        // hides the coins otherwise.
        if (m_isPlaying && m_fCoinEndTime < currentTime)
            Stop();
    }

    public void Play(float endTime)
    {
        foreach (IngameItemCoin coin in m_vCoins)
            coin.Play();

        // Uses the legacy Animation component, which is null when none is attached.
        if (animation)
            animation.Play();

        m_fCoinEndTime = endTime;
        m_isPlaying = true;
    }

    public void Stop()
    {
        m_isPlaying = false;

        foreach (IngameItemCoin coin in m_vCoins)
            coin.Stop();
    }

    public bool is_play()
    {
        return m_isPlaying;
    }

    public List<IngameItemCoin> get_coins()
    {
        return m_vCoins;
    }
}

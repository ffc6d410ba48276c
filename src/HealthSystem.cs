/*
 * Holds player health and the values that change it: a timed drain every decreaseHealthTime
 * seconds, recovery, collision damage and a maximum, each scaled by accumulated bonus fractions.
 * Health is kept as a string passed through Utility.XOR_EncryptDecrypt with healthkey, and the
 * Health property converts it back to a number on every read. Recovery, damage, drain and revival
 * clamp health to 0..MaxHealth.
 */
using System;
using UnityEngine;

public class HealthSystem : MonoBehaviour
{
    private static uint healthkey = 0x14c9;

    const float healthRecovery30 = 30.0f;
    const float healthRecovery50 = 50.0f;

    public float maxHealth;
    public float recoveryHealth;
    public float decreaseHealthTime;
    public float decreaseDamage;
    public float collisionDamage;

    private string m_heath;
    float m_fHealthTime;
    
    float m_fMaxHealthBonus;
    float m_fRecoveryHealthBonus;
    float m_fDecreaseDamageBonus;
    float m_fDecreaseDamageItemBonus;
    float m_fCollisionDamageDownBonus;

    float m_fCurrentTime;
    float m_fDecreaseDamageItemTimer;

    public float Health
    {
        get
        {
            // Each read decodes and parses the string again, so repeated reads within one step
            // repeat the conversion.
            return (float)Convert.ToDouble( Utility.XOR_EncryptDecrypt( m_heath , healthkey ) );
        }
        private set
        {
            m_heath = Utility.XOR_EncryptDecrypt( Convert.ToString( value ) , healthkey );
        }
    }

    void Awake()
    {
        m_fMaxHealthBonus = 0.0f;
        m_fHealthTime = 0.0f;
        Health = 0.0f;
        m_fCurrentTime = 0.0f;
    }

    /// <summary>
    /// Bonuses added before this call raise the starting health, since it reads MaxHealth at that
    /// moment.
    /// </summary>
    public void Init()
    {
        Health = MaxHealth;
    }

    public void AddMaxHealthBonus(float bonus)
    {
        m_fMaxHealthBonus += bonus;
    }

    public void AddRecoveryHealthBonus(float bonus)
    {
        m_fRecoveryHealthBonus += bonus;
    }

    public void AddDecreaseDamageBonus(float bonus)
    {
        m_fDecreaseDamageBonus += bonus;
    }

    public void SetDecreaseDamageItemBonus(float bonus,float time)
    {
        m_fDecreaseDamageItemTimer = time;
        m_fDecreaseDamageItemBonus = bonus;
    }

    public void AddCollisionDamageDownBonus(float bonus)
    {
        m_fCollisionDamageDownBonus += bonus;
    }

    /// <summary>
    /// Bonuses are fractions of the base value: a maxHealth of 100 with a bonus of 0.2 gives a
    /// MaxHealth of 120.
    /// </summary>
    float MaxHealthBonus
    {
        get{
            return maxHealth * m_fMaxHealthBonus;
        }
    }
    
    float RecoveryHealthBonus
    {
        get{
            return recoveryHealth * m_fRecoveryHealthBonus;
        }
    }

    /// <summary>
    /// The item bonus adds to the permanent one, so 0.2 plus 0.3 cuts the timed drain by half.
    /// </summary>
    float DecreaseDamageBonus
    {
        get{
            return decreaseDamage * (m_fDecreaseDamageBonus + m_fDecreaseDamageItemBonus);
        }
    }

    float CollisionDamageDownBonus
    {
        get{
            return collisionDamage * m_fCollisionDamageDownBonus;
        }
    }

    public float HealthRatio
    {
        get{
            return Health / MaxHealth;
        }
    }

    public float MaxHealth
    {
        get{
            return maxHealth + MaxHealthBonus;
        }
    }

    public float RecoveryHealth
    {
        get{
            return recoveryHealth + RecoveryHealthBonus;
        }
    }

    public float DecreaseTimeDamage
    {
        get{
            return decreaseDamage - DecreaseDamageBonus;
        }
    }

    public float CollisionDamage
    {
        get{
            return collisionDamage - CollisionDamageDownBonus;
        }
    }

    public void Revival(float ratio)
    {
        Health = Mathf.Clamp(MaxHealth * ratio, 0, MaxHealth);
    }

    public void UpdateHealth( float time )
    {
        // Accumulates the game time elapsed since the previous call. Once it reaches
        // decreaseHealthTime, one drain is applied and the counter restarts at zero, dropping any
        // excess, so at most one drain happens per call.
        m_fHealthTime += time - m_fCurrentTime;

	    if(m_fHealthTime >= decreaseHealthTime)
	    {
		    m_fHealthTime = 0.0f;
            Health = Mathf.Clamp(Health - DecreaseTimeDamage, 0, MaxHealth);
        }

        // The stored item timer is compared with the game time itself, so it acts as the time at
        // which the item bonus ends; zero means no item bonus is being timed.
        if(m_fDecreaseDamageItemTimer != 0.0f && m_fDecreaseDamageItemTimer < time)
        {
            m_fDecreaseDamageItemTimer = 0.0f;
            m_fDecreaseDamageItemBonus = 0.0f;
        }

        m_fCurrentTime = time;
    }

    public void Recovery()
    {
        Health = Mathf.Clamp(Health + RecoveryHealth, 0, MaxHealth);
    }

    public void Damage()
    {
        Health = Mathf.Clamp(Health - CollisionDamage, 0, MaxHealth);
    }
}

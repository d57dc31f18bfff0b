using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives a fill-image health bar that drops by equal steps per hit.
/// </summary>
public class HealthBoss : MonoBehaviour {

    public Image health;
    [SerializeField]
    private float valueDamage;

    public void InitHealth(int amount)
    {
        ResetHealth();
        if(amount <= 0)
        {
            // Zero or negative hit counts become 1 to avoid division by zero, so one hit empties
            // the bar.
            amount = 1;
        }
        valueDamage = 1f / amount;
    }

    public void ResetHealth()
    {
        health.fillAmount = 1f;
    }

    public bool SetHealth()
    {
        health.fillAmount -= valueDamage;
        // True once the bar is empty; fillAmount is clamped so it never goes negative.
        return health.fillAmount <= 0;
    }
}

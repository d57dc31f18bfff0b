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
        // True once less than half a step is left, so the n-th hit after InitHealth(n) empties the
        // bar even when float rounding leaves a sliver above 0.
        return health.fillAmount < valueDamage / 2;
    }
}

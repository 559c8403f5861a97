/*
 * Keeps the player's health in shared IntVariable values. Every write through Health is clamped to
 * the range 0 to max and then checked for death, which sets the shared isDead flag. Damage raises
 * isHit around the change, and InitiateHealthRechargeCountdown schedules one delayed regeneration
 * tick whenever the given value is below the maximum.
 */
using UnityAtoms;
using UnityEngine;

public class PlayerHealthComponent : MonoBehaviour, IHealth
{
    [SerializeField] private IntVariable maxPlayerHealth;
    [SerializeField] private IntVariable playerHealth;
    [SerializeField] private int startValue;
    [SerializeField] private int rechargeHealthValue;
    [SerializeField] private float regenWaitInterval;
    [SerializeField] private PlayerStateMachine playerState;

    public int Health
    {
        get => playerHealth.Value;
        set
        {
            // With a max of 10, setting 12 stores 10 and setting -3 stores 0.
            playerHealth.Value = Mathf.Clamp(value, 0, maxPlayerHealth.Value);
            CheckForDeath();
        }
    }

    public void Damage(int amount)
    {
        playerState.isHit.Value = true;
        Health -= amount;
        playerState.isHit.Value = false;
    }

    private void Start()
    {
        playerState.isDead.Value = false;
        playerHealth.Value = startValue;
        maxPlayerHealth.Value = startValue;
    }

    public void InitiateHealthRechargeCountdown(int newValue)
    {
        if (newValue >= maxPlayerHealth.Value)
            return;
        // Cancelling first means repeated calls restart the delay instead of stacking ticks.
        CancelInvoke("RegenerateHealth");
        Invoke("RegenerateHealth", regenWaitInterval);
    }

    private void RegenerateHealth()
    {
        Health += rechargeHealthValue;
    }

    public void CheckForDeath()
    {
        if (Health <= 0) playerState.isDead.Value = true;
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.K))
            Damage(1);
    }
}

/*
 * A stamina stat that picks its per-tick rate from the sprint flag before each tick. While
 * sprinting it uses DrainRate, and otherwise staminaSaver. If stamina reaches zero during a
 * sprint, canSprint is cleared and stays false until stamina climbs back to Threshold. Sprinting
 * stops for that time.
 */
using UnityAtoms;
using UnityEngine;


public class PlayerStamina : Stats
{
    [SerializeField] private float drainRate;

    public float DrainRate => drainRate;

    [SerializeField] private float threshold;

    public float Threshold => threshold;

    [SerializeField] private BoolVariable canSprint;
    [SerializeField] private float staminaSaver;
    [SerializeField] private BoolVariable isSprintingHelper;


    public void StaminaDrain(bool value)
    {
        // With Threshold 30, stamina emptied to 0 keeps canSprint false until the regen rate
        // brings it back to at least 30.
        if (!canSprint.Value)
        {
            RateOfChange = staminaSaver;

            if (CurrentValue >= Threshold)
                canSprint.Value = true;
        }


        if (canSprint.Value)
        {
            if (value)
            {
                if (CurrentValue <= 0f)
                {
                    canSprint.Value = false;
                    RateOfChange = staminaSaver;
                    return;
                }

                RateOfChange = DrainRate;
            }
            else
                RateOfChange = staminaSaver;
        }
    }

    public override void Updater()
    {
        StaminaDrain(isSprintingHelper.Value);


        // The rate is added once per tick, so a positive DrainRate would raise stamina rather than
        // lower it.
        CurrentValue = currentValue.Value + rateOfChange;


        if (debugMode)
        {
            Debug.Log("Maximum Value " + maxStat);
            Debug.Log("Current Value " + currentValue.Value);
            Debug.Log("Rate of change " + rateOfChange);
            Debug.Log("Drain Rate " + drainRate);
            Debug.Log("canSprint Value " + canSprint.Value);
            Debug.Log("isSprinting " + isSprintingHelper.Value);
        }
    }
}

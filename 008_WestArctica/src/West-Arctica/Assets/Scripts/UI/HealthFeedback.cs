/*
 * Drives a post-processing volume's weight from player health, growing stronger as health drops,
 * with a time-based curve added whenever health is below full.
 */
using UnityAtoms;
using UnityEngine;
using UnityEngine.Rendering;

public class HealthFeedback : MonoBehaviour
{
    [SerializeField]
    private IntVariable maxPlayerHealth;

    [SerializeField]
    private Volume volume;

    [SerializeField]
    private AnimationCurve offset;

    private float weight;

    public int CurrentHealth { get; set; }

    private void Awake()
    {
        CurrentHealth = maxPlayerHealth.Value;
    }

    private void LateUpdate()
    {
        // Eases toward the missing fraction at a rate of 10 per second; with max 100 and health 25
        // the target is 0.75.
        weight = Mathf.Lerp(weight, 1 - ((float)CurrentHealth / maxPlayerHealth.Value), 10.0f * Time.deltaTime);

        float off = offset.Evaluate(Time.time);

        if (CurrentHealth == maxPlayerHealth.Value)
        {
            off = 0.0f;
        }

        volume.weight = weight + off;
    }

}

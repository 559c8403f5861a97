/*
 * A stat clamped to [0, maxStat] that adds a fixed rate once every waitTime seconds. It keeps its
 * value in a shared FloatVariable along with a 0-1 normalized copy. Update gathers frame time and
 * calls the virtual Updater once for each interval that has passed. Subclasses change what a tick
 * does by overriding Updater.
 */
using UnityAtoms;
using UnityEngine;
using UnityEngine.EventSystems;


public class Stats : MonoBehaviour, IEventSystemHandler
{
    [SerializeField] protected float maxStat;

    [SerializeField] protected float rateOfChange;

    [SerializeField] protected FloatVariable currentValue;

    [SerializeField] protected FloatVariable currentValue01;

    [SerializeField] protected bool debugMode;
    [SerializeField] private float waitTime = 1;

    private float timer;

    private void Start() => currentValue.Value = maxStat;

    private void Update()
    {
        timer += Time.deltaTime;

        // The loop catches up on late frames: a 2.5-second frame with waitTime 1 runs Updater
        // twice and leaves 0.5 in timer.
        while (timer > waitTime)
        {
            Updater();
            timer -= waitTime;
        }
    }

    public float CurrentValue
    {
        get => currentValue.Value;
        set
        {
            currentValue.Value = Mathf.Clamp(value, 0, maxStat);
            currentValue01.Value = currentValue.Value / maxStat;
        }
    }

    public float RateOfChange
    {
        get => rateOfChange;
        set => rateOfChange = value;
    }

    public virtual void Updater()
    {
        CurrentValue = currentValue.Value + rateOfChange;

        if (debugMode)
        {
            Debug.Log("Maximum Value " + maxStat);
            Debug.Log("Current Value " + currentValue.Value);
            Debug.Log("Rate of change:" + rateOfChange);
        }
    }
}

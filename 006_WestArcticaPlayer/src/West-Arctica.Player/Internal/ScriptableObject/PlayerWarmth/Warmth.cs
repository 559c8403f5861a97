/*
 * A heat source trigger. On entry it saves and zeroes the player's warmth rate, and while the
 * player stays inside it adds objectRegen per second. On exit it puts the saved rate back. Each
 * source holds one saved rate.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Warmth : MonoBehaviour
{
    [SerializeField] private float objectRegen;
    
    private float tempRateOfChange;

    private void OnTriggerEnter(Collider other)
    {
        var component = other.GetComponent<PlayerWarmth>();
        // A source entered inside another leaves the rate that the first one saved.
        if (component != null && component.RateOfChange != 0)
        {
            tempRateOfChange = component.RateOfChange;
            component.RateOfChange = 0;
        }
    }

    private void OnTriggerStay(Collider other)
    {
        ExecuteEvents.ExecuteHierarchy<PlayerWarmth>(other.gameObject, null,
            (x, y) => { x.CurrentValue += objectRegen * Time.fixedDeltaTime; });
    }

    private void OnTriggerExit(Collider other)
    {
        var component = other.GetComponent<PlayerWarmth>();
        if (component != null && tempRateOfChange != 0)
        {
            component.RateOfChange = tempRateOfChange;
            tempRateOfChange = 0;
        }
    }
}

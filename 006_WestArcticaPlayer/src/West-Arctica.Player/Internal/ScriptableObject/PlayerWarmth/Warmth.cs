using UnityEngine;
using UnityEngine.EventSystems;

public class Warmth : MonoBehaviour
{
    [SerializeField] private float objectRegen;
    
    private float tempRateOfChange;

    private void OnTriggerEnter(Collider other)
    {
        var component = other.GetComponent<PlayerWarmth>();
        if (component != null)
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
        if (component != null)
        {
            component.RateOfChange = tempRateOfChange;
        }
    }
}

/*
 * Fires the serialized UnityEvent once, when Unity calls Awake on this component.
 */
using UnityEngine;
using UnityEngine.Events;

public class OnAwake : MonoBehaviour
{
    [SerializeField] private UnityEvent onAwake;

    void Awake()
    {
        onAwake.Invoke();
    }
}

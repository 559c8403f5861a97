using UnityEngine;

// Disables the attached collider when something enters its trigger.
public class DisableTriggerOnEnter : MonoBehaviour
{
    /// <summary>
    /// Set once in Awake and read when an enter happens, so a Collider must exist on this object
    /// before Awake.
    /// </summary>
    private Collider col;

    void Awake()
    {
        col = GetComponent<Collider>();
    }

    /// <summary>
    /// The first entering collider turns the trigger off, so later entries never reach this method.
    /// Nothing here turns it back on.
    /// </summary>
    void OnTriggerEnter(Collider e)
    {
        col.enabled = false;
    }
}

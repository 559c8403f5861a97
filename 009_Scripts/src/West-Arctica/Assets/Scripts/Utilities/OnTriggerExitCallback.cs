/*
 * Invokes the assigned callback, if any, whenever a collider leaves this trigger.
 */
using UnityEngine;

namespace Utilities
{
    public class OnTriggerExitCallback : MonoBehaviour
    {
        public System.Action callback;
        private void OnTriggerExit(Collider other)
        {
            callback?.Invoke();
        }
    }
}

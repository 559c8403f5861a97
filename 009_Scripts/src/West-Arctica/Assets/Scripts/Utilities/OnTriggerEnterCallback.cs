/*
 * Exposes trigger entry as a plain C# callback; nothing happens while callback is unset.
 */
using UnityEngine;

namespace Utilities
{
    public class OnTriggerEnterCallback : MonoBehaviour
    {
        public System.Action callback;
        private void OnTriggerEnter(Collider other)
        {
            callback?.Invoke();
        }
    }
}

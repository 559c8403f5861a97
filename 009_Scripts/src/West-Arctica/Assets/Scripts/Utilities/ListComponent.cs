/*
 * Generic base that keeps a static list of every enabled component of type T, adding each in
 * OnEnable and removing it in OnDisable.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Utilities
{
    public class ListComponent<T> : MonoBehaviour where T : MonoBehaviour
    {
        public static readonly List<T> Instances = new List<T>();

        protected virtual void OnEnable()
        {
            Instances.Add(this as T);
        }

        protected virtual void OnDisable()
        {
            Instances.Remove(this as T);
        }
    }
}

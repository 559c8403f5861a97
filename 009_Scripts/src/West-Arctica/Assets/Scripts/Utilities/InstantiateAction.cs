/*
 * Void action asset that creates a fresh copy of its assigned GameObject each time Do runs.
 */
using UnityAtoms;
using UnityEngine;

namespace Utilities
{
    [CreateAssetMenu(menuName = "Unity Atoms/Void/Instantiate Action")]
    public class InstantiateAction : VoidAction
    {
        [SerializeField] private GameObject obj = default;

        public override void Do()
        {
            Instantiate(obj);
        }
    }
}

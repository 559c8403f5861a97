/*
 * Void action asset that raises its assigned VoidEvent whenever Do runs, letting an action chain
 * into an event.
 */
using UnityAtoms;
using UnityEngine;

namespace Utilities
{
    [CreateAssetMenu(menuName = "Unity Atoms/Void/Raise Void Event Action")]
    public class RaiseVoidEventAction : VoidAction
    {
        [SerializeField] private VoidEvent e = default;
        public override void Do()
        {
            e.Raise();
        }
    }
}

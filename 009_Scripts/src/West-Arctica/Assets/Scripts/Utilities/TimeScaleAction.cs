/*
 * Void action asset that sets Time.timeScale to a fixed serialized value; zero pauses scaled time.
 */
using UnityAtoms;
using UnityEngine;

namespace Utilities
{
    [CreateAssetMenu(menuName = "Unity Atoms/Void/Set Time scale")]
    public class TimeScaleAction : VoidAction
    {
        [SerializeField] private float timeScale = default;

        public override void Do()
        {
            Time.timeScale = timeScale;
        }
    }
}

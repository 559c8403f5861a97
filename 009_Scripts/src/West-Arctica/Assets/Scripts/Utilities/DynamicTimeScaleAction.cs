/*
 * Float action asset that sets Time.timeScale to whatever value it is invoked with.
 */
using UnityAtoms;
using UnityEngine;

namespace Utilities
{
    [CreateAssetMenu(menuName = "Unity Atoms/Float/Set Time scale (dynamic)")]
    public class DynamicTimeScaleAction : FloatAction
    {
        public override void Do(float value)
        {
            Time.timeScale = value;
        }
    }
}

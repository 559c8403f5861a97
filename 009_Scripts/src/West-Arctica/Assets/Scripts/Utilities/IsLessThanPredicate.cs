/*
 * Float predicate asset that returns whether the input is less than or equal to the configured
 * value.
 */
using UnityAtoms;
using UnityEngine;

namespace Utilities
{
    [CreateAssetMenu(menuName = "Unity Atoms/Float/Is Less Than Predicate")]
    public class IsLessThanPredicate : BoolFloatFunction
    {
        [SerializeField] private float value = default;
        public override bool Call(float t1)
        {
            return t1 <= value;
        }
    }
}

using UnityAtoms;
using UnityEngine;

namespace Core
{
    [CreateAssetMenu(menuName = "Unity Atoms/Bool/Dynamic Conditional Void Action")]
    public partial class DynamicConditionalVoidAction
    {
        // Done when the value is true, else elseAction
        [SerializeField] private VoidAction action = default;
        [SerializeField] private VoidAction elseAction = default;
    }
}

using UnityAtoms;
using UnityEngine;

namespace Core
{
    public partial class DynamicConditionalVoidAction
    {
        // Done when the value is true, else elseAction
        [SerializeField] private VoidAction action = default;
        [SerializeField] private VoidAction elseAction = default;
    }
}

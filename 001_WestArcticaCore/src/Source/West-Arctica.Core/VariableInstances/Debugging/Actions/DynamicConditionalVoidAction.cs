/*
 * Bool action that runs action on true or elseAction on false, skipping the chosen one if null.
 */
using UnityAtoms;

namespace Core
{
    public partial class DynamicConditionalVoidAction : BoolAction
    {
        public override void Do(bool value)
        {
            var executeAction = value ? action : elseAction;
            if (executeAction != null)
                executeAction.Do();
        }
    }
}

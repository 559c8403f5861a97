/*
 * Event asset type that carries HintInfo values to listeners such as HintController.
 */
using UnityAtoms;
using UnityEngine;

namespace UI.Hints
{
    [CreateAssetMenu(menuName = "West Arctica/Events/UI Hint")]
    public class HintEvent : GameEvent<HintInfo>
    {

    }
}

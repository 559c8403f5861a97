/*
 * Describes a hint request: which input to show and how long the hint stays fully visible.
 */
using UnityEngine;

namespace UI.Hints
{
    public enum HintType
    {
        Move,
        Aim,
        Target,
        Shoot,
        Sneak,
        Sprint,
        Jump,
        Interact,
        Dodge,
        Holster,
        Map,
        Pause,
        Navigation,
        None
    }

    public struct HintInfo
    {
        public HintType type;
        public float lifetime;

        public HintInfo(HintType type)
        {
            this.type = type;
            // The lifetime is infinite by default, so the hint never fades unless lifetime is set.
            lifetime = float.PositiveInfinity;
        }
    }
}

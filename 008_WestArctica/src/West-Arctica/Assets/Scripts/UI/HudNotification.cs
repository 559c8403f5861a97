/*
 * Payload of a HUD notification: an optional icon and its message text.
 */
using System;
using UnityEngine;

namespace UI
{
    [Serializable]
    public struct HudNotification
    {
        public Sprite icon;
        public string text;
    }
}

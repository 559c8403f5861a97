/*
 * Event asset type that delivers HudNotification values to listeners such as
 * HudNotificationController.
 */
using UnityAtoms;
using UnityEngine;

namespace UI
{
    [CreateAssetMenu(menuName = "West Arctica/Events/HUD Notification")]
    public class HudNotificationEvent : GameEvent<HudNotification>
    {

    }
}

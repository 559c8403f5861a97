/*
 * Spawns a notification widget for each HUD notification raised and stacks the live ones from the
 * top of this rect downward in order of arrival. Each widget slides sideways along a curve over
 * its life and is destroyed once notificationLifetime has passed.
 */
using System.Collections.Generic;
using System.Linq;
using UnityAtoms;
using UnityEngine;

namespace UI
{
    public class HudNotificationController : MonoBehaviour, IGameEventListener<HudNotification>
    {
        /// <summary>
        /// Pairs a spawned widget with the time it appeared, which drives both its slide and its
        /// expiry.
        /// </summary>
        struct NotificationEntry
        {
            public HudNotificationManager manager;
            public float                  startTime;
        }
        private readonly List<NotificationEntry> entries = new List<NotificationEntry>();

        [SerializeField]
        private HudNotificationEvent Event;
        
        [SerializeField]
        private RectTransform notificationPrefab;
        
        [SerializeField]
        private float notificationLifetime;

        [SerializeField]
        private AnimationCurve positionOverLifetime;

        private RectTransform rect;

        private void Awake()
        {
            rect = GetComponent<RectTransform>();
        }

        private void OnEnable()
        {
            Event.RegisterListener(this);
        }

        private void OnDisable()
        {
            Event.UnregisterListener(this);
        }

        private void LateUpdate()
        {
            // The loop runs backward so RemoveAt does not shift entries that have not been visited
            // yet.
            for (int i = entries.Count - 1; i >= 0; i--)
            {
                var entry = entries[i];
                if(Time.time - entry.startTime > notificationLifetime)
                {
                    Destroy(entry.manager.gameObject);
                    entries.RemoveAt(i);
                    continue;
                }

                Vector2 posBuffer = GetCalculatedPosition(i);
                    
                Vector2 currentPosition = entry.manager.Rect.anchoredPosition;
                // When an earlier entry expires, the later ones must rise; upward moves ease at a
                // rate of 5 per second, while other moves snap into place.
                if(posBuffer.y > currentPosition.y)
                {
                    posBuffer.y = Mathf.Lerp(currentPosition.y, posBuffer.y, Time.deltaTime * 5f);
                }

                entry.manager.Rect.anchoredPosition = posBuffer;
            }
        }

        private Vector2 GetCalculatedPosition(int entryIndex)
        {
            var entry = entries[entryIndex];
            float currentNotificationLifetime = Time.time - entry.startTime;
            float heightHeirarchy = entries.GetRange(0, entryIndex).Sum(x => x.manager.Rect.rect.height);

            Rect area = rect.rect;
            float height = area.height / 2f;

            // With an area 400 high, two entries 50 high above this one and its own height 60, y =
            // 200 - 100 - 30 = 70; x scales the area width by the curve at the elapsed fraction of
            // life.
            return new Vector2
            {
                x = area.width * positionOverLifetime.Evaluate(currentNotificationLifetime / notificationLifetime),
                y = height - heightHeirarchy - (0.5f) * entry.manager.Rect.rect.height
            };
        }

        public void OnEventRaised(HudNotification item)
        {

            var obj = Instantiate(notificationPrefab.gameObject, transform);
            NotificationEntry entry = new NotificationEntry
            {
                manager = obj.GetComponent<HudNotificationManager>(),
                startTime = Time.time
            };
            // Contents are set before positioning because UpdateContents can grow the widget
            // height that the stack layout reads.
            entry.manager.UpdateContents(item);
            entries.Add(entry);
            Debug.Log("Entry");

            // Places the new entry at once, using its index at the bottom of the stack.
            entry.manager.Rect.anchoredPosition = GetCalculatedPosition(entries.Count - 1);

        }
    }
}

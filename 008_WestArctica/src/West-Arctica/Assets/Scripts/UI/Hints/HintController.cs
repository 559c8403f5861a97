/*
 * Shows one input hint as a sprite and a label when a hint event arrives, keeps it opaque for its
 * lifetime, fades it along the opacity curve, then hides it after the curve's last key. A new hint
 * restarts the timer and replaces the old one.
 */
using TMPro;
using UnityAtoms;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Hints
{
    public class HintController : MonoBehaviour, IGameEventListener<HintInfo>
    {
        /// <summary>
        /// Before any hint, both values are negative infinity, so LateUpdate's elapsed value
        /// becomes positive infinity and the first frame hides any visible hint.
        /// </summary>
        float currentHintStartTime = float.NegativeInfinity;
        float currentLifeTime = float.NegativeInfinity;

        [SerializeField]
        private Sprite[] hintSprites;

        [SerializeField]
        private Image sprite;
        [SerializeField]
        private TMP_Text text;

        [SerializeField]
        private AnimationCurve opacity;

        [SerializeField]
        private HintEvent Event;

        private void OnEnable()
        {
            Event.RegisterListener(this);
        }

        private void OnDisable()
        {
            Event.UnregisterListener(this);
        }

        private Color Color
        {
            get => text.color;
            set
            {
                var c = sprite.color;
                c.a = value.a;
                sprite.color = c;

                text.color = value;
            }
        }

        private bool Enabled
        {
            set
            {
                sprite.enabled = value;
                text.enabled = value;
            }
        }

        public void OnEventRaised(HintInfo item)
        {
            ShowHint(item);
        }

        public void ShowHint(HintInfo info)
        {
            currentHintStartTime = Time.time;
            currentLifeTime = info.lifetime;

            // Enum values index hintSprites directly, so the array order must match HintType; None
            // shows no sprite.
            sprite.sprite = info.type == HintType.None ? null : hintSprites[(int)info.type];
            sprite.preserveAspect = true;
            text.text = info.type.ToString();

            Enabled = true;
            var c = Color;
            c.a = 1;
            Color = c;
        }

        private void LateUpdate()
        {
            if (!sprite.enabled) return;

            // Measures time past the lifetime: with lifetime 3 and the last curve key at 1, the
            // hint stays fully opaque for 3 seconds, fades over the next second, then hides.
            float timeSinceHintStart = Time.time - currentHintStartTime - currentLifeTime;
            if (timeSinceHintStart >= opacity[opacity.length - 1].time)
            {
                Enabled = false;
                return;
            }

            if (timeSinceHintStart > 0)
            {
                Color c = Color;

                c.a = opacity.Evaluate(timeSinceHintStart);

                Color = c;
            }
        }

        [ContextMenu("Test")]
        void Test()
        {
            ShowHint(new HintInfo(HintType.Interact) { lifetime = 3});
        }
    }
}

/*
 * Fills one HUD notification widget with an icon and text, and enlarges its rect vertically to fit
 * the text.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public class HudNotificationManager : MonoBehaviour
    {
        [SerializeField]
        private RectTransform rect;

        [SerializeField]
        private Image icon;
        [SerializeField]
        private TextMeshProUGUI text;

        public RectTransform Rect => rect;

        public void UpdateContents(HudNotification notification)
        {
            icon.sprite = notification.icon;
            // The icon is hidden when no sprite is given.
            icon.enabled = notification.icon != null;
            text.text = notification.text;

            GrowToFitText();
        }

        void GrowToFitText()
        {
            text.CalculateLayoutInputVertical();

            float textHeight = text.preferredHeight;

            var size = rect.sizeDelta;
            // The rect only ever grows: a rect 40 high whose text needs 65 becomes 65, while text
            // needing 30 leaves it at 40.
            if(textHeight > size.y)
            {
                rect.sizeDelta = new Vector2(rect.sizeDelta.x, textHeight);
            }
        }
    }
}

/*
 * Fades an image's alpha toward the inverse of a health fraction that arrives through a float
 * event, and listens only while enabled.
 */
using UnityAtoms;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public class ColorAlphaFloatListener : MonoBehaviour, IGameEventListener<float>
    {
        [SerializeField]
        private FloatEvent health01ChangedEvent;
        
        [SerializeField]
        private Image image;

        private float targetHealth01 = 1.0f;

        private void OnEnable()
        {
            health01ChangedEvent.RegisterListener(this);
        }
        private void OnDisable()
        {
            health01ChangedEvent.UnregisterListener(this);
        }

        private void Update()
        {
            Color c = image.color;
            // Each frame 1 - alpha eases toward the health value, so alpha settles at 1 - health;
            // health 0.25 drives alpha toward 0.75.
            c.a = 1- Mathf.Lerp(1 - c.a, targetHealth01, Time.deltaTime);
            image.color = c;
        }

        public void OnEventRaised(float health01)
        {
            targetHealth01 = health01;
            Debug.Log(health01);
        }
    }
}

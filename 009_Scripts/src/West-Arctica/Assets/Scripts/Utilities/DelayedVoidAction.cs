/*
 * Action asset that runs another VoidAction after a set delay, in scaled or real time. Do borrows
 * the current EventSystem to host the coroutine, so nothing happens without one.
 */
using UnityAtoms;

namespace Utilities
{
    using System.Collections;
    using UnityEngine;
    [CreateAssetMenu(menuName = "Unity Atoms/Void/Delayed Action")]
    public class DelayedVoidAction : VoidAction
    {
        [SerializeField] private VoidAction action = default;
        [SerializeField] private float delay = default;
        [SerializeField] private bool ignoreTimeScale = default;

        public override void Do()
        {
            // Make sure we have an active event system
            if (UnityEngine.EventSystems.EventSystem.current == null)
                return;

            UnityEngine.EventSystems.EventSystem.current.StartCoroutine(DelayedDo());
        }

        private IEnumerator DelayedDo()
        {
            // WaitForSecondsRealtime ignores Time.timeScale, so the delay still elapses while the
            // game is paused at scale zero.
            if (ignoreTimeScale)
                yield return new WaitForSecondsRealtime(delay);
            else
                yield return new WaitForSeconds(delay);

            action.Do();
        }
    }
}

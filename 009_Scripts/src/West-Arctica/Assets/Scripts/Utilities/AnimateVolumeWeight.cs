/*
 * Drives a render Volume's weight from an AnimationCurve sampled by elapsed time, in scaled or
 * unscaled time. The Start coroutine sets the start time. LateUpdate evaluates the curve every
 * frame. Once elapsed time passes the last key, it fires onFinished once and can destroy the
 * object.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering;

namespace Utilities
{
    public class AnimateVolumeWeight : MonoBehaviour
    {
        [SerializeField] private Volume volume = null;
        [SerializeField] private AnimationCurve weight = null;
        [SerializeField] private bool ignoreTimeScale = false;
        [SerializeField] private bool destroyGameObjectWhenFinsished = false;
        [SerializeField] private UnityEvent onFinished = default;

        private bool isDone = false;
        private float startTime;

        private float Time => ignoreTimeScale ? UnityEngine.Time.unscaledTime : UnityEngine.Time.time;

        private IEnumerator Start()
        {
            // The start time is re-taken on each of the first three frames, so the curve's clock
            // counts from the last of them.
            for (var i = 0; i < 3; i++)
            {
                startTime = Time;
                yield return null;
            }
        }

        private void LateUpdate()
        {
            float elapsedTime = Time - startTime;
            volume.weight = weight.Evaluate(elapsedTime);

            // isDone keeps onFinished from firing again, while the weight is still evaluated every
            // frame.
            if (!isDone && elapsedTime > weight.keys[weight.length - 1].time)
            {
                isDone = true;
                onFinished.Invoke();

                if (destroyGameObjectWhenFinsished)
                    Destroy(gameObject);
            }
        }
    }
}

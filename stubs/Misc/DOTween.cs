// Stand-in for DOTween (DG.Tweening): tweens run as frames run (after Update, in scaled time), with
// DOTween's default ease (OutQuad), and end when complete or when their target is destroyed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        static readonly List<Tween> running = new List<Tween>();
        internal float duration, elapsed;

        static Tween() => Engine.ResetStatics += running.Clear;

        public bool IsComplete() => elapsed >= duration;

        internal void Launch()
        {
            running.Add(this);
            Engine.Ticked -= TickAll;
            Engine.Ticked += TickAll;
        }

        static void TickAll()
        {
            foreach (var t in running.ToArray())
            {
                if (!t.Alive())
                {
                    running.Remove(t);
                    continue;
                }
                t.elapsed = Mathf.Min(t.elapsed + Time.deltaTime, t.duration);
                var x = t.duration <= 0f ? 1f : t.elapsed / t.duration;
                t.Apply(x * (2f - x));
                if (t.IsComplete()) running.Remove(t);
            }
        }

        internal abstract bool Alive();
        internal abstract void Apply(float eased);
    }

    // Tweens one float of a target; the start value is taken on the first frame, as DOTween does.
    public class Tweener : Tween
    {
        readonly UnityEngine.Object target;
        readonly Func<float> getter;
        readonly Action<float> setter;
        readonly float to;
        float from;
        bool started;

        internal Tweener(UnityEngine.Object target, Func<float> getter, Action<float> setter, float to, float duration)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.to = to;
            this.duration = duration;
            Launch();
        }

        internal override bool Alive() => target != null;

        internal override void Apply(float eased)
        {
            if (!started) from = getter();
            started = true;
            setter(from + (to - from) * eased);
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// DOTween's DOLocalMoveX also takes an optional snapping flag, which rounds the tweened
        /// value to whole numbers. This stub takes only the end value and the duration.
        /// </summary>
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration) =>
            new Tweener(target, () => target.localPosition.x, x =>
            {
                var p = target.localPosition;
                p.x = x;
                target.localPosition = p;
            }, endValue, duration);
    }
}

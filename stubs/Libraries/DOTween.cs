// Stand-in for the DOTween library: local Y moves of a transform, with a delay and a completion
// callback, advanced by the engine stand-in's player loop.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tweener
    {
        internal static readonly List<Tweener> tweens = new List<Tweener>();
        internal Transform target;
        float from, to, duration, delay, elapsed;
        bool begun;
        TweenCallback onComplete;

        internal Tweener(Transform target, float to, float duration)
        {
            this.target = target;
            this.to = to;
            this.duration = duration;
            tweens.Add(this);
        }

        public Tweener SetDelay(float delay) { this.delay = delay; return this; }
        public Tweener OnComplete(TweenCallback action) { onComplete = action; return this; }

        internal static void Step(float deltaTime)
        {
            foreach (Tweener t in tweens.ToList())
            {
                t.elapsed += deltaTime;
                if (t.elapsed < t.delay) continue;
                if (!t.begun) { t.begun = true; t.from = t.target.localPosition.y; }
                // Progress is linear in this stub, unlike DOTween, whose default ease is OutQuad.
                float k = t.duration > 0 ? System.Math.Min(1f, (t.elapsed - t.delay) / t.duration) : 1f;
                t.target.localPosition.y = t.from + (t.to - t.from) * k;
                if (k < 1f) continue;
                tweens.Remove(t);
                t.onComplete?.Invoke();
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, endValue, duration);
        }

        /// <summary>Stops the target's tweens where they are, without their callbacks.</summary>
        public static int DOKill(this Transform target)
        {
            return Tweener.tweens.RemoveAll(t => t.target == target);
        }
    }
}

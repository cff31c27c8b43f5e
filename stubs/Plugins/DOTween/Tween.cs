// Stand-in for DOTween's tweens (DG.Tweening): a tween eases a value to its end over its duration,
// driven each frame by a hidden MonoBehaviour, then sets the end value and calls OnComplete.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Linear,
        OutExpo
    }

    public class Tween
    {
        internal float duration;
        internal float elapsed;
        internal Ease ease = Ease.Linear;
        internal TweenCallback onComplete;
        // Set where the tween animates an engine object; the tween stops if that object is destroyed.
        internal UnityEngine.Object target;
        internal Action<float> apply;
        internal bool killed;

        internal Tween(UnityEngine.Object target, float duration, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.apply = apply;
            TweenRunner.Add(this);
        }

        /// <summary>
        /// Moves the tween on by deltaTime; true once it has ended.
        /// </summary>
        internal bool Advance(float deltaTime)
        {
            if (killed || (!ReferenceEquals(target, null) && target == null))
            {
                return true;
            }
            elapsed += deltaTime;
            float t = duration <= 0f ? 1f : Math.Min(1f, elapsed / duration);
            apply(t >= 1f ? 1f : Evaluate(t));
            if (t < 1f)
            {
                return false;
            }
            if (onComplete != null)
            {
                onComplete();
            }
            return true;
        }

        private float Evaluate(float t)
        {
            switch (ease)
            {
                case Ease.OutExpo: return 1f - (float)Math.Pow(2, -10 * t);
                default: return t;
            }
        }
    }

    public class Tweener : Tween
    {
        internal Tweener(UnityEngine.Object target, float duration, Action<float> apply) : base(target, duration, apply)
        {
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T tween, Ease ease) where T : Tween
        {
            tween.ease = ease;
            return tween;
        }

        public static T OnComplete<T>(this T tween, TweenCallback action) where T : Tween
        {
            tween.onComplete = action;
            return tween;
        }
    }

    /// <summary>
    /// The hidden object whose Update runs the tweens.
    /// </summary>
    internal class TweenRunner : MonoBehaviour
    {
        private static TweenRunner runner;
        private static readonly List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween tween)
        {
            if (runner == null)
            {
                tweens.Clear();
                GameObject holder = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(holder);
                runner = holder.AddComponent<TweenRunner>();
            }
            tweens.Add(tween);
        }

        internal static int Kill(UnityEngine.Object target)
        {
            List<Tween> killing = tweens.FindAll(tween => !tween.killed && ReferenceEquals(tween.target, target));
            foreach (Tween tween in killing)
            {
                tween.killed = true;
                tweens.Remove(tween);
            }
            return killing.Count;
        }

        private void Update()
        {
            foreach (Tween tween in tweens.ToArray())
            {
                if (tween.Advance(Time.deltaTime))
                {
                    tweens.Remove(tween);
                }
            }
        }
    }
}

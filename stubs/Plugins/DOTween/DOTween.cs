// Stand-in for DOTween's shortcuts (DG.Tweening): the DO* calls the project makes on transforms and
// graphics, and DOTween.To for a value reached through a getter and a setter.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static Tweener To(Func<Vector2> getter, Action<Vector2> setter, Vector2 endValue, float duration)
        {
            Vector2 start = getter();
            return new Tweener(null, duration, t => setter(start + (endValue - start) * t));
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 start = target.localPosition;
            return new Tweener(target, duration, t => target.localPosition = start + (endValue - start) * t);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            Vector3 start = target.localPosition;
            return target.DOLocalMove(new Vector3(endValue, start.y, start.z), duration, snapping);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = target.localScale;
            return new Tweener(target, duration, t => target.localScale = start + (endValue - start) * t);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            Vector3 start = target.localScale;
            return target.DOScale(new Vector3(start.x, endValue, start.z), duration);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            Quaternion start = target.rotation;
            Quaternion end = Quaternion.Euler(endValue);
            return new Tweener(target, duration, t => target.rotation = Quaternion.Slerp(start, end, t));
        }

        /// <summary>
        /// Stops the tweens running on the target, without completing them.
        /// </summary>
        public static int DOKill(this Component target)
        {
            return TweenRunner.Kill(target);
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            Color start = target.color;
            return new Tweener(target, duration, t => target.color = new Color(start.r, start.g, start.b, start.a + (endValue - start.a) * t));
        }
    }
}

// Replacement for DOTween's extension methods (DG.Tweening), not available here: the settings and
// controls of tweens (chainable, as in DOTween) and the shortcut tweens on Unity components that
// the game's scripts call, running on the stand-in tween manager (DOTween.cs).
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        /// <summary>A count of 0 or less (-1 in DOTween) loops forever.</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t != null && !t.m_Started)
                t.m_Loops = loops;
            return t;
        }

        /// <summary>true: runs on unscaled time (ignores Time.timeScale).</summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            if (t != null)
                t.m_Unscaled = isIndependentUpdate;
            return t;
        }

        /// <summary>The object that DOKill on it finds this tween by.</summary>
        public static T SetTarget<T>(this T t, object target) where T : Tween
        {
            if (t != null)
                t.m_Target = target;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null)
                t.m_OnComplete = action;
            return t;
        }

        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null)
                t.m_OnStepComplete = action;
            return t;
        }

        /// <summary>Sets the target to the given value now and tweens back to the value it had.</summary>
        public static T From<T>(this T t) where T : Tweener
        {
            if (t != null && !t.m_Started && !t.m_Killed)
                t.SetFrom();
            return t;
        }

        /// <summary>Adds the tween after everything already in the Sequence.</summary>
        public static Sequence Append(this Sequence s, Tween t) { return s.Append(t); }

        /// <summary>Adds the tween at the start time of the last one added.</summary>
        public static Sequence Join(this Sequence s, Tween t) { return s.Join(t); }

        /// <summary>Shifts everything in the Sequence later by the interval.</summary>
        public static Sequence PrependInterval(this Sequence s, float interval) { return s.PrependInterval(interval); }
    }

    public static class TweenExtensions
    {
        /// <summary>Tweens play on creation already.</summary>
        public static T Play<T>(this T t) where T : Tween { return t; }

        /// <summary>Rewinds a live root tween to its start value and plays it again.</summary>
        public static void Restart(this Tween t, bool includeDelay = true)
        {
            if (t != null && !t.m_Killed && t.m_Owner == null)
                t.Rewind();
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, () => new Vector3(target.localScale.x, 0),
                v => { var s = target.localScale; s.x = v.x; target.localScale = s; }, new Vector3(endValue, 0), duration);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, () => new Vector3(target.localScale.y, 0),
                v => { var s = target.localScale; s.y = v.x; target.localScale = s; }, new Vector3(endValue, 0), duration);
        }

        /// <summary>Restarts the live tweens whose target is this transform; returns how many.</summary>
        public static int DORestart(this Transform target, bool includeDelay = true)
        {
            var tweens = DOTween.Of(target);
            foreach (var t in tweens)
                t.Restart(includeDelay);
            return tweens.Count;
        }

        /// <summary>Kills the live tweens whose target is this (completing them first if asked).</summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            var tweens = DOTween.Of(target);
            foreach (var t in tweens)
            {
                if (complete && t.LoopCount < int.MaxValue)
                    t.Goto(t.FullDuration);
                t.m_Killed = true;
            }
            return tweens.Count;
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return new Tweener(target, () => new Vector3(target.alpha, 0), v => target.alpha = v.x, new Vector3(endValue, 0), duration);
        }

        /// <summary>Tweens the alpha of the graphic's color.</summary>
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return new Tweener(target, () => new Vector3(target.color.a, 0),
                v => { var c = target.color; c.a = v.x; target.color = c; }, new Vector3(endValue, 0), duration);
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration)
        {
            return new Tweener(target, () => new Vector3(target.anchoredPosition.y, 0),
                v => { var p = target.anchoredPosition; p.y = v.x; target.anchoredPosition = p; }, new Vector3(endValue, 0), duration);
        }
    }
}

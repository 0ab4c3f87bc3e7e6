// Stand-in for the DOTween tween library (DG.Tweening): frame-time tweens of a Transform, no editor side.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// This stub's Ease has only three values, unlike DOTween's Ease, which has many more curves.
    /// </summary>
    public enum Ease { Linear, OutQuad, OutQuart }

    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal float delay, waited, born = Time.time;
        internal Ease ease = Ease.OutQuad; // DOTween's default ease
        internal TweenCallback onComplete;
        internal bool killed, done;

        // Advances by dt (the delay first); true once finished. dt keeps the time left over.
        internal bool Step(ref float dt)
        {
            float w = Math.Min(dt, delay - waited);
            if (w > 0) { waited += w; dt -= w; }
            if (waited < delay || !Run(ref dt)) return false;
            done = true;
            onComplete?.Invoke();
            return true;
        }

        internal abstract bool Run(ref float dt);
        internal abstract bool Has(object target);
    }

    public class Tweener : Tween
    {
        internal Transform target;
        internal Func<Vector3> get;
        internal Action<Vector3> set;
        internal Vector3 from, to;
        internal float duration, elapsed;
        internal bool started, snap;

        internal override bool Run(ref float dt)
        {
            if (target == null) { killed = true; return false; }
            if (!started) { started = true; from = get(); }
            float left = duration - elapsed, p = 1;
            if (dt >= left) { dt -= left; elapsed = duration; }
            else { elapsed += dt; dt = 0; p = elapsed / duration; }
            p = ease == Ease.Linear || p == 1 ? p : ease == Ease.OutQuad ? p * (2 - p) : 1 - MathF.Pow(1 - p, 4);
            Vector3 v = p == 1 ? to : from + (to - from) * p;
            set(snap ? new Vector3(MathF.Round(v.x), MathF.Round(v.y), MathF.Round(v.z)) : v);
            return p == 1;
        }

        internal override bool Has(object t) => ReferenceEquals(target, t);
    }

    public class Sequence : Tween
    {
        List<Tween> items = new List<Tween>();
        int index;

        public Sequence Append(Tween t)
        {
            DOTween.tweens.Remove(t);
            items.Add(t);
            return this;
        }

        internal override bool Run(ref float dt)
        {
            for (; index < items.Count; index++)
            {
                if (!items[index].Step(ref dt)) { killed = items[index].killed; return false; }
            }
            return true;
        }

        internal override bool Has(object t) => items.Exists(i => !i.done && i.Has(t));
    }

    public static class DOTween
    {
        internal static List<Tween> tweens = new List<Tween>();
        static Runner runner;

        static DOTween() { Host.onReset += () => tweens.Clear(); }

        public static Sequence Sequence() => Add(new Sequence());

        internal static T Add<T>(T t) where T : Tween
        {
            if (runner == null)
            {
                GameObject go = new GameObject { name = "[DOTween]" };
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<Runner>();
            }
            tweens.Add(t);
            return t;
        }

        // complete: the tween jumps to its end (and calls its OnComplete) before it stops.
        internal static int Kill(object target, bool complete)
        {
            int n = 0;
            foreach (Tween t in tweens.ToArray())
            {
                if (t.killed || t.done || !t.Has(target)) continue;
                n++;
                t.killed = true;
                tweens.Remove(t);
                float end = float.PositiveInfinity;
                if (complete) t.Step(ref end);
            }
            return n;
        }

        internal class Runner : MonoBehaviour
        {
            void Update()
            {
                foreach (Tween t in tweens.ToArray())
                {
                    float dt = Time.deltaTime;
                    // A tween made during this frame starts on the next one.
                    if (!t.killed && t.born != Time.time && (t.Step(ref dt) || t.killed)) tweens.Remove(t);
                }
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        /// <summary>
        /// A Sequence's Run in this stub never reads ease, so SetEase has no effect on a Sequence
        /// here, unlike DOTween, which eases the Sequence's whole timeline.
        /// </summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        static Tweener To(Transform t, Func<Vector3> get, Action<Vector3> set, Vector3 to, float d, bool snap = false)
            => DOTween.Add(new Tweener { target = t, get = get, set = set, to = to, duration = d, snap = snap });

        public static Tweener DOMove(this Transform t, Vector3 to, float d, bool snapping = false)
            => To(t, () => t.position, v => t.position = v, to, d, snapping);

        // The X shortcuts tween x only: y and z stay live.
        public static Tweener DOMoveX(this Transform t, float to, float d, bool snapping = false)
            => To(t, () => t.position, v => t.position = new Vector3(v.x, t.position.y, t.position.z), new Vector3(to, 0, 0), d, snapping);

        public static Tweener DOLocalMoveX(this Transform t, float to, float d, bool snapping = false)
            => To(t, () => t.localPosition, v => t.localPosition = new Vector3(v.x, t.localPosition.y, t.localPosition.z), new Vector3(to, 0, 0), d, snapping);

        public static Tweener DOScale(this Transform t, Vector3 to, float d) => To(t, () => t.localScale, v => t.localScale = v, to, d);

        public static Tweener DOScale(this Transform t, float to, float d) => t.DOScale(new Vector3(to, to, to), d);

        public static int DOKill(this Transform t, bool complete = false) => DOTween.Kill(t, complete);
    }
}

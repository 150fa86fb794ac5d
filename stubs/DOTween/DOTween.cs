// Stand-in for DOTween (DG.Tweening): a small tween engine (tweens, sequences, eases, loops) ticked once a frame by the host.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>
    /// Only seven eases exist here, while DOTween's real Ease enum has many more, such as InCubic,
    /// OutElastic and InOutExpo.
    /// </summary>
    public enum Ease { Unset, Linear, InOutSine, OutQuad, OutBack, InOutBack, OutBounce }
    public enum LoopType { Restart, Yoyo }
    public enum RotateMode { Fast, FastBeyond360 }

    // A tween plays from its start (after its delay) for duration * loops; a sequence moves its nested tweens.
    public abstract class Tween
    {
        internal float duration, delay, elapsed, lastPos = -1;
        internal int loops = 1, curLoop;
        internal LoopType loopType;
        internal Ease ease;
        internal bool unscaled, started, complete, killed;
        internal object target;
        internal Sequence parent;
        internal TweenCallback onComplete, onStep;

        protected Tween() { DOTween.Add(this); }

        internal float FullDuration => loops < 0 ? float.PositiveInfinity : duration * loops;
        internal bool TargetDead => target is UnityEngine.Object o && o == null;

        // Moves the tween to `pos` seconds after its start; fires OnComplete once when it reaches its end.
        internal void Goto(float pos)
        {
            if (TargetDead) { complete = true; return; }
            if (!started) { started = true; Startup(); }
            float full = FullDuration;
            pos = Math.Clamp(pos, 0, full);
            if (pos == lastPos) return;
            lastPos = pos;
            bool done = pos >= full;
            int loop = 0; float local = 0;
            if (done) { loop = Math.Max(loops - 1, 0); local = duration; }
            else if (duration > 0) { loop = (int)(pos / duration); local = pos - loop * duration; }
            if (loopType == LoopType.Yoyo && loop % 2 == 1) local = duration - local;
            Render(local, loop);
            if (done && !complete)
            {
                complete = true;
                onStep?.Invoke();
                onComplete?.Invoke();
            }
        }

        internal virtual void Startup() { }
        internal abstract void Render(float local, int loop);

        internal float Eased(float local)
        {
            float p = duration > 0 ? local / duration : 1f;
            return EaseManager.Evaluate(ease, p);
        }
    }

    public abstract class Tweener : Tween
    {
        protected Tweener() { ease = Ease.OutQuad; }
    }

    // Moves one value from the value read when the tween starts to its end value.
    public sealed class TweenerCore<T> : Tweener
    {
        readonly DOGetter<T> getter;
        readonly DOSetter<T> setter;
        readonly Func<T, T, float, T> lerp;
        T start, end;

        internal TweenerCore(object target, DOGetter<T> getter, DOSetter<T> setter, T end, float duration, Func<T, T, float, T> lerp)
        {
            this.target = target; this.getter = getter; this.setter = setter; this.end = end; this.duration = duration; this.lerp = lerp;
        }

        internal override void Startup() { start = getter(); }
        internal override void Render(float local, int loop) { setter(lerp(start, end, Eased(local))); }
    }

    public sealed class Sequence : Tween
    {
        struct Item { public Tween tween; public float at; }
        readonly List<Item> items = new List<Item>();
        float lastInsert;

        internal Sequence() { ease = Ease.Linear; }

        public Sequence Append(Tween t) => Insert(duration, t);
        public Sequence Join(Tween t) => Insert(lastInsert, t);
        public Sequence AppendInterval(float interval) { lastInsert = duration; duration += interval; return this; }

        public Sequence Insert(float atPosition, Tween t)
        {
            if (t == null || t.parent != null || t == this) return this;
            atPosition += t.delay;
            t.delay = 0;
            t.parent = this;
            if (t.loops < 0) t.loops = 1;
            items.Add(new Item { tween = t, at = atPosition });
            lastInsert = atPosition;
            duration = Math.Max(duration, atPosition + t.FullDuration);
            return this;
        }

        internal override void Render(float local, int loop)
        {
            if (loop != curLoop)
            {
                // A new loop: finish the passed one (its callbacks fire), then rewind the nested tweens.
                if (loopType == LoopType.Restart) Place(duration);
                foreach (var it in items) { it.tween.complete = false; it.tween.lastPos = -1; }
                curLoop = loop;
            }
            Place(duration > 0 ? EaseManager.Evaluate(ease, local / duration) * duration : 0);
        }

        void Place(float x)
        {
            // Tweens not reached yet go back to their start (last first), then the reached ones play forward in order.
            for (int i = items.Count - 1; i >= 0; i--)
                if (x < items[i].at && items[i].tween.started) items[i].tween.Goto(0);
            for (int i = 0; i < items.Count; i++)
                if (x >= items[i].at) items[i].tween.Goto(x - items[i].at);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { if (t.parent == null) t.loops = loops == 0 ? 1 : loops; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loopType = loopType; return t.SetLoops(loops); }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class TweenExtensions
    {
        /// <summary>
        /// Only sets a flag for the next top-level tick to read. DOTween's Kill also takes an
        /// optional complete argument that first sends the tween to its end, and this stub has no
        /// such argument.
        /// </summary>
        public static void Kill(this Tween t) => t.killed = true;
    }

    public static class DOTween
    {
        static readonly List<Tween> playing = new List<Tween>();

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Hook() { Host.Tick += Update; Host.Reset += playing.Clear; }

        internal static void Add(Tween t) => playing.Add(t);

        // One frame: each top-level tween advances by scaled (or unscaled) delta time.
        static void Update()
        {
            foreach (var t in playing.ToArray())
            {
                if (t.killed || t.parent != null) continue;
                if (t.TargetDead) { t.killed = true; continue; }
                t.elapsed += t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
                if (t.elapsed < t.delay) continue;
                try { t.Goto(t.elapsed - t.delay); }
                catch (Exception e) { t.killed = true; Debug.LogException(e); }
                if (t.complete) t.killed = true;
            }
            playing.RemoveAll(t => t.killed || t.parent != null);
        }

        public static Sequence Sequence() => new Sequence();

        /// <summary>
        /// Only a float overload exists here, while DOTween's To also has overloads for int,
        /// Vector2, Vector3, Color and other types.
        /// </summary>
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
            => new TweenerCore<float>(null, getter, setter, endValue, duration, Mathf.LerpUnclamped);
    }

    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            var s = DOTween.Sequence().AppendInterval(delay);
            s.onStep = callback;
            s.unscaled = ignoreTimeScale;
            return s;
        }
    }

    // Robert Penner's easing equations as DOTween uses them; p is 0..1.
    static class EaseManager
    {
        const float S = 1.70158f;
        internal static float Evaluate(Ease ease, float p)
        {
            switch (ease)
            {
                case Ease.Linear: return p;
                case Ease.InOutSine: return -0.5f * ((float)Math.Cos(Math.PI * p) - 1);
                case Ease.OutBack: p -= 1; return p * p * ((S + 1) * p + S) + 1;
                case Ease.InOutBack:
                    {
                        const float s = S * 1.525f;
                        p *= 2;
                        if (p < 1) return 0.5f * (p * p * ((s + 1) * p - s));
                        p -= 2; return 0.5f * (p * p * ((s + 1) * p + s) + 2);
                    }
                case Ease.OutBounce:
                    if (p < 1 / 2.75f) return 7.5625f * p * p;
                    if (p < 2 / 2.75f) { p -= 1.5f / 2.75f; return 7.5625f * p * p + 0.75f; }
                    if (p < 2.5f / 2.75f) { p -= 2.25f / 2.75f; return 7.5625f * p * p + 0.9375f; }
                    p -= 2.625f / 2.75f; return 7.5625f * p * p + 0.984375f;
                default: return -p * (p - 2); // OutQuad, DOTween's default
            }
        }
    }
}

// Stand-in for DOTween (DG.Tweening): tweens and sequences that interpolate on the game clock (advanced after each frame's Updates).
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening.Plugins.Options
{
    public struct FloatOptions { }
    public struct VectorOptions { }
    public struct QuaternionOptions { }
}

namespace DG.Tweening.Core
{
    /// <summary>A tweener of a T1 value toward a T2 end value; the interpolation itself lives in Tweener.</summary>
    public sealed class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct { }
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic }

    /// <summary>A timeline position 0..duration, played forward or backward by the game clock. A tween that is not
    /// nested in a sequence plays on creation; reaching the end fires OnComplete and kills it unless SetAutoKill(false).</summary>
    public abstract class Tween
    {
        public object target;
        internal float duration, position;
        internal bool playing = true, backwards, autoKill = true, killed, nested, complete;
        internal int createdFrame = Time.frameCount;
        internal Ease ease;
        internal TweenCallback onComplete;

        internal static float Evaluate(Ease e, float t)
        {
            switch (e)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1 - MathF.Cos(t * MathF.PI / 2);
                case Ease.OutSine: return MathF.Sin(t * MathF.PI / 2);
                case Ease.InOutSine: return -(MathF.Cos(MathF.PI * t) - 1) / 2;
                case Ease.InQuad: return t * t;
                case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : 1 - MathF.Pow(-2 * t + 2, 2) / 2;
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: return 1 - MathF.Pow(1 - t, 3);
                case Ease.InOutCubic: return t < 0.5f ? 4 * t * t * t : 1 - MathF.Pow(-2 * t + 2, 3) / 2;
                default: return 1 - (1 - t) * (1 - t); // OutQuad, DOTween's default
            }
        }

        /// <summary>Puts the timeline at pos (eased values applied); fresh = coming from before the start.</summary>
        internal abstract void Goto(float pos, bool fresh);
        /// <summary>Puts the targets back to their start values.</summary>
        internal abstract void Rewind();

        internal void Advance(float dt)
        {
            if (target is UnityEngine.Object o && !o) { TweenManager.Kill(this); return; } // target destroyed
            var from = position;
            position = Math.Clamp(position + (backwards ? -dt : dt), 0, duration);
            if (position > duration - 1e-4f) position = duration; else if (position < 1e-4f) position = 0; // float clock rounding
            Goto(position, from == 0 && !backwards && !complete);
            if (!backwards && position >= duration)
            {
                playing = false;
                if (!complete) { complete = true; onComplete?.Invoke(); }
                if (autoKill) TweenManager.Kill(this);
            }
            else if (backwards && position <= 0) { playing = false; complete = false; }
        }

        internal void Restart()
        {
            if (killed) return;
            Rewind();
            position = 0; complete = false; backwards = false; playing = true;
            createdFrame = Time.frameCount;
        }
    }

    /// <summary>Interpolates one property: the start value is read the first time the tween moves.</summary>
    public class Tweener : Tween
    {
        internal Action capture;
        internal Action<float> apply; // eased progress 0..1
        bool captured;
        public Tweener() { ease = Ease.OutQuad; }
        internal override void Goto(float pos, bool fresh)
        {
            if (!captured) { captured = true; capture(); }
            apply(Evaluate(ease, duration > 0 ? pos / duration : 1));
        }
        internal override void Rewind() { if (captured) apply(0); }
    }

    /// <summary>Tweens and callbacks placed on one timeline: Append after the end, Join beside the last appended.</summary>
    public sealed class Sequence : Tween
    {
        readonly List<(Tween tween, float start)> tweens = new List<(Tween, float)>();
        readonly List<(TweenCallback cb, float at)> callbacks = new List<(TweenCallback, float)>();
        float lastStart, timelinePos = -1;
        public Sequence() { ease = Ease.Linear; }

        internal Sequence Add(Tween t, bool join)
        {
            TweenManager.Nest(t);
            var start = join ? lastStart : duration;
            lastStart = start;
            tweens.Add((t, start));
            duration = Math.Max(duration, start + t.duration);
            return this;
        }
        internal Sequence AddCallback(TweenCallback cb) { callbacks.Add((cb, duration)); return this; }

        internal override void Goto(float pos, bool fresh)
        {
            var tl = duration > 0 ? Evaluate(ease, pos / duration) * duration : 0;
            var prev = fresh ? -1 : timelinePos;
            timelinePos = tl;
            foreach (var (t, start) in tweens)
                if (tl >= start || prev > start) t.Goto(Math.Clamp(tl - start, 0, t.duration), prev < start);
            foreach (var (cb, at) in callbacks.ToArray())
                if (tl > prev ? (prev < at && at <= tl) : (tl <= at && at < prev)) cb?.Invoke();
        }
        internal override void Rewind() { for (var i = tweens.Count - 1; i >= 0; i--) tweens[i].tween.Rewind(); timelinePos = -1; }
        internal void KillNested() { foreach (var (t, _) in tweens) t.killed = true; }
    }

    /// <summary>Keeps the tweens that are not nested, and advances the playing ones each frame.</summary>
    internal static class TweenManager
    {
        static readonly List<Tween> active = new List<Tween>();
        static TweenManager() { EngineLoop.Updated += Update; }

        internal static T Add<T>(T t) where T : Tween { active.Add(t); return t; }
        internal static void Nest(Tween t) { t.nested = true; t.playing = false; active.Remove(t); }
        internal static void Kill(Tween t)
        {
            t.killed = true; t.playing = false;
            active.Remove(t);
            if (t is Sequence s) s.KillNested();
        }
        internal static IEnumerable<Tween> ByTarget(object target) => active.Where(t => Equals(t.target, target)).ToArray();

        static void Update()
        {
            foreach (var t in active.ToArray())
            {
                if (t.killed || !t.playing || t.createdFrame == Time.frameCount) continue;
                try { t.Advance(Time.deltaTime); }
                catch (Exception e) { Kill(t); Debug.LogException(e); }
            }
        }

        internal static TweenerCore<T1, T2, TP> To<T1, T2, TP>(object target, float duration, Action capture, Action<float> apply) where TP : struct
            => Add(new TweenerCore<T1, T2, TP> { target = target, duration = duration, capture = capture, apply = apply });
    }

    public static class DOTween
    {
        public static Sequence Sequence() => TweenManager.Add(new Sequence());
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween { t.autoKill = autoKillOnCompletion; return t; }
        public static Sequence Append(this Sequence s, Tween t) => s.Add(t, false);
        public static Sequence Join(this Sequence s, Tween t) => s.Add(t, true);
        public static Sequence AppendCallback(this Sequence s, TweenCallback callback) => s.AddCallback(callback);
    }

    public static class TweenExtensions
    {
        public static T Pause<T>(this T t) where T : Tween { t.playing = false; return t; }
        public static void PlayForward(this Tween t) { if (t.killed || t.nested) return; t.backwards = false; t.playing = t.position < t.duration; }
        public static void PlayBackwards(this Tween t) { if (t.killed || t.nested) return; t.backwards = true; t.playing = t.position > 0; }
        public static void Restart(this Tween t, bool includeDelay = true, float changeDelayTo = -1) { if (!t.nested) t.Restart(); }
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t.killed) return;
            if (complete && !t.complete) { t.Goto(t.duration, t.position == 0); t.complete = true; t.onComplete?.Invoke(); }
            TweenManager.Kill(t);
        }
    }

    /// <summary>Shortcuts that tween engine and UI properties.</summary>
    public static class ShortcutExtensions
    {
        static float Snap(float v, bool snapping) => snapping ? MathF.Round(v) : v;
        static float Lerp(float a, float b, float t) => a + (b - a) * t;
        static float ShortestDelta(float from, float to) { var d = (to - from) % 360f; if (d > 180) d -= 360; if (d < -180) d += 360; return d; }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float start = 0;
            return TweenManager.To<Vector3, Vector3, VectorOptions>(target, duration, () => start = target.localPosition.x,
                t => { var p = target.localPosition; p.x = Snap(Lerp(start, endValue, t), snapping); target.localPosition = p; });
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float start = 0;
            return TweenManager.To<Vector3, Vector3, VectorOptions>(target, duration, () => start = target.localPosition.y,
                t => { var p = target.localPosition; p.y = Snap(Lerp(start, endValue, t), snapping); target.localPosition = p; });
        }

        /// <summary>Local rotation toward endValue (euler degrees), each axis by its shortest way.</summary>
        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = default, change = default;
            return TweenManager.To<Quaternion, Vector3, QuaternionOptions>(target, duration,
                () =>
                {
                    start = target.localEulerAngles;
                    change = new Vector3(ShortestDelta(start.x, endValue.x), ShortestDelta(start.y, endValue.y), ShortestDelta(start.z, endValue.z));
                },
                t => target.localRotation = Quaternion.Euler(start.x + change.x * t, start.y + change.y * t, start.z + change.z * t));
        }

        public static TweenerCore<float, float, FloatOptions> DOFade(this CanvasGroup target, float endValue, float duration)
        {
            float start = 0;
            return TweenManager.To<float, float, FloatOptions>(target, duration, () => start = target.alpha, t => target.alpha = Lerp(start, endValue, t));
        }

        public static TweenerCore<float, float, FloatOptions> DOValue(this UnityEngine.UI.Slider target, float endValue, float duration, bool snapping = false)
        {
            float start = 0;
            return TweenManager.To<float, float, FloatOptions>(target, duration, () => start = target.value, t => target.value = Snap(Lerp(start, endValue, t), snapping));
        }

        /// <summary>Plays forward / backward every tween whose target is this component.</summary>
        public static int DOPlayForward(this Component target) { var n = 0; foreach (var t in TweenManager.ByTarget(target)) { t.PlayForward(); n++; } return n; }
        public static int DOPlayBackwards(this Component target) { var n = 0; foreach (var t in TweenManager.ByTarget(target)) { t.PlayBackwards(); n++; } return n; }
    }
}

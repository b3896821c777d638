// Small working replacement of DOTween (DG.Tweening): the concrete tweeners (value, path, shake) and the
// shortcut/chain extension methods the project's scripts call, written from those callers.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

namespace DG.Tweening
{
    /// <summary>Tweens one value from its start (read when the tween starts) to an end value.</summary>
    internal sealed class ValueTweener<T> : Tweener
    {
        readonly DOGetter<T> getter;
        readonly DOSetter<T> setter;
        readonly T endValue;
        readonly Func<T, T, float, T> lerp;
        readonly Func<T, T, T> add;
        readonly Func<T, T, T> sub;
        internal Func<T, T, T> resolveEnd;   // (start, end) -> actual end, for non-relative tweens
        T from, to;

        public ValueTweener(Object target, DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration,
                            Func<T, T, float, T> lerp, Func<T, T, T> add, Func<T, T, T> sub)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.lerp = lerp;
            this.add = add;
            this.sub = sub;
        }

        internal override void Startup()
        {
            from = getter();
            if (relative) to = add(from, endValue);
            else to = resolveEnd != null ? resolveEnd(from, endValue) : endValue;
        }

        internal override void Apply(float e) { setter(lerp(from, to, e)); }

        internal override void BeginNewLoop()
        {
            if (loopType != LoopType.Incremental) return;
            T change = sub(to, from);
            from = to;
            to = add(to, change);
        }
    }

    /// <summary>Moves a transform's local position through waypoints, starting at its current local position.</summary>
    internal sealed class PathTweener : Tweener
    {
        readonly Transform tr;
        readonly Vector3[] waypoints;
        readonly bool curved;
        readonly int resolution;
        List<Vector3> samples;     // the path as a fine polyline
        List<float> lengths;       // cumulative length at each sample

        public PathTweener(Transform tr, Vector3[] waypoints, float duration, PathType type, int resolution)
        {
            target = tr;
            this.tr = tr;
            this.waypoints = waypoints ?? new Vector3[0];
            this.duration = duration;
            curved = type == PathType.CatmullRom;
            this.resolution = Math.Max(1, resolution);
        }

        internal override void Startup()
        {
            Vector3 start = tr.localPosition;
            List<Vector3> pts = new List<Vector3> { start };
            foreach (Vector3 w in waypoints) pts.Add(relative ? start + w : w);

            samples = new List<Vector3> { pts[0] };
            for (int i = 0; i < pts.Count - 1; i++)
            {
                if (!curved) { samples.Add(pts[i + 1]); continue; }
                Vector3 p0 = pts[i > 0 ? i - 1 : i], p1 = pts[i], p2 = pts[i + 1], p3 = pts[i + 2 < pts.Count ? i + 2 : i + 1];
                int steps = Math.Max(resolution, 4);
                for (int s = 1; s <= steps; s++) samples.Add(CatmullRom(p0, p1, p2, p3, s / (float)steps));
            }
            lengths = new List<float> { 0f };
            for (int i = 1; i < samples.Count; i++) lengths.Add(lengths[i - 1] + (samples[i] - samples[i - 1]).magnitude);
        }

        internal override void Apply(float e)
        {
            float total = lengths[lengths.Count - 1];
            if (samples.Count == 1 || total <= 0f) { tr.localPosition = samples[samples.Count - 1]; return; }
            if (e >= 1f) { tr.localPosition = samples[samples.Count - 1]; return; }
            float d = Math.Max(0f, e) * total;
            int i = 1;
            while (i < lengths.Count - 1 && lengths[i] < d) i++;
            float seg = lengths[i] - lengths[i - 1];
            float f = seg > 0f ? (d - lengths[i - 1]) / seg : 1f;
            tr.localPosition = samples[i - 1] + (samples[i] - samples[i - 1]) * f;
        }

        internal static Vector3 CatmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
        {
            float t2 = t * t, t3 = t2 * t;
            return 0.5f * ((2f * p1) + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2 + (3f * p1 - p0 - 3f * p2 + p3) * t3);
        }
    }

    /// <summary>Shakes a vector value around its start with decaying strength, ending exactly at the start.</summary>
    internal sealed class ShakeTweener : Tweener
    {
        readonly DOGetter<Vector3> getter;
        readonly DOSetter<Vector3> setter;
        readonly Vector3 strength;
        readonly int vibrato;
        readonly float randomness;
        Vector3 origin;
        Vector3[] keys;            // offsets at evenly spaced times, first and last are zero

        public ShakeTweener(Object target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, float duration,
                            Vector3 strength, int vibrato, float randomness)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.duration = duration;
            this.strength = strength;
            this.vibrato = vibrato;
            this.randomness = randomness;
            ease = Ease.Linear;   // the decay is built in; the timeline itself runs evenly
        }

        internal override void Startup()
        {
            origin = getter();
            int n = Math.Max(2, (int)Math.Round(Math.Max(1, vibrato) * Math.Max(duration, 0.1f)));
            keys = new Vector3[n + 1];
            float angle = Random.Range(0f, 360f);
            for (int i = 1; i < n; i++)
            {
                float amp = 1f - i / (float)n;
                float a = angle * (float)Math.PI / 180f;
                keys[i] = new Vector3(MathF.Cos(a) * strength.x, MathF.Sin(a) * strength.y, MathF.Sin(a) * strength.z) * amp;
                angle += 180f + Random.Range(-randomness, randomness);
            }
        }

        internal override void Apply(float e)
        {
            if (e >= 1f || e <= 0f) { setter(origin); return; }
            float pos = e * (keys.Length - 1);
            int i = Math.Min((int)pos, keys.Length - 2);
            float f = pos - i;
            setter(origin + keys[i] + (keys[i + 1] - keys[i]) * f);
        }
    }

    /// <summary>Factory helpers that build and register tweeners.</summary>
    internal static class Tweens
    {
        internal static T Reg<T>(T t) where T : Tween
        {
            DOTween.Register(t);
            return t;
        }

        internal static Tweener Vector(Object target, DOGetter<Vector3> get, DOSetter<Vector3> set, Vector3 end, float duration)
        {
            return Reg(new ValueTweener<Vector3>(target, get, set, end, duration,
                (a, b, e) => a + (b - a) * e, (a, b) => a + b, (a, b) => a - b));
        }

        internal static Tweener Float(Object target, DOGetter<float> get, DOSetter<float> set, float end, float duration)
        {
            return Reg(new ValueTweener<float>(target, get, set, end, duration,
                (a, b, e) => a + (b - a) * e, (a, b) => a + b, (a, b) => a - b));
        }

        internal static Tweener Colour(Object target, DOGetter<Color> get, DOSetter<Color> set, Color end, float duration)
        {
            return Reg(new ValueTweener<Color>(target, get, set, end, duration,
                (a, b, e) => new Color(a.r + (b.r - a.r) * e, a.g + (b.g - a.g) * e, a.b + (b.b - a.b) * e, a.a + (b.a - a.a) * e),
                (a, b) => new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a),
                (a, b) => new Color(a.r - b.r, a.g - b.g, a.b - b.b, a.a - b.a)));
        }

        internal static Vector3 Snap(Vector3 v, bool snapping)
        {
            return snapping ? new Vector3(MathF.Round(v.x), MathF.Round(v.y), MathF.Round(v.z)) : v;
        }

        // Shortest way round, per axis, so a rotation never spins the long way.
        internal static float DeltaAngle(float from, float to)
        {
            float d = (to - from) % 360f;
            if (d > 180f) d -= 360f;
            if (d < -180f) d += 360f;
            return d;
        }
    }

    /// <summary>Shortcut extension methods that create tweens on Unity objects.</summary>
    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Tweens.Vector(target, () => target.position, v => target.position = Tweens.Snap(v, snapping), endValue, duration);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Tweens.Float(target, () => target.position.x,
                v => { Vector3 p = target.position; p.x = snapping ? MathF.Round(v) : v; target.position = p; }, endValue, duration);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Tweens.Float(target, () => target.position.y,
                v => { Vector3 p = target.position; p.y = snapping ? MathF.Round(v) : v; target.position = p; }, endValue, duration);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Tweens.Vector(target, () => target.localPosition, v => target.localPosition = Tweens.Snap(v, snapping), endValue, duration);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Tweens.Float(target, () => target.localPosition.y,
                v => { Vector3 p = target.localPosition; p.y = snapping ? MathF.Round(v) : v; target.localPosition = p; }, endValue, duration);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            ValueTweener<Vector3> t = (ValueTweener<Vector3>)Tweens.Vector(target, () => target.eulerAngles, v => target.eulerAngles = v, endValue, duration);
            t.resolveEnd = (s, e) => new Vector3(s.x + Tweens.DeltaAngle(s.x, e.x), s.y + Tweens.DeltaAngle(s.y, e.y), s.z + Tweens.DeltaAngle(s.z, e.z));
            return t;
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return Tweens.Float(target, () => target.localScale.y,
                v => { Vector3 s = target.localScale; s.y = v; target.localScale = s; }, endValue, duration);
        }

        /// <summary>Moves through the points (local space), starting from the current local position.</summary>
        public static Tweener DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear,
                                          PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            // pathMode and gizmoColor are ignored in this stub; in DOTween gizmoColor only colours
            // the path drawn in the editor.
            return Tweens.Reg(new PathTweener(target, path, duration, pathType, resolution));
        }

        /// <summary>Shakes the local position on x and y; ends where it started.</summary>
        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f)
        {
            // This stub has no snapping or fadeOut parameters: the shake always fades out, which
            // is DOTween's default.
            return Tweens.Reg(new ShakeTweener(target, () => target.localPosition, v => target.localPosition = v,
                duration, new Vector3(strength, strength, 0f), vibrato, randomness));
        }

        /// <summary>Shakes the local scale on x and y; ends at the starting scale.</summary>
        public static Tweener DOShakeScale(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f)
        {
            return Tweens.Reg(new ShakeTweener(target, () => target.localScale, v => target.localScale = v,
                duration, new Vector3(strength, strength, 0f), vibrato, randomness));
        }

        /// <summary>Shakes the camera's local position by up to strength per axis; ends where it started.</summary>
        public static Tweener DOShakePosition(this Camera target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f)
        {
            Transform tr = target.transform;
            return Tweens.Reg(new ShakeTweener(target, () => tr.localPosition, v => tr.localPosition = v,
                duration, strength, vibrato, randomness));
        }

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            return Tweens.Colour(target, () => target.color, c => target.color = c, endValue, duration);
        }

        public static Tweener DOFade(this Text target, float endValue, float duration)
        {
            return Tweens.Float(target, () => target.color.a, a => { Color c = target.color; c.a = a; target.color = c; }, endValue, duration);
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return Tweens.Float(target, () => target.color.a, a => { Color c = target.color; c.a = a; target.color = c; }, endValue, duration);
        }
    }

    /// <summary>Chained settings; each returns the tween it was called on.</summary>
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null) t.ease = ease;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            if (t != null) t.loops = loops < 0 ? -1 : (loops == 0 ? 1 : loops);
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t == null) return t;
            t.SetLoops(loops);
            t.loopType = loopType;
            return t;
        }

        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween
        {
            if (t != null) t.relative = isRelative;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t != null) t.delay = Math.Max(0f, delay);
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onComplete = action;
            return t;
        }

        public static T Play<T>(this T t) where T : Tween
        {
            if (t != null) t.paused = false;
            return t;
        }
    }
}

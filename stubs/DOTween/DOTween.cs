// Small working replacement of DOTween (DG.Tweening): only the members the project's scripts call, written from those callers.
// Tweens run over simulated time: a hidden runner object advances every live tween by Time.deltaTime each frame.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public enum Ease
    {
        Unset, Linear, OutQuad, InOutQuad, InOutExpo
    }

    public enum LoopType { Restart, Yoyo, Incremental }
    public enum PathType { Linear, CatmullRom }
    public enum PathMode { Full3D }
    public enum LogBehaviour { ErrorsOnly }

    public delegate void TweenCallback();

    /// <summary>Global entry points: creation, clearing and the per-frame step.</summary>
    public static class DOTween
    {
        public static LogBehaviour logBehaviour = LogBehaviour.ErrorsOnly;
        public static bool useSafeMode = true;

        // Root tweens the runner drives. Tweens inside a sequence are driven by the sequence, not listed here.
        static readonly List<Tween> live = new List<Tween>();
        static DOTweenRunner runner;

        public static void Init(bool recycleAllByDefault = false, bool useSafeMode = true, LogBehaviour logBehaviour = LogBehaviour.ErrorsOnly)
        {
            DOTween.useSafeMode = useSafeMode;
            DOTween.logBehaviour = logBehaviour;
            EnsureRunner();
        }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return Tweens.Vector(null, getter, setter, endValue, duration);
        }

        public static Sequence Sequence()
        {
            Sequence s = new Sequence();
            Register(s);
            return s;
        }

        /// <summary>Kills every tween at once, without completing them or calling their callbacks.</summary>
        public static void Clear()
        {
            foreach (Tween t in live.ToArray()) t.MarkKilled();
            live.Clear();
        }

        /// <summary>Kills the tweens whose target has been destroyed and returns how many it removed.</summary>
        public static int Validate()
        {
            int removed = 0;
            foreach (Tween t in live.ToArray())
            {
                if (!t.killed && t.IsInvalid()) { t.MarkKilled(); removed++; }
            }
            live.RemoveAll(t => t.killed);
            return removed;
        }

        /// <summary>Number of root tweens still alive (sequences count as one).</summary>
        public static int TotalActiveTweens()
        {
            int n = 0;
            foreach (Tween t in live) if (!t.killed) n++;
            return n;
        }

        internal static void Register(Tween t)
        {
            EnsureRunner();
            live.Add(t);
        }

        internal static void Unregister(Tween t) { live.Remove(t); }

        static void EnsureRunner()
        {
            if (runner == null)
            {
                // A runner that existed and was destroyed means the world was wiped: its tweens went with it.
                if ((object)runner != null) Clear();
                GameObject go = new GameObject("[DOTween]");
                runner = go.AddComponent<DOTweenRunner>();
                Object.DontDestroyOnLoad(go);
            }
        }

        /// <summary>Advances every live root tween by dt. Tweens created during the step wait for the next one.</summary>
        internal static void Step(float dt)
        {
            foreach (Tween t in live.ToArray())
            {
                if (t.killed || t.owner != null) continue;
                try { t.RootUpdate(dt); }
                catch (Exception e) { Drop(t, e); }
            }
            live.RemoveAll(t => t.killed || t.owner != null);
        }

        /// <summary>Safe mode: a tween that throws is killed alone (a nested one leaves its sequence running); the failure is logged as a warning.</summary>
        internal static void Drop(Tween t, Exception e)
        {
            t.MarkKilled();
            Debug.LogWarning("DOTween safe mode: a tween was killed after " + e.GetType().Name + ": " + e.Message);
        }
    }

    /// <summary>Base of every tween: delay, loops, ease, callbacks and the loop clock.</summary>
    public abstract class Tween
    {
        internal float duration;            // one loop, without delay
        internal float delay;
        internal int loops = 1;             // -1 = infinite
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease = Ease.Unset;
        internal bool relative;
        internal TweenCallback onComplete;
        internal Object target;             // destroyed target => tween killed silently
        internal Sequence owner;            // set when nested in a sequence

        internal bool killed, complete, paused, started;
        internal float elapsedDelay, loopPos;
        internal int completedLoops;

        internal abstract Ease DefaultEase { get; }
        internal virtual void Startup() { }
        /// <summary>Shows the tween at position p (0..duration) of loop number loopIdx.</summary>
        internal abstract void Render(float p, int loopIdx);
        internal virtual void BeginNewLoop() { }

        internal virtual bool IsInvalid()
        {
            return (object)target != null && target == null;
        }

        internal virtual void MarkKilled() { killed = true; }

        internal int FiniteLoops { get { return loops < 1 ? 1 : loops; } }

        /// <summary>Length of the tween as placed in a sequence: delay plus its loops (infinite counts as one).</summary>
        internal float Span { get { return delay + duration * FiniteLoops; } }

        internal float Eased(float t)
        {
            return EaseMath.Evaluate(ease == Ease.Unset ? DefaultEase : ease, t);
        }

        // Called once per frame for a root tween.
        internal void RootUpdate(float dt)
        {
            if (killed || complete || paused) return;
            if (IsInvalid()) { MarkKilled(); return; }
            if (elapsedDelay < delay)
            {
                elapsedDelay += dt;
                if (elapsedDelay < delay) return;
                dt = elapsedDelay - delay;
            }
            if (!started) { started = true; Startup(); if (killed) return; }
            Advance(dt);
        }

        void Advance(float dt)
        {
            while (!killed)
            {
                if (duration <= 0f)
                {
                    Render(0f, loops > 0 ? loops - 1 : 0);
                    if (!killed) Finish();
                    return;
                }
                float room = duration - loopPos;
                if (dt < room)
                {
                    loopPos += dt;
                    Render(loopPos, completedLoops);
                    return;
                }
                dt -= room;
                loopPos = duration;
                Render(duration, completedLoops);
                if (killed) return;
                completedLoops++;
                if (loops >= 0 && completedLoops >= FiniteLoops) { Finish(); return; }
                loopPos = 0f;
                BeginNewLoop();
            }
        }

        void Finish()
        {
            complete = true;
            killed = true;          // autokill, like DOTween's default
            if (onComplete != null) onComplete();
        }

        // ---- public members the scripts call ----

        public float Duration(bool includeLoops = true)
        {
            if (!includeLoops) return duration;
            return loops < 0 ? float.PositiveInfinity : duration * FiniteLoops;
        }

        public bool IsPlaying() { return !killed && !complete && !paused; }

        public void Kill(bool complete = false)
        {
            if (killed) return;
            if (complete)
            {
                if (!started) { started = true; Startup(); }
                int last = loops > 0 ? loops - 1 : completedLoops;
                Render(duration, last);
                if (killed) return;
                completedLoops = Math.Max(completedLoops, last + 1);
                this.complete = true;
                MarkKilled();
                if (onComplete != null) onComplete();
            }
            else MarkKilled();
        }

        public CustomYieldInstruction WaitForCompletion()
        {
            return new TweenWait(() => !killed && !complete);
        }

        public CustomYieldInstruction WaitForElapsedLoops(int elapsedLoops)
        {
            return new TweenWait(() => !killed && completedLoops < elapsedLoops);
        }

        // Used by a sequence: show the nested tween at localTime (0..Span) of its own timeline.
        internal void SeekNested(float localTime, bool crossedEnd)
        {
            if (killed) return;
            float inner = localTime - delay;
            if (inner < 0f)
            {
                if (!started) return;
                inner = 0f;
            }
            if (!started) { started = true; Startup(); }
            int idx;
            float p;
            if (duration <= 0f) { idx = FiniteLoops - 1; p = 0f; }
            else
            {
                idx = Math.Min((int)(inner / duration), FiniteLoops - 1);
                p = Math.Min(inner - idx * duration, duration);
            }
            Render(p, idx);
            if (crossedEnd)
            {
                completedLoops = FiniteLoops;
                if (onComplete != null) onComplete();
            }
        }
    }

    /// <summary>A tween that changes one value of one target.</summary>
    public abstract class Tweener : Tween
    {
        internal override Ease DefaultEase { get { return Ease.OutQuad; } }

        internal override void Render(float p, int loopIdx)
        {
            float t = duration > 0f ? p / duration : 1f;
            if (loopType == LoopType.Yoyo && (loopIdx & 1) == 1) t = 1f - t;
            Apply(Eased(t));
        }

        /// <summary>Shows the value at eased fraction e (0 = start, 1 = end).</summary>
        internal abstract void Apply(float e);
    }

    /// <summary>A timeline of tweens and callbacks, played as one tween.</summary>
    public sealed class Sequence : Tween
    {
        sealed class Item
        {
            public float start;
            public Tween tween;
            public TweenCallback callback;
            public float End { get { return tween == null ? start : start + tween.Span; } }
        }

        readonly List<Item> items = new List<Item>();
        float lastAppendStart;
        float prevT;
        bool hasPrev;

        internal Sequence() { }

        internal override Ease DefaultEase { get { return Ease.Linear; } }

        public Sequence Append(Tween t)
        {
            if (t == null) return this;
            lastAppendStart = duration;
            Add(duration, t);
            return this;
        }

        public Sequence Join(Tween t)
        {
            if (t == null) return this;
            Add(lastAppendStart, t);
            return this;
        }

        public Sequence Insert(float atPosition, Tween t)
        {
            if (t == null) return this;
            Add(Math.Max(0f, atPosition), t);
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            lastAppendStart = duration;
            duration += Math.Max(0f, interval);
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            if (callback != null) Place(new Item { start = duration, callback = callback });
            return this;
        }

        void Add(float at, Tween t)
        {
            if (t.owner != null || t == this) return;
            t.owner = this;
            DOTween.Unregister(t);
            Place(new Item { start = at, tween = t });
            duration = Math.Max(duration, at + t.Span);
        }

        // Keeps items ordered by start time; equal starts keep insertion order.
        void Place(Item item)
        {
            int i = items.Count;
            while (i > 0 && items[i - 1].start > item.start) i--;
            items.Insert(i, item);
        }

        internal override bool IsInvalid()
        {
            foreach (Item it in items)
                if (it.tween != null && !it.tween.killed && it.tween.IsInvalid()) return true;
            return false;
        }

        internal override void MarkKilled()
        {
            killed = true;
            foreach (Item it in items) if (it.tween != null) it.tween.MarkKilled();
        }

        internal override void Render(float p, int loopIdx)
        {
            float time = (loopType == LoopType.Yoyo && (loopIdx & 1) == 1) ? duration - p : p;
            float T = duration > 0f ? Eased(time / duration) * duration : 0f;
            Seek(T);
        }

        internal override void BeginNewLoop()
        {
            if (loopType == LoopType.Yoyo) return;
            // Restart (and Incremental, treated as Restart): rewind everything to its starting state.
            Seek(0f);
            hasPrev = false;
        }

        // Moves the timeline from the previous time to T, updating every nested tween whose span was crossed.
        void Seek(float T)
        {
            float prev = hasPrev ? prevT : -1f;
            prevT = T;
            hasPrev = true;
            if (T >= prev)
            {
                for (int i = 0; i < items.Count && !killed; i++)
                {
                    Item it = items[i];
                    if (it.callback != null)
                    {
                        if (it.start > prev && it.start <= T) it.callback();
                        continue;
                    }
                    float end = it.End;
                    if (end >= prev && it.start <= T)
                        try { it.tween.SeekNested(Clamp(T - it.start, 0f, end - it.start), prev < end && end <= T); }
                        catch (Exception e) { DOTween.Drop(it.tween, e); }
                }
            }
            else
            {
                for (int i = items.Count - 1; i >= 0 && !killed; i--)
                {
                    Item it = items[i];
                    if (it.tween == null) continue;
                    float end = it.End;
                    if (it.start <= prev && end >= T)
                        try { it.tween.SeekNested(Clamp(T - it.start, 0f, end - it.start), false); }
                        catch (Exception e) { DOTween.Drop(it.tween, e); }
                }
            }
        }

        static float Clamp(float v, float lo, float hi) { return v < lo ? lo : (v > hi ? hi : v); }
    }

    /// <summary>Yield instruction that waits while the condition holds.</summary>
    internal sealed class TweenWait : CustomYieldInstruction
    {
        readonly Func<bool> wait;
        public TweenWait(Func<bool> wait) { this.wait = wait; }
        public override bool keepWaiting { get { return wait(); } }
    }

    /// <summary>Easing curves: fraction of time (0..1) to fraction of change.</summary>
    internal static class EaseMath
    {
        public static float Evaluate(Ease ease, float t)
        {
            if (t <= 0f) return 0f;
            if (t >= 1f) return 1f;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.OutQuad: return 1f - (1f - t) * (1f - t);
                case Ease.InOutQuad: return InOut(t, 2);
                case Ease.InOutExpo:
                    return t < 0.5f ? MathF.Pow(2f, 20f * t - 10f) / 2f : (2f - MathF.Pow(2f, -20f * t + 10f)) / 2f;
                default: return 1f - (1f - t) * (1f - t);
            }
        }

        static float InOut(float t, int power)
        {
            return t < 0.5f ? MathF.Pow(2f, power - 1) * MathF.Pow(t, power) : 1f - MathF.Pow(-2f * t + 2f, power) / 2f;
        }
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>The hidden per-frame driver of all tweens (one per world, created on demand).</summary>
    public sealed class DOTweenRunner : MonoBehaviour
    {
        void Update()
        {
            DOTween.Step(Time.deltaTime);
        }
    }
}

namespace DG.Tweening.Plugins.Options
{
    /// <summary>Placeholder so the namespace exists for the scripts' using directives; no options are needed here.</summary>
    public struct NoOptions { }
}

// Small working replacement of iTween: only the members the project's scripts call (MoveTo along a path, ColorTo,
// ColorFrom, ShakeRotation, Hash, DrawPath/DrawLine), written from those callers. Jobs run over simulated time,
// advanced by Time.deltaTime from a hidden runner object.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

/// <summary>
/// Replays iTween calls on simulated time. Each call turns its Hashtable arguments into a job, and
/// Add puts the job in one static list, creating a hidden runner object on first use. The runner's
/// Update then advances every job by Time.deltaTime until the job shows its end state and sends its
/// oncomplete message. Unlike iTween, which adds a component to the tweened object itself, all jobs
/// here live in this one list.
/// </summary>
public static class iTween
{
    public enum EaseType
    {
        /// <summary>
        /// Only three of iTween's ease types exist here, and any other name given as a string falls
        /// back to easeOutExpo.
        /// </summary>
        easeInOutCubic, easeOutExpo, linear
    }

    /// <summary>
    /// iTween's plain loop type is missing here, so only none and pingPong can be asked for.
    /// </summary>
    public enum LoopType { none, pingPong }

    const EaseType DefaultEase = EaseType.easeOutExpo;
    const float DefaultTime = 1f;

    static readonly List<Job> jobs = new List<Job>();
    static iTweenRunner runner;

    /// <summary>Builds a Hashtable from key/value pairs.</summary>
    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        if (args == null) return table;
        if (args.Length % 2 != 0) Debug.Log("iTween.Hash: odd number of arguments, the last one is ignored.");
        // With an odd count this stub logs a message, drops the last argument and still returns a
        // table, unlike iTween, which logs an error and returns null.
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    /// <summary>Moves the object along "path" (or to "position") at "speed" or over "time". Replaces its previous move.</summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        if (target == null) return;
        Hashtable a = Lower(args);
        bool local = GetBool(a, "islocal", false);
        Transform tr = target.transform;
        Vector3 current = local ? tr.localPosition : tr.position;

        List<Vector3> pts = new List<Vector3> { current };
        if (a.ContainsKey("path"))
        {
            IEnumerable<Vector3> path = a["path"] as IEnumerable<Vector3>;
            List<Vector3> given = path != null ? new List<Vector3>(path) : new List<Vector3>();
            // movetopath true: lead in from here to the first node; false: the move starts on the first node.
            bool moveToPath = GetBool(a, "movetopath", true);
            if (!moveToPath && given.Count > 0) pts[0] = given[0];
            for (int i = moveToPath ? 0 : 1; i < given.Count; i++) pts.Add(given[i]);
        }
        else if (a.ContainsKey("position"))
        {
            object p = a["position"];
            if (p is Transform) pts.Add(local ? ((Transform)p).localPosition : ((Transform)p).position);
            else if (p is Vector3) pts.Add((Vector3)p);
        }

        // A path is followed here along straight segments at even speed, unlike iTween, which
        // moves along a smooth Catmull-Rom curve through the nodes, so a time derived from speed
        // comes from the straight-line length.
        MoveJob job = new MoveJob { points = pts.ToArray(), local = local };
        float length = job.Measure();
        float time = GetFloat(a, "time", DefaultTime);
        if (a.ContainsKey("speed"))
        {
            float speed = GetFloat(a, "speed", 0f);
            time = speed > 0f ? length / speed : 0f;
        }
        Setup(job, target, a, time);
        Add(job);
    }

    /// <summary>Changes the SpriteRenderer colour of the object and its children to "color" over "time".</summary>
    public static void ColorTo(GameObject target, Hashtable args)
    {
        if (target == null) return;
        Hashtable a = Lower(args);
        Color to = a.ContainsKey("color") && a["color"] is Color ? (Color)a["color"] : Color.white;
        ColorJob job = new ColorJob();
        foreach (SpriteRenderer r in Renderers(target)) job.Add(r, r.color, to);
        Setup(job, target, a, GetFloat(a, "time", DefaultTime));
        Add(job);
    }

    /// <summary>Sets the colour at once, then goes back to the original colour over time.</summary>
    public static void ColorFrom(GameObject target, Color color, float time)
    {
        if (target == null) return;
        FinishPrevious(target, typeof(ColorJob));   // so an interrupted flash does not become the "original"
        ColorJob job = new ColorJob();
        foreach (SpriteRenderer r in Renderers(target))
        {
            job.Add(r, color, r.color);
            r.color = color;
        }
        Setup(job, target, new Hashtable(), time);
        Add(job);
    }

    /// <summary>Shakes the local euler angles by up to amount, decaying to nothing; restores them at the end.</summary>
    public static void ShakeRotation(GameObject target, Vector3 amount, float time)
    {
        if (target == null) return;
        FinishPrevious(target, typeof(ShakeJob));
        ShakeJob job = new ShakeJob { amount = amount };
        Setup(job, target, new Hashtable(), time);
        job.ease = EaseType.linear;
        Add(job);
    }

    /// <summary>Stops every iTween job.</summary>
    public static void Stop()
    {
        foreach (Job j in jobs) j.done = true;
        jobs.Clear();
    }

    /// <summary>Draws a smooth curve through the points.</summary>
    public static void DrawPath(Vector3[] path, Color color)
    {
        if (path == null || path.Length < 2) return;
        Color old = Gizmos.color;
        Gizmos.color = color;
        Vector3 prev = path[0];
        for (int i = 0; i < path.Length - 1; i++)
        {
            Vector3 p0 = path[i > 0 ? i - 1 : i], p1 = path[i], p2 = path[i + 1], p3 = path[i + 2 < path.Length ? i + 2 : i + 1];
            for (int s = 1; s <= 20; s++)
            {
                Vector3 next = CatmullRom(p0, p1, p2, p3, s / 20f);
                Gizmos.DrawLine(prev, next);
                prev = next;
            }
        }
        Gizmos.color = old;
    }

    /// <summary>Draws straight lines between the points.</summary>
    public static void DrawLine(Vector3[] line, Color color)
    {
        if (line == null || line.Length < 2) return;
        Color old = Gizmos.color;
        Gizmos.color = color;
        for (int i = 1; i < line.Length; i++) Gizmos.DrawLine(line[i - 1], line[i]);
        Gizmos.color = old;
    }

    // ---------------------------------------------------------------- internals

    static Vector3 CatmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
    {
        float t2 = t * t, t3 = t2 * t;
        return 0.5f * ((2f * p1) + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2 + (3f * p1 - p0 - 3f * p2 + p3) * t3);
    }

    static void Setup(Job job, GameObject go, Hashtable a, float time)
    {
        job.go = go;
        job.args = a;
        job.time = Math.Max(0f, time);
        job.delay = GetFloat(a, "delay", 0f);
        job.ease = GetEnum(a, "easetype", DefaultEase);
        job.loop = GetEnum(a, "looptype", LoopType.none);
        job.onComplete = a["oncomplete"] as string;
        job.onCompleteTarget = a["oncompletetarget"] as GameObject;
        job.onCompleteParams = a["oncompleteparams"];
    }

    static void Add(Job job)
    {
        if (runner == null)
        {
            // A runner that existed and was destroyed means the world was wiped: its jobs went with it.
            if ((object)runner != null) Stop();
            GameObject host = new GameObject("[iTween]");
            runner = host.AddComponent<iTweenRunner>();
            Object.DontDestroyOnLoad(host);
        }
        // As iTween's conflict check does, a new job of the same kind on the same object replaces the old one (which
        // stops where it is), unless all its arguments are the same: then the running one goes on and the new one is dropped.
        foreach (Job j in jobs) if (j.go == job.go && j.GetType() == job.GetType() && !j.done && Same(j.args, job.args)) return;
        foreach (Job j in jobs) if (j.go == job.go && j.GetType() == job.GetType()) j.done = true;
        jobs.RemoveAll(j => j.done);
        jobs.Add(job);
    }

    static bool Same(Hashtable a, Hashtable b)
    {
        if (a.Count != b.Count) return false;
        foreach (DictionaryEntry e in a) if (!b.ContainsKey(e.Key) || !Equals(e.Value, b[e.Key])) return false;
        return true;
    }

    static void FinishPrevious(GameObject go, Type kind)
    {
        foreach (Job j in jobs)
            if (!j.done && j.go == go && j.GetType() == kind) { j.Apply(1f); j.done = true; }
        jobs.RemoveAll(j => j.done);
    }

    internal static void Step(float dt)
    {
        foreach (Job j in jobs.ToArray())
        {
            if (j.done) continue;
            if (j.go == null) { j.done = true; continue; }   // object destroyed: drop silently
            j.Advance(dt);
        }
        jobs.RemoveAll(j => j.done);
    }

    static List<SpriteRenderer> Renderers(GameObject go)
    {
        List<SpriteRenderer> list = new List<SpriteRenderer>();
        Collect(go.transform, list);
        return list;
    }

    static void Collect(Transform t, List<SpriteRenderer> list)
    {
        SpriteRenderer r = t.GetComponent<SpriteRenderer>();
        if (r != null) list.Add(r);
        foreach (Transform child in t) Collect(child, list);
    }

    static Hashtable Lower(Hashtable args)
    {
        Hashtable a = new Hashtable();
        if (args == null) return a;
        foreach (DictionaryEntry e in args) a[e.Key.ToString().ToLowerInvariant()] = e.Value;
        return a;
    }

    static float GetFloat(Hashtable a, string key, float fallback)
    {
        object v = a[key];
        if (v == null) return fallback;
        try { return Convert.ToSingle(v); } catch { return fallback; }
    }

    static bool GetBool(Hashtable a, string key, bool fallback)
    {
        object v = a[key];
        if (v is bool) return (bool)v;
        bool parsed;
        if (v is string && bool.TryParse((string)v, out parsed)) return parsed;
        return fallback;
    }

    static T GetEnum<T>(Hashtable a, string key, T fallback) where T : struct
    {
        object v = a[key];
        if (v is T) return (T)v;
        T parsed;
        if (v is string && Enum.TryParse((string)v, true, out parsed)) return parsed;
        return fallback;
    }

    internal static float Ease(EaseType ease, float t)
    {
        if (t <= 0f) return 0f;
        if (t >= 1f) return 1f;
        switch (ease)
        {
            case EaseType.linear: return t;
            case EaseType.easeInOutCubic: return InOut(t, 3);
            case EaseType.easeOutExpo: return 1f - MathF.Pow(2f, -10f * t);
            default: return t;
        }
    }

    static float InOut(float t, int power)
    {
        return t < 0.5f ? MathF.Pow(2f, power - 1) * MathF.Pow(t, power) : 1f - MathF.Pow(2f - 2f * t, power) / 2f;
    }

    // ---------------------------------------------------------------- jobs

    abstract class Job
    {
        public GameObject go;
        public Hashtable args;
        public float time, delay, elapsed;
        public EaseType ease;
        public LoopType loop;
        public string onComplete;
        public GameObject onCompleteTarget;
        public object onCompleteParams;
        public bool done, started;
        bool backwards;

        public virtual void Begin() { }
        /// <summary>Shows the job at eased fraction e.</summary>
        public abstract void Apply(float e);

        public void Advance(float dt)
        {
            if (delay > 0f)
            {
                delay -= dt;
                if (delay > 0f) return;
                dt = -delay;
                delay = 0f;
            }
            if (!started) { started = true; Begin(); }
            elapsed += dt;
            if (time <= 0f || elapsed >= time)
            {
                if (loop == LoopType.none || time <= 0f)
                {
                    Apply(1f);
                    done = true;
                    if (!string.IsNullOrEmpty(onComplete))
                    {
                        GameObject receiver = onCompleteTarget != null ? onCompleteTarget : go;
                        if (receiver != null) receiver.SendMessage(onComplete, onCompleteParams, SendMessageOptions.DontRequireReceiver);
                    }
                    return;
                }
                // As iTween does, the frame that ends a loop shows its end exactly; a ping-pong turns
                // there, a loop starts over at once.
                Apply(backwards ? 0f : 1f);
                elapsed = 0f;
                if (loop == LoopType.pingPong) { backwards = !backwards; return; }
            }
            float t = elapsed / time;
            Apply(Ease(ease, backwards ? 1f - t : t));
        }
    }

    /// <summary>Straight segments through the points, at even speed along their total length.</summary>
    sealed class MoveJob : Job
    {
        public Vector3[] points;
        public bool local;
        float[] cumulative;

        public float Measure()
        {
            cumulative = new float[points.Length];
            for (int i = 1; i < points.Length; i++) cumulative[i] = cumulative[i - 1] + (points[i] - points[i - 1]).magnitude;
            return cumulative[points.Length - 1];
        }

        public override void Apply(float e)
        {
            Vector3 p = points[points.Length - 1];
            float total = cumulative[points.Length - 1];
            if (e < 1f && total > 0f)
            {
                float d = Math.Max(0f, e) * total;
                int i = 1;
                while (i < points.Length - 1 && cumulative[i] < d) i++;
                float seg = cumulative[i] - cumulative[i - 1];
                float f = seg > 0f ? (d - cumulative[i - 1]) / seg : 1f;
                p = points[i - 1] + (points[i] - points[i - 1]) * f;
            }
            if (local) go.transform.localPosition = p; else go.transform.position = p;
        }
    }

    sealed class ColorJob : Job
    {
        readonly List<SpriteRenderer> renderers = new List<SpriteRenderer>();
        readonly List<Color> from = new List<Color>(), to = new List<Color>();

        public void Add(SpriteRenderer r, Color a, Color b) { renderers.Add(r); from.Add(a); to.Add(b); }

        public override void Apply(float e)
        {
            for (int i = 0; i < renderers.Count; i++)
            {
                if (renderers[i] == null) continue;
                Color a = from[i], b = to[i];
                renderers[i].color = new Color(a.r + (b.r - a.r) * e, a.g + (b.g - a.g) * e, a.b + (b.b - a.b) * e, a.a + (b.a - a.a) * e);
            }
        }
    }

    sealed class ShakeJob : Job
    {
        public Vector3 amount;
        Vector3 original;

        public override void Begin() { original = go.transform.localEulerAngles; }

        public override void Apply(float e)
        {
            if (!started) return;
            if (e >= 1f) { go.transform.localEulerAngles = original; return; }
            float k = 1f - e;
            go.transform.localEulerAngles = original + new Vector3(
                Random.Range(-amount.x, amount.x) * k, Random.Range(-amount.y, amount.y) * k, Random.Range(-amount.z, amount.z) * k);
        }
    }
}

/// <summary>The hidden per-frame driver of iTween jobs (created on demand).</summary>
public sealed class iTweenRunner : MonoBehaviour
{
    void Update()
    {
        iTween.Step(Time.deltaTime);
    }
}

// Stand-in for iTween (the static calls and Hash keys src uses): each call adds an iTween component to the target
// that animates it in its Update and sends its "oncomplete" callback by name, as iTween's documentation describes.
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.StandIn;

public class iTween : MonoBehaviour
{
    /// easeInQuad comes first because it is iTween's first value (the value of an unset EaseType field).
    public enum EaseType { easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInSine, easeOutSine, easeInOutSine, easeOutExpo, easeOutBack, easeOutElastic, linear }
    public enum LoopType { none, loop, pingPong }

    string type, method;
    Hashtable args;
    float time = 1f, elapsed;
    EaseType easeType = EaseType.easeOutExpo;
    LoopType loopType;
    bool isLocal, running, paused, started, reverse;
    Vector3 from, to, applied;

    public static Hashtable Hash(params object[] args)
    {
        if (args.Length % 2 != 0) { Engine.Fault("Tween Error: Hash requires an even number of arguments!"); return null; }
        var h = new Hashtable(args.Length / 2);
        for (int i = 0; i < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    public static void MoveTo(GameObject target, Hashtable args) => Launch(target, args, "move", "to");
    public static void MoveBy(GameObject target, Hashtable args) => Launch(target, args, "move", "by");
    public static void ScaleTo(GameObject target, Hashtable args) => Launch(target, args, "scale", "to");
    public static void ScaleFrom(GameObject target, Hashtable args) => Launch(target, args, "scale", "from");
    /// Rotates by `amount` (or x/y/z) in whole turns (1 = 360 degrees), around the object's own axes.
    public static void RotateBy(GameObject target, Hashtable args) => Launch(target, args, "rotate", "by");
    /// Rotates by `amount` (or x/y/z) in degrees, around the object's own axes.
    public static void RotateAdd(GameObject target, Hashtable args) => Launch(target, args, "rotate", "add");

    /// Stops and removes every iTween on `target` (or those of one type: "move", "scale", "rotate", or type+method).
    public static void Stop(GameObject target) => Stop(target, null);
    public static void Stop(GameObject target, string type)
    {
        foreach (var t in target.GetComponents<iTween>())
            if (type == null || string.Equals(type, t.type, StringComparison.OrdinalIgnoreCase) || string.Equals(type, t.type + t.method, StringComparison.OrdinalIgnoreCase))
            {
                t.running = false;
                Destroy(t);
            }
    }
    public static void Pause(GameObject target) { foreach (var t in target.GetComponents<iTween>()) t.paused = true; }
    public static void Resume(GameObject target) { foreach (var t in target.GetComponents<iTween>()) t.paused = false; }

    static void Launch(GameObject target, Hashtable args, string type, string method)
    {
        var a = new Hashtable();
        foreach (DictionaryEntry e in args) a[e.Key.ToString().ToLowerInvariant()] = e.Value;
        var t = target.AddComponent<iTween>();
        t.type = type;
        t.method = method;
        t.args = a;
        if (a.ContainsKey("time")) t.time = Convert.ToSingle(a["time"]);
        if (a["easetype"] is EaseType ease) t.easeType = ease;
        else if (a["easetype"] is string es) t.easeType = (EaseType)Enum.Parse(typeof(EaseType), es, true);
        if (a["looptype"] is LoopType loop) t.loopType = loop;
        else if (a["looptype"] is string ls) t.loopType = (LoopType)Enum.Parse(typeof(LoopType), ls, true);
        t.isLocal = a["islocal"] is bool b && b;
        t.running = true;
    }

    /// Reads start and end values when the tween first runs; an older tween of the same type on this object is stopped.
    void Begin()
    {
        started = true;
        foreach (var other in GetComponents<iTween>())
            if (other != this && other.running && other.started && other.type == type) { other.running = false; Destroy(other); }
        Vector3 current = type == "move" ? (isLocal ? transform.localPosition : transform.position)
                        : type == "scale" ? transform.localScale : Vector3.zero;
        if (method == "to" || method == "from")
        {
            string key = type == "move" ? "position" : "scale";
            var v = args[key] is Transform tr ? (type == "scale" ? tr.localScale : isLocal ? tr.localPosition : tr.position)
                  : args[key] is Vector3 given ? given : current;
            v = Axes(v);
            from = method == "to" ? current : v;
            to = method == "to" ? v : current;
        }
        else
        {
            from = Vector3.zero;
            to = Axes(args["amount"] is Vector3 amount ? amount : Vector3.zero) * (method == "by" && type == "rotate" ? 360f : 1f);
        }
        if (args.ContainsKey("speed")) time = Vector3.Distance(from, to) / Convert.ToSingle(args["speed"]);
        Apply(0f);
    }

    Vector3 Axes(Vector3 v)
    {
        if (args.ContainsKey("x")) v.x = Convert.ToSingle(args["x"]);
        if (args.ContainsKey("y")) v.y = Convert.ToSingle(args["y"]);
        if (args.ContainsKey("z")) v.z = Convert.ToSingle(args["z"]);
        return v;
    }

    void Update()
    {
        if (!running || paused) return;
        if (!started) Begin();
        elapsed += Time.deltaTime;
        float p = elapsed >= time - 1e-4f ? 1f : elapsed / time; // frame times summed in floats fall just short
        Apply(reverse ? 1f - p : p);
        if (p < 1f) return;
        if (args["oncomplete"] is string callback) Engine.SendMessage(gameObject, callback, null);
        if (!running) return;
        if (loopType == LoopType.none) { running = false; Destroy(this); return; }
        elapsed = 0f;
        if (loopType == LoopType.pingPong) reverse = !reverse;
        else Apply(0f);
    }

    /// Sets the animated value at fraction p (0 = start, 1 = end) through the ease; "by" and "add" tweens move
    /// by the change since the last step, so other motion of the object adds to theirs.
    void Apply(float p)
    {
        var v = from + (to - from) * Ease(easeType, p);
        if (method == "by" || method == "add")
        {
            var delta = v - applied;
            applied = v;
            if (type == "move") transform.position += transform.rotation * delta;
            else transform.Rotate(delta);
        }
        else if (type == "move") { if (isLocal) transform.localPosition = v; else transform.position = v; }
        else transform.localScale = v;
    }

    /// Robert Penner's easing equations, as fractions of the way (t in 0..1).
    static float Ease(EaseType e, float t)
    {
        switch (e)
        {
            case EaseType.linear: return t;
            case EaseType.easeInQuad: return t * t;
            case EaseType.easeOutQuad: return -t * (t - 2f);
            case EaseType.easeInOutQuad: return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
            case EaseType.easeInCubic: return t * t * t;
            case EaseType.easeOutCubic: t -= 1f; return t * t * t + 1f;
            case EaseType.easeInSine: return 1f - Mathf.Cos(t * Mathf.PI / 2f);
            case EaseType.easeOutSine: return Mathf.Sin(t * Mathf.PI / 2f);
            case EaseType.easeInOutSine: return -(Mathf.Cos(Mathf.PI * t) - 1f) / 2f;
            case EaseType.easeOutExpo: return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
            case EaseType.easeOutBack: { const float s = 1.70158f; t -= 1f; return t * t * ((s + 1f) * t + s) + 1f; }
            case EaseType.easeOutElastic:
                {
                    if (t <= 0f || t >= 1f) return t <= 0f ? 0f : 1f;
                    const float period = 0.3f;
                    return (float)Math.Pow(2, -10 * t) * Mathf.Sin((t - period / 4f) * (2f * Mathf.PI) / period) + 1f;
                }
            default: return t;
        }
    }
}

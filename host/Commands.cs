// The player's commands, one a line: wait S, frames N, tap NAME|X Y, drag FROM TO (each NAME or X Y), drop FROM TO,
// key KEY, show [NAME], prefs, scene NAME, quit; NAME#N is the Nth object of that name that show lists. The start
// reads them from standard input; the tests send the same lines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.StandIn;
using Pointer = UnityEngine.StandIn.Pointer;

public static class Commands
{
    /// Runs one command; false when the game should end.
    public static bool Run(string line, TextWriter output)
    {
        var parts = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0 || parts[0].StartsWith("#")) return true;
        string arg = parts.Length > 1 ? string.Join(" ", parts.Skip(1)) : null;
        switch (parts[0])
        {
            case "wait": Engine.RunSeconds(Number(parts[1])); break;
            case "frames": Engine.RunFrames((int)Number(parts[1])); break;
            case "tap":
                if (Point(parts.Skip(1).ToArray(), output) is Vector2 at) { Pointer.Tap(at); Settle(); }
                break;
            case "drag":
            case "drop":
                int n = parts.Length > 2 && IsNumber(parts[1]) && IsNumber(parts[2]) ? 2 : 1;
                var from = Point(parts.Skip(1).Take(n).ToArray(), output);
                var to = from == null ? null : Point(parts.Skip(1 + n).ToArray(), output);
                if (to != null) { Pointer.Drag(from.Value, to.Value, hold: parts[0] == "drop" ? 10 : 0); Settle(); }
                break;
            case "key":
                if (Enum.TryParse<KeyCode>(arg, out var key)) { Keys.Press(key); Engine.RunFrames(Keys.Queued + 1); }
                else output.WriteLine("no key " + arg);
                break;
            case "show": Show(arg, output); break;
            case "prefs": Prefs(output); break;
            case "scene":
                if (!SceneBuilders.Load(arg)) output.WriteLine("no scene " + arg);
                break;
            case "quit": return false;
            default: output.WriteLine("unknown command: " + line); break;
        }
        return true;
    }

    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);
    static bool IsNumber(string s) => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out _);

    /// A screen point: `X Y`, or the named active object's point (a UI rect's centre, a world object through the camera);
    /// `NAME#N` names the Nth object of that name that `show` lists.
    static Vector2? Point(string[] words, TextWriter output)
    {
        if (words.Length == 2 && float.TryParse(words[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var x)
            && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var y)) return new Vector2(x, y);
        var go = words.Length == 0 ? null : Find(string.Join(" ", words));
        if (go == null) { output.WriteLine("no active object " + string.Join(" ", words)); return null; }
        return Pointer.ScreenPointOf(go);
    }

    static GameObject Find(string name)
    {
        int hash = name.LastIndexOf('#');
        if (hash < 0 || !int.TryParse(name.Substring(hash + 1), out int n)) return GameObject.Find(name);
        name = name.Substring(0, hash);
        return Engine.AllGameObjects().Where(g => g.transform.parent == null).SelectMany(g => Shown(g.transform))
            .Where(g => g.name == name).Skip(n - 1).FirstOrDefault();
    }

    static IEnumerable<GameObject> Shown(Transform t) => t.gameObject.activeInHierarchy
        ? t.Cast<Transform>().SelectMany(Shown).Prepend(t.gameObject) : Enumerable.Empty<GameObject>();

    /// Plays the queued presses and moves, and one frame more for the release to take effect.
    static void Settle() => Engine.RunFrames(Pointer.Queued + 1);

    // ----- show -----

    public static void Show(string name, TextWriter output)
    {
        if (name == null)
            foreach (var go in Engine.AllGameObjects().Where(g => g.transform.parent == null && g.activeInHierarchy)) ShowTree(go.transform, 0, output);
        else
        {
            var go = Find(name);
            if (go == null) output.WriteLine("no active object " + name);
            else
            {
                var at = Pointer.ScreenPointOf(go);
                output.WriteLine($"at {(int)at.x} {(int)at.y}");
                ShowTree(go.transform, 0, output);
            }
        }
    }

    static void ShowTree(Transform t, int depth, TextWriter output)
    {
        if (!t.gameObject.activeInHierarchy) return;
        output.WriteLine(new string(' ', depth * 2) + t.gameObject.name + Describe(t.gameObject));
        foreach (Transform child in t) ShowTree(child, depth + 1, output);
    }

    /// Texts, sprite names, clips, Spine animations, Animator states and state of an object's components, read by name
    /// so that any stand-in shows.
    static string Describe(GameObject go)
    {
        var bits = new System.Collections.Generic.List<string>();
        foreach (var c in go.GetComponents<Component>())
        {
            if (c is Transform) continue;
            string s = c.GetType().Name;
            if (c is Behaviour b && !b.enabled) s += " (off)";
            if (c is Renderer r && !r.enabled) s += " (off)";
            foreach (var member in new[] { "text", "sprite", "isOn", "value", "fillAmount", "clip", "isPlaying" })
            {
                var p = c.GetType().GetProperty(member, BindingFlags.Public | BindingFlags.Instance);
                if (p == null || p.GetIndexParameters().Length > 0) continue;
                object v;
                try { v = p.GetValue(c); } catch { continue; }
                if (v is UnityEngine.Object o) v = o ? o.name : null;
                if (v != null) s += " " + member + "=" + (v is string str ? "\"" + str + "\"" : Convert.ToString(v, CultureInfo.InvariantCulture));
            }
            if (c is Spine.Unity.SkeletonAnimation spine && spine.AnimationState is Spine.AnimationState state)
                s += " playing=" + string.Join("+", Enumerable.Range(0, 8).Select(state.GetCurrent).Where(e => e != null));
            if (c is Animator animator && animator.stateName != null) s += " state=\"" + animator.stateName + "\"";
            bits.Add(s);
        }
        return bits.Count == 0 ? "" : " [" + string.Join(", ", bits) + "]";
    }

    // ----- prefs -----

    static void Prefs(TextWriter output)
    {
        var file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
        PlayerPrefs.Save();
        output.WriteLine(File.Exists(file) ? File.ReadAllText(file) : "{}");
    }
}

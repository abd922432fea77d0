// The start: `dotnet run --project host -- N [demoNumber]` loads scene N (default 1), then reads commands
// from standard input, one a line (see README.md, "Host commands"), and prints what each one shows.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using CnControls;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives the Engine one command at a time. It steps frames, fakes input and taps, and prints
/// objects by path. The frame counter is shared across scene loads.
/// </summary>
static class Program
{
    /// <summary>
    /// Numbers are parsed and printed invariantly, so "0.5" works whatever the system locale.
    /// </summary>
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    /// <summary>
    /// Counts only the frames stepped by "frames" and is not reset by "load". Worked example: after
    /// 150 frames it prints t = 3.00 s.
    /// </summary>
    static int frame;

    static void Main(string[] args)
    {
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        int scene = args.Length > 0 ? int.Parse(args[0]) : 1;
        if (args.Length > 1) Scenes.DemoNumber = int.Parse(args[1]);
        // Set before the first LoadScene so the Engine can build scenes through Scenes.Build.
        Engine.BuildScene = Scenes.Build;
        Guard(() => Engine.LoadScene(scene));
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Everything from '#' on is dropped, so "frames 10 # wait" becomes "frames 10 ".
            if (line.IndexOf('#') is int hash && hash >= 0) line = line.Substring(0, hash); // a comment
            // A null separator array splits on any whitespace. Empty lines and comment-only lines
            // are skipped.
            string[] a = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (a.Length == 0) continue;
            // Echoing piped input keeps each command next to its output.
            if (Console.IsInputRedirected) Console.WriteLine("> " + line.Trim());
            if (a[0] == "quit") break;
            // A failing command prints an error and the loop reads the next line.
            Guard(() => Command(a));
        }
    }

    static void Command(string[] a)
    {
        string Arg(int i) => a.Length > i ? a[i] : throw new Exception($"{a[0]}: missing argument");
        float Num(int i) => float.Parse(Arg(i), Inv);
        switch (a[0])
        {
            case "frames":
                // Each frame runs in its own Guard, so an exception in one frame still lets the
                // rest run.
                int n = a.Length > 1 ? int.Parse(a[1]) : 1;
                for (int i = 0; i < n; i++) { frame++; Guard(Engine.Frame); }
                Console.WriteLine($"frame {frame}, t = {frame * 0.02:F2} s, scene {Engine.SceneIndex}");
                break;
            case "tap": Tap(Find(Arg(1)), Arg(2), a.Skip(3).ToArray()); break;
            case "set":
                GameObject g = Find(Arg(1));
                // A Slider is tried before a Toggle, and any non-zero number turns a toggle on.
                // The wired handler runs only for controls registered in Scenes.OnChange.
                if (g.GetComponent<Slider>() is Slider s) s.value = Num(2);
                else if (g.GetComponent<Toggle>() is Toggle t) t.isOn = Num(2) != 0;
                else throw new Exception($"{Arg(1)} has no Slider or Toggle");
                if (Scenes.OnChange.TryGetValue(g, out Action changed)) changed();
                Show(g);
                break;
            case "axis":
                CnInputManager.SetAxis("Horizontal", Num(1));
                CnInputManager.SetAxis("Vertical", Num(2));
                break;
            // Only "1" presses the button; anything else releases it.
            case "fire": CnInputManager.SetButton("Fire", Arg(1) == "1"); break;
            case "show": Show(Find(Arg(1))); break;
            case "tags":
                GameObject[] found = GameObject.FindGameObjectsWithTag(Arg(1));
                Console.WriteLine($"{found.Length} active with tag {a[1]}");
                foreach (GameObject o in found)
                {
                    FieldInfo lives = null;
                    // The lambda stops at the first component with a public "lives" field, so
                    // lives holds that component's field. When none matches, owner is null and
                    // lives is not read.
                    Component owner = o.GetComponents<MonoBehaviour>().FirstOrDefault(c => (lives = c.GetType().GetField("lives")) != null);
                    Console.WriteLine($"  {o.name} {V(o.transform.position)}" + (owner != null ? $" lives={lives.GetValue(owner)}" : ""));
                }
                break;
            case "prefs":
                foreach (KeyValuePair<string, int> p in PlayerPrefs.All) Console.WriteLine($"  {p.Key}={p.Value}");
                break;
            case "seed": UnityEngine.Random.InitState(int.Parse(Arg(1))); break;
            case "load": Engine.LoadScene(int.Parse(Arg(1))); break;
            default: throw new Exception($"unknown command {a[0]} (frames, tap, set, axis, fire, show, tags, prefs, seed, load, quit)");
        }
    }

    // PATH from a scene root ("A/B/C", inactive objects too); else the object that the path ends at, anywhere
    // (the camera moves from gun to gun: "MainCamera" finds it).
    static GameObject Find(string path)
    {
        // The Engine's path lookup is tried first. Otherwise a depth-first walk tries the path
        // relative to every object of every root and returns the first hit. It throws when nothing
        // matches.
        GameObject g = Engine.Find(path);
        if (g != null) return g;
        var todo = new Stack<Transform>(Engine.Roots.Select(r => r.transform));
        while (todo.Count > 0)
        {
            Transform t = todo.Pop();
            if (t.Find(path) is Transform hit) return hit.gameObject;
            for (int i = 0; i < t.childCount; i++) todo.Push(t.GetChild(i));
        }
        throw new Exception($"unknown path {path}");
    }

    // A public method of a script on the object, called as a button or event wired in the scene would.
    static void Tap(GameObject g, string method, string[] args)
    {
        foreach (MonoBehaviour s in g.GetComponents<MonoBehaviour>())
        {
            // The first script, in component order, with a matching name wins. No arguments select
            // a parameterless method; any arguments select a one-parameter method. Worked example:
            // "tap X SetName a b" passes the single string "a b".
            MethodInfo m = s.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == Math.Min(args.Length, 1));
            if (m == null) continue;
            object[] values = m.GetParameters().Select(p => Value(p.ParameterType, string.Join(" ", args))).ToArray();
            m.Invoke(s, values);
            return;
        }
        throw new Exception($"no script on {g.name} has a public {method} with {args.Length} argument(s)");
    }

    /// <summary>
    /// A bool is true for "1" or any casing of "true". A type other than int, float, bool or string
    /// takes the argument as a path and returns the GameObject, its Transform, or its component of
    /// that type.
    /// </summary>
    static object Value(Type type, string arg)
    {
        if (type == typeof(int)) return int.Parse(arg, Inv);
        if (type == typeof(float)) return float.Parse(arg, Inv);
        if (type == typeof(bool)) return arg == "1" || arg.ToLowerInvariant() == "true";
        if (type == typeof(string)) return arg;
        GameObject g = Find(arg);
        return type == typeof(GameObject) ? g : type == typeof(Transform) ? g.transform : (object)g.GetComponent(type);
    }

    // The object: active, position, and each component's state.
    static void Show(GameObject g)
    {
        string path = g.name;
        // Walking up the parents gives the full path, such as "Canvas/PanelNext/ButtonNext".
        for (Transform t = g.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
        Console.WriteLine($"{path}: active={g.activeSelf}{(g.activeSelf && !g.activeInHierarchy ? " (parent inactive)" : "")} tag={g.tag} position={V(g.transform.position)} rotation={V(g.transform.eulerAngles)}"
            + (g.transform.localScale != Vector3.one ? $" scale={V(g.transform.localScale)}" : ""));
        foreach (Component c in g.GetComponents<Component>().Where(c => !(c is Transform)))
        {
            Type type = c.GetType();
            // A script is any component type outside GameObject's assembly. For scripts, only
            // public int, float and bool fields are shown. Other components also show properties,
            // strings, Vector3s, non-white Colors and live object references by name.
            bool script = type.Assembly != typeof(GameObject).Assembly;
            var shown = new List<string>();
            if (c is Behaviour b && !b.enabled) shown.Add("enabled=False");
            foreach (MemberInfo m in type.GetMembers(BindingFlags.Public | BindingFlags.Instance))
            {
                // Members declared by the base classes are skipped, so only the component's own
                // state is listed.
                if (new[] { typeof(UnityEngine.Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour) }.Contains(m.DeclaringType)) continue;
                object v;
                if (m is FieldInfo f) v = f.GetValue(c);
                else if (!script && m is PropertyInfo p && p.GetIndexParameters().Length == 0) v = p.GetValue(c);
                else continue;
                if (v is int || v is float || v is bool || (!script && (v is string || v is Vector3 || (v is Color k && !k.Equals(Color.white)))))
                    shown.Add($"{m.Name}={Fmt(v)}");
                else if (!script && v is UnityEngine.Object o && o)
                    shown.Add($"{m.Name}={o.name}");
            }
            // A component that is enabled and shows nothing else prints enabled=True instead of an
            // empty line.
            if (shown.Count == 0 && c is Behaviour && !script) shown.Add("enabled=True");
            Console.WriteLine($"  {type.Name}: {string.Join(" ", shown)}");
        }
    }

    static string Fmt(object v) => v switch
    {
        float f => f.ToString("0.###", Inv),
        string s => "\"" + s.Replace("\n", "\\n") + "\"",
        Vector3 p => V(p),
        _ => Convert.ToString(v, Inv),
    };

    static string V(Vector3 p) => string.Format(Inv, "({0:0.##}, {1:0.##}, {2:0.##})", p.x, p.y, p.z);

    // Runs a step; an exception is printed with the game's stack line, and the host goes on.
    static void Guard(Action step)
    {
        try { step(); }
        catch (Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            // Exceptions from Tap's Invoke are unwrapped first. The reported frame is the first
            // one in the game scripts' assembly, with file and line only when symbols give a file
            // name.
            StackFrame at = new StackTrace(e, true).GetFrames()
                .FirstOrDefault(f => f.GetMethod()?.DeclaringType?.Assembly == typeof(DefenderController).Assembly);
            string where = at == null ? "" : $" (at {at.GetMethod().DeclaringType.Name}.{at.GetMethod().Name}"
                + (at.GetFileName() != null ? $" in {Path.GetFileName(at.GetFileName())}:{at.GetFileLineNumber()})" : ")");
            Console.WriteLine($"error: {e.Message}{where}");
        }
    }
}

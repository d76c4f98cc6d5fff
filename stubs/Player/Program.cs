// The start: a console program doing the engine player's part. It loads level "Login", then reads
// commands, one a line, and runs one frame after each (see README.md for the commands).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Text;
using UnityEngine;

[assembly: InternalsVisibleTo("Game.Tests")]

static class Program
{
    static int Main()
    {
        Console.OutputEncoding = Encoding.UTF8;
        Start();

        bool interactive = !Console.IsInputRedirected;
        while (!Engine.QuitRequested)
        {
            if (interactive) Console.Write("> ");
            string line = Console.ReadLine();
            if (line == null) break;
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            if (!interactive) Console.WriteLine("> " + line);
            if (!Run(line)) break;
        }
        return 0;
    }

    /// <summary>Loads the tables and the scripts' assemblies, then level "Login" and its first frame.</summary>
    internal static void Start()
    {
        Engine.LevelTable = name => Tables.Levels.TryGetValue(name, out string[] lines) ? lines : null;
        Engine.PrefabTable = path => Tables.Prefabs.TryGetValue(path, out string[] lines) ? lines : null;
        // The assemblies whose scripts the tables name are loaded first.
        System.Reflection.Assembly.Load("Game");
        System.Reflection.Assembly.Load("AVOSCloud");
        Engine.RunOnLoop(() => Engine.LoadLevelNow("Login"));
        Engine.RunFrame();
    }

    /// <summary>Runs one command and its frame; false ends the player.</summary>
    internal static bool Run(string line)
    {
        string[] parts = line.Split(new[] { ' ' }, 2);
        string arg = parts.Length > 1 ? parts[1].Trim() : "";
        switch (parts[0])
        {
            case "quit":
                return false;
            case "show":
                Show(arg);
                return true;
            case "tap":
                Engine.RunOnLoop(() => Tap(arg));
                break;
            case "type":
                Engine.RunOnLoop(() => Type(arg));
                break;
            case "drag":
                Drag(arg);
                break;
            case "key":
                KeyCode key;
                if (!Enum.TryParse(arg, out key)) { Console.WriteLine("no key " + arg); return true; }
                Engine.keys.Add(key);
                break;
            case "net":
                if (arg != "on" && arg != "off") { Console.WriteLine("net on|off"); return true; }
                Engine.Reachability = arg == "on" ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
                break;
            case "wait":
                double seconds;
                if (!double.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) { Console.WriteLine("wait SECONDS"); return true; }
                for (int i = (int)Math.Ceiling(seconds / Engine.Step); i > 1 && !Engine.QuitRequested; i--) Engine.RunFrame();
                break;
            default:
                Console.WriteLine("commands: show [PATH], tap PATH, type PATH TEXT, drag PATH [TARGET], key NAME, net on|off, wait SECONDS, quit");
                return true;
        }
        Engine.RunFrame();
        return true;
    }

    // ------------------------------------------------------------------ objects

    /// <summary>The active object at PATH (names joined by '/', from a root).</summary>
    static GameObject Find(string path, bool report = true)
    {
        string[] names = path.Trim('/').Split('/');
        foreach (Transform root in Engine.roots.ToArray())
        {
            Transform t = root.name == names[0] && root.gameObject.activeInHierarchy ? Descend(root, names, 0) : null;
            if (t != null) return t.gameObject;
        }
        if (report) Console.WriteLine("no active object " + path);
        return null;
    }

    static Transform Descend(Transform t, string[] names, int i)
    {
        if (i == names.Length - 1) return t;
        // "Name#n" is the n-th (from 0) active child of that name; a plain name, any of them.
        string[] part = names[i + 1].Split('#');
        int n = part.Length > 1 ? int.Parse(part[1]) : -1;
        foreach (Transform c in t.children.ToArray())
        {
            if (c.name != part[0] || c.destroyed || !c.gameObject.activeInHierarchy) continue;
            Transform r = n <= 0 ? Descend(c, names, i + 1) : null;
            if (r != null || n == 0) return r;
            n--;
        }
        return null;
    }

    static T Get<T>(GameObject go) where T : Component { return go.Find(typeof(T)) as T; }

    /// <summary>A touch as NGUI's camera delivers it: the "OnClick" message, unless the button is off.</summary>
    static void Tap(string path)
    {
        GameObject go = Find(path);
        if (go == null) return;
        if (Off(go)) { Console.WriteLine(path + " is disabled"); return; }
        if (!Tappable(go)) Console.WriteLine(path + " does nothing on a touch");
        Engine.Safe(() => go.SendMessage("OnClick"));
    }

    static bool Off(GameObject go)
    {
        foreach (Component c in go.components)
        {
            if (c is UIButton && !((UIButton)c).isEnabled) return true;
            if (c is Collider && !((Collider)c).enabled) return true;
        }
        return false;
    }

    static bool Tappable(GameObject go)
    {
        foreach (Component c in go.components)
        {
            if (c is UIEventListener && ((UIEventListener)c).onClick != null) return true;
            if (c is UIToggle) return true;
            if (c is MonoBehaviour && c.GetType().Assembly != typeof(Engine).Assembly && Engine.Method(c.GetType(), "OnClick") != null) return true;
        }
        return false;
    }

    /// <summary>
    /// A drag as NGUI's camera delivers it: "OnDragStart" to the object at PATH, a frame of dragging,
    /// then "OnDragEnd" with the object at TARGET under the touch (no TARGET: over nothing).
    /// </summary>
    static void Drag(string arg)
    {
        // Both paths may hold spaces: the split is where both name objects (or all of it names PATH).
        for (int i = arg.Length; i > 0; i = arg.LastIndexOf(' ', i - 1))
        {
            GameObject go = Find(arg.Substring(0, i), false);
            GameObject target = i < arg.Length ? Find(arg.Substring(i + 1), false) : null;
            if (go == null || (target == null && i < arg.Length)) continue;
            Engine.RunOnLoop(() => Engine.Safe(() => go.SendMessage("OnDragStart")));
            Engine.RunFrame();
            UICamera.hoveredObject = target;
            Engine.RunOnLoop(() => Engine.Safe(() => go.SendMessage("OnDragEnd")));
            return;
        }
        Console.WriteLine("no active objects " + arg);
    }

    static void Type(string arg)
    {
        // A path may hold spaces ("UI Root/..."): the longest leading part that names an object.
        string path = null, text = "";
        GameObject go = null;
        for (int i = arg.Length; i > 0 && go == null; i = arg.LastIndexOf(' ', i - 1))
        {
            go = Find(arg.Substring(0, i), false);
            if (go != null) { path = arg.Substring(0, i); text = i < arg.Length ? arg.Substring(i + 1) : ""; }
        }
        if (go == null) { Console.WriteLine("no active object " + arg); return; }
        UIInput input = Get<UIInput>(go);
        UIPopupList popup = Get<UIPopupList>(go);
        if (input != null) input.value = text;
        else if (popup != null)
        {
            if (popup.items.Contains(text)) popup.value = text;
            else Console.WriteLine(path + " has no item " + text);
        }
        else Console.WriteLine(path + " takes no text");
    }

    // ------------------------------------------------------------------ show

    static void Show(string path)
    {
        if (path.Length == 0)
        {
            foreach (Transform root in Engine.roots.ToArray())
                if (root.gameObject.activeInHierarchy) Print(root, 0);
            return;
        }
        GameObject go = Find(path);
        if (go != null) Print(go.transform, 0);
    }

    static void Print(Transform t, int depth)
    {
        GameObject go = t.gameObject;
        StringBuilder sb = new StringBuilder();
        sb.Append(' ', depth * 2).Append(go.name);
        if (Off(go)) sb.Append(" [off]");
        else if (Tappable(go)) sb.Append(" [tap]");
        foreach (Component c in go.components)
        {
            if (c is UILabel) sb.Append(" \"").Append((((UILabel)c).text ?? "").Replace("\n", "\\n")).Append('"');
            else if (c is UISprite && ((UISprite)c).spriteName != "") sb.Append(" (").Append(((UISprite)c).spriteName).Append(')');
            else if (c is UIProgressBar) sb.Append(" value=").Append(((UIProgressBar)c).value.ToString("0.###", CultureInfo.InvariantCulture));
            else if (c is UIInput) sb.Append(" input=\"").Append(((UIInput)c).value).Append('"');
            else if (c is UIPopupList) sb.Append(" popup=\"").Append(((UIPopupList)c).value).Append('"');
            else if (c is UIToggle) sb.Append(((UIToggle)c).value ? " on" : " off");
        }
        Console.WriteLine(sb.ToString());
        foreach (Transform c in t.children.ToArray())
            if (!c.destroyed && c.gameObject.activeSelf) Print(c, depth + 1);
    }
}

// The host's start: loads the scene, runs frames and reads one command a line from standard input, as the Unity player and a player's taps would.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    static bool quit;

    public static int Main()
    {
        // When the game quits through Application.quitting, the loop ends before it reads another
        // line, just as the quit command ends it.
        Application.quitting = () => quit = true;
        Scene.Load();
        Engine.Frame();
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            // Blank lines and lines that start with '#' are skipped without being echoed.
            if (line.Length == 0 || line.StartsWith("#")) continue;
            // Each command is echoed first, so its output and any error follow it directly.
            Console.WriteLine("> " + line);
            try
            {
                // A null separator splits on any whitespace, and RemoveEmptyEntries drops the
                // gaps, so "click   HudManager.Show" gives two words.
                Run(line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries));
            }
            catch (Exception e)
            {
                // Invoke wraps an exception thrown by the called method in a
                // TargetInvocationException, so the inner message is printed instead. A failing
                // command never stops the loop.
                Console.WriteLine("error: " + (e is TargetInvocationException ? e.InnerException : e).Message);
            }
        }
        return 0;
    }

    public static void Run(string[] words)
    {
        // words always holds at least one entry, because blank lines are skipped. A missing later
        // word throws IndexOutOfRangeException, which Main reports.
        switch (words[0])
        {
            // A button press is a tap too: the game's miss check sees it and the button's touchedSomething cancels it.
            case "click": Click(words[1], words.Length > 2 ? words[2] : null); Engine.Tap(new Vector3(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f, 0), null); Engine.Frame(); break;
            case "slider": Slider(words[1], float.Parse(words[2], CultureInfo.InvariantCulture)); Engine.Frame(); break;
            // Numbers are parsed with the invariant culture, so "0.5" means half a second under
            // any system locale.
            case "wait": Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
            case "shoot": Shoot(words.Length > 1 ? words[1] : null); break;
            case "miss": Engine.Tap(new Vector3(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f, 0), null); Engine.Frame(); break;
            // Enum.Parse needs the KeyCode name with matching case, such as "Escape".
            case "key": Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1])); Engine.Frame(); break;
            case "screen": Console.Write(ScreenText()); break;
            case "quit": quit = true; break;
            default: Console.WriteLine("error: unknown command " + words[0] + " (click, slider, wait, shoot, miss, key, screen, quit)"); break;
        }
    }

    /// <summary>
    /// Matching is by the short type name only, so the namespace is ignored.
    /// </summary>
    static Component Find(string typeName)
    {
        // A player presses what is shown: one on an enabled canvas (on it or above it) comes first.
        MonoBehaviour[] live = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.GetType().Name == typeName).ToArray();
        // Among several live matches, one on an enabled canvas wins. Otherwise the first match is
        // used.
        Component c = live.FirstOrDefault(OnShownCanvas) ?? live.FirstOrDefault();
        if (c == null) throw new ArgumentException("no live " + typeName);
        return c;
    }

    /// <summary>
    /// The walk goes on past a disabled canvas, so an object under a disabled inner canvas still
    /// counts if an enabled canvas is higher up.
    /// </summary>
    static bool OnShownCanvas(Component c)
    {
        for (Transform t = c.transform; t != null; t = t.parent)
        {
            Canvas canvas = t.GetComponent<Canvas>();
            if (canvas != null && canvas.enabled) return true;
        }
        return false;
    }

    static void Click(string target, string arg)
    {
        // The target is "Type.Method", for example "HudManager.ShowRatePopup". Without a dot,
        // parts[1] throws.
        string[] parts = target.Split('.');
        Component c = Find(parts[0]);
        // Sorting by parameter count picks the overload with the fewest parameters that fits. With
        // an argument, the method needs a first parameter and every later one must be optional.
        // Without an argument, all its parameters must be optional.
        MethodInfo m = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            .OrderBy(x => x.GetParameters().Length).FirstOrDefault(x => x.Name == parts[1] && x.GetParameters().Length >= (arg == null ? 0 : 1)
                && x.GetParameters().Skip(arg == null ? 0 : 1).All(p => p.IsOptional));
        if (m == null) throw new ArgumentException("no method " + target + (arg == null ? "()" : "(x)"));
        // Parameters past the given argument take their default values.
        object[] args = m.GetParameters().Select(p => p.DefaultValue).ToArray();
        // The text is converted to the first parameter's type with the invariant culture, so "0.5"
        // becomes a float of one half.
        if (arg != null) args[0] = Convert.ChangeType(arg == "true" ? "True" : arg == "false" ? "False" : arg,
            m.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture);
        m.Invoke(c, args);
    }

    static void Slider(string target, float value)
    {
        string[] parts = target.Split('.');
        Component c = Find(parts[0]);
        // GetField with no binding flags finds only public instance fields. The field's declared
        // type must be exactly Slider.
        FieldInfo f = c.GetType().GetField(parts[1]);
        if (f == null || f.FieldType != typeof(Slider)) throw new ArgumentException("no slider " + target);
        ((Slider)f.GetValue(c)).value = value;
    }

    /// <summary>The live targets in the camera's view, nearest first.</summary>
    public static Target[] TargetsInView()
    {
        // WorldToViewportPoint puts the visible area at 0 to 1 on x and y, and z is the distance
        // in front of the camera. Only targets past the near plane and inside that square are
        // kept, sorted by z.
        Camera cam = Camera.main;
        return UnityEngine.Object.FindObjectsOfType<Target>().Where(t => !t.Deleted).Select(t => new { t, v = cam.WorldToViewportPoint(t.transform.position) })
            .Where(x => x.v.z > cam.nearClipPlane && x.v.x >= 0 && x.v.x <= 1 && x.v.y >= 0 && x.v.y <= 1).OrderBy(x => x.v.z).Select(x => x.t).ToArray();
    }

    /// <summary>A tap on the nearest live target in view, of the given type if one is named.</summary>
    public static bool Shoot(string type)
    {
        // The type is compared with the enum name, such as "FreezeTarget". A null type takes the
        // nearest target of any kind.
        Target t = TargetsInView().FirstOrDefault(x => type == null || x.type.ToString() == type);
        if (t == null) { Console.WriteLine("no " + (type ?? "") + " target in view"); return false; }
        // The tap lands on the target's screen point and passes its object as the one that was
        // hit.
        Engine.Tap(Camera.main.WorldToScreenPoint(t.transform.position), t.gameObject);
        Engine.Frame();
        return true;
    }

    /// <summary>Each enabled canvas with its active texts, the GUI labels, and the live targets in view by type.</summary>
    public static string ScreenText()
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        foreach (Canvas canvas in UnityEngine.Object.FindObjectsOfType<Canvas>().Where(c => c.enabled))
        {
            sb.AppendLine("[" + canvas.name + "]");
            // Empty texts are left out, and newlines become " / ", so each text stays on one
            // output line.
            foreach (Text t in Texts(canvas.transform).Where(t => t.text.Length > 0))
                sb.AppendLine("  " + t.name + ": " + t.text.Replace("\n", " / "));
        }
        foreach (string label in GUI.labels) sb.AppendLine("GUI: " + label.Replace("\n", " / "));
        // Groups appear in the order their first member appears in the nearest-first list, for
        // example "normal 3, FreezeTarget 1".
        string targets = string.Join(", ", TargetsInView().GroupBy(t => t.type).Select(g => g.Key + " " + g.Count()));
        sb.AppendLine("targets in view: " + (targets.Length > 0 ? targets : "none"));
        return sb.ToString();
    }

    static System.Collections.Generic.IEnumerable<Text> Texts(Transform t)
    {
        // An inactive object hides its whole subtree. Otherwise an object's own texts come before
        // those of its children, depth first.
        if (!t.gameObject.activeInHierarchy) return Enumerable.Empty<Text>();
        return t.gameObject.GetComponents<Text>().Concat(Enumerable.Range(0, t.childCount).SelectMany(i => Texts(t.GetChild(i))));
    }
}

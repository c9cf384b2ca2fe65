// The store's start (examples/Store): starts the stand-in servers, builds the scene and runs the engine loop on the
// host's input from stdin (commands in README.md; several commands may share a line, separated by ';'; '#' starts a comment).
extern alias store;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
    // The app's log lines (Debug.Log) can hold whole server bodies: each printed line is cut to 300 characters.
    class ShortLines(TextWriter to) : TextWriter
    {
        /// <summary>
        /// Only WriteLine(string) is cut; the Write overloads pass text through unchanged. A
        /// 500-character line prints as its first 300 characters followed by " ...".
        /// </summary>
        public override Encoding Encoding => to.Encoding;
        public override void Write(char c) => to.Write(c);
        public override void Write(string s) => to.Write(s);
        public override void WriteLine(string s) => to.WriteLine(s != null && s.Length > 300 ? s[..300] + " ..." : s);
    }

    static void Main(string[] args)
    {
        // Wrapped before anything is printed, so every later console line goes through the cut.
        Console.SetOut(new ShortLines(Console.Out));
        // The word after the flag, or null when the flag is absent or is the last argument: with
        // "--folder shop", Arg("--folder") gives "shop".
        string Arg(string name) => Array.IndexOf(args, name) is int i && i >= 0 && i + 1 < args.Length ? args[i + 1] : null;
        string folder = Arg("--folder") ?? "store", domain = Arg("--domain");
        if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("ADOK_SERVER")))
            Environment.SetEnvironmentVariable("ADOK_SERVER", AdokServer.Server.Start("http://127.0.0.1:0").Urls.First());
        // The store server is started only when --domain is not given; both servers listen on port
        // 0, a free port picked by the system.
        domain ??= store::StoreServer.Server.Start("http://127.0.0.1:0", folder).Urls.First();
        EngineHost.PersistentDataPath = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH") is string p && p != ""
            ? p : Directory.CreateTempSubdirectory("store-example").FullName;
        Console.WriteLine($"store server {domain}/{folder}, ADOK server {Environment.GetEnvironmentVariable("ADOK_SERVER")}, data {EngineHost.PersistentDataPath}");
        // One frame after building, so the scene's components start before the first prompt.
        StoreScene.Build(domain, folder);
        EngineHost.Frame();
        Console.WriteLine("commands: call <path> <Component>.<Method> [args], set <path> <Component>.<field> <value>, type <path> <text>, esc, focus|pause true|false, run <seconds>, show <path>, quit");
        while (!EngineHost.QuitRequested)
        {
            Console.Write("> ");
            string line = Console.ReadLine();
            if (line == null) break;
            // Input read from a file or pipe is echoed, so the output reads as a transcript with
            // each command above its results.
            if (Console.IsInputRedirected) Console.WriteLine(line);
            if (line.Trim() == "quit") break;
            // '#' comments are removed before splitting, and the split on ';' ignores quotes, so a
            // ';' inside quotes still ends a command.
            foreach (string command in Regex.Replace(line, @"(^|\s)#.*", "").Split(';'))
                try { Do(command.Trim()); }
                catch (Exception e) { Console.WriteLine("error: " + (e.InnerException ?? e).Message); }
            // Each input line is followed by 0.2 s of engine time, even when all its commands
            // failed.
            EngineHost.Run(0.2f);
        }
    }

    static void Do(string command)
    {
        // The first word is the verb, the second the path, and the remainder is kept whole in
        // rest: "call X C.M 1 2" gives call, X and "C.M 1 2".
        Match m = Regex.Match(command, @"^(\S+)\s*(\S*)\s*(.*)$");
        string verb = m.Groups[1].Value, path = m.Groups[2].Value, rest = m.Groups[3].Value;
        string[] words = Regex.Matches(rest, "\"([^\"]*)\"|(\\S+)").Select(w => w.Groups[1].Success ? w.Groups[1].Value : w.Value).ToArray();
        switch (verb)
        {
            // An empty verb comes from a blank command, such as the piece after a trailing ';'.
            case "": break;
            case "esc": EngineHost.PressKey(KeyCode.Escape); break;
            case "focus": EngineHost.SendFocus(bool.Parse(path)); break;
            case "pause": EngineHost.SendPause(bool.Parse(path)); break;
            case "run": EngineHost.Run(float.Parse(path, CultureInfo.InvariantCulture)); break;
            case "show": Show(Find(path).transform, 0); break;
            case "call":
                (object target, string name) = Member(path, words[0]);
                string[] a = words[1..];
                // Overloads with this argument count are tried in turn; one whose arguments fail
                // to convert is skipped, and the first that converts is invoked and ends the
                // command.
                foreach (MethodInfo method in target.GetType().GetMethods().Where(x => x.Name == name && x.GetParameters().Length == a.Length))
                {
                    object[] values;
                    try { values = method.GetParameters().Select((q, i) => Convert(a[i], q.ParameterType)).ToArray(); }
                    catch (Exception) { continue; }
                    object result = method.Invoke(target, values);
                    if (method.ReturnType != typeof(void)) Console.WriteLine("= " + result);
                    return;
                }
                throw new ArgumentException($"no {name} taking these {a.Length} argument(s)");
            case "set":
                (object obj, string field) = Member(path, words[0]);
                MemberInfo mi = obj.GetType().GetMember(field).FirstOrDefault() ?? throw new ArgumentException("no member " + field);
                // The value is the words joined by single spaces, so quotes are dropped and runs
                // of spaces collapse to one.
                string value = string.Join(" ", words[1..]);
                if (mi is FieldInfo f) f.SetValue(obj, Convert(value, f.FieldType));
                else ((PropertyInfo)mi).SetValue(obj, Convert(value, ((PropertyInfo)mi).PropertyType));
                break;
            case "type": // as typing does: the text changes, then the input's onValueChanged is raised
                GameObject go = Find(path);
                // TMP_InputField is checked first. The text is rest exactly as typed, quotes
                // included.
                if (go.GetComponent<TMP_InputField>() is TMP_InputField tmp) { tmp.text = rest; tmp.onValueChanged.Invoke(rest); }
                else if (go.GetComponent<InputField>() is InputField input) { input.text = rest; input.onValueChanged.Invoke(rest); }
                else throw new ArgumentException("no input field at " + path);
                break;
            default: throw new ArgumentException("unknown command " + verb);
        }
    }

    static GameObject Find(string path) => EngineHost.Find(path) ?? throw new ArgumentException("no object " + path);

    // "Component.member" on the object at path ("GameObject.member" for the object itself).
    static (object, string) Member(string path, string spec)
    {
        // Only the first '.' splits, so "Comp.a.b" names the member "a.b".
        string[] s = spec.Split('.', 2);
        if (s.Length < 2) throw new ArgumentException("expected <Component>.<member>, got " + spec);
        GameObject go = Find(path);
        // Components are matched by short type name, and the first match on the object is used.
        object target = s[0] == "GameObject" ? go : go.GetComponents<Component>().FirstOrDefault(c => c.GetType().Name == s[0]);
        return (target ?? throw new ArgumentException($"no {s[0]} on {path}"), s[1]);
    }

    // An argument as a UnityEvent's inspector gives it: an object path for a scene object or component, else a value.
    static object Convert(string s, Type t)
    {
        // GameObject and Component parameters are given as object paths and looked up in the
        // scene.
        if (t == typeof(GameObject)) return Find(s);
        if (typeof(Component).IsAssignableFrom(t)) return Find(s).GetComponent(t) ?? throw new ArgumentException($"no {t.Name} on {s}");
        return t.IsEnum ? Enum.Parse(t, s, true) : System.Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
    }

    static void Show(Transform t, int depth)
    {
        string line = new string(' ', 2 * depth) + t.name;
        // An inactive object is printed with a mark, and its children are skipped.
        if (!t.gameObject.activeInHierarchy) { Console.WriteLine(line + " (inactive)"); return; }
        foreach (Component c in t.GetComponents<Component>())
            line += c switch
            {
                Text x => $" \"{x.text}\"",
                TMP_Text x => $" \"{x.text}\"",
                InputField x => $" input \"{x.text}\"" + (x.interactable ? "" : " (disabled)"),
                TMP_InputField x => $" input \"{x.text}\"" + (x.interactable ? "" : " (disabled)"),
                Image x => (x.fillAmount < 1 ? $" fill {x.fillAmount:0.##}" : "") + (x.color != Color.white ? " " + x.color : ""),
                ScrollRect x => $" scroll {x.horizontalNormalizedPosition:0.##}",
                Button x => x.interactable ? " [button]" : " [button disabled]",
                _ => "",
            };
        Console.WriteLine(line);
        // Children whose activeSelf is false are left out, so the "(inactive)" mark can only
        // appear on the object that show was asked for.
        foreach (Transform child in t)
            if (child.gameObject.activeSelf) Show(child, depth + 1);
    }
}

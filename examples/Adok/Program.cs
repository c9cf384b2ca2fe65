// The ADOK SDK's example: a scene with ADokManager, the league panel (EachLeaguePlace + EachRewardBtn prefab) and the
// change-password panel (ChangePass). Commands from stdin call their public members; events and panel texts are printed.
using System.Globalization;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
    /// <summary>
    /// For each event name, the value last seen and the frame it came in. Event uses it to print a
    /// value that repeats frame after frame only once.
    /// </summary>
    static readonly Dictionary<string, (string value, int frame)> lastEvent = new();
    /// <summary>
    /// The last text seen for each Text, by instance ID, so Frames prints only changes.
    /// </summary>
    static readonly Dictionary<int, string> lastText = new();
    static int frame;

    /// <summary>
    /// Generic, so one On method can be bound to events whose single argument has any type; the
    /// type is chosen by reflection in Main.
    /// </summary>
    class Printer<T>(string name)
    {
        public void On(T value) => Event(name, value.ToString());
    }

    static void Main()
    {
        // A local server on port 0 (a free port picked by the system) is started only when
        // ADOK_SERVER is unset, and its URL is published there for ADokManager.
        if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("ADOK_SERVER")))
        {
            string url = AdokServer.Server.Start("http://127.0.0.1:0").Urls.First();
            Environment.SetEnvironmentVariable("ADOK_SERVER", url);
            Console.WriteLine("ADOK server stand-in started at " + url);
        }
        if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH")))
            EngineHost.PersistentDataPath = Directory.CreateTempSubdirectory("adok-example").FullName;

        var adok = new GameObject("ADokManager").AddComponent<ADokManager>();
        adok.ApiKey = "adok-example-app";
        foreach (var ev in typeof(ADokManager).GetEvents())
        {
            // The type of the handler's first parameter picks the Printer<T> whose On matches the
            // delegate.
            var type = ev.EventHandlerType.GetMethod("Invoke").GetParameters()[0].ParameterType;
            object printer = Activator.CreateInstance(typeof(Printer<>).MakeGenericType(type), ev.Name);
            ev.AddEventHandler(adok, Delegate.CreateDelegate(ev.EventHandlerType, printer, "On"));
        }

        var league = new GameObject("LeaguePanel").AddComponent<EachLeaguePlace>();
        league.adok = adok;
        league.leagueId = "1";
        league.myCount = 1;
        league.txtData = Label("txtData", league.gameObject);
        league.txtResult = Label("txtResult", league.gameObject);
        var rewardBtn = new GameObject("RewardBtn");
        rewardBtn.transform.parent = league.transform;
        rewardBtn.AddComponent<EachRewardBtn>().txtName = Label("txtName", rewardBtn);
        // The reward button is an inactive template. The league panel copies it into RewardBtns,
        // which the "reward <n>" command indexes.
        rewardBtn.SetActive(false);
        league.refRewardBtn = rewardBtn;

        var pass = new GameObject("ChangePassPanel").AddComponent<ChangePass>();
        pass.adok = adok;
        pass.txtResult = Label("txtResult", pass.gameObject);
        pass.oldPass = new GameObject("oldPass").AddComponent<InputField>();
        pass.newPass = new GameObject("newPass").AddComponent<InputField>();

        // A few frames first, so the components start before any command reaches them.
        Frames(5);
        Console.WriteLine("commands: adok|league|pass <member> [args], reward <n> <member> [args], run <seconds>, quit   (\"\" = empty text)");
        while (true)
        {
            Console.Write("> ");
            string line = Console.ReadLine();
            if (line == null || line.Trim() == "quit") break;
            // Strips a '#' comment that starts the line or follows whitespace, then splits into
            // words. A double-quoted piece is one word without its quotes, so "" gives an empty
            // string: pass oldPass.text "a b" gives pass, oldPass.text and a b.
            var words = Regex.Matches(Regex.Replace(line, @"(^|\s)#.*", ""), "\"([^\"]*)\"|(\\S+)").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToList();
            if (words.Count == 0) continue;
            try
            {
                if (words[0] == "run")
                {
                    // Seconds become frames at 0.02 s each, so "run 1" steps 50 frames.
                    Frames((int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / 0.02f));
                    continue;
                }
                object target = words[0] switch
                {
                    "adok" => adok, "league" => league, "pass" => pass,
                    "reward" => league.RewardBtns[int.Parse(words[1])].GetComponent<EachRewardBtn>(),
                    _ => throw new ArgumentException("unknown target " + words[0]),
                };
                // With "reward" the second word is the button's index, so the member name comes
                // one word later.
                int at = words[0] == "reward" ? 2 : 1;
                object result = Call(target, words[at], words.Skip(at + 1).ToArray());
                if (result != null) Console.WriteLine("= " + result);
            }
            catch (Exception e)
            {
                // Reflection's Invoke wraps a member's own exception in a
                // TargetInvocationException, so the inner message is the one shown.
                Console.WriteLine("error: " + (e.InnerException ?? e).Message);
            }
            // Every command, even a failing one, is followed by ten frames, so its effects are
            // printed before the next prompt.
            Frames(10);
        }
    }

    static Text Label(string name, GameObject parent)
    {
        var go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go.AddComponent<Text>();
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            frame++;
            EngineHost.Frame();
            foreach (var t in UnityEngine.Object.FindObjectsOfType<Text>())
            {
                // A Text first seen empty matches the "" default and is not printed until it gets
                // content.
                if (lastText.GetValueOrDefault(t.GetInstanceID(), "") != t.text)
                    Console.WriteLine($"[{t.transform.parent.name}.{t.name}] {t.text}");
                lastText[t.GetInstanceID()] = t.text;
            }
        }
    }

    static void Event(string name, string value)
    {
        // Printed when the name is new, the value changed, or the name skipped at least one frame.
        // A value raised in frames 1, 2 and 3 prints once; raised again in frame 5, it prints
        // again.
        if (!lastEvent.TryGetValue(name, out var last) || last.value != value || last.frame < frame - 1)
            Console.WriteLine($"{name}: {value}");
        lastEvent[name] = (value, frame);
    }

    // "member" may be a method, or a field/property path (e.g. oldPass.text) to read, or to set when a value follows.
    static object Call(object target, string member, string[] args)
    {
        // Every part but the last is read as a field or property: "oldPass.text" reads oldPass,
        // then works on text.
        var path = member.Split('.');
        foreach (var part in path[..^1]) target = Value(target, part, null);
        string name = path[^1];
        var type = target.GetType();
        // A field or property wins over a method of the same name; with arguments it is set to
        // them joined by single spaces, otherwise it is only read.
        if (type.GetField(name) != null || type.GetProperty(name) != null)
            return Value(target, name, args.Length > 0 ? string.Join(" ", args) : null);
        // The first public method with this name whose parameters fit the argument count is taken;
        // other overloads of the same count are never tried.
        var method = type.GetMethods().FirstOrDefault(m => m.Name == name && Fits(m.GetParameters(), args.Length))
            ?? throw new ArgumentException($"no {name} taking {args.Length} argument(s)");
        var ps = method.GetParameters();
        // A params parameter collects all remaining words, each converted to the array's element
        // type.
        var values = ps.Select((p, i) => IsParams(p) ? Params(p.ParameterType.GetElementType(), args.Skip(i)) : Convert(args[i], p.ParameterType)).ToArray();
        object result = method.Invoke(target, values);
        // Void methods give null, so nothing is printed; a non-void method that returns null shows
        // as "null".
        return method.ReturnType == typeof(void) ? null : result ?? "null";
    }

    static Array Params(Type type, IEnumerable<string> args)
    {
        var items = args.Select(a => Convert(a, type)).ToArray();
        var array = Array.CreateInstance(type, items.Length);
        // The converted items are boxed in an object array; Array.Copy unboxes them into the typed
        // array Invoke needs.
        Array.Copy(items, array, items.Length);
        return array;
    }

    static bool IsParams(ParameterInfo p) => p.IsDefined(typeof(ParamArrayAttribute));
    /// <summary>
    /// For M(string a, params int[] b), one word fits: ps.Length is 2 and 1 &gt;= 1, and b gets an
    /// empty array.
    /// </summary>
    static bool Fits(ParameterInfo[] ps, int n) => ps.Length == n || ps.Length > 0 && IsParams(ps[^1]) && n >= ps.Length - 1;

    static object Value(object target, string name, string set)
    {
        var f = target.GetType().GetField(name);
        var p = target.GetType().GetProperty(name);
        if (f == null && p == null) throw new ArgumentException("no member " + name);
        if (set != null)
        {
            if (f != null) f.SetValue(target, Convert(set, f.FieldType));
            else p.SetValue(target, Convert(set, p.PropertyType));
        }
        return f != null ? f.GetValue(target) : p.GetValue(target);
    }

    /// <summary>
    /// Enums are parsed by name, ignoring case; other types use ChangeType with the invariant
    /// culture, so "1.5" always reads with a dot.
    /// </summary>
    static object Convert(string s, Type t) => t.IsEnum ? Enum.Parse(t, s, true) : System.Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
}

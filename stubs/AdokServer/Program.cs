// Stand-in for the ADOK game server that the ADOK SDK (ADokManager -> AdokFunc) talks to. Kept in memory: accounts
// (by phone, or by username/password/security answer), verification codes "sent" by SMS (printed to the console),
// player data, leaderboards, leagues, referral codes and one session per user.
// Protocol: POST /<action> with form fields (key = app's api key, token = session token, then the call's arguments);
// the answer is text: the status code ADokManager expects for that call, then a newline and the payload.
// Run: dotnet run --project stubs/AdokServer -- --urls http://127.0.0.1:5123
using System.Globalization;
using System.Text.Json;

namespace AdokServer;

public static class Program
{
    public static int Main(string[] args)
    {
        if (!args.Any(a => a.StartsWith("--urls")) && Environment.GetEnvironmentVariable("ASPNETCORE_URLS") == null)
        {
            Console.Error.WriteLine("usage: AdokServer --urls http://127.0.0.1:<port>");
            return 2;
        }
        var app = Server.Start(null, args);
        Console.WriteLine("ADOK server stand-in listening on " + string.Join(", ", app.Urls));
        app.WaitForShutdown();
        return 0;
    }
}

public static class Server
{
    public class User
    {
        public string Id, Phone = "", Name = "", Pass = "", Question = "", Answer = "", Nick, Code, Token = "", RefBy;
        public List<string> Refs = new();
        public int RefsRewarded;
        public Dictionary<string, (string V, DateTime T)> Data = new();
    }
    class Pending { public string Code, Purpose, User; public DateTime Sent; }
    record Reward(string id, string name, int from, int to, int amount);
    record League(string id, string name, DateTime start, DateTime end, int limit, Reward[] rewards);
    record Row(string rank, string playerId, string nickName, string score);

    public const int PageSize = 10, ResendWait = 60;
    static readonly string[] Questions = { "What was the name of your first school?", "What is your favourite colour?", "In which city were you born?" };
    static readonly object Gate = new();
    public static readonly Dictionary<string, User> Users = new();
    /// <summary>Last SMS text sent to each phone number (the console shows the same).</summary>
    public static readonly Dictionary<string, string> Outbox = new();
    static readonly Dictionary<string, string> Sessions = new(), Resets = new();
    static readonly Dictionary<string, Pending> Codes = new();
    static readonly Dictionary<(string L, string U), Dictionary<string, string>> Joined = new();
    static readonly HashSet<(string L, string U, string R)> Taken = new();
    static readonly List<League> Leagues = Seed(DateTime.Today);

    static List<League> Seed(DateTime d)
    {
        Reward[] rw = { new("1", "Gold", 1, 1, 100), new("2", "Silver", 2, 3, 50), new("3", "Bronze", 4, 10, 20) };
        return new()
        {
            new("1", "Week of " + d.ToString("yyyy-MM-dd"), d.AddDays(-1), d.AddDays(7), 100, rw),
            new("2", "Week of " + d.AddDays(-8).ToString("yyyy-MM-dd"), d.AddDays(-8), d.AddDays(-1), 100, rw),
            new("3", "Week of " + d.AddDays(7).ToString("yyyy-MM-dd"), d.AddDays(7), d.AddDays(14), 100, rw),
        };
    }

    public static WebApplication Start(string url, params string[] args)
    {
        var b = WebApplication.CreateBuilder(args);
        b.Logging.ClearProviders();
        if (url != null) b.WebHost.UseUrls(url);
        var app = b.Build();
        app.MapPost("/{action}", async (string action, HttpRequest req) =>
        {
            var f = req.HasFormContentType ? await req.ReadFormAsync() : FormCollection.Empty;
            lock (Gate) return Results.Text(Handle(action, k => f[k].ToString().Trim()));
        });
        app.StartAsync().GetAwaiter().GetResult();
        return app;
    }

    static string Ok(object data) => "1\n" + data;
    static string Json(object o) => JsonSerializer.Serialize(o);
    static double Num(string v) => double.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out var x) ? x : 0;
    static string Pack(IEnumerable<(string K, string V)> kv) =>
        string.Join("\n", kv.Select(p => Uri.EscapeDataString(p.K) + "=" + Uri.EscapeDataString(p.V ?? "")));
    static IEnumerable<(string K, string V)> Unpack(string s) => s.Split('\n', StringSplitOptions.RemoveEmptyEntries)
        .Select(l => l.Split('=', 2)).Where(p => p.Length == 2).Select(p => (Uri.UnescapeDataString(p[0]), Uri.UnescapeDataString(p[1])));
    static string Profile(User u) => Pack(new[] { ("token", u.Token), ("id", u.Id), ("nick", u.Nick), ("phone", u.Phone), ("user", u.Name), ("code", u.Code) });
    static User ByPhone(string p) => Users.Values.FirstOrDefault(u => u.Phone == p);
    static User ByName(string n) => n == "" ? null : Users.Values.FirstOrDefault(u => u.Name.Equals(n, StringComparison.OrdinalIgnoreCase));
    static string Random(int digits) => System.Random.Shared.NextInt64((long)Math.Pow(10, digits - 1), (long)Math.Pow(10, digits)).ToString();

    static void Sms(string phone, string text)
    {
        Outbox[phone] = text;
        Console.WriteLine($"[ADOK SMS to {phone}] {text}");
    }

    static string SendCode(string phone, string purpose, string user)
    {
        var p = Codes[phone] = new Pending { Code = Random(5), Purpose = purpose, User = user, Sent = DateTime.UtcNow };
        Sms(phone, "ADOK verification code: " + p.Code);
        return Ok(ResendWait);
    }

    static User NewUser()
    {
        var u = new User { Id = (1001 + Users.Count).ToString() };
        u.Nick = "player" + u.Id;
        do u.Code = Random(6); while (Users.Values.Any(o => o.Code == u.Code));
        return Users[u.Id] = u;
    }

    static string Login(User u)
    {
        Sessions[u.Token = Guid.NewGuid().ToString("N")] = u.Id; // the user's earlier session is now "another one"
        return Ok(Profile(u));
    }

    static List<Row> Rank(IEnumerable<(User u, double score)> scores) => scores.OrderByDescending(s => s.score).ThenBy(s => s.u.Id)
        .Select((s, i) => new Row((i + 1).ToString(), s.u.Id, s.u.Nick, s.score.ToString(CultureInfo.InvariantCulture))).ToList();

    static List<Row> LeagueRank(League l) =>
        Rank(Joined.Where(j => j.Key.L == l.id).Select(j => (Users[j.Key.U], Num(j.Value.GetValueOrDefault("score", "0")))));

    static object LeagueJson(League l, User me, DateTime now) => new
    {
        l.id, l.name, des = $"Places 1-{l.rewards.Max(r => r.to)} win coins", logoAdd = "",
        startDate = l.start.ToString("yyyy-MM-dd"), endDate = l.end.ToString("yyyy-MM-dd"),
        startTime = l.start.ToString("HH:mm:ss"), endTime = l.end.ToString("HH:mm:ss"),
        playerJoinCount = Joined.Keys.Count(k => k.L == l.id).ToString(), limitPlayerCount = l.limit.ToString(),
        isAutomated = "1", isDaily = "0", isWeekly = "1", isMounthly = "0", myCount = "1",
        isActive = now >= l.start && now < l.end ? "1" : "0",
        Rewards = l.rewards.Select(r => new { r.id, r.name, des = $"{r.amount} coins", logoAdd = "", startPos = r.from.ToString(), endPos = r.to.ToString(), time = l.end.ToString("yyyy-MM-dd") }),
        join = Joined.Where(j => j.Key == (l.id, me?.Id)).Select(j => new { id = j.Key.U, joinDate = j.Value["joinDate"], joinTime = j.Value["joinTime"] }),
    };

    static string Handle(string action, Func<string, string> f)
    {
        var now = DateTime.Now;
        string token = f("token"), phone = f("phone");
        User me = Sessions.TryGetValue(token, out var uid) && Users[uid].Token == token ? Users[uid] : null;
        League league = Leagues.FirstOrDefault(l => l.id == f("league"));
        switch (action)
        {
            case "question":
                int q = System.Random.Shared.Next(Questions.Length);
                return Ok(Pack(new[] { ("id", (q + 1).ToString()), ("text", Questions[q]) }));
            case "register":
                return ByPhone(phone) != null ? "-2" : SendCode(phone, "reg", null);
            case "login":
                var byPhone = ByPhone(phone);
                return byPhone == null ? "-3" : SendCode(phone, "login", byPhone.Id);
            case "setphone":
                return me == null ? "-3" : ByPhone(phone) != null ? "-2" : SendCode(phone, "phone", me.Id);
            case "resend":
                if (!Codes.TryGetValue(phone, out var pending)) return "-3";
                double wait = ResendWait - (DateTime.UtcNow - pending.Sent).TotalSeconds;
                return wait > 0 ? "-4\n" + (int)Math.Ceiling(wait) : SendCode(phone, pending.Purpose, pending.User);
            case "verify":
                if (!Codes.TryGetValue(phone, out pending) || pending.Purpose != f("purpose")) return "-3";
                if (pending.Code != f("code")) return "-4";
                if (pending.Purpose == "phone" && (me == null || me.Id != pending.User)) return "-3";
                if (pending.Purpose != "login" && ByPhone(phone) != null) return "-2";
                Codes.Remove(phone);
                if (pending.Purpose == "login") return Login(Users[pending.User]);
                if (pending.Purpose == "reg") { var nu = NewUser(); nu.Phone = phone; return Login(nu); }
                me.Phone = phone;
                return Ok(Profile(me));
            case "registeruser":
                if (ByName(f("user")) != null) return "-2";
                if (!int.TryParse(f("q"), out q) || q < 1 || q > Questions.Length) return "-3";
                var u = NewUser();
                (u.Name, u.Pass, u.Question, u.Answer) = (f("user"), f("pass"), f("q"), f("answer"));
                return Login(u);
            case "loginpass":
                u = ByName(f("user"));
                return u == null ? "-3" : u.Pass == "" || u.Pass != f("pass") ? "-2" : Login(u);
            case "session":
                return me != null ? "1" : Sessions.ContainsKey(token) ? "3" : "4";
            case "logout":
                if (me == null) return "-3";
                Sessions.Remove(token);
                me.Token = "";
                return "1";
            case "sync":
                if (me == null) return "0";
                foreach (var (k, v) in Unpack(f("data"))) me.Data[k] = (v, now);
                return "1";
            case "data":
                return me == null ? "-2" : Ok(Pack(me.Data.Select(d => (d.Key, d.Value.V))));
            case "leader":
            case "myleader":
                var names = f("names").Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
                var from = f("time") switch { "1" => now.AddDays(-1), "2" => now.AddDays(-7), "3" => now.AddMonths(-1), _ => DateTime.MinValue };
                var rows = Rank(Users.Values.Select(p => (p, names.Where(n => p.Data.TryGetValue(n, out var d) && d.T >= from).ToList()))
                    .Where(p => p.Item2.Count > 0).Select(p => (p.p, p.Item2.Sum(n => Num(p.p.Data[n].V)))));
                if (action == "myleader")
                    return me == null ? "0" : Ok(Json(rows.FirstOrDefault(r => r.playerId == me.Id) ?? new Row("0", me.Id, me.Nick, "0")));
                int.TryParse(f("page"), out int page);
                return Ok((rows.Count + PageSize - 1) / PageSize + "\n" + Json(rows.Skip(page * PageSize).Take(PageSize)));
            case "date":
                return Ok(now.ToString("yyyy-MM-dd"));
            case "time":
                return Ok(now.ToString("HH:mm:ss"));
            case "chpass":
                if (me == null || me.Pass == "" || me.Pass != f("old")) return "-4";
                me.Pass = f("new");
                return "1";
            case "nick":
                if (me == null) return "-4";
                me.Nick = f("nick");
                return Ok(Profile(me));
            case "username":
                if (me == null) return "-3";
                if (ByName(f("user")) is User other && other != me) return "-2";
                me.Name = f("user");
                return Ok(Profile(me));
            case "forget":
                u = ByName(f("user"));
                if (u == null || !u.Answer.Equals(f("answer"), StringComparison.OrdinalIgnoreCase)) return "-3";
                var reset = Guid.NewGuid().ToString("N");
                Resets[reset] = u.Id;
                return Ok(reset);
            case "setpass":
                if (!Resets.Remove(f("reset"), out var rid)) return "-3";
                Users[rid].Pass = f("pass");
                return "1";
            case "passphone":
                u = ByPhone(phone);
                if (u == null || u.Name == "") return "-3";
                u.Pass = Random(6);
                Sms(phone, $"ADOK username {u.Name}, new password: {u.Pass}");
                return "1";
            case "leagues":
                if (f("key") == "") return "-3";
                Func<League, bool> kind = f("type") switch
                {
                    "aq" => l => now >= l.start && now < l.end, "oq" => l => now >= l.end, "nq" => l => now < l.start, _ => null
                };
                if (kind == null) return "0";
                var found = Leagues.Where(kind).Select(l => LeagueJson(l, me, now)).ToArray();
                if (found.Length == 0) return "-2";
                var none = Array.Empty<object>();
                return Ok(Json(new { result = "1", ended = f("type") == "oq" ? found : none, active = f("type") == "aq" ? found : none, commingSoon = f("type") == "nq" ? found : none }));
            case "join":
                if (league == null) return "-4";
                if (me == null) return "0";
                if (now >= league.end) return "-2";
                if (Joined.ContainsKey((league.id, me.Id))) return "-3";
                if (Joined.Keys.Count(k => k.L == league.id) >= league.limit) return "0";
                var jd = Joined[(league.id, me.Id)] = new() { ["joinDate"] = now.ToString("yyyy-MM-dd"), ["joinTime"] = now.ToString("HH:mm:ss") };
                return Ok(Json(new { id = league.id, joinDate = jd["joinDate"], joinTime = jd["joinTime"] }));
            case "leaguedata":
                if (league == null) return "-4";
                if (me == null) return "0";
                if (!Joined.TryGetValue((league.id, me.Id), out jd)) return "-2";
                var saved = new Dictionary<string, string> { ["id"] = league.id, ["playerId"] = me.Id, ["score"] = jd.GetValueOrDefault("score", "0") };
                foreach (var kv in jd) saved.TryAdd(kv.Key, kv.Value);
                return Ok(Json(saved));
            case "leagueset":
                if (league == null || me == null || !Joined.TryGetValue((league.id, me.Id), out jd)) return "0";
                if (now < league.start || now >= league.end) return "-2";
                if (f("name") is not ("" or "id" or "playerId" or "joinDate" or "joinTime")) jd[f("name")] = f("value");
                return "1";
            case "leagueleader":
                if (league == null) return "0";
                rows = LeagueRank(league);
                return Ok(Json(new { myRank = rows.FirstOrDefault(r => r.playerId == me?.Id)?.rank ?? "0", rows = rows.Take(PageSize) }));
            case "rewards":
            case "takereward":
                if (league == null || me == null) return "0";
                int.TryParse(LeagueRank(league).FirstOrDefault(r => r.playerId == me.Id)?.rank, out int rank);
                var won = league.rewards.Where(r => rank >= r.from && rank <= r.to).ToList();
                if (action == "rewards")
                    return Ok(Json(new { result = won.Select(r => new { r.id, r.name, des = $"{r.amount} coins", logoAdd = "", rewardName = "coins", myCount = r.amount.ToString(), kind = "0", flname = "coins", leagueCount = "1" }) }));
                var take = won.FirstOrDefault(r => r.id == f("reward"));
                if (take == null) return "0";
                return Taken.Add((league.id, me.Id, take.id)) ? "1" : "-2";
            case "moaref":
                if (me == null) return "-3";
                if (me.RefBy != null) return "-2";
                var referrer = Users.Values.FirstOrDefault(o => o.Code == f("code"));
                if (referrer == null || referrer == me) return "-4";
                me.RefBy = referrer.Id;
                referrer.Refs.Add(me.Id);
                return "1";
            case "moarefcount":
                return me == null ? "-3" : Ok(me.Refs.Count - me.RefsRewarded);
            case "moarefall":
                return me == null ? "-3" : Ok(me.Refs.Count);
            case "moarefreward":
                if (me == null) return "-3";
                int newRefs = me.Refs.Count - me.RefsRewarded;
                me.RefsRewarded = me.Refs.Count;
                return Ok(newRefs);
        }
        return "0";
    }
}

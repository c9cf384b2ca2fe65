/*
 * Every public request goes through Req: it marks a status key pending, sends a form carrying the
 * API key and saved token, and parses the reply on arrival, while the matching Result method polls
 * that same key. Reply handlers such as Session, Login and Wait, plus inline lambdas, turn the
 * text after the code into fields like the leaderboard text, the resend delay or the reset token.
 * Session values sit under the "adok." prefix and game data under "adokd.", so logging out can
 * drop the session without losing data. The "keys" and "sync" name lists link SetData, ClearCatch
 * and SyncNow, and a sync asked for while logged out runs once Session succeeds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ADOK SDK off Android: ADokManager hands each call here. A start call sets its status to "2" and posts the call to
/// the ADOK server (base URL from env var ADOK_SERVER); the answer's first line is the final status, the rest its data.
/// Player data and the session live in PlayerPrefs.
/// </summary>
public class AdokFunc : MonoBehaviour
{
    /// <summary>
    /// Last known code per request key; an overlapping request of the same key overwrites it, and
    /// its answer replaces whatever the later one set.
    /// </summary>
    readonly Dictionary<string, string> status = new Dictionary<string, string>();
    /// <summary>
    /// In-memory only, keyed by league id and name joined with a newline; it is not written to
    /// PlayerPrefs.
    /// </summary>
    readonly Dictionary<string, string> leagueData = new Dictionary<string, string>();
    /// <summary>
    /// pendingPhone carries the trimmed number from a register, login or set-phone call to the
    /// later verify and resend calls; resetToken carries ForgetPassAuth's data to SetPass.
    /// </summary>
    string apiKey, question = "", questionId = "", pendingPhone = "", resetToken = "";
    string leaderText = "", myLeaderText = "", joinText = "", leaderLeagueText = "", rewardText = "";
    /// <summary>
    /// delay is the seconds the server sent with a code request, read by GetTimeForResendCodeTaied
    /// together with delayFrom.
    /// </summary>
    int leaderPages, moarefi, moarefiAll, moarefiReward, delay;
    DateTime delayFrom;
    /// <summary>
    /// syncWaiting remembers a SyncNow asked for while logged out; multiLoop keeps CheckMultiUser
    /// from starting a second polling coroutine.
    /// </summary>
    bool debug, syncWaiting, multiLoop;
    public string curDate = "", curTime = "";
    public string ConcurentUser { get { return S("multi"); } }
    public string ChangePassResult { get { return S("chpass"); } }
    public string ChangeNickNameResult { get { return S("nick"); } }

    /// <summary>
    /// A key that was never requested reads as "0", the same as several fail codes used below.
    /// </summary>
    string S(string key)
    {
        string v;
        return status.TryGetValue(key, out v) ? v : "0";
    }

    /// <summary>
    /// Calls done exactly once, with the body, or with null when there is no server setting or the
    /// request failed.
    /// </summary>
    IEnumerator Post(string path, WWWForm form, Action<string> done)
    {
        // Read on every call, so changing the variable takes effect on the next request.
        string server = Environment.GetEnvironmentVariable("ADOK_SERVER");
        if (string.IsNullOrEmpty(server))
        {
            // Waiting one frame keeps the callback from running inside Req, before Req has
            // returned.
            yield return null;
            done(null);
            yield break;
        }
        WWW www = new WWW(server.TrimEnd('/') + "/" + path, form);
        yield return www;
        if (debug)
            Debug.Log("ADOK " + path + ": " + (string.IsNullOrEmpty(www.error) ? www.text : www.error));
        // Any transport error gives null, which Req turns into the request's own fail code.
        done(string.IsNullOrEmpty(www.error) ? www.text : null);
        www.Dispose();
    }

    /// <summary>Sets status[key] to "2", posts args (name, value pairs) and sets the status from the answer
    /// (fail when the server can't be reached); answer(code, data) may apply the data and return another status.</summary>
    void Req(string key, string fail, string path, Func<string, string, string> answer, params string[] args)
    {
        // Set before sending so a poll made right after the call sees pending rather than an older
        // result.
        status[key] = "2";
        WWWForm form = new WWWForm();
        form.AddField("key", apiKey ?? "");
        form.AddField("token", P("token"));
        // Values go as name/value pairs; a trailing name with no value is left out, and null
        // values become empty strings.
        for (int i = 0; i + 1 < args.Length; i += 2)
            form.AddField(args[i], (args[i + 1] ?? "").Trim());
        StartCoroutine(Post(path, form, body =>
        {
            string result = fail;
            if (body != null)
            {
                // The reply's first line is the code and the rest is data: "1\nabc" gives code "1"
                // and data "abc", while "0" alone gives data "".
                int n = body.IndexOf('\n');
                result = n < 0 ? body : body.Substring(0, n);
                if (answer != null)
                    result = answer(result, n < 0 ? "" : body.Substring(n + 1));
            }
            // The handler may swap the code for another value, as GetLeaguesData does with its
            // data.
            status[key] = result;
        }));
    }

    /// <summary>
    /// Session values live under "adok."; a missing key reads as "".
    /// </summary>
    string P(string key) { return PlayerPrefs.GetString("adok." + key, ""); }

    /// <summary>
    /// Saves on every write so a session survives a crash right after login.
    /// </summary>
    void SetP(string key, string value)
    {
        PlayerPrefs.SetString("adok." + key, value);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Empty entries are dropped, so the leading newline SetData adds when appending to an empty
    /// list does no harm: "" then "\nscore" gives ["score"].
    /// </summary>
    List<string> Names(string key) { return new List<string>(P(key).Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries)); }

    /// <summary>
    /// Keys and values are escaped, so newlines and "=" inside them cannot break the
    /// one-pair-per-line format; Unpack reverses it.
    /// </summary>
    static string Pack(IEnumerable<KeyValuePair<string, string>> pairs)
    {
        List<string> lines = new List<string>();
        foreach (KeyValuePair<string, string> p in pairs)
            lines.Add(Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value));
        return string.Join("\n", lines.ToArray());
    }

    static Dictionary<string, string> Unpack(string text)
    {
        Dictionary<string, string> d = new Dictionary<string, string>();
        foreach (string line in text.Split('\n'))
        {
            int eq = line.IndexOf('=');
            // Splits at the first "="; lines without one, or with an empty key, are skipped.
            if (eq > 0)
                d[Uri.UnescapeDataString(line.Substring(0, eq))] = Uri.UnescapeDataString(line.Substring(eq + 1));
        }
        return d;
    }

    /// <summary>
    /// On "1" each returned pair, such as token, id or nick, is saved, and a sync that was waiting
    /// for a login is run with the new token.
    /// </summary>
    string Session(string code, string data)
    {
        if (code == "1")
        {
            foreach (KeyValuePair<string, string> p in Unpack(data))
                SetP(p.Key, p.Value);
            if (syncWaiting)
                SyncNow();
        }
        return code;
    }

    // A log-in also brings back the player's synced data.
    string Login(string code, string data)
    {
        // Session runs first so the data request below already carries the new token.
        if (Session(code, data) == "1")
            UpdateDataFromServer();
        return code;
    }

    /// <summary>
    /// Starts the resend countdown from now; a data value that is not a number sets the delay to 0.
    /// </summary>
    string Wait(string code, string data)
    {
        int.TryParse(data, out delay);
        delayFrom = DateTime.UtcNow;
        return code;
    }

    #region initialisation and local data
    /// <summary>
    /// Asks for the security question at once so getSecurityQuestion can return it later.
    /// </summary>
    public void Initialize(string apiKey, string orientation, bool canSkipAds)
    {
        this.apiKey = apiKey;
        AskQuestion();
    }

    void AskQuestion()
    {
        // Skipped once a question is held or while one request is pending; both id and text must
        // be present for either to be kept.
        if (questionId == "" && S("question") != "2")
            Req("question", "0", "question", (c, d) =>
            {
                Dictionary<string, string> q = Unpack(d);
                if (c == "1" && q.ContainsKey("id") && q.ContainsKey("text"))
                {
                    question = q["text"];
                    questionId = q["id"];
                }
                return c;
            });
    }

    public void DebugMode(bool isOn) { debug = isOn; }

    /// <summary>
    /// Player data uses "adokd.", separate from the session prefix; each name is added to "keys"
    /// once, and also to "sync" when it must be uploaded.
    /// </summary>
    public void SetData(string name, string value, ADokManager.SyncType syncType)
    {
        PlayerPrefs.SetString("adokd." + name, value);
        if (!Names("keys").Contains(name))
            SetP("keys", P("keys") + "\n" + name);
        if (syncType == ADokManager.SyncType.Sync && !Names("sync").Contains(name))
            SetP("sync", P("sync") + "\n" + name);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// "none" marks a name that was never set.
    /// </summary>
    public string GetData(string name) { return PlayerPrefs.GetString("adokd." + name, "none"); }

    /// <summary>
    /// Deletes only the names listed in "keys" and the league cache; the session and token stay.
    /// </summary>
    public void ClearCatch()
    {
        foreach (string name in Names("keys"))
            PlayerPrefs.DeleteKey("adokd." + name);
        SetP("keys", "");
        SetP("sync", "");
        leagueData.Clear();
    }

    public void SyncNow()
    {
        // Logged out: status "3" and the flag make Session call this again after a register or
        // login succeeds.
        syncWaiting = !IsLogined();
        if (syncWaiting)
        {
            status["sync"] = "3"; // synced as soon as the player registers or logs in
            return;
        }
        List<string> names = Names("sync");
        // A snapshot of the values being sent.
        Dictionary<string, string> sent = new Dictionary<string, string>();
        foreach (string name in names)
            sent[name] = GetData(name);
        Req("sync", "0", "sync", (c, d) =>
        {
            if (c == "1")
                SetP("sync", string.Join("\n", Names("sync").FindAll(n => !sent.ContainsKey(n) || sent[n] != GetData(n)).ToArray()));
            return c;
        }, "data", Pack(sent));
    }

    public string SyncResult() { return S("sync"); }

    /// <summary>
    /// Fail code "-2"; downloaded pairs are stored as Local, so they are listed in "keys" but not
    /// queued for upload.
    /// </summary>
    public void UpdateDataFromServer()
    {
        Req("last", "-2", "data", (c, d) =>
        {
            if (c == "1")
                foreach (KeyValuePair<string, string> p in Unpack(d))
                    SetData(p.Key, p.Value, ADokManager.SyncType.Local);
            return c;
        });
    }

    public string GetLastDataResult() { return S("last"); }
    #endregion

    #region register, login, codes
    public void RegisterPlayer(string phoneNo)
    {
        // "5" means already logged in, and nothing is sent.
        if (IsLogined()) { status["reg"] = "5"; return; }
        pendingPhone = phoneNo.Trim();
        // Wait stores the seconds before a resend is allowed; the code is then checked by
        // RegisterCheckCodeTaied.
        Req("reg", "-3", "register", Wait, "phone", phoneNo);
    }

    public void RegisterPlayer(string userName, string pass, string answer)
    {
        if (IsLogined()) { status["reg"] = "5"; return; }
        // Sends the question id saved by getSecurityQuestion, or "none" if it was never fetched.
        Req("reg", "-3", "registeruser", Session, "user", userName, "pass", pass, "answer", answer, "q", GetData("sqqi"));
    }

    public string RegisterResult() { return S("reg"); }

    public void LoginUser(string phoneNo)
    {
        if (IsLogined()) { status["login"] = "5"; return; }
        pendingPhone = phoneNo.Trim();
        Req("login", "-2", "login", Wait, "phone", phoneNo);
    }

    public void LoginUserWithPass(string username, string pass)
    {
        if (IsLogined()) { status["login"] = "5"; return; }
        Req("login", "-2", "loginpass", Login, "user", username, "pass", pass);
    }

    public string LoginResult() { return S("login"); }

    // ADokManager polls both code checks under one flag, so they share one status.
    public void RegisterCheckCodeTaied(string code) { Req("check", "-2", "verify", Session, "phone", pendingPhone, "code", code, "purpose", "reg"); }
    public string RegisterCheckCodeTaiedResult() { return S("check"); }
    public void LoginCheckCodeTaied(string code) { Req("check", "-2", "verify", Login, "phone", pendingPhone, "code", code, "purpose", "login"); }
    public string LoginCheckCodeTaiedResult() { return S("check"); }

    public void ResendCodeTaied() { Req("resend", "-2", "resend", Wait, "phone", pendingPhone); }

    public string ResendCodeTaiedResult() { return S("resend"); }

    /// <summary>
    /// Seconds left before a resend: delay 120 with 45 s elapsed gives 75, and it does not go below
    /// 0.
    /// </summary>
    public int GetTimeForResendCodeTaied() { return Math.Max(0, delay - (int)(DateTime.UtcNow - delayFrom).TotalSeconds); }

    /// <summary>
    /// The saved token alone decides whether the player counts as logged in.
    /// </summary>
    public bool IsLogined() { return P("token") != ""; }

    /// <summary>
    /// The first call usually returns "" because the question arrives later; once it does, its id
    /// is stored for the username registration.
    /// </summary>
    public string getSecurityQuestion()
    {
        AskQuestion();
        if (questionId != "")
            SetData("sqqi", questionId, ADokManager.SyncType.Local);
        return question;
    }
    #endregion

    #region profile
    public string GetNickName() { return P("nick"); }
    public string GetPhoneNo() { return P("phone"); }
    public string GetUserName() { return P("user"); }
    public string GetPLayerId() { return P("id"); }
    public string GetCodeMoaref() { return P("code"); }

    /// <summary>
    /// No handler, so the status is just the server's first line, or "-4" when the server cannot be
    /// reached.
    /// </summary>
    public void ChangePassword(string oldPass, string newPass) { Req("chpass", "-4", "chpass", null, "old", oldPass, "new", newPass); }

    /// <summary>
    /// Through Session, the reply can update the stored nick and other session values.
    /// </summary>
    public void ChangeNickName(string newNickName) { Req("nick", "-4", "nick", Session, "nick", newNickName); }

    public void ChangeUsername(string username) { Req("user", "-3", "username", Session, "user", username); }

    public string ChangeUsernameResult() { return S("user"); }

    public void SetPhoneNo(string phoneNo)
    {
        pendingPhone = phoneNo.Trim();
        Req("phone", "-3", "setphone", Wait, "phone", phoneNo);
    }

    public string SetPhoneNoResult() { return S("phone"); }

    public void SetPhoneNoCheckCodeTaied(string code) { Req("pcode", "-2", "verify", Session, "phone", pendingPhone, "code", code, "purpose", "phone"); }

    public string SetPhoneNoCheckCodeTaiedResult() { return S("pcode"); }
    #endregion

    #region password recovery
    public void ForgetPassAuth(string username, string answer)
    {
        // The data after "1" is kept as the reset token that SetPass sends.
        Req("forget", "-3", "forget", (c, d) => { if (c == "1") resetToken = d; return c; }, "user", username, "answer", answer);
    }

    public string ForgetPassAuthResult() { return S("forget"); }

    public void SetPass(string pass) { Req("setpass", "-3", "setpass", null, "reset", resetToken, "pass", pass); }

    public string SetPassResult() { return S("setpass"); }

    public void GetPassWithPhone(string phoneNo) { Req("passphone", "-3", "passphone", null, "phone", phoneNo); }

    public string GetPassWithPhoneResult() { return S("passphone"); }
    #endregion

    #region leaderboards, date, time
    /// <summary>
    /// The data's first line is the page count and the rest is the board; data without a line break
    /// leaves both unchanged.
    /// </summary>
    public void GetLeaderBoard(string time, int page, string[] dataNames)
    {
        Req("leader", "0", "leader", (c, d) =>
        {
            int n = d.IndexOf('\n');
            if (c == "1" && n > 0)
            {
                int.TryParse(d.Substring(0, n), out leaderPages);
                leaderText = d.Substring(n + 1);
            }
            return c;
        }, "time", time, "page", page.ToString(), "names", string.Join("\n", dataNames));
    }

    public string LeaderResult() { return S("leader"); }
    public string GetLeaderResult() { return leaderText; }
    public int GetLeaderPageCount() { return leaderPages; }

    public void GetMyLeaderBoard(string time, string[] dataNames)
    {
        Req("myleader", "0", "myleader", (c, d) => { if (c == "1") myLeaderText = d; return c; }, "time", time, "names", string.Join("\n", dataNames));
    }

    public string MyLeaderResult() { return S("myleader"); }
    public string GetMyLeaderResult() { return myLeaderText; }

    public void GetDate() { Req("date", "-2", "date", (c, d) => { if (c == "1") curDate = d; return c; }); }
    public string GetDateResult() { return S("date"); }
    public void GetTime() { Req("time", "-2", "time", (c, d) => { if (c == "1") curTime = d; return c; }); }
    public string GetTimeResult() { return S("time"); }
    #endregion

    #region leagues and rewards
    /// <summary>
    /// On "1" the status itself becomes the data, so GetLeaguesDataResult returns the text; other
    /// codes pass through unchanged.
    /// </summary>
    public void GetLeaguesData(string type) { Req("leagues", "0", "leagues", (c, d) => c == "1" ? d : c, "type", type); }
    public string GetLeaguesDataResult() { return S("leagues"); }

    public void GetJoinLeaguesData(string leagueId) { Req("join", "0", "join", (c, d) => { if (c == "1") joinText = d; return c; }, "league", leagueId); }
    public string GetJoinLeaguesDataResult() { return S("join"); }
    public string GetJoinLeaguesDataResultData() { return joinText; }

    /// <summary>
    /// Like GetLeaguesData, a "1" reply leaves its data, not "1", as the status.
    /// </summary>
    public void GetLeagueSavedData(string leagueId, string myCount) { Req("ldata", "0", "leaguedata", (c, d) => c == "1" ? d : c, "league", leagueId, "count", myCount); }
    public string GetLeagueSavedDataResult() { return S("ldata"); }

    /// <summary>
    /// Always cached locally; sent to the server only when isSyncNow is true, and then "lsync"
    /// tracks it.
    /// </summary>
    public void SetDataLeague(string name, string value, string leagueId, bool isSyncNow)
    {
        leagueData[leagueId + "\n" + name] = value;
        if (isSyncNow)
            Req("lsync", "0", "leagueset", null, "league", leagueId, "name", name, "value", value);
    }

    public string SyncLeagueResult() { return S("lsync"); }

    /// <summary>
    /// "none" as in GetData when nothing is cached.
    /// </summary>
    public string GetDataLeague(string name, string leagueId)
    {
        string v;
        return leagueData.TryGetValue(leagueId + "\n" + name, out v) ? v : "none";
    }

    public void GetLeaderLeagueBoard(string leagueId, string myCount)
    {
        Req("lleader", "0", "leagueleader", (c, d) => { if (c == "1") leaderLeagueText = d; return c; }, "league", leagueId, "count", myCount);
    }

    public string LeaderLeagueResult() { return S("lleader"); }
    public string GetLeaderLeagueResult() { return leaderLeagueText; }

    public void GetReward(string leagueId) { Req("reward", "0", "rewards", (c, d) => { if (c == "1") rewardText = d; return c; }, "league", leagueId); }
    public string RewardResult() { return S("reward"); }
    public string GetRewardResult() { return rewardText; }

    public void SetReward(string rewardId, string leagueId, string myCount) { Req("setreward", "0", "takereward", null, "reward", rewardId, "league", leagueId, "count", myCount); }
    public string SetRewardResult() { return S("setreward"); }
    #endregion

    #region referral
    public void SetCodeMoaref(string code) { Req("moaref", "-3", "moaref", null, "code", code); }
    public string CodeMoarefResult() { return S("moaref"); }

    /// <summary>
    /// Parses the data whatever the code; data that is not a number sets the count to 0.
    /// </summary>
    public void GetMoarefiCount() { Req("mcount", "-3", "moarefcount", (c, d) => { int.TryParse(d, out moarefi); return c; }); }
    public string GetMoarefiCountResult() { return S("mcount"); }
    public int GetMoreafiCountVal() { return moarefi; }

    public void GetMoarefiCountAll() { Req("mall", "-3", "moarefall", (c, d) => { int.TryParse(d, out moarefiAll); return c; }); }
    public string GetMoarefiCountResultAll() { return S("mall"); }
    public int GetMoreafiCountValAll() { return moarefiAll; }

    public void GetMoarefiSetReward() { Req("mreward", "-3", "moarefreward", (c, d) => { int.TryParse(d, out moarefiReward); return c; }); }
    public string GetMoarefiSetRewardResult() { return S("mreward"); }
    public int GetMoreafiSetRewardCount() { return moarefiReward; }
    #endregion

    #region session
    /// <summary>
    /// Checks at once, then the loop checks again every 10 seconds; fail code "4" marks an
    /// unreachable server.
    /// </summary>
    public void CheckMultiUser()
    {
        Req("multi", "4", "session", null);
        if (!multiLoop)
        {
            multiLoop = true;
            StartCoroutine(CheckMultiUserLater());
        }
    }

    /// <summary>
    /// Runs for the life of this component, each time replacing the "multi" status.
    /// </summary>
    IEnumerator CheckMultiUserLater()
    {
        while (true)
        {
            yield return new WaitForSeconds(10f);
            Req("multi", "4", "session", null);
        }
    }

    public void LogOut()
    {
        // "-3" when no token is held, without contacting the server.
        if (!IsLogined()) { status["logout"] = "-3"; return; }
        Req("logout", "-2", "logout", (c, d) =>
        {
            // On "1" or "-3" the session keys are removed; "adokd." player data remains.
            if (c == "1" || c == "-3")
                foreach (string key in new[] { "token", "id", "nick", "phone", "user", "code" })
                    PlayerPrefs.DeleteKey("adok." + key);
            return c;
        });
    }

    public string LogOutResult() { return S("logout"); }

    public string GetDeviceUniqueId() { return SystemInfo.deviceUniqueIdentifier; }
    #endregion
}

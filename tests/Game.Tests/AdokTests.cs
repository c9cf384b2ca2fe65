/*
 * Checks ADokManager end to end against an HTTP server that AdokServerFixture starts in this
 * process. Each test gets a fresh device: the engine host is reset, a new temporary persistent
 * data path is made, and a new manager GameObject is created after ADOK_SERVER is set to the
 * fixture's URL. Manager calls answer through events, so Do subscribes to the matching result
 * event, makes the call, and pumps engine frames until a result other than Loading arrives. Other
 * players are played by posting forms straight to the server and reading its newline-separated
 * key=value answers. SMS codes are read from the server's Outbox.
 */
using System.Text.Json;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using A = ADokManager;

/// <summary>
/// Used as an xUnit class fixture, so it is built before the test class needs it; the server behind
/// it is started at most once per process.
/// </summary>
public class AdokServerFixture
{
    /// <summary>
    /// Static, so every fixture instance and every test share one server address.
    /// </summary>
    public static string Url;

    public AdokServerFixture()
    {
        // The null check stops a second fixture instance from starting a second server. Port 0
        // lets the system choose a free port, and the first URL the server reports is kept.
        if (Url == null)
            Url = AdokServer.Server.Start("http://127.0.0.1:0").Urls.First();
    }
}

// A1-A12 through ADokManager with AdokFunc and the ADOK server stand-in in-process; other devices talk to the server directly.
public class AdokTests : IClassFixture<AdokServerFixture>
{
    /// <summary>
    /// One shared client for every direct post that plays another device.
    /// </summary>
    static readonly HttpClient http = new HttpClient();
    /// <summary>
    /// The device under test. Tests assign a new one from NewDevice to act as a second device with
    /// empty local storage.
    /// </summary>
    A adok;

    /// <summary>
    /// xUnit builds a new instance for every test, so each test starts on its own device. The
    /// parameter is only there to make xUnit create the fixture first.
    /// </summary>
    public AdokTests(AdokServerFixture _)
    {
        // This must come before NewDevice so the new manager starts with the fixture's server
        // address.
        Environment.SetEnvironmentVariable("ADOK_SERVER", AdokServerFixture.Url);
        adok = NewDevice();
    }

    static A NewDevice()
    {
        // Resetting the host and taking a new temporary directory means nothing an earlier device
        // saved, such as login, data or device id, is visible here. A13 relies on this when it
        // expects a different device id.
        EngineHost.Reset();
        EngineHost.PersistentDataPath = Directory.CreateTempSubdirectory("adok-test").FullName;
        var a = new GameObject("ADokManager").AddComponent<A>();
        a.ApiKey = "test-app";
        // A tenth of a second of frames lets the component start up before any test calls it.
        EngineHost.Run(0.1f);
        return a;
    }

    // Subscribes, starts the call and runs frames until an event other than Loading arrives.
    static R Do<R>(Action<Action<R>> subscribe, Action call) where R : Enum
    {
        R last = default;
        bool got = false;
        // Callers receive an Action<R> and add h.Invoke to the event, which converts it to the
        // event's own delegate type. The handler is never removed, so each Do call leaves one more
        // listener attached; a later event only overwrites this closure's copy of last.
        subscribe(r => { last = r; got = true; });
        call();
        // Loading is skipped because a call may report it before its real answer. If no other
        // result arrives within 3 seconds of engine time, the assert fails with "no result".
        Assert.True(EngineHost.RunUntil(() => got && last.ToString() != "Loading", 3f), "no result");
        return last;
    }

    /// <summary>
    /// Random.Next excludes its upper bound, so the suffix is always nine digits. For example, "09"
    /// + 123456789 gives the eleven-digit "09123456789".
    /// </summary>
    static string NewPhone() => "09" + System.Random.Shared.Next(100000000, 999999999);
    /// <summary>
    /// Takes the first 8 hex characters of a new Guid, so NewName("u") gives "u" plus 8 characters.
    /// </summary>
    static string NewName(string prefix) => prefix + Guid.NewGuid().ToString("N")[..8];
    /// <summary>
    /// The code is taken as the last space-separated word of the Outbox message stored for that
    /// phone.
    /// </summary>
    static string Sms(string phone) => AdokServer.Server.Outbox[phone].Split(' ').Last();

    // Another device: the server protocol straight.
    static string[] Post(string action, params string[] kv)
    {
        // The flat key, value list is paired with Chunk(2). Post("sync", "token", t, "data", d)
        // sends token=t&data=d. An odd count leaves a final chunk of one, and p[1] then throws.
        var form = new FormUrlEncodedContent(kv.Chunk(2).Select(p => new KeyValuePair<string, string>(p[0], p[1])));
        // Blocks on .Result and splits the raw body into lines for Field to search.
        return http.PostAsync(AdokServerFixture.Url + "/" + action, form).Result.Content.ReadAsStringAsync().Result.Split('\n');
    }

    /// <summary>
    /// Returns the text between the first and second '=' of the first line starting with name=. A
    /// value that itself contains '=' is cut there, and a missing line makes First throw.
    /// </summary>
    static string Field(string[] answer, string name) => answer.First(l => l.StartsWith(name + "=")).Split('=')[1];

    static string OtherPlayer(string user, string data = "")
    {
        // The server answer carries a token line; that token authorises the sync below and any
        // later direct posts such as join or leagueset.
        string token = Field(Post("registeruser", "user", user, "pass", "pw", "answer", "x", "q", "1"), "token");
        // In A5 the data is "board=score", which is how each of these players gets a score on that
        // board.
        Post("sync", "token", token, "data", data);
        return token;
    }

    string RegisterPhone()
    {
        string phone = NewPhone();
        // Surrounding spaces are added to the phone so registration must still succeed on padded
        // input.
        Assert.Equal(A.RegisterResult.success, Do<A.RegisterResult>(h => adok.OnRegisterChange += h.Invoke, () => adok.RegisterPlayer(" " + phone + " ")));
        Assert.Equal(A.CodeTaiedResult.success, Do<A.CodeTaiedResult>(h => adok.OnCodeTaiedChange += h.Invoke, () => adok.CheckCodeTaied(Sms(phone))));
        return phone;
    }

    string RegisterUser(string pass = "pw1", string answer = "blue")
    {
        string user = NewName("u");
        // The security question has to be requested before a username registration. A2 shows that
        // skipping it gives SecurityQuestionProblem.
        Assert.NotEqual("", adok.getSecurityQuestion());
        Assert.Equal(A.RegisterResult.success, Do<A.RegisterResult>(h => adok.OnRegisterChange += h.Invoke, () => adok.RegisterPlayer(user, pass, pass, answer)));
        return user;
    }

    A.LoginResult LoginPass(string user, string pass) => Do<A.LoginResult>(h => adok.OnLoginChange += h.Invoke, () => adok.LoginUserWithPass(user, pass));
    A.LogOutResult LogOut() => Do<A.LogOutResult>(h => adok.OnLogOutChange += h.Invoke, adok.LogOut);

    string SetPhone()
    {
        string phone = NewPhone();
        Assert.Equal(A.SetPhoneNoResult.success, Do<A.SetPhoneNoResult>(h => adok.OnSetPhoneNoChange += h.Invoke, () => adok.SetPhoneNo(phone)));
        // A wrong code "0" is sent first to check that a failed attempt leaves the pending code
        // usable for the correct one that follows.
        Assert.Equal(A.CodeTaiedResult.Incorrect, Do<A.CodeTaiedResult>(h => adok.OnCodeTaiedSetPhoneNoChange += h.Invoke, () => adok.SetPhoneNoCheckCodeTaied("0")));
        Assert.Equal(A.CodeTaiedResult.success, Do<A.CodeTaiedResult>(h => adok.OnCodeTaiedSetPhoneNoChange += h.Invoke, () => adok.SetPhoneNoCheckCodeTaied(Sms(phone))));
        return phone;
    }

    static Text Label(GameObject parent)
    {
        var go = new GameObject("text");
        go.transform.parent = parent.transform;
        return go.AddComponent<Text>();
    }

    EachLeaguePlace LeaguePanel()
    {
        // The panel is wired to league "1" with two child labels. txtResult is where every helper
        // below reads the panel's outcome.
        var panel = new GameObject("LeaguePanel").AddComponent<EachLeaguePlace>();
        (panel.adok, panel.leagueId, panel.txtData, panel.txtResult) = (adok, "1", Label(panel.gameObject), Label(panel.gameObject));
        var btn = new GameObject("RewardBtn");
        btn.transform.parent = panel.transform;
        btn.AddComponent<EachRewardBtn>().txtName = Label(btn);
        // The reward button stays inactive as the template refRewardBtn. A10 later finds the
        // copies in panel.RewardBtns after GetReward.
        btn.SetActive(false);
        panel.refRewardBtn = btn;
        // One frame runs before the panel is used.
        EngineHost.Frame();
        return panel;
    }

    /// <summary>
    /// Polls for up to 3 seconds until the label contains the text. On failure the label's current
    /// text becomes the assert message.
    /// </summary>
    static void Shows(Text text, string what) => Assert.True(EngineHost.RunUntil(() => text.text.Contains(what), 3f), text.text);

    [Fact]
    public void A1_RegisterByPhoneAndCode_ResendMustWait()
    {
        // Ten digits with no leading 0 is refused with PhoneNoProblem.
        Assert.Equal(A.RegisterResult.PhoneNoProblem, Do<A.RegisterResult>(h => adok.OnRegisterChange += h.Invoke, () => adok.RegisterPlayer("9121234567")));
        string phone = NewPhone();
        Assert.Equal(A.RegisterResult.success, Do<A.RegisterResult>(h => adok.OnRegisterChange += h.Invoke, () => adok.RegisterPlayer(phone)));
        // Right after registering, the resend wait reads between 55 and 60 seconds, so the resend
        // below must answer MustWait.
        Assert.InRange(adok.GetTimeForResendCodeTaied(), 55, 60);
        Assert.Equal(A.CodeTaiedResult.MustWait, Do<A.CodeTaiedResult>(h => adok.OnResendCodeTaiedChange += h.Invoke, adok.ResendCodeTaied));
        Assert.Equal(A.CodeTaiedResult.Incorrect, Do<A.CodeTaiedResult>(h => adok.OnCodeTaiedChange += h.Invoke, () => adok.CheckCodeTaied("1")));
        // A wrong code leaves the player logged out.
        Assert.False(adok.CheckLogin());
        Assert.Equal(A.CodeTaiedResult.success, Do<A.CodeTaiedResult>(h => adok.OnCodeTaiedChange += h.Invoke, () => adok.CheckCodeTaied(Sms(phone))));
        Assert.True(adok.CheckLogin());
        Assert.Equal(phone, adok.GetPhoneNo());

        adok = NewDevice();
        // A fresh device has no local login, but the server already knows this phone, so the
        // answer is Exsist.
        Assert.Equal(A.RegisterResult.Exsist, Do<A.RegisterResult>(h => adok.OnRegisterChange += h.Invoke, () => adok.RegisterPlayer(phone)));
    }

    [Fact]
    public void A2_RegisterByUsernamePasswordAnswer()
    {
        // Console output is captured while a registration fails on an empty username with no
        // OnRegisterChange subscriber. The result must be raised to nobody without an exception
        // appearing in the log.
        var console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        adok.RegisterPlayer("", "pw", "pw", "blue"); // an input problem with nobody listening
        EngineHost.Frame();
        // Console is restored before asserting so a failure prints normally.
        Console.SetOut(console);
        Assert.DoesNotContain("Exception", log.ToString());
        string user = NewName("u");
        // Registering with a username without first calling getSecurityQuestion gives
        // SecurityQuestionProblem.
        Assert.Equal(A.RegisterResult.SecurityQuestionProblem, Do<A.RegisterResult>(h => adok.OnRegisterChange += h.Invoke, () => adok.RegisterPlayer(user, "pw", "pw", "blue")));
        user = RegisterUser();
        Assert.Equal(user, adok.GetUserName());
        Assert.True(adok.CheckLogin());
        // A logged-in device gets alreadyRegistered even for a new username.
        Assert.Equal(A.RegisterResult.alreadyRegistered, Do<A.RegisterResult>(h => adok.OnRegisterChange += h.Invoke, () => adok.RegisterPlayer("x" + user, "pw", "pw", "blue")));

        adok = NewDevice();
        adok.getSecurityQuestion();
        Assert.Equal(A.RegisterResult.Exsist, Do<A.RegisterResult>(h => adok.OnRegisterChange += h.Invoke, () => adok.RegisterPlayer(user, "pw", "pw", "blue")));
    }

    [Fact]
    public void A3_LoginByPhoneAndCode_AndByUsernameAndPassword()
    {
        string phone = RegisterPhone();
        string id = adok.GetUserId();
        Assert.Equal(A.LogOutResult.success, LogOut());
        Assert.Equal(A.LoginResult.notExsist, Do<A.LoginResult>(h => adok.OnLoginChange += h.Invoke, () => adok.LoginUser(NewPhone())));
        Assert.Equal(A.LoginResult.success, Do<A.LoginResult>(h => adok.OnLoginChange += h.Invoke, () => adok.LoginUser(phone)));
        var codeEvents = new List<float>();
        // Records the frame time of every code event, including those answering Do's own
        // subscription.
        adok.OnCodeTaiedChange += r => codeEvents.Add(Time.time);
        Assert.Equal(A.CodeTaiedResult.success, Do<A.CodeTaiedResult>(h => adok.OnCodeTaiedChange += h.Invoke, () => adok.CheckCodeTaiedLogin(Sms(phone))));
        // Distinct equals the full list only when no two events share a Time.time, so at most one
        // answer arrives per frame.
        Assert.Equal(codeEvents.Distinct(), codeEvents); // only the login check's own poll answers, once a frame
        Assert.True(adok.CheckLogin());
        // A phone account's nickname defaults to "player" plus its id, and its referral code is 6
        // characters long.
        Assert.Equal((id, "player" + id, phone, 6), (adok.GetUserId(), adok.GetNickName(), adok.GetPhoneNo(), adok.GetCodeMoaref().Length));

        Assert.Equal(A.LogOutResult.success, LogOut());
        string user = RegisterUser();
        Assert.Equal(A.LogOutResult.success, LogOut());
        Assert.Equal(A.LoginResult.Fail, LoginPass(user, "wrong"));
        Assert.Equal(A.LoginResult.success, LoginPass(user, "pw1"));
        Assert.Equal(user, adok.GetUserName());
    }

    [Fact]
    public void A4_DataSyncedAndBroughtBackOnClearedDevice()
    {
        adok.SetData("coins", "10", A.SyncType.Sync);
        adok.SetData("seen", "yes", A.SyncType.Local);
        // A missing key reads as "none", not null.
        Assert.Equal(("10", "none"), (adok.GetData("coins"), adok.GetData("missing")));
        var sync = A.SyncResults.none;
        adok.OnSyncChange += r => sync = r;
        adok.SyncNow();
        EngineHost.Frame();
        // SyncNow before registering reports NotRegistered on the next frame.
        Assert.Equal(A.SyncResults.NotRegistered, sync); // waits for the player to register
        RegisterUser();
        // After registration the pending sync finishes with no further SyncNow call.
        Assert.True(EngineHost.RunUntil(() => sync == A.SyncResults.success, 3f));

        adok.ClearData();
        Assert.Equal("none", adok.GetData("coins"));
        Assert.Equal(A.SyncResults.success, Do<A.SyncResults>(h => adok.OnSyncGetChange += h.Invoke, adok.SynLastDataFromServer));
        // Only the Sync-type "coins" comes back from the server; the Local-type "seen" stays
        // "none".
        Assert.Equal(("10", "none"), (adok.GetData("coins"), adok.GetData("seen")));
    }

    [Fact]
    public void A5_LeaderboardPagedAndMyRank()
    {
        string board = NewName("b");
        // A fresh board name holds scores 10, 20 … 120 from 12 other players. With this player's
        // 65 that makes 13 entries.
        for (int i = 1; i <= 12; i++) OtherPlayer(NewName("p"), board + "=" + i * 10);
        RegisterUser();
        adok.SetData(board, "65", A.SyncType.Sync);
        Assert.Equal(A.SyncResults.success, Do<A.SyncResults>(h => adok.OnSyncChange += h.Invoke, adok.SyncNow));

        Assert.Equal(A.LeaderResults.success, Do<A.LeaderResults>(h => adok.OnLeaderChange += h.Invoke, () => adok.GetLeaderBoard(A.TimePeriod.week, board)));
        var rows = JsonDocument.Parse(adok.leaderText).RootElement;
        // The first page holds 10 rows, and the top score is 120.
        Assert.Equal((10, "120"), (rows.GetArrayLength(), rows[0].GetProperty("score").GetString()));
        Assert.Equal(A.LeaderResults.success, Do<A.LeaderResults>(h => adok.OnLeaderChange += h.Invoke, adok.GetLeaderBoardNextPage));
        // The next page holds the remaining 3 of the 13 rows.
        Assert.Equal(3, JsonDocument.Parse(adok.leaderText).RootElement.GetArrayLength());
        Assert.Equal(A.LeaderResults.success, Do<A.LeaderResults>(h => adok.OnLeaderChange += h.Invoke, adok.GetLeaderBoardPrePage));
        Assert.Equal(10, JsonDocument.Parse(adok.leaderText).RootElement.GetArrayLength());
        Assert.Equal(A.LeaderResults.success, Do<A.LeaderResults>(h => adok.OnLeaderChange += h.Invoke, () => adok.GetLeaderBoardExactPage(1)));
        // Page index 1 starts at rank 11, so pages are numbered from 0 with 10 rows each.
        Assert.Equal("11", JsonDocument.Parse(adok.leaderText).RootElement[0].GetProperty("rank").GetString());
        Assert.Empty(EngineHost.AndroidCalls); // no Android class off Android

        Assert.Equal(A.LeaderResults.success, Do<A.LeaderResults>(h => adok.OnMyLeaderChange += h.Invoke, () => adok.GetMyLeaderBoard(A.TimePeriod.day, board)));
        // Six scores beat 65 (70 through 120), so this player's rank is 7.
        Assert.Equal("7", JsonDocument.Parse(adok.myleaderText).RootElement.GetProperty("rank").GetString());
    }

    [Fact]
    public void A6_ServerDateAndTime()
    {
        Assert.Equal(A.GetDateResults.success, Do<A.GetDateResults>(h => adok.OnGetDateChange += h.Invoke, adok.GetDate));
        // The server date is expected to match the local date in yyyy-MM-dd form.
        Assert.Equal(DateTime.Now.ToString("yyyy-MM-dd"), adok.curDate);
        Assert.Equal(A.GetTimeResults.success, Do<A.GetTimeResults>(h => adok.OnGetTimeChange += h.Invoke, adok.GetTime));
        // The server date and time joined together must parse to within one minute of local time.
        Assert.True((DateTime.Now - DateTime.Parse(adok.curDate + " " + adok.curTime)).Duration() < TimeSpan.FromMinutes(1));
    }

    [Fact]
    public void A7_ChangePasswordNicknameUsernamePhone()
    {
        // Username and phone changes are refused with mustLogin before anyone is logged in.
        Assert.Equal(A.ChangeUsernameResult.mustLogin, Do<A.ChangeUsernameResult>(h => adok.OnChangeUsernameChange += h.Invoke, () => adok.ChangeUsername("x")));
        Assert.Equal(A.SetPhoneNoResult.mustLogin, Do<A.SetPhoneNoResult>(h => adok.OnSetPhoneNoChange += h.Invoke, () => adok.SetPhoneNo(NewPhone())));
        RegisterUser();
        var panel = new GameObject("ChangePassPanel").AddComponent<ChangePass>();
        (panel.adok, panel.txtResult) = (adok, Label(panel.gameObject));
        (panel.oldPass, panel.newPass) = (new GameObject("old").AddComponent<InputField>(), new GameObject("new").AddComponent<InputField>());
        EngineHost.Frame();
        // With both input fields still empty, the panel shows passIncorrect.
        panel.EditPassword();
        Shows(panel.txtResult, "changePassResult: passIncorrect");
        // Different new and repeated passwords give NotEqual.
        Assert.Equal(A.ChangePassResult.NotEqual, Do<A.ChangePassResult>(h => adok.OnChangePass += h.Invoke, () => adok.ChangePassword("pw1", "a", "b")));
        (panel.oldPass.text, panel.newPass.text) = ("wrong", "pw2");
        panel.EditPassword();
        Shows(panel.txtResult, "changePassResult: Fail");
        panel.oldPass.text = "pw1";
        panel.EditPassword();
        Shows(panel.txtResult, "changePassResult: success");

        Assert.Equal(A.ChangeNickNameResult.emptyNickName, Do<A.ChangeNickNameResult>(h => adok.OnChangeNickName += h.Invoke, () => adok.ChangeNickName(" ")));
        Assert.Equal(A.ChangeNickNameResult.success, Do<A.ChangeNickNameResult>(h => adok.OnChangeNickName += h.Invoke, () => adok.ChangeNickName(" Neo ")));
        string user = NewName("n");
        Assert.Equal(A.ChangeUsernameResult.success, Do<A.ChangeUsernameResult>(h => adok.OnChangeUsernameChange += h.Invoke, () => adok.ChangeUsername(user)));
        string phone = SetPhone();
        Assert.Equal(("Neo", user, phone), (adok.GetNickName(), adok.GetUserName(), adok.GetPhoneNo()));
        Assert.Equal(A.LogOutResult.success, LogOut());
        // Logging in with the changed username and pw2 proves both changes reached the server.
        Assert.Equal(A.LoginResult.success, LoginPass(user, "pw2"));
    }

    [Fact]
    public void A8_PasswordRecoveryByAnswerAndByPhone()
    {
        string user = RegisterUser();
        string phone = SetPhone();
        Assert.Equal(A.LogOutResult.success, LogOut());
        // SetPass is refused until a recovery step has authorised it.
        Assert.Equal(A.SetPassResult.notAuthorized, Do<A.SetPassResult>(h => adok.OnSetPassChange += h.Invoke, () => adok.SetPass("pw3")));
        Assert.Equal(A.ForgetPassResult.Fail, Do<A.ForgetPassResult>(h => adok.OnForgetPassAuthChange += h.Invoke, () => adok.ForgetPassAuth(user, "red")));
        // The account was registered with "blue", so "Blue" passing shows the answer check ignores
        // case.
        Assert.Equal(A.ForgetPassResult.success, Do<A.ForgetPassResult>(h => adok.OnForgetPassAuthChange += h.Invoke, () => adok.ForgetPassAuth(user, "Blue")));
        Assert.Equal(A.SetPassResult.success, Do<A.SetPassResult>(h => adok.OnSetPassChange += h.Invoke, () => adok.SetPass("pw3")));
        Assert.Equal(A.LoginResult.success, LoginPass(user, "pw3"));
        Assert.Equal(A.LogOutResult.success, LogOut());

        // Recovery by phone sends a new password by SMS. The old pw3 stops working, and the SMS
        // value logs in.
        Assert.Equal(A.GetPassWithPhoneResult.success, Do<A.GetPassWithPhoneResult>(h => adok.OnGetPassWithPhoneChange += h.Invoke, () => adok.GetPassWithPhone(phone)));
        Assert.Equal(A.LoginResult.Fail, LoginPass(user, "pw3"));
        Assert.Equal(A.LoginResult.success, LoginPass(user, Sms(phone)));
    }

    [Fact]
    public void A9_LeagueJoinedDataSetAndLeaderboard()
    {
        RegisterUser();
        // "aq" returns the active leagues, which here are only league "1", flagged isActive "1".
        // The "oq" call below fills the ended list, and its first id later fails with
        // LeagueExpired.
        Assert.Equal(A.GetLeagueResult.success, Do<A.GetLeagueResult>(h => adok.OnGetLeagues += h.Invoke, () => adok.GetLeagues("aq")));
        Assert.Equal(("1", "1"), (adok.MyLeagues.active.Single().id, adok.MyLeagues.active[0].isActive));
        Assert.Equal(A.GetLeagueResult.success, Do<A.GetLeagueResult>(h => adok.OnGetLeagues += h.Invoke, () => adok.GetLeagues("oq")));
        string old = adok.MyLeagues.ended[0].id;

        var panel = LeaguePanel();
        panel.Join();
        Shows(panel.txtResult, "success");
        // A second join of the same league shows AlreadyJoined.
        panel.Join();
        Shows(panel.txtResult, "AlreadyJoined");
        panel.SetData();
        Shows(panel.txtResult, "SyncLeagueResults: success");
        panel.GetData();
        // The league data read back carries this player's id.
        Shows(panel.txtResult, "\"playerId\":\"" + adok.GetUserId() + "\"");
        panel.GetLeader();
        Shows(panel.txtResult, "LeaderResults: success");
        Assert.Contains("\"playerId\":\"" + adok.GetUserId() + "\"", panel.txtResult.text);

        Assert.Equal(A.GetJoinLeagueResult.LeagueExpired, Do<A.GetJoinLeagueResult>(h => adok.OnGetJoinLeagues += h.Invoke, () => adok.JoinLeagues(old)));
    }

    [Fact]
    public void A10_RewardTakenOnceAndAddedToPlayerData()
    {
        RegisterUser();
        var panel = LeaguePanel();
        panel.Join();
        Shows(panel.txtResult, "success");
        // A score of 1000000 puts this player first in league 1 before the reward is asked for.
        Assert.Equal(A.SyncLeagueResults.success, Do<A.SyncLeagueResults>(h => adok.OnSyncLeagueChange += h.Invoke, () => adok.SetDataLeague("score", "1000000", "1", true)));
        panel.GetReward();
        Shows(panel.txtResult, "RewardResults: success");
        // Exactly one reward button is made, for reward "1" worth 100.
        var button = panel.RewardBtns.Single().GetComponent<EachRewardBtn>();
        Assert.Equal(("1", "100"), (button.RewardId, button.myCount));

        button.SetReward();
        // The second tap comes before the answer to the first, yet coins stay 100, not 200, so
        // only one claim counts.
        button.SetReward(); // tapped again before the answer
        Shows(panel.txtResult, "SetRewardResults: success");
        Assert.Equal("100", adok.GetData("coins"));
        button.SetReward();
        // Claiming the same reward again gives GetBefore and leaves coins unchanged.
        Shows(panel.txtResult, "SetRewardResults: GetBefore");
        Assert.Equal("100", adok.GetData("coins"));

        string other = OtherPlayer(NewName("p")); // takes first place, so Silver is won next
        Post("join", "token", other, "league", "1");
        // The other player's 2000000 puts this player second, so the next reward shown is Silver.
        // It adds 50, taking coins from 100 to 150.
        Post("leagueset", "token", other, "league", "1", "name", "score", "value", "2000000");
        panel.GetReward();
        Shows(panel.txtResult, "Silver");
        panel.RewardBtns.Single().GetComponent<EachRewardBtn>().SetReward();
        Shows(panel.txtResult, "SetRewardResults: success");
        Assert.Equal("150", adok.GetData("coins"));
    }

    [Fact]
    public void A11_ReferralCodeCountsAndReward()
    {
        RegisterUser();
        string[] other = Post("registeruser", "user", NewName("r"), "pass", "pw", "answer", "x", "q", "1");
        // The other account uses this player's referral code, and the first line of the answer
        // must be "1".
        Assert.Equal(new[] { "1" }, Post("moaref", "token", Field(other, "token"), "code", adok.GetCodeMoaref()).Take(1));

        Assert.Equal(A.MoarefiCountResult.success, Do<A.MoarefiCountResult>(h => adok.OnMoarefiCountChange += h.Invoke, adok.GetMoarefiCount));
        Assert.Equal(A.MoarefiCountResult.success, Do<A.MoarefiCountResult>(h => adok.OnMoarefiCountAllChange += h.Invoke, adok.GetMoarefiCountAll));
        Assert.Equal((1, 1), (adok.GetMoreafiCountVal(), adok.GetMoreafiCountValAll()));
        // One unclaimed referral reward is reported; asking again right after reports 0.
        Assert.Equal(A.MoarefiCountResult.success, Do<A.MoarefiCountResult>(h => adok.OnMoarefiSetRewardChange += h.Invoke, adok.GetMoarefiSetReward));
        Assert.Equal(1, adok.GetMoreafiSetRewardCount());
        Assert.Equal(A.MoarefiCountResult.success, Do<A.MoarefiCountResult>(h => adok.OnMoarefiSetRewardChange += h.Invoke, adok.GetMoarefiSetReward));
        Assert.Equal(0, adok.GetMoreafiSetRewardCount());

        Assert.Equal(A.CodeMoarefResult.MoarefNotExist, Do<A.CodeMoarefResult>(h => adok.OnCodeMoarefChange += h.Invoke, () => adok.SetCodeMoaref("nope")));
        Assert.Equal(A.CodeMoarefResult.success, Do<A.CodeMoarefResult>(h => adok.OnCodeMoarefChange += h.Invoke, () => adok.SetCodeMoaref(Field(other, "code"))));
        // Using a referral code a second time gives RegisteredBefore.
        Assert.Equal(A.CodeMoarefResult.RegisteredBefore, Do<A.CodeMoarefResult>(h => adok.OnCodeMoarefChange += h.Invoke, () => adok.SetCodeMoaref(Field(other, "code"))));
    }

    [Fact]
    public void A12_SecondLoginElsewhereDetected_LogOut()
    {
        string user = RegisterUser();
        var multi = A.MultiUserResult.NotInitialized;
        adok.OnMultiUserChange += r => multi = r;
        adok.CheckMultiUser();
        // The first check reports ok while this device is the only login.
        Assert.True(EngineHost.RunUntil(() => multi == A.MultiUserResult.ok, 3f));
        Post("loginpass", "user", user, "pass", "pw1"); // the same player logs in on another device
        // No further call is made after the second login, so anotherOne can only come from a
        // repeated check; up to 12 seconds of frames are allowed for it.
        Assert.True(EngineHost.RunUntil(() => multi == A.MultiUserResult.anotherOne, 12f), "periodic check");

        // Once the other login is detected this device counts as logged out, so LogOut answers
        // MustLogIn.
        Assert.Equal(A.LogOutResult.MustLogIn, LogOut());
        Assert.False(adok.CheckLogin());
        Assert.Equal(A.LoginResult.success, LoginPass(user, "pw1"));
        Assert.Equal(A.LogOutResult.success, LogOut());
        // After a normal logout, a second logout also gives MustLogIn.
        Assert.Equal(A.LogOutResult.MustLogIn, LogOut());
    }

    [Fact]
    public void A13_DeviceIdAndAndroidOnlyCallsOffAndroid()
    {
        string id = adok.GetDeviceUniqueId();
        Assert.False(string.IsNullOrEmpty(id));
        // The device id is stable across calls on the same device.
        Assert.Equal(id, adok.GetDeviceUniqueId());
        bool adEnded = false;
        adok.OnVideoAdvShowEnd += r => adEnded = true;
        adok.ShowAdd();
        EngineHost.Run(0.5f);
        // Off Android, showing an ad raises no end event within half a second.
        Assert.False(adEnded);
        // Off Android, all three permission checks report true.
        Assert.True(adok.CheckCameraAccessPermition() && adok.CheckWriteAccessPermition() && adok.CheckReadAccessPermition());
        Assert.Null(adok.GetAvatarImage());
        Assert.NotEqual(id, NewDevice().GetDeviceUniqueId());
    }
}

/*
 * Connects a Unity game to a backend service for accounts, saved key/value data, leaderboards,
 * leagues, rewards, Moaref codes and counts, server date and time, and video ads. On Android every
 * call goes to a native plugin class through AndroidJavaClass; on other platforms it goes to an
 * AdokFunc component that Initialize creates as a child object. Most operations have two halves. A
 * public request method validates input, skips the call if that operation's busy flag is already
 * set, runs Initialize if needed, starts the backend call and raises the flag. Then Update calls
 * the matching Check method every frame: it polls a status string, maps it to a result enum,
 * clears the flag on a final status and raises the operation's event. Validation failures never
 * reach the backend; an InputProblem flag makes the next Update report them through the same
 * event.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// ADOK manager
/// </summary>
public class ADokManager : MonoBehaviour
{
    /// <summary>
    /// Non-Android backend. Only Initialize assigns it, so every non-Android branch below needs
    /// Initialize to have run first. On Android it stays null.
    /// </summary>
    private AdokFunc adokFunc;
    /// <summary>
    /// Stored by GetLeaderBoard so the three page methods can resend the same period and sort keys.
    /// Until the first request is sent they hold the enum's zero value (all) and null.
    /// </summary>
    private TimePeriod LastTmePeriod;
    private string[] LastSortingData;
    /// <summary>
    /// Sent unchanged to the plugin's start call on Android and to AdokFunc.Initialize elsewhere.
    /// It must be set, for example in the Inspector, before Start runs Initialize.
    /// </summary>
    public string ApiKey = "";
    [Header("ADOK manager ver. 1.5.3")]
    [Space]
    public string myTag = "def";
    /// <summary>
    /// Last value given to OnApplicationPause. The ad result is read only on the resume transition,
    /// when this becomes false.
    /// </summary>
    bool isPaused;
    /// <summary>
    /// Android sets this only when the plugin's start call returns "1". Other platforms set it on
    /// every Initialize run. While it is false, almost every request and three Update checks call
    /// Initialize again.
    /// </summary>
    bool isInisialized;
    /// <summary>
    /// curDate and curTime are copied from the backend on every poll while a date or time request
    /// is active. They can hold an in-between value until the matching event reports success.
    /// </summary>
    public string curDate = "";
    public string curTime = "";
    private string usern;
    /// <summary>
    /// Float copy of the resend delay. GetTimeForResendCodeTaied refreshes it, and so does every
    /// poll of a running resend request. The getter casts it back to int.
    /// </summary>
    public float delayNeeded;
    /// <summary>
    /// JsonUtility fills these serializable classes by exact field name. A field whose name has no
    /// matching JSON key keeps its default, so renaming any field stops it from being filled.
    /// </summary>
    [Serializable]
    public class JoinData
    {
        public string id;
        public string joinDate;
        public string joinTime;
    }
    [Serializable]
    public class RewardData
    {
        public string id;
        public string name;
        public string des;
        public string logoAdd;
        public string startPos;
        public string endPos;
        public string time;
    }

    /// <summary>
    /// Every league field is a string, including counts, flags, dates and times, so callers parse
    /// values such as playerJoinCount or isActive themselves. Rewards and join are nested arrays
    /// read from the same JSON object.
    /// </summary>
    [Serializable]
    public class LeagueData
    {
        public string id;
        public string name;
        public string des;
        public string logoAdd;
        public string startDate;
        public string endDate;
        public string startTime;
        public string endTime;
        public string playerJoinCount;
        public string limitPlayerCount;
        public string appId;
        public string dateCreated;
        public string isAutomated;
        public string isDaily;
        public string isWeekly;
        public string isMounthly;
        public string myCount;
        public string lastCreteDate;
        public string lastCreateTime;
        public string startDay;
        public string endDay;
        public string startMounth;
        public string endMounth;
        public string isActive;
        public string data;
        public RewardData[] Rewards;
        public JoinData[] join;
    }
    /// <summary>
    /// Root type for MyLeagues, parsed in CheckGetLeagues from LeaguesResultJsonString. Leagues
    /// come in three separate arrays, ended, active and commingSoon, plus a result string.
    /// </summary>
    [Serializable]
    public class LeaguesJson
    {
        public string result;
        public LeagueData[] ended;
        public LeagueData[] active;
        public LeagueData[] commingSoon;
    }

    /// <summary>
    /// Root type for rewardsJson, parsed on a successful reward poll. The reward array must sit
    /// under a JSON key named "result" to be read.
    /// </summary>
    [Serializable]
    public class RewardJson
    {
        public EachReward[] result;
    }
    [Serializable]
    public class EachReward
    {
        public string id;
        public string name;
        public string des;
        public string logoAdd;
        public string rewardName;
        public string myCount;
        public string kind;
        public string flname;
        public string leagueCount;
    }
    /// <summary>
    /// Passed to DebugMode during Initialize on both platforms. Changing it later has no effect
    /// until Initialize runs again.
    /// </summary>
    public bool IsDebug;
    /// <summary>
    /// Set by the login methods when validation fails. CheckLoginResult then reports loginResult
    /// once and clears both this flag and IsLogin without asking the backend.
    /// </summary>
    bool InputProblemLogin;
    bool InputProblemForgetPassword;

    #region leader board

    /// <summary>
    /// check container
    /// </summary>
    bool IsLeaderCatch;
    /// <summary>
    /// Raw leaderboard text from the backend, refreshed on every poll while a paged leaderboard
    /// request is active. Read it after OnLeaderChange reports success.
    /// </summary>
    public string leaderText = "";
    private LeaderResults leaderResults = LeaderResults.none;

    /// <summary>
    /// Zero-based index of the page last requested. GetLeaderBoard resets it to 0, and the page
    /// methods move it only after their range test passes.
    /// </summary>
    private int curPage;
    /// <summary>
    /// Page count reported by the backend. -1 means no leaderboard poll has stored a count yet:
    /// maxPageCount then returns -1, and the next-page and exact-page methods reject every page.
    /// </summary>
    private int _maxPage = -1;

    #endregion
    #region mi leader board
    /// <summary>
    /// check container
    /// </summary>
    bool IsMyLeaderCatch;
    public string myleaderText = "";

    private LeaderResults MyleaderResults = LeaderResults.none;
    #endregion
    #region sync data
    /// <summary>
    /// check container
    /// </summary>
    bool IsSyncData;
    /// <summary>
    /// Written by SyncNow and CheckSyncData, and by SetData when initialization fails. It is
    /// reported only through CheckSyncData while IsSyncData is set.
    /// </summary>
    private SyncResults syncResult = SyncResults.none;
    #endregion
    #region register
    /// <summary>
    /// check container
    /// </summary>
    bool IsRegister;
    /// <summary>
    /// Marks that registerResult holds a local validation error, so CheckRegisterResult reports it
    /// without polling the backend.
    /// </summary>
    bool InputProblemRegister;

    private RegisterResult registerResult = RegisterResult.none;
    #endregion

    #region Loging
    
    /// <summary>
    /// Busy flag shared by both login methods. A second login of either kind is ignored while it is
    /// set.
    /// </summary>
    bool IsLogin;
    /// <summary>
    /// check container
    /// </summary>
    private LoginResult loginResult = LoginResult.none;
    #endregion


    #region getCodeTaied
    /// <summary>
    /// check container
    /// </summary>
    private bool IsGetCodeTaied;
    /// <summary>
    /// Login and register code checks have separate busy flags but share codeTaiedResult and
    /// OnCodeTaiedChange. A handler cannot tell from the value which check produced it.
    /// </summary>
    private bool IsGetCodeTaiedLogin;
    private CodeTaiedResult codeTaiedResult = CodeTaiedResult.none;

    /// <summary>
    /// Resend requests have their own flag, result and event, so a resend can run while a code
    /// check is pending.
    /// </summary>
    private bool IsGetResendCodeTaied;
    private CodeTaiedResult codeTaiedResendResult = CodeTaiedResult.none;
    #endregion

    #region CheckMultiUser
    bool IsCheckMultiUser;
    /// <summary>
    /// Starts at NotInitialized, not at a none value. CheckMultiUserData passes it to
    /// OnMultiUserChange every frame.
    /// </summary>
    private MultiUserResult getMultiUser = MultiUserResult.NotInitialized;

    #endregion

    /// <summary>
    /// Sent to the backend at start. Changing it after Initialize has no effect until Initialize
    /// runs again.
    /// </summary>
    public bool CanSkipAds;
    /// <summary>
    /// Set by ShowAdd only on Android. OnApplicationPause reads the ad result only while it is set,
    /// and clears it when it does.
    /// </summary>
    private bool IsShowAdv;
    /// <summary>
    /// process means no ad result is waiting. OnApplicationPause or ShowAdd stores a final value;
    /// Update hands it to OnVideoAdvShowEnd and puts process back.
    /// </summary>
    private AdvsResults adresult = AdvsResults.process;

    #region sync get data
    /// <summary>
    /// check container
    /// </summary>
    bool IsSyncGetData;
    /// <summary>
    /// Result of the download request started by SynLastDataFromServer. It is kept apart from
    /// syncResult so an upload and a download can be polled at the same time.
    /// </summary>
    private SyncResults syncGetResult = SyncResults.none;
    #endregion

    #region SyncDate
    bool IsGetDate;
    /// <summary>
    /// Written by GetDate and CheckGetDate. Its none member is the enum's zero value, unlike most
    /// result enums in this class.
    /// </summary>
    private GetDateResults getDateResults = GetDateResults.none;
    #endregion

    #region SyncTime
    bool IsGetTime;
    private GetTimeResults getTimeResults = GetTimeResults.none;
    #endregion



    #region ChagePass
    /// <summary>
    /// check container
    /// </summary>
    bool IsChangePass;
    bool InputProblemChangePass;
    /// <summary>
    /// Has no initializer, so before the first ChangePassword call it holds the zero member,
    /// NotInitialized.
    /// </summary>
    private ChangePassResult changePassResult;
    #endregion

    #region ChangeNickName
    /// <summary>
    /// check container
    /// </summary>
    bool IsChangeNickName;
    bool InputProblemChangeNickName;
    /// <summary>
    /// Has no initializer, so it starts at NotInitialized, the enum's zero member. ChangeNickName
    /// resets it to none on each accepted call.
    /// </summary>
    private ChangeNickNameResult changeNickNameResult;
    #endregion



    #region GetLeagues
    /// <summary>
    /// Has no initializer, so it starts at NotInitialized. GetLeagues resets it to none before each
    /// request.
    /// </summary>
    private GetLeagueResult getLeagueResultResult;
    bool IsGetLeagues;
    /// <summary>
    /// League JSON returned by the backend, refreshed on every poll of a leagues request. It feeds
    /// MyLeagues on success.
    /// </summary>
    public string LeaguesResultJsonString = "";
    /// <summary>
    /// Replaced only on a success poll. After a failure it keeps the previous parse, which is null
    /// before the first success.
    /// </summary>
    public LeaguesJson MyLeagues;
    #endregion

    #region GetJoinLeagues
    private GetJoinLeagueResult GetJoinLeagueResultResult;
    bool IsGetJoinLeagues;
    /// <summary>
    /// Join response text, refreshed on every poll of a join request, whatever the status.
    /// </summary>
    public string JoinLeaguesResultJsonString = "";
    #endregion

    #region GetLeagueDatas
    private GetSavedLeagueDataResult getSavedLeagueDataResult;
    bool IsGetSavedLeagueDatas;
    /// <summary>
    /// On every poll this holds the same string as the status, so on success it contains the saved
    /// league data that CheckGetLeagueDatas splits into pairs.
    /// </summary>
    public string LeagueDatasResultJsonString = "";
    #endregion


    #region SetLeagueData sync
    /// <summary>
    /// check container
    /// </summary>
    bool IsSyncDataLeague;
    /// <summary>
    /// Becomes none and is polled only when SetDataLeague is called with IsSyncNow true. Setting a
    /// value without syncing never touches it.
    /// </summary>
    private SyncLeagueResults syncResultLeague = SyncLeagueResults.none;
    #endregion


    #region leader board Leagues
    /// <summary>
    /// check container
    /// </summary>
    bool IsLeaderLeagueCatch;
    /// <summary>
    /// League leaderboard text, copied from the backend on every poll of a league leaderboard
    /// request.
    /// </summary>
    public string LeaderLeagueJsonText = "";
    private LeaderResults leaderLeagueResults = LeaderResults.none;

    #endregion



    #region getreward
    /// <summary>
    /// check container
    /// </summary>
    bool IsRewardCatch;
    /// <summary>
    /// Reward text from the backend, refreshed on every poll of a reward request. It is parsed into
    /// rewardsJson only on success.
    /// </summary>
    public string RewardJsonText = "";
    private RewardResults rewardResults = RewardResults.none;
    /// <summary>
    /// Replaced only when a reward poll returns "1". It keeps the previous list otherwise.
    /// </summary>
    public RewardJson rewardsJson;
    #endregion


    #region setreward
    /// <summary>
    /// check container
    /// </summary>
    bool IsSetRewardCatch;
    private SetRewardResults setRewardResults = SetRewardResults.none;
    #endregion

    #region CodeMoraef
    /// <summary>
    /// check container
    /// </summary>
    bool IsCodeMoaref;
    private CodeMoarefResult codeMoarefResult = CodeMoarefResult.none;
    #endregion


    #region GetMoarefiCount
    /// <summary>
    /// check container
    /// </summary>
    bool IsMoarefCount;
    /// <summary>
    /// Cached by GetMoreafiCountVal. The count request itself never writes it, so call that getter
    /// after OnMoarefiCountChange reports success.
    /// </summary>
    public int MorefiCount;
    private MoarefiCountResult MoarefCountResult = MoarefiCountResult.none;
    #endregion

    #region GetMoarefiCountAll
    /// <summary>
    /// check container
    /// </summary>
    bool IsMoarefCountAll;
    /// <summary>
    /// Cached by GetMoreafiCountValAll after a count-all request succeeds. The request never fills
    /// it directly.
    /// </summary>
    public int MorefiCountAll;
    private MoarefiCountResult MoarefCountResultAll = MoarefiCountResult.none;
    #endregion



    #region GetMoarefiSetReward
    /// <summary>
    /// check container
    /// </summary>
    bool IsMoarefSetReward;
    private MoarefiCountResult MoarefiSetRewardResult = MoarefiCountResult.none;
    /// <summary>
    /// Cached by GetMoreafiSetRewardCount. The request and check methods never write it.
    /// </summary>
    public int MoarefiSetReward;
    #endregion

    #region ForgetPassword
    bool isForgetPassAuth;
    ForgetPassResult forgetPassResult = ForgetPassResult.none;
    /// <summary>
    /// Public, unlike the other input-problem flags. CheckForgetPassResult reads it every frame and
    /// clears it after reporting forgetPassResult once.
    /// </summary>
    public bool InputProblemForgetPass;
    #endregion

    #region SetNewPass

    bool isSetPass;
    SetPassResult setPassResult = SetPassResult.none;
    /// <summary>
    /// Set by SetPass for an empty password or a missing local authorization. CheckSetPassResult
    /// then reports setPassResult once without polling.
    /// </summary>
    bool InputProblemSetPass;
    #endregion

    #region GetPassWithPhone
    bool isGetPassWithPhone;
    GetPassWithPhoneResult getPassWithPhoneResult = GetPassWithPhoneResult.none;
    /// <summary>
    /// Set by GetPassWithPhone when the phone number fails its local checks. The next Update
    /// reports it once through OnGetPassWithPhoneChange.
    /// </summary>
    bool InputProblemGetPassWithPhone;
    #endregion


    #region ChangeUsername


    bool isChangeUsername;
    ChangeUsernameResult changeUsernameResult = ChangeUsernameResult.none;
    /// <summary>
    /// Also set when ChangeUsername finds no logged-in user, so mustLogin goes through the same
    /// one-time report as a validation error.
    /// </summary>
    bool InputProblemChangeUsername;
    #endregion

    #region SetPhoneNo

    bool isSetPhoneNo;
    SetPhoneNoResult setPhoneNoResult = SetPhoneNoResult.none;
    /// <summary>
    /// Set for a bad phone number or a missing login. CheckSetPhoneNoResult reports
    /// setPhoneNoResult once and clears this flag and isSetPhoneNo.
    /// </summary>
    bool InputProblemSetPhoneNo;
    #endregion

    #region SetPhoneNoCheckCodeTaied

    private bool IsGetCodeTaiedSetPhoneNo;
    /// <summary>
    /// Result of the phone-change code check. It is separate from codeTaiedResult, so register and
    /// login code checks never overwrite it.
    /// </summary>
    private CodeTaiedResult codeTaiedResultSetPhoneNo = CodeTaiedResult.none;
    #endregion

    #region Logout
    bool IsLogOut;
    /// <summary>
    /// Reported through OnLogOutChange. LogOut resets it to none only when no logout is already
    /// running.
    /// </summary>
    LogOutResult logOutResult = LogOutResult.none;

    #endregion

    /// <summary>
    /// Resets the page count and runs Initialize once when the component starts. A request made
    /// earlier also runs Initialize through its own check.
    /// </summary>
    private void Start()
    {
        _maxPage = -1; //* max page not important now
        Initialize();
    }

    /// <summary>
    /// Starts the backend for the current platform, then stores three local values. On Android it
    /// passes ApiKey, an orientation code, CanSkipAds, the Unity activity and myTag to the plugin,
    /// and counts as initialized only if the plugin returns "1". Elsewhere it creates a child
    /// object carrying AdokFunc once and always counts as initialized. It can run many times, from
    /// requests, from three Update checks and from ClearData; each successful run resets "ccpn" and
    /// "ccp" to "0" and "sqqi" to "-1".
    /// </summary>
    protected void Initialize()
    {
		//* check os to  find os if build is android or others naming maybe changed
		if (Application.platform == RuntimePlatform.Android)
        {
            // The current Unity activity is read from the UnityPlayer class and passed to the
            // plugin's start call.
            AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer"); //* iniialize unity player, just open activity over unity activity
            AndroidJavaObject activity = up.GetStatic<AndroidJavaObject>("currentActivity"); //* unity player activity
            AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter"); //* initialize computing activity
            string orientation = ""; //* orentatin to load data
            // Only ScreenOrientation.Portrait sends "pr". Every other value, including upside-down
            // portrait and auto-rotation, is sent as "ln".
            if (Screen.orientation == ScreenOrientation.Portrait) //* check orentatin
            {
                orientation = "pr";
            }
            else
            {
                orientation = "ln";
            }
            // On Android, debug mode is set before start. On other platforms it must come after
            // the AdokFunc creation, because DebugMode then calls adokFunc directly.
            DebugMode(IsDebug); //* if debud



            string state = starter.CallStatic<string>("start", ApiKey, orientation, CanSkipAds, activity, myTag); //* initalize plugin
                
            // Any other return leaves isInisialized false. The local values below are then not
            // stored, and the next request, or the next Update, repeats the whole start call.
            if (state == "1") //* check state for runs correctly
            {
                isInisialized = true;

				// Runs only after a successful start; its return value is ignored.
				starter.CallStatic("GetClassName");
				
            }
        }
        else
        {
            // Prevents a second child object when Initialize runs again. On a repeat run the
            // existing AdokFunc is initialized once more instead.
            if (adokFunc==null)
            {
                GameObject adokFuncObject = new GameObject();
                adokFuncObject.AddComponent<AdokFunc>();
                adokFuncObject.name = "adokFunc";
                // FindObjectOfType returns some active ADokManager in the scene. With several
                // managers present, the new child may be parented under a different one than this
                // instance.
                ADokManager parent = FindObjectOfType<ADokManager>();
                if (parent!=null)
                {
                    adokFuncObject.transform.parent = parent.transform;
                }
                
                adokFunc = adokFuncObject.GetComponent<AdokFunc>();
            }

            // Off Android the flag is set before AdokFunc.Initialize runs and does not depend on
            // its outcome.
            isInisialized = true;
            string orentation = "pc";
            // Off Android the orientation is always "pc" and no tag is sent.
            adokFunc.Initialize(ApiKey, orentation, CanSkipAds);

            DebugMode(IsDebug);
        }

        if (!isInisialized)
        {
            return;
        }
        // Stored with SyncType.Local, so no server sync starts. Because this runs after every
        // successful Initialize, a lazy re-initialization or ClearData also resets the "ccp" value
        // that SetPass needs to be "1".
        SetData("ccpn", "0", SyncType.Local);
        SetData("ccp", "0", SyncType.Local);
        SetData("sqqi", "-1", SyncType.Local);
    }

    /// <summary>
    /// On Android a new plugin class handle is created per call. Elsewhere adokFunc must already
    /// exist, which Initialize ensures by calling this only after creating it.
    /// </summary>
    private void DebugMode(bool isOn)
    {
        if (Application.platform == RuntimePlatform.Android) //* debud mode for test orginixation mostly
        {
            AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
            starter.CallStatic("DebugMode", isOn);
        }
        else
        {
            adokFunc.DebugMode(isOn);
        }
    }

    /// <summary>
    /// Android only, with no platform check and no Initialize call. It asks the plugin to open an
    /// activity by a fixed package name.
    /// </summary>
    public void OpenActivity() //* start computing activity check
    {
        AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
        starter.CallStatic("OpenActivity", "com.evlarel.adokbfa");
    }

    /// <summary>
    /// Runs every poll once per frame, so each pending operation gets at most one status read per
    /// frame. The ad result comes first and only if a handler is subscribed; without one it waits
    /// in adresult. CheckLoginResult, CheckMultiUserData and CheckLogOutResult call Initialize
    /// themselves, so while Android start keeps failing it is retried every frame.
    /// </summary>
    void Update()
    {
        if ((adresult != AdvsResults.process)&& (OnVideoAdvShowEnd != null))
        {
            OnVideoAdvShowEnd(adresult); //* check advs watching
            // Resetting to process prevents the same ad result from reaching the handler again on
            // the next frame.
            adresult = AdvsResults.process;
        }
        CheckSyncData();
        CheckLeaderCatch();
        CheckRegisterResult();
        CheckCodeTaiedResult();
        CheckLoginResult();
        CheckSyncGetData();
        CheckMyLeaderCatch();
        CheckGetDate();
        CheckGetTime();
        
        CheckMultiUserData();
        CheckChangePasswordResult();
        CheckChangeNickNameResult();
        CheckGetLeagues();
        CheckJoinLeagues();
        CheckGetLeagueDatas();
        CheckSyncDataLeague();
        CheckLeaderLeagueCatch();
        CheckRewardCatch();
        CheckSetRewardCatch();
        CheckCodeMoarefResult();
        CheckCodeTaiedResendResult();
        CheckCodeTaiedResultLogin();
        CheckGetMoarefiCount();
        CheckGetMoarefiCountAll();
        CheckGetMoarefiSetReward();

        CheckForgetPassResult();
        CheckSetPassResult();
        CheckGetPassWithPhoneResult();
        CheckChangeUsernameResult();

        CheckSetPhoneNoResult();
        SetPhoneNoCheckCodeTaiedResult();
        CheckLogOutResult();
    }


    /// <summary>
    /// check app read/write pemmition valid or not it is not true
    /// </summary>
    /// <returns></returns>
    public bool CheckFilePermission()
    {
        // This method and ShowAccessFilePermittion call the Android plugin with no platform
        // branch. The read, write, camera and phone-state checks further down do branch: off
        // Android they return true or do nothing.
        if (!isInisialized)
        {
            Initialize();
        }
        AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
        return starter.CallStatic<bool>("CheckFileAccessPermission");
    }

    /// <summary>
    /// ask user for pemmition
    /// </summary>
    public void ShowAccessFilePermittion()
    {
        if (!isInisialized)
        {
            Initialize();
        }
        AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
        starter.CallStatic("ShowFileAccessPermission");
    }

    /// <summary>
    /// create avtar image from gallery or camera
    /// </summary>
    public void AvatarCaptureImage()
    {
        // Android only. On other platforms only the Initialize call takes effect, and
        // GetAvatarImage returns null.
        if (!isInisialized)
        {
            Initialize();
        }
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
            starter.CallStatic("CaptureImage");
        }
    }

    /// <summary>
    /// get it when user has finished chooseing avatar
    /// </summary>
    public Texture2D GetAvatarImage()
    {
        // Call after the capture or choose flow has finished. The plugin returns "-1" while no
        // image path is available.
        if (!isInisialized)
        {
            Initialize();
        }
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
            string path = starter.CallStatic<string>("GetAvatarImage");
            if (path == "-1")
            {
                return (null);
            }
            else
            {
                // File.ReadAllBytes throws if the returned path cannot be read, and this method
                // does not catch it.
                byte[] bytes = File.ReadAllBytes(path);

                // 512x512 is only a starting size: LoadImage replaces the texture contents and
                // size with the decoded image.
                Texture2D avatar = new Texture2D(512, 512, TextureFormat.ARGB32, false);
                avatar.LoadImage(bytes);

                return (avatar);
            }
        }
        else return null;
    }

    /// <summary>
    /// open gallery if needed for only choose
    /// </summary>
    public void AvatarChooseImage()
    {
        // Android only. It opens image selection through the plugin, and GetAvatarImage later
        // returns the chosen file.
        if (!isInisialized)
        {
            Initialize();
        }
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
            starter.CallStatic("ChooseImage");
        }
    }

    /// <summary>
    /// information of leader board change
    /// </summary>
    public event OnLeaderChangeDelegate OnLeaderChange;

    /// <summary>
    /// page count not for no setted after end catch information
    /// </summary>
    public int maxPageCount
    {
        // While _maxPage is -1 it returns -1 without asking the backend. After the first
        // leaderboard poll has stored a count, every read makes a fresh backend call and
        // overwrites _maxPage, so reading it in a loop costs one native call per read on Android.
        get
        {
            AndroidJavaClass starter = Application.platform == RuntimePlatform.Android ? new AndroidJavaClass("evlarel.com.adok.starter") : null;
            if (_maxPage == -1)
            {
                return (-1);
            }
            else
            {
                _maxPage = Application.platform == RuntimePlatform.Android ? starter.CallStatic<int>("GetLeaderPageCount") : adokFunc.GetLeaderPageCount();
                return (_maxPage);
            }
        }
    }

    /// <summary>
    /// Polls the request started by GetLeaderBoard or any page method. Status, text and page count
    /// are all read on every poll, even while loading. "1" success, "0" Fail and "-1"
    /// NotInitialized end the request; "2" keeps it running. Any other string leaves leaderResults
    /// and the busy flag unchanged, so polling continues.
    /// </summary>
    void CheckLeaderCatch()
    {
        if (IsLeaderCatch)
        {
            string res = "";
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
                res = starter.CallStatic<string>("LeaderResult");
                leaderText = starter.CallStatic<string>("GetLeaderResult");
                _maxPage = starter.CallStatic<int>("GetLeaderPageCount");
            }
            else
            {
                res = adokFunc.LeaderResult();
                leaderText = adokFunc.GetLeaderResult();
                _maxPage = adokFunc.GetLeaderPageCount();
            }
            switch (res)
            {
                case "-1":
                    IsLeaderCatch = false;
                    leaderResults = LeaderResults.NotInitialized;
                    break;
                case "0":
                    IsLeaderCatch = false;
                    leaderResults = LeaderResults.Fail;
                    break;
                case "2":

                    leaderResults = LeaderResults.Loading;

                    break;
                case "1":
                    IsLeaderCatch = false;
                    leaderResults = LeaderResults.success;
                    
                    break;
            }
            // Because request methods reset the result to none, the handler is silent until the
            // first listed status, then is called every frame while loading and once for the final
            // status.
            if ((leaderResults != LeaderResults.none) && (OnLeaderChange != null))
            {
                OnLeaderChange(leaderResults);
            }
        }
    }

    /// <summary>
    /// get leader borad information
    /// </summary>
    /// <param name="timePeriod">time period for leader board like what time have value</param>
    /// <param name="DataName">data to be sort</param>
    public void GetLeaderBoard(TimePeriod timePeriod, params string[] DataName)
    {
        // A call made while a leaderboard request is running is ignored, and nothing reports the
        // ignored call.
        if (!IsLeaderCatch)
        {
            leaderResults = LeaderResults.none;
            string time = "0";
            // The period goes to the backend as text matching its TimePeriod number: all "0", day
            // "1", week "2", mounth "3". An undefined enum value falls back to "0".
            switch (timePeriod)//* check time period
            {
                case TimePeriod.all:
                    time = "0";
                    break;

                case TimePeriod.day:
                    time = "1";
                    break;

                case TimePeriod.week:
                    time = "2";
                    break;

                case TimePeriod.mounth:
                    time = "3";
                    break;
            }
            if (!isInisialized)
            {
                Initialize();
            }

            if (isInisialized)
            {
                // Period and sort keys are stored only when the request is actually sent, so the
                // page methods always repeat a request the backend received.
                LastTmePeriod = timePeriod;
                LastSortingData = DataName;
                curPage = 0;
                IsLeaderCatch = true;
                if (Application.platform == RuntimePlatform.Android)
                {
                    AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
                    // A new leaderboard always starts at page 0.
                    starter.CallStatic("GetLeaderBoard", time, 0, DataName);
                }
                else
                {
                    adokFunc.GetLeaderBoard(time, 0, DataName);
                }
            }
            else
            {
                leaderResults = LeaderResults.NotInitialized;
            }
        }
    }

    /// <summary>
    /// for next Page
    /// </summary>
    public void GetLeaderBoardNextPage()//* get next page of board that is bigger
    {
        // Ignored while a request runs or when the next page would reach _maxPage. Example: with
        // _maxPage 3 the page goes 0 to 1 to 2, and a further call does nothing. While _maxPage is
        // -1 the test 1 < -1 fails, so nothing happens before the first poll.
        if(!IsLeaderCatch)
        {
            if ((curPage + 1) < _maxPage)
            {
                // curPage advances before the initialization check. If initialization fails here,
                // the index has moved without a page being requested.
                curPage++;
                leaderResults = LeaderResults.none;
                string time = "0";
                switch (LastTmePeriod)
                {
                    case TimePeriod.all:
                        time = "0";
                        break;

                    case TimePeriod.day:
                        time = "1";
                        break;

                    case TimePeriod.week:
                        time = "2";
                        break;

                    case TimePeriod.mounth:
                        time = "3";
                        break;
                }
                if (!isInisialized)
                {
                    Initialize();
                }

                if (isInisialized)
                {
                    IsLeaderCatch = true;
                    if (Application.platform == RuntimePlatform.Android)
                    {
                        AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
                        starter.CallStatic("GetLeaderBoard", time, curPage, LastSortingData);
                    }
                    else
                    {
                        adokFunc.GetLeaderBoard(time, curPage, LastSortingData);
                    }
                }
                else
                {
                    leaderResults = LeaderResults.NotInitialized;
                }
            }
        }
    }

    /// <summary>
    /// for prev page: get next page of board that is smaller
    /// </summary>
    public void GetLeaderBoardPrePage()
    {
        if (!IsLeaderCatch)
        {
            // Stops at page 0. Unlike the next-page test, it never consults _maxPage.
            if ((curPage - 1) >= 0)
            {
                curPage--;
                leaderResults = LeaderResults.none;
                string time = "0";
                switch (LastTmePeriod)
                {
                    case TimePeriod.all:
                        time = "0";
                        break;

                    case TimePeriod.day:
                        time = "1";
                        break;

                    case TimePeriod.week:
                        time = "2";
                        break;

                    case TimePeriod.mounth:
                        time = "3";
                        break;
                }
                if (!isInisialized)
                {
                    Initialize();
                }

                if (isInisialized)
                {
                    IsLeaderCatch = true;
                    if (Application.platform == RuntimePlatform.Android)
                    {
                        AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
                        starter.CallStatic("GetLeaderBoard", time, curPage, LastSortingData);
                    }
                    else
                    {
                        adokFunc.GetLeaderBoard(time, curPage, LastSortingData);
                    }
                }
                else
                {
                    leaderResults = LeaderResults.NotInitialized;
                }
            }
        }
    }

    /// <summary>
    /// moving direect in board
    /// </summary>
    /// <param name="page">page number to moving</param>
    public void GetLeaderBoardExactPage(int page)//* show ddirect page of leader board
    {
        if (!IsLeaderCatch)
        {
            // The upper bound comes from maxPageCount, so the backend is asked for a fresh count.
            // Example: with 5 pages, 0 to 4 are accepted and 5 is ignored. While the count is
            // still -1, every page fails the test.
            if (page >= 0 && page < maxPageCount )//* check for valid input
            {
                curPage = page;
                leaderResults = LeaderResults.none;
                string time = "0";
                switch (LastTmePeriod)
                {
                    case TimePeriod.all:
                        time = "0";
                        break;

                    case TimePeriod.day:
                        time = "1";
                        break;

                    case TimePeriod.week:
                        time = "2";
                        break;

                    case TimePeriod.mounth:
                        time = "3";
                        break;
                }
                if (!isInisialized)
                {
                    Initialize();
                }

                if (isInisialized)
                {
                    IsLeaderCatch = true;
                    if (Application.platform == RuntimePlatform.Android)
                    {
                        AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
                        starter.CallStatic("GetLeaderBoard", time, curPage, LastSortingData);
                    }
                    else
                    {
                        adokFunc.GetLeaderBoard(time, curPage, LastSortingData);
                    }
                }
                else
                {
                    leaderResults = LeaderResults.NotInitialized;
                }
            }
        }
    }

    /// <summary>
    /// container for get my leader borad
    /// </summary>
    public event OnMyLeaderChangeDelegate OnMyLeaderChange;

    /// <summary>
    /// for get my rank in borad
    /// </summary>
    /// <param name="timePeriod">time period</param>
    /// <param name="DataName">data</param>
    public void GetMyLeaderBoard(TimePeriod timePeriod, params string[] DataName)
    {
        // Has its own busy flag and result, so it can run alongside the paged board. It sends no
        // page number and leaves LastTmePeriod, LastSortingData and curPage untouched.
        if (!IsMyLeaderCatch)
        {
            MyleaderResults = LeaderResults.none;
            string time = "0";
            switch (timePeriod)
            {
                case TimePeriod.all:
                    time = "0";
                    break;

                case TimePeriod.day:
                    time = "1";
                    break;

                case TimePeriod.week:
                    time = "2";
                    break;

                case TimePeriod.mounth:
                    time = "3";
                    break;
            }
            if (!isInisialized)
            {
                Initialize();
            }

            if (isInisialized)
            {
                IsMyLeaderCatch = true;
                if (Application.platform == RuntimePlatform.Android)
                {
                    AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
                    starter.CallStatic("GetMyLeaderBoard", time, DataName);
                }
                else
                {
                    adokFunc.GetMyLeaderBoard(time, DataName);
                }
            }
            else
            {
                MyleaderResults = LeaderResults.NotInitialized;
            }
        }
    }

    /// <summary>
    /// Same status codes as CheckLeaderCatch: "1", "0" and "-1" end the request, and "2" keeps it
    /// running. The player's own board text is copied into myleaderText on every poll.
    /// </summary>
    void CheckMyLeaderCatch()
    {
        if (IsMyLeaderCatch)
        {
            string res = "";
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
                res = starter.CallStatic<string>("MyLeaderResult");
               myleaderText = starter.CallStatic<string>("GetMyLeaderResult");
            }
            else
            {
                res = adokFunc.MyLeaderResult();
                myleaderText = adokFunc.GetMyLeaderResult();
            }
            switch (res)
            {
                case "-1":
                    IsMyLeaderCatch = false;
                    MyleaderResults = LeaderResults.NotInitialized;
                    break;
                case "0":
                    IsMyLeaderCatch = false;
                    MyleaderResults = LeaderResults.Fail;
                    break;
                case "2":
                    MyleaderResults = LeaderResults.Loading;
                    break;
                case "1":
                    IsMyLeaderCatch = false;
                    MyleaderResults = LeaderResults.success;
                    break;
            }
            if ((MyleaderResults != LeaderResults.none) && (OnMyLeaderChange != null))
            {
                OnMyLeaderChange(MyleaderResults);
            }
        }
    }

    /// <summary>
    /// when sync data is done it show
    /// </summary>
    public event OnSyncChangeDelegate OnSyncChange;

    /// <summary>
    /// Only "-1", "0" and "1" end the sync. "2" and "3" (NotRegistered) leave IsSyncData set, so
    /// NotRegistered is reported every frame until a final status arrives.
    /// </summary>
    void CheckSyncData()
    {
        if (IsSyncData)
        {
            string res = "";
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
                res = starter.CallStatic<string>("SyncResult");
            }
            else
            {
                res = adokFunc.SyncResult();
            }
            switch (res)
            {
                case "-1":
                    IsSyncData = false;
                    syncResult = SyncResults.NotInitialized;
                    break;
                case "0":
                    IsSyncData = false;
                    syncResult = SyncResults.Fail;
                    break;
                case "1":
                    IsSyncData = false;
                    syncResult = SyncResults.success;
                    break;
                case "2":
                    syncResult = SyncResults.Loading;
                    break;
                case "3":
                    syncResult = SyncResults.NotRegistered;
                    break;
            }
            if ((syncResult != SyncResults.none) && (OnSyncChange != null))
            {
                OnSyncChange(syncResult);
            }
        }
    }

    /// <summary>
    /// set a data to be  sort after run
    /// </summary>
    /// <param name="DataName">Name of data</param>
    /// <param name="DataValue">value of data</param>
    /// <param name="syncType">sync type now or after</param>
    public void SetData(string DataName, string DataValue, SyncType syncType)
    {
        // Stores one named value through the backend. With SyncType.Sync the Android plugin is
        // asked to sync at once; the non-Android path receives the enum itself. No busy flag is
        // raised, so even an immediate sync is not polled by CheckSyncData; only SyncNow starts
        // that polling. On failed initialization the NotInitialized written to syncResult reaches
        // a handler only if a SyncNow poll is already running.
        if (!isInisialized)
        {
            Initialize();
        }
        if (isInisialized)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
                bool syncNow = false;
                if (syncType == SyncType.Sync)
                {
                    syncNow = true; // now sync
                }
                starter.CallStatic("SetDataUnity", DataName, DataValue, syncNow); //* sync data to be included into orientation data and sorted in begining
            }
            else
            {
                adokFunc.SetData(DataName, DataValue, syncType);
            }
        }
        else
        {
            syncResult = SyncResults.NotInitialized;
        }
    }

    /// <summary>
    /// get a data of data to be sort
    /// </summary>
    /// <param name="DataName">Name of data</param>
    /// <returns>set value</returns>
    public string GetData(string DataName)
    {
        // Synchronous read. An unknown key returns whatever the backend gives; this method adds no
        // default of its own.
        if (!isInisialized)
        {
            Initialize();
        }
        if (isInisialized)
        {
            string r = "";
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
                r = starter.CallStatic<string>("GetData", DataName); //* get a data
            }
            else
            {
                r = adokFunc.GetData(DataName);
            }
            return (r);
        }
        else
        {
            // Returns the four-character text "null", not a null reference, so a caller testing
            // for null will not see the failure.
            return ("null");
        }
    }

    /// <summary>
    /// for sync all data to server when register
    /// </summary>
    public void SyncNow()
    {
        // The busy flag is raised after the backend call and the result reset to none. The first
        // report therefore comes from the next Update's poll.
        if (!IsSyncData)
        {
            if (!isInisialized)
            {
                Initialize();
            }
            if (isInisialized)
            {
                if (Application.platform == RuntimePlatform.Android)
                {
                    AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
                    starter.CallStatic("SyncNow"); //* sync data from all data is sunc or not
                }
                else
                {
                    adokFunc.SyncNow();
                }
                syncResult = SyncResults.none;
                IsSyncData = true;
            }
            else
            {
                syncResult = SyncResults.NotInitialized;
            }
        }
    }

    /// <summary>
    /// container to now when register is done
    /// </summary>
    public event OnRegisterChangeDelegate OnRegisterChange;
    /// <summary>
    /// Trims the number, then checks in order: it must not be empty, must be exactly 11 characters,
    /// and must start with '0'. For example, "01234567890" passes; a 10-character string, or one
    /// starting with '1', gives PhoneNoProblem. The characters are not checked to be digits, and
    /// the backend gets the untrimmed string.
    /// </summary>
    public void RegisterPlayer(string PhoneNo) //* used for registering 
    {
        InputProblemRegister = false;
        if (!IsRegister)
        {
            registerResult = RegisterResult.none;
            if (!isInisialized)
            {
                Initialize();
            }
            if (isInisialized)
            {
                // Validation errors also raise IsRegister, so the error comes back through
                // OnRegisterChange on the next frame rather than as a return value.
                if(PhoneNo.Trim()=="")
                {
                    InputProblemRegister = true;
                    registerResult = RegisterResult.PhoneNoProblem;
                    IsRegister = true;
                }
                else if (PhoneNo.Trim().Length != 11)
                {
                    InputProblemRegister = true;
                    registerResult = RegisterResult.PhoneNoProblem;
                    IsRegister = true;
                }
                else if (PhoneNo.Trim()[0] != '0')
                {
                    InputProblemRegister = true;
                    registerResult = RegisterResult.PhoneNoProblem;
                    IsRegister = true;
                }
                else
                {
                    if (Application.platform == RuntimePlatform.Android)
                    {
                        AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
                        starter.CallStatic("RegisterUser", PhoneNo);//* register with pone NO
                    }
                    else
                    {
                        adokFunc.RegisterPlayer(PhoneNo);
                    }
                    IsRegister = true;
                }
            }
            else
            {
                registerResult = RegisterResult.NotInitialized;
            }
        }
    }

    /// <summary>
    /// Checks in order and stops at the first failure. The username must be non-empty, must not
    /// start with '0' and must not contain "+98". The password must be non-empty and equal the
    /// confirmation after trimming. The answer must be non-empty. The stored "sqqi" value must not
    /// be "", "none" or "-1". Initialize stores "-1" there, so a caller must store another value
    /// under "sqqi" with SetData first. Only username, password and answer are sent.
    /// </summary>
    public void RegisterPlayer(string userName, string pass, string passConfirm,string answer) //* used for registering 
    {
        InputProblemRegister = false;
        if (!IsRegister)
        {
            registerResult = RegisterResult.none;
            if (!isInisialized)
            {
                Initialize();
            }
            // Read before the isInisialized test. If initialization failed, GetData returns
            // "null", but the branch that uses it is then skipped.
            string question = GetData("sqqi");
            if (isInisialized)
            {
                #region check parameters
                if (userName.Trim() == "")
                {
                    InputProblemRegister = true;
                    registerResult = RegisterResult.UserNameProblem;
                    IsRegister = true;
                }
                else if (userName.Trim()[0] == '0')
                {
                    InputProblemRegister = true;
                    registerResult = RegisterResult.UserNameProblem;
                    IsRegister = true;
                }
                else if (userName.Trim().Contains("+98"))
                {
                    InputProblemRegister = true;
                    registerResult = RegisterResult.UserNameProblem;
                    IsRegister = true;
                }
                else if (pass.Trim() == "")
                {
                    InputProblemRegister = true;
                    registerResult = RegisterResult.PassProblem;
                    IsRegister = true;
                }
                else if (pass.Trim() != passConfirm.Trim())
                {
                    InputProblemRegister = true;
                    registerResult = RegisterResult.PassProblem;
                    IsRegister = true;
                }
                else if (answer.Trim() == "")
                {
                    InputProblemRegister = true;
                    registerResult = RegisterResult.SecurityQuestionProblem;
                    IsRegister = true;
                }
                else if (question == "" || question == "none" || question == "-1")
                {
                    InputProblemRegister = true;
                    registerResult = RegisterResult.SecurityQuestionProblem;
                    IsRegister = true;
                }
                #endregion
                else
                {
                    if (Application.platform == RuntimePlatform.Android)
                    {
                        AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
                        starter.CallStatic("RegisterUserWithUserPass", userName, pass,answer);//* register with username and pass
                    }
                    else
                    {
                        adokFunc.RegisterPlayer(userName, pass, answer);
                    }
                    IsRegister = true;
                }
            }
            else
            {
                registerResult = RegisterResult.NotInitialized;
            }
        }
    }

    /// <summary>
    /// A validation error is reported once without contacting the backend. Otherwise "1" success,
    /// "5" alreadyRegistered, "-2" Exsist, "-3" Fail and "-1" NotInitialized end the request, while
    /// "2" keeps it polling. An unlisted string leaves the flag set and reports the last stored
    /// result.
    /// </summary>
    void CheckRegisterResult()
    {
        if (IsRegister)
        {
            
            if (InputProblemRegister)
            {
                IsRegister = false;
                InputProblemRegister = false;
                if (OnRegisterChange != null)
                    OnRegisterChange(registerResult);
            }
            else
            {
                string res = "";
                if (Application.platform == RuntimePlatform.Android)
                {
                    AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
                    res = starter.CallStatic<string>("RegisterResult");
                }
                else
                {
                    res = adokFunc.RegisterResult();
                }
                switch (res)
                {
                    case "-1":
                        registerResult = RegisterResult.NotInitialized;
                        IsRegister = false;
                        break;
                    case "5":
                        registerResult = RegisterResult.alreadyRegistered;
                        IsRegister = false;
                        break;
                    case "-2":
                        registerResult = RegisterResult.Exsist;
                        IsRegister = false;
                        break;
                    case "2":
                        registerResult = RegisterResult.Loading;
                        IsRegister = true;
                        break;
                    case "-3":
                        registerResult = RegisterResult.Fail;
                        IsRegister = false;
                        break;
                    case "1":
                        registerResult = RegisterResult.success;
                        IsRegister = false;
                        break;
                }
                if ((registerResult != RegisterResult.none) && (OnRegisterChange != null))
                {
                    OnRegisterChange(registerResult);
                }
            }
        }
    }
    /// <summary>
    /// Makes no Initialize call. On non-Android platforms it needs adokFunc, so Initialize must
    /// have run first.
    /// </summary>
    public string getSecurityQuestion()//* get security question for model
    {
        string r = "";
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
            r = starter.CallStatic<string>("getSecurityQuestion");
        }
        else
        {
            r = adokFunc.getSecurityQuestion();
        }

        return (r);
    }

    /// <summary>
    /// container to know when login result is ready
    /// </summary>
    public event OnLoginChangeDelegate OnLoginChange;
    /// <summary>
    /// Validation runs before the busy check, so an invalid number overwrites loginResult and is
    /// reported even while a login is in flight. The number rules are the same as in
    /// RegisterPlayer(PhoneNo): trimmed, 11 characters, leading '0'.
    /// </summary>
    public void LoginUser(string PhoneNo)
    {
        InputProblemLogin = false;
        #region check parameters
        if (PhoneNo.Trim() == "")
        {
            InputProblemLogin = true;
            loginResult = LoginResult.PhoneNoProblem;
            IsLogin = true;
        }
        else if (PhoneNo.Trim().Length != 11)
        {
            InputProblemLogin = true;
            loginResult = LoginResult.PhoneNoProblem;
            IsLogin = true;
        }
        else if (PhoneNo.Trim()[0] != '0')
        {
            InputProblemLogin = true;
            loginResult = LoginResult.PhoneNoProblem;
            IsLogin = true;
        }
        #endregion
        else
        {
            if (!IsLogin)
            {
                loginResult = LoginResult.none;
                if (!isInisialized)
                {
                    Initialize();
                }
                if (isInisialized)
                {
                    IsLogin = true;
                    if (Application.platform == RuntimePlatform.Android)
                    {
                        AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
                        starter.CallStatic("LoginUser", PhoneNo); //* login just with phoneiNo
                    }
                    else
                    {
                        adokFunc.LoginUser(PhoneNo);
                    }
                }
                else
                {
                    loginResult = LoginResult.NotInitialized;
                }
            }
        }
    }

    /// <summary>
    /// Only checks that the fields are not empty. An empty username gives UsernameProblem before
    /// the password is examined. The backend receives the untrimmed strings.
    /// </summary>
    public void LoginUserWithPass(string username,string pass) //* login with username and pass
    {

        InputProblemLogin = false;
        #region check parameters
        if (username.Trim() == "")
        {
            InputProblemLogin = true;
            loginResult = LoginResult.UsernameProblem;
            IsLogin = true;
        }
        else if (pass.Trim() == "")
        {
            InputProblemLogin = true;
            loginResult = LoginResult.PassProblem;
            IsLogin = true;
        }
        #endregion
        else
        {
            if (!IsLogin)
            {
                loginResult = LoginResult.none;
                if (!isInisialized)
                {
                    Initialize();
                }
                if (isInisialized)
                {
                    IsLogin = true;
                    if (Application.platform == RuntimePlatform.Android)
                    {
                        AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
                        starter.CallStatic("LoginUserWithPass", username, pass);
                    }
                    else
                    {
                        adokFunc.LoginUserWithPass(username,pass);
                    }
                }
                else
                {
                    loginResult = LoginResult.NotInitialized;
                }
            }
        }
    }

    /// <summary>
    /// Calls Initialize every frame while not initialized. A validation error is reported once and
    /// both flags are cleared. Otherwise, while a login runs, "1" success, "5" alreadyRegistered,
    /// "-2" Fail, "-3" notExsist and "-1" NotInitialized end it, and "2" keeps polling.
    /// </summary>
    void CheckLoginResult()
    {
        if (!isInisialized)
        {
            Initialize();
        }
        if (InputProblemLogin)
        {
            IsLogin = false;
            InputProblemLogin = false;
            if (OnLoginChange != null)
                OnLoginChange(loginResult);
        }
        else
        {
            if (IsLogin)
            {
                string res = "";
                if (Application.platform == RuntimePlatform.Android)
                {
                    AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
                    res = starter.CallStatic<string>("LoginResult");
                }
                else
                {
                    res = adokFunc.LoginResult();
                }
                switch (res)
                {
                    case "-1":
                        IsLogin = false;
                        loginResult = LoginResult.NotInitialized;
                        break;
                    case "5":
                        IsLogin = false;
                        loginResult = LoginResult.alreadyRegistered;
                        break;
                    case "2":
                        loginResult = LoginResult.Loading;
                        break;
                    case "-2":
                        IsLogin = false;
                        loginResult = LoginResult.Fail;
                        break;
                    case "-3":
                        IsLogin = false;
                        loginResult = LoginResult.notExsist;
                        break;
                    case "1":
                        IsLogin = false;
                        loginResult = LoginResult.success;
                        break;
                }
                if ((loginResult != LoginResult.none) && (OnLoginChange != null))
                {
                    OnLoginChange(loginResult);
                }
            }
        }
    }


    /// <summary>
    /// check login on device or not is there any player login
    /// </summary>
    /// <returns></returns>
    public bool CheckLogin()
    {
        // Synchronous query with no Initialize call. ChangeUsername and SetPhoneNo rely on it to
        // decide whether to report mustLogin.
        bool r = false;
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
            r = starter.CallStatic<bool>("IsLogined");
        }
        else
        {
            r = adokFunc.IsLogined();
        }

        return (r);
    }

    /// <summary>
    /// check for read storage premmition
    /// </summary>
    /// <returns></returns>
    public bool CheckReadAccessPermition()
    {
        // Off Android this and the write, camera and phone-state checks always return true, and
        // the matching Request methods do nothing.
        bool r = false;
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
            r = starter.CallStatic<bool>("isReadStoragePermissionGranted");
        }
        else
        {
            r = true;
        }

        return (r);
    }

    /// <summary>
    /// if premittion is not gerentd so request it for user
    /// </summary>
    public void RequestReadAccessPermition()//* request READ sdk storage if is not valid
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
            starter.CallStatic("RequestReadStoragePermission");
        }
    }


    /// <summary>
    /// check for write accesss in storge device
    /// </summary>
    /// <returns></returns>
    public bool CheckWriteAccessPermition()//* check for permition to save data
    {
        bool r = false;
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
            r = starter.CallStatic<bool>("isWriteStoragePermissionGranted");
        }
        else
        {
            r = true;
        }

        return (r);
    }

    /// <summary>
    /// request for premmition for writting
    /// </summary>
    public void RequestWriteAccessPermition()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
            starter.CallStatic("RequestWriteStoragePermission");
        }
    }

    /// <summary>
    /// check for camera accesss in storge device
    /// </summary>
    /// <returns></returns>
    public bool CheckCameraAccessPermition()
    {
        bool r = false;
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
            r = starter.CallStatic<bool>("isCameraPermissionGranted");
        }
        else
        {
            r = true;
        }

        return (r);
    }

    /// <summary>
    /// request for premmition for camera
    /// </summary>
    public void RequestCameraAccessPermition()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
            starter.CallStatic("RequestCameraPermission");
        }
    }

    /// <summary>
    /// check premmition for check device id
    /// </summary>
    /// <returns></returns>
    public bool CheckPhoneStatePermition()
    {
        bool r = false;
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
            r = starter.CallStatic<bool>("isPhoneStatePermissionGranted");
        }
        else
        {
            r = true;
        }

        return (r);
    }

    /// <summary>
    /// request premmition to get device id
    /// </summary>
    public void RequestPhoneStatePermition()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
            starter.CallStatic("RequestPhoneStatePermission");
        }
    }

    /// <summary>
    /// container of codecheck ed
    /// </summary>
    public event OnCodeTaieChangeDelegate OnCodeTaiedChange;
    /// <summary>
    /// check proper data of code
    /// </summary>
    /// <param name="CodeTaied"></param>
    public void CheckCodeTaied(string CodeTaied)
    {
        // Raises the busy flag with no initialization or busy check, so a repeat call restarts the
        // backend check. codeTaiedResult is not reset to none; until a listed status arrives, each
        // poll passes the previous check's value to OnCodeTaiedChange.
        IsGetCodeTaied = true;
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
            starter.CallStatic("RegisterCheckCodeTaied", CodeTaied);
        }
        else
        {
            adokFunc.RegisterCheckCodeTaied(CodeTaied);
        }
    }

    /// <summary>
    /// "-2" and "-3" both map to Fail, "-4" to Incorrect and "1" to success. "2" keeps the check
    /// running.
    /// </summary>
    void CheckCodeTaiedResult()
    {
        if (IsGetCodeTaied)
        {
            string res = "";
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
                res = starter.CallStatic<string>("RegisterCheckCodeTaiedResult");
            }
            else
            {
                res = adokFunc.RegisterCheckCodeTaiedResult();
            }

            switch (res)
            {
                case "-1":
                    IsGetCodeTaied = false;
                    codeTaiedResult = CodeTaiedResult.NotInitialized;
                    break;
                case "2":
                    codeTaiedResult = CodeTaiedResult.Loading;
                    break;
                case "-2":
                    IsGetCodeTaied = false;
                    codeTaiedResult = CodeTaiedResult.Fail;
                    break;
                case "-3":
                    IsGetCodeTaied = false;
                    codeTaiedResult = CodeTaiedResult.Fail;
                    break;
                case "-4":
                    IsGetCodeTaied = false;
                    codeTaiedResult = CodeTaiedResult.Incorrect;
                    break;
                case "1":
                    IsGetCodeTaied = false;
                    codeTaiedResult = CodeTaiedResult.success;
                    break;
            }
            if ((codeTaiedResult != CodeTaiedResult.none) && (OnCodeTaiedChange != null))
            {
                OnCodeTaiedChange(codeTaiedResult);
            }
        }
    }

    /// <summary>
    /// Same flow as CheckCodeTaied but calls the login variant of the backend check. It writes into
    /// the shared codeTaiedResult and event.
    /// </summary>
    public void CheckCodeTaiedLogin(string CodeTaied)//* like last on but with differnt .proc (in java)
    {
        IsGetCodeTaiedLogin = true;
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
            starter.CallStatic("LoginCheckCodeTaied", CodeTaied);
        }
        else
        {
            adokFunc.LoginCheckCodeTaied(CodeTaied);
        }
    }

    /// <summary>
    /// Uses the same code mapping as CheckCodeTaiedResult. Because it shares the result field, a
    /// register check and a login check running together can overwrite each other's reported value.
    /// </summary>
    void CheckCodeTaiedResultLogin()//* its like upper one
    {
        if (IsGetCodeTaiedLogin)
        {
            string res = "";
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
                res = starter.CallStatic<string>("LoginCheckCodeTaiedResult");
            }
            else
            {
                res = adokFunc.LoginCheckCodeTaiedResult();
            }

            switch (res)
            {
                case "-1":
                    IsGetCodeTaiedLogin = false;
                    codeTaiedResult = CodeTaiedResult.NotInitialized;
                    break;
                case "2":
                    codeTaiedResult = CodeTaiedResult.Loading;
                    break;
                case "-2":
                    IsGetCodeTaiedLogin = false;
                    codeTaiedResult = CodeTaiedResult.Fail;
                    break;
                case "-3":
                    IsGetCodeTaiedLogin = false;
                    codeTaiedResult = CodeTaiedResult.Fail;
                    break;
                case "-4":
                    IsGetCodeTaiedLogin = false;
                    codeTaiedResult = CodeTaiedResult.Incorrect;
                    break;
                case "1":
                    IsGetCodeTaiedLogin = false;
                    codeTaiedResult = CodeTaiedResult.success;
                    break;
            }
            if ((codeTaiedResult != CodeTaiedResult.none) && (OnCodeTaiedChange != null))
            {
                OnCodeTaiedChange(codeTaiedResult);
            }
        }
    }

    /// <summary>
    /// Ignored while a resend is running. The result is reported through OnResendCodeTaiedChange,
    /// not the code-check event.
    /// </summary>
    public void ResendCodeTaied()
    {
        if (!IsGetResendCodeTaied)
        {
            codeTaiedResendResult = CodeTaiedResult.none;
            if (!isInisialized)
            {
                Initialize();
            }
            if (isInisialized)
            {
                IsGetResendCodeTaied = true;
                if (Application.platform == RuntimePlatform.Android)
                {
                    AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
                    starter.CallStatic("ResendCodeTaied");
                }
                else
                {
                    adokFunc.ResendCodeTaied();
                }
            }
            else
            {
                codeTaiedResendResult = CodeTaiedResult.NotInitialized;
            }
        }
    }

    public event OnResendCodeTaieChangeDelegate OnResendCodeTaiedChange; //* to know when aresend code tasies the whole result is ready for follwing

    /// <summary>
    /// time betwwen generating codes by each other
    /// </summary>
    /// <returns></returns>
    public int GetTimeForResendCodeTaied()
    {
        // Returns the backend's wait time and caches it in delayNeeded. The int cast drops any
        // fraction.
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
            delayNeeded = starter.CallStatic<int>("getDelayNeeded");
        }
        else
        {
            delayNeeded = adokFunc.GetTimeForResendCodeTaied();
        }

        return ((int)delayNeeded);
    }

    /// <summary>
    /// Here "-4" maps to MustWait, where the other code checks map it to Incorrect. delayNeeded is
    /// refreshed on every poll, so a countdown can follow it while the request runs.
    /// </summary>
    void CheckCodeTaiedResendResult()
    {
        if (IsGetResendCodeTaied)
        {
            string res = "";
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
                res = starter.CallStatic<string>("ResendCodeTaiedResult");
                delayNeeded = starter.CallStatic<int>("getDelayNeeded");
            }
            else
            {
                res = adokFunc.ResendCodeTaiedResult();
                delayNeeded = adokFunc.GetTimeForResendCodeTaied();
            }

            switch (res)
            {
                case "-1":
                    IsGetResendCodeTaied = false;
                    codeTaiedResendResult = CodeTaiedResult.NotInitialized;
                    break;
                case "2":
                    codeTaiedResendResult = CodeTaiedResult.Loading;
                    break;
                case "-2":
                    IsGetResendCodeTaied = false;
                    codeTaiedResendResult = CodeTaiedResult.Fail;
                    break;
                case "-3":
                    IsGetResendCodeTaied = false;
                    codeTaiedResendResult = CodeTaiedResult.Fail;
                    break;
                case "-4":
                    IsGetResendCodeTaied = false;
                    codeTaiedResendResult = CodeTaiedResult.MustWait;
                    break;
                case "1":
                    IsGetResendCodeTaied = false;
                    codeTaiedResendResult = CodeTaiedResult.success;
                    break;
            }
            if ((codeTaiedResendResult != CodeTaiedResult.none) && (OnResendCodeTaiedChange != null))
            {
                OnResendCodeTaiedChange(codeTaiedResendResult);
            }
        }
    }

    /// <summary>
    /// get nickname of curneremt device in sdk
    /// </summary>
    /// <returns></returns>
    public string GetNickName()
    {
        // This getter and the next ones read the backend's current session synchronously, with no
        // Initialize call. Off Android they need adokFunc, so call them after Initialize.
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
            return starter.CallStatic<string>("GetNickName");
        }
        else
        {
            return adokFunc.GetNickName();
        }
    }

    /// <summary>
    /// get phne No  of curneremt device in sdk
    /// </summary>
    /// <returns></returns>
    public string GetPhoneNo()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
            return starter.CallStatic<string>("GetPhoneNo");
        }
        else
        {
            return adokFunc.GetPhoneNo();
        }
    }

    /// <summary>
    /// get user name  of curneremt device in sdk
    /// </summary>
    /// <returns></returns>
    public string GetUserName()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
            return starter.CallStatic<string>("GetUserName");
        }
        else
        {
            return adokFunc.GetUserName();
        }
    }


    public string GetCodeMoaref()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
            return starter.CallStatic<string>("GetCodeMoaref");
        }
        else
        {
            return adokFunc.GetCodeMoaref();
        }
    }

    /// <summary>
    /// get user id  of curneremt device in sdk
    /// </summary>
    /// <returns></returns>
    public string GetUserId()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
            return starter.CallStatic<string>("GetPLayerId");
        }
        else
        {
            return adokFunc.GetPLayerId();
        }
    }

    /// <summary>
    /// clear current device seeing btw primary data it will be sorted primary data: in Android 
    /// </summary>
    public void ClearData()
    {
        // The Android branch is empty, so only the non-Android backend is affected. It clears
        // AdokFunc's cache, then runs Initialize, which reuses the existing child object and
        // stores the three default local values again.
        if (Application.platform == RuntimePlatform.Android)
        {

        }
        else
        {
            adokFunc.ClearCatch();
            Initialize();
        }
    }

    public event OnMultiUserChangeDelegate OnMultiUserChange;//* container for new login

    /// <summary>
    /// check for new login by each oter
    /// </summary>
    public void CheckMultiUser()
    {
        // Starts the backend's multi-user check. CheckMultiUserData reads the result every frame,
        // whether or not this was called.
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
            starter.CallStatic("CheckMultiUser");
        }
        else
        {
            adokFunc.CheckMultiUser();
        }
    }
    /// <summary>
    /// Has no busy flag. It reads the multi-user status every frame and calls OnMultiUserChange
    /// every frame with getMultiUser, whether or not the value changed. Off Android it reads the
    /// ConcurentUser member of AdokFunc directly. An unlisted status keeps the previous value,
    /// which starts as NotInitialized.
    /// </summary>
    void CheckMultiUserData()
    {
        
        if(!isInisialized)
        {
            Initialize();
        }
        if (isInisialized)
        {
            string res;
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
                res = starter.CallStatic<string>("CheckMultiUserData");
            }
            else
            {
                res = adokFunc.ConcurentUser;
            }
            switch (res)
            {
                case "1":
                    getMultiUser = MultiUserResult.ok;
                    break;
                case "2":
                    getMultiUser = MultiUserResult.Loading;
                    break;
                case "3":
                    getMultiUser = MultiUserResult.anotherOne;
                    break;
                case "4":
                    getMultiUser = MultiUserResult.Fail;
                    break;
            }
        }
        else
        {
            getMultiUser = MultiUserResult.NotInitialized;
        }
        if (OnMultiUserChange != null)
        {
            OnMultiUserChange(getMultiUser);
        }
    }


    /// <summary>
    /// when a advs is watched 
    /// </summary>
    public event OnVideoAdvShowEndDelegate OnVideoAdvShowEnd;

    /// <summary>
    /// show adverising
    /// </summary>
    public void ShowAdd()
    {
        // Off Android nothing is shown and IsShowAdv is cleared at once, so adresult stays process
        // and OnVideoAdvShowEnd is never raised. If initialization fails, adresult becomes
        // NotInitialized and the next Update delivers that.
        adresult = AdvsResults.process;
        if (!isInisialized)
        {
            Initialize();
        }
        if (isInisialized)
        {
            IsShowAdv = true;
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
                starter.CallStatic("ShowAdv");
            }
            else
            {
                IsShowAdv = false;
            }
        }
        else
        {
            adresult = AdvsResults.NotInitialized;
        }
    }

    /// <summary>
    /// The ad result is read only on the resume transition after ShowAdd on Android; if the app is
    /// never paused and resumed, the result is never read. "0" is Skiped, "1" and "2" are both
    /// ShowComplete, and "-1", "3" or anything else is Error. ShowCompleteAndClicked is never
    /// assigned in this class. The next Update delivers the value.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        isPaused = pauseStatus;

        if (!isPaused)
        {
            if (IsShowAdv)
            {
                IsShowAdv = false;
                string res = "";


                if (Application.platform == RuntimePlatform.Android)
                {
                    AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
                    res = starter.CallStatic<string>("AdvsResult");
                }
                switch (res)
                {
                    case "-1":
                        adresult = AdvsResults.Error;
                        break;
                    case "0":
                        adresult = AdvsResults.Skiped;
                        break;
                    case "1":
                        adresult = AdvsResults.ShowComplete;
                        break;
                    case "2":
                        adresult = AdvsResults.ShowComplete;
                        break;
                    case "3":
                        adresult = AdvsResults.Error;
                        break;
                    default:
                        adresult = AdvsResults.Error;
                        break;

                }
            }
        }
    }

    /// <summary>
    /// container when sync get data | update data from server has done
    /// </summary>
    public event OnSyncGetChangeDelegate OnSyncGetChange;//* syn data to get data from server

    /// <summary>
    /// Download counterpart of SyncNow, with its own flag and result. The busy flag is raised
    /// before the backend call.
    /// </summary>
    public void SynLastDataFromServer() //* get data syn from game to game, server 
    {
        if (!IsSyncGetData)
        {
            syncGetResult = SyncResults.none;
            if (!isInisialized)
            {
                Initialize();
            }
            if (isInisialized)
            {
                IsSyncGetData = true;
                if (Application.platform == RuntimePlatform.Android)
                {
                    AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
                    starter.CallStatic("UpdateDataFromServer");
                }
                else
                {
                    adokFunc.UpdateDataFromServer();
                }
            }
            else
            {
                syncGetResult = SyncResults.NotInitialized;
            }
        }
    }

    /// <summary>
    /// "1" success, "-2" Fail and "-1" NotInitialized end the download, and "2" keeps it polling.
    /// Any other string leaves the request running with the last result.
    /// </summary>
    void CheckSyncGetData()
    {
        string res = "";
        if (IsSyncGetData)
        {
            
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
                res = starter.CallStatic<string>("GetLastDataResult");
            }
            else
            {
                res = adokFunc.GetLastDataResult();
            }
            switch (res)
            {
                case "-1":
                    IsSyncGetData = false;
                    syncGetResult = SyncResults.NotInitialized;
                    break;
                case "-2":
                    IsSyncGetData = false;
                    syncGetResult = SyncResults.Fail;
                    break;
                case "1":
                    IsSyncGetData = false;
                    syncGetResult = SyncResults.success;
                    break;
                case "2":
                    syncGetResult = SyncResults.Loading;
                    break;
            }
            if ((syncGetResult != SyncResults.none) && (OnSyncGetChange != null))
            {
                OnSyncGetChange(syncGetResult);
            }
        }

    }

    /// <summary>
    /// container for when get date is ready
    /// </summary>
    public event OnGetDateChangeDelegate OnGetDateChange;

    /// <summary>
    /// getting data from server
    /// </summary>
    public void GetDate()
    {
        // The busy flag is raised before initialization and lowered again if it fails.
        // NotInitialized is then stored but never passed to OnGetDateChange.
        if (!IsGetDate)
        {
            IsGetDate = true;
            getDateResults = GetDateResults.none;
            if (!isInisialized)
            {
                Initialize();
            }
            if (isInisialized)
            {
                if (Application.platform == RuntimePlatform.Android)
                {
                    AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
                    starter.CallStatic("GetDate");
                }
                else
                {
                    adokFunc.GetDate();
                }
            }
            else
            {
                IsGetDate = false;
                getDateResults = GetDateResults.NotInitialized;
            }
        }
    }
    /// <summary>
    /// Any status other than "-1", "-2" or "2" counts as success, including an empty string.
    /// curDate is copied on every poll, so it is only reliable after success.
    /// </summary>
    void CheckGetDate()
    {
        string res = "";
        if (IsGetDate)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
                res = starter.CallStatic<string>("GetDateResult");
                curDate = starter.CallStatic<string>("GetCurDate");
            }
            else
            {
                res = adokFunc.GetDateResult();
                curDate = adokFunc.curDate;
            }
            switch (res)
            {
                case "-1":
                    IsGetDate = false;
                    getDateResults = GetDateResults.NotInitialized;
                    break;
                case "-2":
                    IsGetDate = false;
                    getDateResults = GetDateResults.Error;
                    break;
                case "2":
                    getDateResults = GetDateResults.Loading;
                    break;
                default:
                    IsGetDate = false;
                    getDateResults = GetDateResults.success;
                    break;
            }
            if ((getDateResults != GetDateResults.none) && (OnGetDateChange != null))
                OnGetDateChange(getDateResults);
        }
    }

    /// <summary>
    /// container for geting time from server
    /// </summary>
    public event OnGetTimeChangeDelegate OnGetTimeChange;

    /// <summary>
    /// geting time from server
    /// </summary>
    public void GetTime()
    {
        // Same pattern as GetDate. The busy flag is cleared again on failed initialization, so no
        // event reports that case.
        if (!IsGetTime)
        {
            IsGetTime = true;
            getTimeResults = GetTimeResults.none;
            if (!isInisialized)
            {
                Initialize();
            }
            if (isInisialized)
            {
                if (Application.platform == RuntimePlatform.Android)
                {
                    AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
                    starter.CallStatic("GetTime");
                }
                else
                {
                    adokFunc.GetTime();
                }
            }
            else
            {
                IsGetTime = false;
                getTimeResults = GetTimeResults.NotInitialized;
            }
        }
    }
    /// <summary>
    /// As in CheckGetDate, any status other than "-1", "-2" or "2" counts as success. curTime is
    /// updated on every poll.
    /// </summary>
    void CheckGetTime()
    {
        string res = "";
        if (IsGetTime)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
                res = starter.CallStatic<string>("GetTimeResult");
                curTime = starter.CallStatic<string>("GetCurTime");
            }
            else
            {
                res = adokFunc.GetTimeResult();
                curTime = adokFunc.curTime;
            }
            switch (res)
            {
                case "-1":
                    IsGetTime = false;
                    getTimeResults = GetTimeResults.NotInitialized;
                    break;
                case "-2":
                    IsGetTime = false;
                    getTimeResults = GetTimeResults.Error;
                    break;
                case "2":
                    getTimeResults = GetTimeResults.Loading;
                    break;
                default:
                    IsGetTime = false;
                    getTimeResults = GetTimeResults.success;
                    break;
            }
            if ((getTimeResults != GetTimeResults.none) && (OnGetTimeChange != null))
                OnGetTimeChange(getTimeResults);
        }
    }

    /// <summary>
    /// container for chang pass
    /// </summary>
    public event OnChangePassDelegate OnChangePass;

    /// <summary>
    /// change the pass
    /// </summary>
    /// <param name="oldPass"></param>
    /// <param name="newPass"></param>
    /// <param name="newPassConfrimed"></param>
    public void ChangePassword(string oldPass, string newPass, string newPassConfrimed)
    {
        // An empty old or new password gives passIncorrect, and a mismatch after trimming gives
        // NotEqual. The backend receives the untrimmed old and new passwords, not the
        // confirmation.
        if (!IsChangePass)
        {
            changePassResult = ChangePassResult.none;
            if (!isInisialized)
            {
                Initialize();
            }
            if (isInisialized)
            {
                #region check parameters
                if (oldPass.Trim() == "")
                {
                    changePassResult = ChangePassResult.passIncorrect;
                    InputProblemChangePass = true;
                    IsChangePass = true;
                }
                else if (newPass.Trim() == "")
                {
                    changePassResult = ChangePassResult.passIncorrect;
                    InputProblemChangePass = true;
                    IsChangePass = true;
                }
                else if (newPass.Trim() != newPassConfrimed.Trim())
                {
                    changePassResult = ChangePassResult.NotEqual;
                    InputProblemChangePass = true;
                    IsChangePass = true;
                }
                #endregion
                else
                {

                    if (Application.platform == RuntimePlatform.Android)
                    {
                        AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
                        starter.CallStatic("ChangePassword", oldPass, newPass);
                    }
                    else
                    {
                        adokFunc.ChangePassword(oldPass, newPass);
                    }
                    IsChangePass = true;
                }
            }
            else
            {
                changePassResult = ChangePassResult.NotInitialized;
            }
        }
    }

    void CheckChangePasswordResult()
    {
        
        if (IsChangePass)
        {
            
                string res = "";
            // For a validation error res stays "", no case matches, and the event below carries
            // the result ChangePassword stored. From the backend, "1" success, "-4" Fail and "-1"
            // NotInitialized end the request, and "2" keeps it running. Off Android the status
            // comes from AdokFunc's ChangePassResult member.
            if (InputProblemChangePass)
            {
                IsChangePass = false;
                InputProblemChangePass = false;
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
                res = starter.CallStatic<string>("ChangePasswordResult");
            }
            else
            {
                res = adokFunc.ChangePassResult;
            }
            switch (res)
                {
                    case "-1":
                        changePassResult = ChangePassResult.NotInitialized;
                        IsChangePass = false;
                        break;
                    case "-4":
                        changePassResult = ChangePassResult.Fail;
                        IsChangePass = false;
                        break;
                    case "1":
                        changePassResult = ChangePassResult.success;
                        IsChangePass = false;
                        break;
                    case "2":
                        changePassResult = ChangePassResult.Loading;
                        break;

                }
                if ((changePassResult != ChangePassResult.none) && (OnChangePass != null))
                {
                    OnChangePass(changePassResult);
                }
            
        }
    }

    /// <summary>
    /// cotainer for nick name change check
    /// </summary>
    public event OnChangeNickNameDelegate OnChangeNickName;

    /// <summary>
    /// Only checks that the trimmed nickname is not empty. The untrimmed name is what the backend
    /// receives.
    /// </summary>
    public void ChangeNickName(string newNickName)
    {
        if (!IsChangeNickName)
        {
            changeNickNameResult = ChangeNickNameResult.none;
            if (!isInisialized)
            {
                Initialize();
            }
            if (isInisialized)
            {
                if (newNickName.Trim() == "")
                {
                    changeNickNameResult = ChangeNickNameResult.emptyNickName;
                    InputProblemChangeNickName = true;
                    IsChangeNickName = true;
                }
                else
                {

                    if (Application.platform == RuntimePlatform.Android)
                    {
                        AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
                        starter.CallStatic("ChangeNickName", newNickName);
                    }
                    else
                    {
                        adokFunc.ChangeNickName(newNickName);
                    }
                    IsChangeNickName = true;
                }
            }
            else
            {
                changeNickNameResult = ChangeNickNameResult.NotInitialized;
            }
        }
    }

    void CheckChangeNickNameResult()
    {
        if (IsChangeNickName)
        {
                string res = "";
            if (InputProblemChangeNickName)
            {
                IsChangeNickName = false;
                InputProblemChangeNickName = false;
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
                res = starter.CallStatic<string>("ChangeNickNameResult");
            }
            else
            {
                res = adokFunc.ChangeNickNameResult;
            }
            // int.TryParse writes 0 when parsing fails, replacing the -4 start value. An empty or
            // non-numeric status therefore matches no case; for a validation error, that is how
            // emptyNickName reaches the event unchanged.
            int resultCode = -4;
                int.TryParse(res, out resultCode);
                switch (resultCode)
                {
                    case -1:
                        changeNickNameResult = ChangeNickNameResult.NotInitialized;
                        IsChangeNickName = false;
                        break;
                    case -4:
                        changeNickNameResult = ChangeNickNameResult.Fail;
                        IsChangeNickName = false;
                        break;
                    case 1:
                        changeNickNameResult = ChangeNickNameResult.success;
                        IsChangeNickName = false;
                        break;
                    case 2:
                        changeNickNameResult = ChangeNickNameResult.Loading;
                        break;

                }
                if ((changeNickNameResult != ChangeNickNameResult.none) && (OnChangeNickName != null))
                {
                    OnChangeNickName(changeNickNameResult);
                }
            
        }
    }


    /// <summary>
    /// container for chekck get league resutl on server
    /// </summary>
    public event OnGetLeaguesDelegate OnGetLeagues;
    /// <summary>
    /// get league result on server
    /// </summary>
    /// <param name="Type">Type of league, like nq: next, oq: old, aq: active</param>
    public void GetLeagues(string Type)
    {
        // The Type text goes to the backend unchanged; this method does not check it.
        if (!IsGetLeagues)
        {
            getLeagueResultResult = GetLeagueResult.none;
            if (!isInisialized)
            {
                Initialize();
            }
            if (isInisialized)
            {
                IsGetLeagues = true;
                if (Application.platform == RuntimePlatform.Android)
                {
                    AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
                    starter.CallStatic("GetLeaguesData", Type);
                }
                else
                {
                    adokFunc.GetLeaguesData(Type);
                }
            }
            else
            {
                getLeagueResultResult = GetLeagueResult.NotInitialized;
            }
        }
    }

    /// <summary>
    /// The try block makes a JSON parse error or a native call exception end the request as Fail,
    /// reported once.
    /// </summary>
    void CheckGetLeagues()
    {
        try
        {
            if (IsGetLeagues)
            {
                var res = "";
                if (Application.platform == RuntimePlatform.Android)
                {
                    AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
                    res = starter.CallStatic<string>("GetLeaguesDataResult");
                    LeaguesResultJsonString = starter.CallStatic<string>("GetLeaguesDataResultData");
                }

                else
                {
                    // Off Android the status and the JSON are one string. A listed code is read as
                    // a status, and anything else goes to the default case as league JSON.
                    LeaguesResultJsonString = res = adokFunc.GetLeaguesDataResult();
                }


                switch (res)
                {
                    case "-1":
                        IsGetLeagues = false;
                        getLeagueResultResult = GetLeagueResult.NotInitialized;


                        break;
                    case "0":
                        IsGetLeagues = false;
                        getLeagueResultResult = GetLeagueResult.Fail;
                        break;
                    case "-2":
                        IsGetLeagues = false;
                        getLeagueResultResult = GetLeagueResult.noLeagueFound;
                        break;
                    case "-3":
                        IsGetLeagues = false;
                        getLeagueResultResult = GetLeagueResult.noAppFound;
                        break;

                    case "-4":
                        IsGetLeagues = false;
                        getLeagueResultResult = GetLeagueResult.FailedToLoad;
                        break;
                    case "2":
                        getLeagueResultResult = GetLeagueResult.Loading;
                        break;
                    // Any unlisted status counts as success. On Android the separately fetched
                    // JSON is then parsed, whatever the status text was.
                    default:
                        IsGetLeagues = false;
                        getLeagueResultResult = GetLeagueResult.success;
                        MyLeagues = JsonUtility.FromJson<LeaguesJson>(LeaguesResultJsonString);
                        break;
                }
                if ((getLeagueResultResult != GetLeagueResult.none) && (OnGetLeagues != null))
                {
                    OnGetLeagues(getLeagueResultResult);
                }
            }
        }
        catch (Exception)
        {
            IsGetLeagues = false;
            getLeagueResultResult = GetLeagueResult.Fail;
            if (OnGetLeagues != null)
            {
                OnGetLeagues(getLeagueResultResult);
            }
        }
    }


    /// <summary>
    /// container for join is done on server side for players
    /// </summary>
    public event OnGetJoinLeaguesDelegate OnGetJoinLeagues;
    /// <summary>
    /// join to league by leagueId
    /// </summary>
    /// <param name="LeagueId">league id</param>
    public void JoinLeagues(string LeagueId)
    {
        // Ignored while a join is running. The backend's reply text is copied into
        // JoinLeaguesResultJsonString on every poll.
        if (!IsGetJoinLeagues)
        {
            GetJoinLeagueResultResult = GetJoinLeagueResult.none;
            if (!isInisialized)
            {
                Initialize();
            }
            if (isInisialized)
            {
                IsGetJoinLeagues = true;
                if (Application.platform == RuntimePlatform.Android)
                {
                    AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
                    starter.CallStatic("GetJoinLeaguesData", LeagueId);
                }
                else
                {
                    adokFunc.GetJoinLeaguesData(LeagueId);
                }
            }
            else
            {
                GetJoinLeagueResultResult = GetJoinLeagueResult.NotInitialized;
            }
        }
    }


    /// <summary>
    /// "0" Fail, "-2" LeagueExpired, "-3" AlreadyJoined, "-4" noLeagueFound and "-1" NotInitialized
    /// end the join, and "2" keeps it polling. Any other string, such as "1", counts as success.
    /// </summary>
    void CheckJoinLeagues()
    {
        if (IsGetJoinLeagues)
        {
            var res = "";
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
                res = starter.CallStatic<string>("GetJoinLeaguesDataResult");
                JoinLeaguesResultJsonString = starter.CallStatic<string>("GetJoinLeaguesDataResultData");
            }
            else
            {
                res = adokFunc.GetJoinLeaguesDataResult();
                JoinLeaguesResultJsonString = adokFunc.GetJoinLeaguesDataResultData();
            }

            switch (res)
            {
                case "-1":
                    IsGetJoinLeagues = false;
                    GetJoinLeagueResultResult = GetJoinLeagueResult.NotInitialized;
                    break;
                case "0":
                    IsGetJoinLeagues = false;
                    GetJoinLeagueResultResult = GetJoinLeagueResult.Fail;
                    break;
                case "-2":
                    IsGetJoinLeagues = false;
                    GetJoinLeagueResultResult = GetJoinLeagueResult.LeagueExpired;
                    break;
                case "-3":
                    IsGetJoinLeagues = false;
                    GetJoinLeagueResultResult = GetJoinLeagueResult.AlreadyJoined;
                    break;
                case "-4":
                    IsGetJoinLeagues = false;
                    GetJoinLeagueResultResult = GetJoinLeagueResult.noLeagueFound;
                    break;
                case "2":
                    GetJoinLeagueResultResult = GetJoinLeagueResult.Loading;
                    break;
                default:
                    IsGetJoinLeagues = false;
                    GetJoinLeagueResultResult = GetJoinLeagueResult.success;
                    break;
            }
            if ((GetJoinLeagueResultResult != GetJoinLeagueResult.none) && (OnGetJoinLeagues != null))
            {
                OnGetJoinLeagues(GetJoinLeagueResultResult);
            }
        }
    }


    /// <summary>
    /// saved data on server for get sorted on game side
    /// </summary>
    public event OnGetSavedLeagueDatasDelegate OnGetSavedLeagueDatas;
    /// <summary>
    /// get sorted data from league id
    /// </summary>
    /// <param name="LeagueId">league id</param>
    /// <param name="MyCount">mynum count of sorted data</param>
    public void GetLeagueDatas(string LeagueId, string MyCount)//* change or set data in league that is already saved
    {
        // Both arguments go to the backend unchanged. On success the returned pairs are written
        // into local league data by CheckGetLeagueDatas.
        if (!IsGetSavedLeagueDatas)
        {
            getSavedLeagueDataResult = GetSavedLeagueDataResult.none;
            if (!isInisialized)
            {
                Initialize();
            }
            if (isInisialized)
            {
                IsGetSavedLeagueDatas = true;
                if (Application.platform == RuntimePlatform.Android)
                {
                    AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
                    starter.CallStatic("GetLeagueSavedData", LeagueId, MyCount);
                }
                else
                {
                    adokFunc.GetLeagueSavedData(LeagueId, MyCount);
                }
            }
            else
            {
                getSavedLeagueDataResult = GetSavedLeagueDataResult.NotInitialized;
            }
        }
    }
    /// <summary>
    /// Status and data share one string. Listed codes end or continue the request. Any other string
    /// is accepted only if it contains both "playerId" and "score"; without them nothing changes
    /// and the request keeps polling every frame.
    /// </summary>
    void CheckGetLeagueDatas()
    {
        if (IsGetSavedLeagueDatas)
        {
            var res = "";
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
                LeagueDatasResultJsonString = res = starter.CallStatic<string>("GetLeagueSavedDataResult");
            }

            else
            {
                LeagueDatasResultJsonString = res = adokFunc.GetLeagueSavedDataResult();
            }


            switch (res)
            {
                case "-1":
                    IsGetSavedLeagueDatas = false;
                    getSavedLeagueDataResult = GetSavedLeagueDataResult.NotInitialized;


                    break;
                case "0":
                    IsGetSavedLeagueDatas = false;
                    getSavedLeagueDataResult = GetSavedLeagueDataResult.Fail;
                    break;
                case "-2":
                    IsGetSavedLeagueDatas = false;
                    getSavedLeagueDataResult = GetSavedLeagueDataResult.NoData;
                    break;
                case "-4":
                    IsGetSavedLeagueDatas = false;
                    getSavedLeagueDataResult = GetSavedLeagueDataResult.noLeagueFound;
                    break;


                case "2":
                    getSavedLeagueDataResult = GetSavedLeagueDataResult.Loading;
                    break;
                default:
                    if (res.Contains("playerId") && res.Contains("score"))
                    {
                        IsGetSavedLeagueDatas = false;
                        // Flattens one JSON object by removing braces and quotes, then splitting
                        // on commas and colons. Example: {"id":"7","score":"120","playerId":"9"}
                        // becomes id:7,score:120,playerId:9, giving the pairs (id,7), (score,120)
                        // and (playerId,9). Nested objects, arrays, and values containing a comma
                        // or colon do not survive this; a value with a colon keeps only its part
                        // before the colon.
                        string resNoj = LeagueDatasResultJsonString.Replace("{", "").Replace("}", "").Replace("\"", "");
                        string[] splitted = resNoj.Split(',');

                        string leagueId = "";
                        // First pass: find the league id. If several "id" keys appear, the last
                        // one wins; with none, the result is NoData.
                        for (int i = 0; i < splitted.Length; i++)
                        {
                            string[] pair = splitted[i].Split(':');
                            if (pair.Length > 1)
                            {
                                if (pair[0].Trim() == "id")
                                {
                                    leagueId = pair[1].Trim();
                                }
                            }

                        }
                        if (leagueId != "")
                        {
                            for (int i = 0; i < splitted.Length; i++)
                            {
                                string[] pair = splitted[i].Split(':');
                                if (pair.Length > 1)
                                {
                                    // Every pair, the id included, is stored under that league
                                    // with IsSyncNow false, so no league sync is started.
                                    SetDataLeague(pair[0].Trim(), pair[1].Trim(), leagueId, false);
                                }
                            }
                            getSavedLeagueDataResult = GetSavedLeagueDataResult.success;
                        }
                        else
                            getSavedLeagueDataResult = GetSavedLeagueDataResult.NoData;
                    }
                    break;
            }
            if ((getSavedLeagueDataResult != GetSavedLeagueDataResult.none) && (OnGetSavedLeagueDatas != null))
            {
                OnGetSavedLeagueDatas(getSavedLeagueDataResult);
            }
        }
    }


    /// <summary>
    /// set data that is sorted on game-data
    /// </summary>
    /// <param name="DataName">data name</param>
    /// <param name="DataValue">data value</param>
    /// <param name="LeagueId">league id</param>
    /// <param name="IsSyncNow">is sync now or after game begining</param>
    public void SetDataLeague(string DataName, string DataValue, string LeagueId, bool IsSyncNow)//* set data to undearline table
    {
        // With IsSyncNow true it also resets the league sync result and starts polling by
        // CheckSyncDataLeague. With false the value is only stored.
        if (!isInisialized)
        {
            Initialize();
        }
        if (isInisialized)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
                starter.CallStatic("SetDataLeague", DataName, DataValue, LeagueId, IsSyncNow);
                if (IsSyncNow)
                {
                    syncResultLeague = SyncLeagueResults.none;
                    IsSyncDataLeague = true;
                }
            }
            else
            {
                adokFunc.SetDataLeague(DataName, DataValue, LeagueId, IsSyncNow);
                if (IsSyncNow)
                {
                    syncResultLeague = SyncLeagueResults.none;
                    IsSyncDataLeague = true;
                }
            }
        }
        else
        {
            syncResultLeague = SyncLeagueResults.NotInitialized;
        }
    }
    /// <summary>
    /// The Android call sends only DataName, while the non-Android call also passes LeagueId.
    /// Returns the text "null" when not initialized.
    /// </summary>
    string GetDataLeague(string DataName, string LeagueId)//* get data , notting to do here its as inner one
    {
        if (!isInisialized)
        {
            Initialize();
        }
        if (isInisialized)
        {
            string r = "";
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
                r = starter.CallStatic<string>("GetDataLeague", DataName);
            }
            else
            {
                r = adokFunc.GetDataLeague(DataName, LeagueId);
            }
            return (r);
        }
        else
        {
            return ("null");
        }
    }
    /// <summary>
    /// Raised only for syncs started by SetDataLeague with IsSyncNow true.
    /// </summary>
    public event OnSyncLeagueChangeDelegate OnSyncLeagueChange;//* to sync , sync now or after game , the sync can set to sync in that league
    /// <summary>
    /// "0" Fail, "-2" LeagueExpired, "1" success and "-1" NotInitialized end the sync, and "2"
    /// keeps it running.
    /// </summary>
    void CheckSyncDataLeague()//* check sync data
    {
        if (IsSyncDataLeague)
        {
            string res = "";
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
                res = starter.CallStatic<string>("SyncLeagueResult");
            }
            else
            {
                res = adokFunc.SyncLeagueResult();
            }
            switch (res)
            {
                case "-1":
                    IsSyncDataLeague = false;
                    syncResultLeague = SyncLeagueResults.NotInitialized;
                    break;
                case "0":
                    IsSyncDataLeague = false;
                    syncResultLeague = SyncLeagueResults.Fail;
                    break;
                case "-2":
                    IsSyncDataLeague = false;
                    syncResultLeague = SyncLeagueResults.LeagueExpired;
                    break;
                case "1":
                    IsSyncDataLeague = false;
                    syncResultLeague = SyncLeagueResults.success;
                    break;
                case "2":
                    syncResultLeague = SyncLeagueResults.Loading;
                    break;
            }
            if ((syncResultLeague != SyncLeagueResults.none) && (OnSyncLeagueChange != null))
            {
                OnSyncLeagueChange(syncResultLeague);
            }
        }
    }

    /// <summary>
    /// cnotainer is  league leader borad has done or not
    /// </summary>
    public event OnLeaderLeagueChangeDelegate OnLeaderLeagueChange;
    /// <summary>
    /// get leader board on the leagues
    /// </summary>
    /// <param name="leagueId">id of league</param>
    /// <param name="myCount">sort data to get count of</param>
    public void GetLeagueLeaderBoard(string leagueId, string myCount)
    {
        // Uses the LeaderResults enum like the other boards but has its own flag, text field and
        // event, so it can run beside them.
        if (!IsLeaderLeagueCatch)
        {
            leaderLeagueResults = LeaderResults.none;
            if (!isInisialized)
            {
                Initialize();
            }
            if (isInisialized)
            {
                IsLeaderLeagueCatch = true;
                if (Application.platform == RuntimePlatform.Android)
                {
                    AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
                    starter.CallStatic("GetLeaderLeagueBoard", leagueId, myCount);
                }
                else
                {
                    adokFunc.GetLeaderLeagueBoard(leagueId, myCount);
                }
            }
            else
            {
                leaderLeagueResults = LeaderResults.NotInitialized;
            }
        }
    }
    /// <summary>
    /// "1", "0" and "-1" end the request and "2" keeps it polling. LeaderLeagueJsonText is
    /// refreshed on every poll.
    /// </summary>
    void CheckLeaderLeagueCatch()//* check for leaders in league catch
    {
        if (IsLeaderLeagueCatch)
        {
            string res = "";
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
                res = starter.CallStatic<string>("LeaderLeagueResult");
                LeaderLeagueJsonText = starter.CallStatic<string>("GetLeaderLeagueResult");
            }
            else
            {
                res = adokFunc.LeaderLeagueResult();
                LeaderLeagueJsonText = adokFunc.GetLeaderLeagueResult();
            }
            switch (res)
            {
                case "-1":
                    IsLeaderLeagueCatch = false;
                    leaderLeagueResults = LeaderResults.NotInitialized;
                    break;
                case "0":
                    IsLeaderLeagueCatch = false;
                    leaderLeagueResults = LeaderResults.Fail;
                    break;
                case "2":

                    leaderLeagueResults = LeaderResults.Loading;

                    break;
                case "1":
                    IsLeaderLeagueCatch = false;
                    leaderLeagueResults = LeaderResults.success;

                    break;
            }
            if ((leaderLeagueResults != LeaderResults.none) && (OnLeaderLeagueChange != null))
            {
                OnLeaderLeagueChange(leaderLeagueResults);
            }
        }
    }


    /// <summary>
    /// conatainer for geting reward of league id is done or not
    /// </summary>
    public event OnRewardChangeDelegate OnRewardChange;
    /// <summary>
    /// return a list of rewards if when done is someothing to getemt
    /// </summary>
    /// <param name="leagueId">leagu id</param>
    public void GetMyRewards(string leagueId)
    {
        // Ignored while a reward request is running. The parsed list appears in rewardsJson only
        // after a "1" status.
        if (!IsRewardCatch)
        {
            rewardResults = RewardResults.none;
            if (!isInisialized)
            {
                Initialize();
            }
            if (isInisialized)
            {
                IsRewardCatch = true;
                if (Application.platform == RuntimePlatform.Android)
                {
                    AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
                    starter.CallStatic("GetReward", leagueId);
                }
                else
                {
                    adokFunc.GetReward(leagueId);
                }
            }
            else
            {
                rewardResults = RewardResults.NotInitialized;
            }
        }
    }
    /// <summary>
    /// On "1" the text is parsed into rewardsJson with JsonUtility. "0" is Fail, "-1"
    /// NotInitialized, and "2" keeps it polling.
    /// </summary>
    void CheckRewardCatch()//* check for my reward catch
    {
        if (IsRewardCatch)
        {
            string res = "";
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
                res = starter.CallStatic<string>("RewardResult");
                RewardJsonText = starter.CallStatic<string>("GetRewardResult");
            }
            else
            {
                res = adokFunc.RewardResult();
                RewardJsonText = adokFunc.GetRewardResult();
            }
            switch (res)
            {
                case "-1":
                    IsRewardCatch = false;
                    rewardResults = RewardResults.NotInitialized;
                    break;
                case "0":
                    IsRewardCatch = false;
                    rewardResults = RewardResults.Fail;
                    break;
                case "2":
                    rewardResults = RewardResults.Loading;
                    break;
                case "1":
                    IsRewardCatch = false;
                    rewardResults = RewardResults.success;
                    rewardsJson = JsonUtility.FromJson<RewardJson>(RewardJsonText);
                    break;
            }
            if ((rewardResults != RewardResults.none) && (OnRewardChange != null))
            {
                OnRewardChange(rewardResults);
            }
        }
    }

    /// <summary>
    ///  container for when set reward has done
    /// </summary>
    public event OnSetRewardChangeDelegate OnSetRewardChange;
    /// <summary>
    /// setting reward that is suing to level up in one of parameter
    /// </summary>
    /// <param name="rewardId"></param>
    /// <param name="leagueId"></param>
    /// <param name="myCount"></param>
    public void SetReward(string rewardId, string leagueId, string myCount)
    {
        // All three values go to the backend as text. The result arrives through
        // OnSetRewardChange.
        if (!IsSetRewardCatch)
        {
            setRewardResults = SetRewardResults.none;
            if (!isInisialized)
            {
                Initialize();
            }
            if (isInisialized)
            {
                IsSetRewardCatch = true;
                if (Application.platform == RuntimePlatform.Android)
                {
                    AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
                    starter.CallStatic("SetReward", rewardId, leagueId, myCount);
                }
                else
                {
                    adokFunc.SetReward(rewardId, leagueId, myCount);
                }
            }
            else
            {
                setRewardResults = SetRewardResults.NotInitialized;
            }
        }
    }
    /// <summary>
    /// "-2" maps to GetBefore. "1", "0" and "-1" also end the request, and "2" keeps it polling.
    /// </summary>
    void CheckSetRewardCatch()//* check for setting reward catch is done or not
    {
        if (IsSetRewardCatch)
        {
            string res = "";
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
                res = starter.CallStatic<string>("SetRewardResult");
            }
            else
            {
                res = adokFunc.SetRewardResult();
            }
            switch (res)
            {
                case "-1":
                    IsSetRewardCatch = false;
                    setRewardResults = SetRewardResults.NotInitialized;
                    break;
                case "0":
                    IsSetRewardCatch = false;
                    setRewardResults = SetRewardResults.Fail;
                    break;
                case "-2":
                    IsSetRewardCatch = false;
                    setRewardResults = SetRewardResults.GetBefore;
                    break;
                case "2":

                    setRewardResults = SetRewardResults.Loading;

                    break;
                case "1":
                    IsSetRewardCatch = false;
                    setRewardResults = SetRewardResults.success;

                    break;
            }
            if ((setRewardResults != SetRewardResults.none) && (OnSetRewardChange != null))
            {
                OnSetRewardChange(setRewardResults);
            }
        }
    }


    /// <summary>
    /// conatiner for when cmode Moreff has done ro not
    /// </summary>
    public event OnCodeMoarefChangeDelegate OnCodeMoarefChange;
    /// <summary>
    /// setting code for moref in non register option for setting moorf count for existing friends
    /// </summary>
    /// <param name="code">code</param>
    public void SetCodeMoaref(string code) //* setting moref on a non login user
    {
        // The busy flag is raised after the backend call. On failed initialization it stays clear,
        // and NotInitialized is stored without an event.
        if (!IsCodeMoaref)
        {
            codeMoarefResult = CodeMoarefResult.none;
            if (!isInisialized)
            {
                Initialize();
            }
            if (isInisialized)
            {
                if (Application.platform == RuntimePlatform.Android)
                {
                    AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
                    starter.CallStatic("SetCodeMoaref", code);
                }
                else
                {
                    adokFunc.SetCodeMoaref(code);
                }
                IsCodeMoaref = true;
            }
            else
            {
                codeMoarefResult = CodeMoarefResult.NotInitialized;
            }
        }
    }

    /// <summary>
    /// "-2" RegisteredBefore, "-3" Fail, "-4" MoarefNotExist, "1" success and "-1" NotInitialized
    /// end the request; "2" keeps it running.
    /// </summary>
    void CheckCodeMoarefResult()
    {
        
        if (IsCodeMoaref)
        {

            string res = "";
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
                res = starter.CallStatic<string>("CodeMoarefResult");
            }
            else
            {
                res = adokFunc.CodeMoarefResult();
            }
            switch (res)
            {
                case "-1":
                    codeMoarefResult = CodeMoarefResult.NotInitialized;
                    IsCodeMoaref = false;
                    break;
                case "-2":
                    codeMoarefResult = CodeMoarefResult.RegisteredBefore;
                    IsCodeMoaref = false;
                    break;
                case "2":
                    codeMoarefResult = CodeMoarefResult.Loading;
                    IsCodeMoaref = true;
                    break;
                case "-3":
                    codeMoarefResult = CodeMoarefResult.Fail;
                    IsCodeMoaref = false;
                    break;
                case "-4":
                    codeMoarefResult = CodeMoarefResult.MoarefNotExist;
                    IsCodeMoaref = false;
                    break;
                case "1":
                    codeMoarefResult = CodeMoarefResult.success;
                    IsCodeMoaref = false;
                    break;
            }
            if ((codeMoarefResult != CodeMoarefResult.none) && (OnCodeMoarefChange != null))
            {
                OnCodeMoarefChange(codeMoarefResult);
            }
        }
    }


    /// <summary>
    /// container when geting moref count for user has refereed frineds
    /// </summary>
    public event OnMoarefiCountChangeDelegate OnMoarefiCountChange;
    /// <summary>
    /// getting moref count
    /// </summary>
    public void GetMoarefiCount()
    {
        // The request only asks the backend to fetch the count. Read the number afterwards with
        // GetMoreafiCountVal.
        if (!IsMoarefCount)
        {
            MoarefCountResult = MoarefiCountResult.none;
            if (!isInisialized)
            {
                Initialize();
            }
            if (isInisialized)
            {
                if (Application.platform == RuntimePlatform.Android)
                {
                    AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
                    starter.CallStatic("GetMoarefiCount");
                }
                else
                {
                    adokFunc.GetMoarefiCount();
                }
                IsMoarefCount = true;
            }
            else
            {
                MoarefCountResult = MoarefiCountResult.NotInitialized;
            }
        }
    }

    /// <summary>
    /// "1", "-3" and "-1" end the request, and "2" keeps it polling. Any other string, "-2"
    /// included, leaves the request running with the last result.
    /// </summary>
    void CheckGetMoarefiCount()
    {
        
        if (IsMoarefCount)
        {

            string res = "";
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
                res = starter.CallStatic<string>("GetMoarefiCountResult");
            }
            else
            {
                res = adokFunc.GetMoarefiCountResult();
            }
            switch (res)
            {
                case "-1":
                    MoarefCountResult = MoarefiCountResult.NotInitialized;
                    IsMoarefCount = false;
                    break;
                case "2":
                    MoarefCountResult = MoarefiCountResult.Loading;
                    IsMoarefCount = true;
                    break;
                case "-3":
                    MoarefCountResult = MoarefiCountResult.Fail;
                    IsMoarefCount = false;
                    break;
                case "1":
                    MoarefCountResult = MoarefiCountResult.success;
                    IsMoarefCount = false;
                    break;
            }
            if ((MoarefCountResult != MoarefiCountResult.none) && (OnMoarefiCountChange != null))
            {
                OnMoarefiCountChange(MoarefCountResult);
            }
        }
    }

    /// <summary>
    /// getting count of all users moref count
    /// </summary>
    /// <returns></returns>
    public int GetMoreafiCountVal()
    {
        // Synchronous read, cached in MorefiCount. It is meaningful after OnMoarefiCountChange
        // reports success.
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
            MorefiCount = starter.CallStatic<int>("GetMoreafiCountVal");
            return (MorefiCount);
        }
        else
        {
            MorefiCount = adokFunc.GetMoreafiCountVal();
            return (MorefiCount);
        }
    }


    /// <summary>
    /// to check belowone is done or not
    /// </summary>
    public event OnMoarefiCountAllChangeDelegate OnMoarefiCountAllChange;
    /// <summary>
    /// getting all moref count
    /// </summary>
    public void GetMoarefiCountAll()
    {
        // Same pattern as GetMoarefiCount, with its own flag and result. Read the value with
        // GetMoreafiCountValAll.
        if (!IsMoarefCountAll)
        {
            MoarefCountResultAll = MoarefiCountResult.none;
            if (!isInisialized)
            {
                Initialize();
            }
            if (isInisialized)
            {
                if (Application.platform == RuntimePlatform.Android)
                {
                    AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
                    starter.CallStatic("GetMoarefiCountAll");
                }
                else
                {
                    adokFunc.GetMoarefiCountAll();
                }
                IsMoarefCountAll = true;
            }
            else
            {
                MoarefCountResultAll = MoarefiCountResult.NotInitialized;
            }
        }
    }


    /// <summary>
    /// Uses the same status mapping as CheckGetMoarefiCount, applied to the count-all request.
    /// </summary>
    void CheckGetMoarefiCountAll()
    {
        
        if (IsMoarefCountAll)
        {

            string res = "";
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
                res = starter.CallStatic<string>("GetMoarefiCountResultAll");
            }
            else
            {
                res = adokFunc.GetMoarefiCountResultAll();
            }
            switch (res)
            {
                case "-1":
                    MoarefCountResultAll = MoarefiCountResult.NotInitialized;
                    IsMoarefCountAll = false;
                    break;
                case "2":
                    MoarefCountResultAll = MoarefiCountResult.Loading;
                    IsMoarefCountAll = true;
                    break;
                case "-3":
                    MoarefCountResultAll = MoarefiCountResult.Fail;
                    IsMoarefCountAll = false;
                    break;
                case "1":
                    MoarefCountResultAll = MoarefiCountResult.success;
                    IsMoarefCountAll = false;
                    break;
            }
            if ((MoarefCountResultAll != MoarefiCountResult.none) && (OnMoarefiCountAllChange != null))
            {
                OnMoarefiCountAllChange(MoarefCountResultAll);
            }
        }
    }

    /// <summary>
    /// getting value of cureemt moref
    /// </summary>
    /// <returns></returns>
    public int GetMoreafiCountValAll()
    {
        // Synchronous read cached in MorefiCountAll. Call it after OnMoarefiCountAllChange reports
        // success.
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
           MorefiCountAll = starter.CallStatic<int>("GetMoreafiCountValAll");
            return (MorefiCountAll);
        }
        else
        {
            MorefiCountAll = adokFunc.GetMoreafiCountValAll();
            return (MorefiCountAll);
        }
    }


    /// <summary>
    /// check for new reqward not setted is created or not
    /// </summary>
    public event OnMoarefiSetRewardChangeDelegate OnMoarefiSetRewardChange;
    /// <summary>
    /// getting if not setted on reward exist or not
    /// </summary>
    public void GetMoarefiSetReward()
    {
        // Uses MoarefiCountResult for its outcome. Read the number with GetMoreafiSetRewardCount.
        if (!IsMoarefSetReward)
        {
            MoarefiSetRewardResult = MoarefiCountResult.none;
            if (!isInisialized)
            {
                Initialize();
            }
            if (isInisialized)
            {
                if (Application.platform == RuntimePlatform.Android)
                {
                    AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
                    starter.CallStatic("GetMoarefiSetReward");
                }
                else
                {
                    adokFunc.GetMoarefiSetReward();
                }
                IsMoarefSetReward = true;
            }
            else
            {
                MoarefiSetRewardResult = MoarefiCountResult.NotInitialized;
            }
        }
    }

    /// <summary>
    /// "1", "-3" and "-1" end the request, and "2" keeps it polling.
    /// </summary>
    void CheckGetMoarefiSetReward()
    {
        
        if (IsMoarefSetReward)
        {

            string res = "";
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
                res = starter.CallStatic<string>("GetMoarefiSetRewardResult");
            }
            else
            {
                res = adokFunc.GetMoarefiSetRewardResult();
            }
            switch (res)
            {
                case "-1":
                    MoarefiSetRewardResult = MoarefiCountResult.NotInitialized;
                    IsMoarefSetReward = false;
                    break;
                case "2":
                    MoarefiSetRewardResult = MoarefiCountResult.Loading;
                    IsMoarefSetReward = true;
                    break;
                case "-3":
                    MoarefiSetRewardResult = MoarefiCountResult.Fail;
                    IsMoarefSetReward = false;
                    break;
                case "1":
                    MoarefiSetRewardResult = MoarefiCountResult.success;
                    IsMoarefSetReward = false;
                    break;
            }
            if ((MoarefiSetRewardResult != MoarefiCountResult.none) && (OnMoarefiSetRewardChange != null))
            {
                OnMoarefiSetRewardChange(MoarefiSetRewardResult);
            }
        }
    }

    /// <summary>
    /// getting value of not setted reward
    /// </summary>
    /// <returns></returns>
    public int GetMoreafiSetRewardCount()
    {
        // Synchronous read cached in MoarefiSetReward.
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
            MoarefiSetReward = starter.CallStatic<int>("GetMoreafiSetRewardCount");
            return (MoarefiSetReward);
        }
        else
        {
            MoarefiSetReward = adokFunc.GetMoreafiSetRewardCount();
            return (MoarefiSetReward);
        }
    }


    /// <summary>
    /// if forget paasword ofr username is endd
    /// </summary>
    public event OnForgetPassAuthDelegate OnForgetPassAuthChange;
    /// <summary>
    /// Validation runs before the busy test. An empty username gives UserNameProblem and an empty
    /// answer gives SecurityQuestionProblem, even while a request is in flight. A successful check
    /// stores "ccp" = "1" locally, and SetPass requires that value.
    /// </summary>
    public void ForgetPassAuth(string username, string answer)//* get auth for new pass for forgetting password
    {
        InputProblemForgetPass = false;
        if (username.Trim() == "")
        {
            InputProblemForgetPass = true;
            forgetPassResult = ForgetPassResult.UserNameProblem;
            isForgetPassAuth = true;
        }
        else if (answer.Trim() == "")
        {
            InputProblemForgetPass = true;
            forgetPassResult = ForgetPassResult.SecurityQuestionProblem;
            isForgetPassAuth = true;
        }
        else if (!isForgetPassAuth)
        {
            forgetPassResult = ForgetPassResult.none;
            if (!isInisialized)
            {
                Initialize();
            }
            if (isInisialized)
            {
                if (Application.platform == RuntimePlatform.Android)
                {
                    AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
                    starter.CallStatic("ForgetPassAuth", username, answer);
                }
                else
                {
                    adokFunc.ForgetPassAuth(username, answer);
                }
                isForgetPassAuth = true;
            }
            else
            {
                forgetPassResult = ForgetPassResult.NotInitialized;
            }
        }
    }

    /// <summary>
    /// A validation error is reported once. Otherwise "1" success, "-3" Fail and "-1"
    /// NotInitialized end the request, and "2" keeps it polling.
    /// </summary>
    void CheckForgetPassResult()
    {
        if (InputProblemForgetPass)
        {
            isForgetPassAuth = false;
            InputProblemForgetPass = false;
            if (OnForgetPassAuthChange != null)
                OnForgetPassAuthChange(forgetPassResult);
        }
        else
        {
            if (isForgetPassAuth)
            {

                string res = "";
                if (Application.platform == RuntimePlatform.Android)
                {
                    AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
                    res = starter.CallStatic<string>("ForgetPassAuthResult");
                }
                else
                {
                    res = adokFunc.ForgetPassAuthResult();
                }
                switch (res)
                {
                    case "-1":
                        forgetPassResult = ForgetPassResult.NotInitialized;
                        isForgetPassAuth = false;
                        break;
                    case "2":
                        forgetPassResult = ForgetPassResult.Loading;
                        isForgetPassAuth = true;
                        break;
                    case "-3":
                        forgetPassResult = ForgetPassResult.Fail;
                        isForgetPassAuth = false;
                        break;
                    case "1":
                        forgetPassResult = ForgetPassResult.success;
                        // This local value authorizes SetPass. Initialize resets it to "0".
                        SetData("ccp", "1", SyncType.Local);
                        isForgetPassAuth = false;
                        break;
                }
                if ((forgetPassResult != ForgetPassResult.none) && (OnForgetPassAuthChange != null))
                {
                    OnForgetPassAuthChange(forgetPassResult);
                }
            }
        }
    }

    /// <summary>
    /// container for when new password changed
    /// </summary>
    public event OnSetPassDelegate OnSetPassChange;

    /// <summary>
    /// setting new password
    /// </summary>
    /// <param name="pass"></param>
    public void SetPass(string pass)
    {
        // Reads the local "ccp" value first. An empty password sets PassProblem, but the next test
        // is a separate if: when "ccp" is not "1" the result becomes notAuthorized. When it is
        // "1", the busy flag just raised skips the backend call and PassProblem is reported. "ccp"
        // is "1" only after a successful ForgetPassAuth or SetPass since the last Initialize.
        string isForgetPasswordAvailable = GetData("ccp");
        InputProblemSetPass = false;
        if (pass.Trim() == "")
        {
            InputProblemSetPass = true;
            setPassResult = SetPassResult.PassProblem;
            isSetPass = true;
        }
        if (isForgetPasswordAvailable != "1")
        {
            InputProblemSetPass = true;
            setPassResult = SetPassResult.notAuthorized;
            isSetPass = true;
        }
        else if (!isSetPass)
        {
            setPassResult = SetPassResult.none;
            if (!isInisialized)
            {
                Initialize();
            }
            if (isInisialized)
            {
                if (Application.platform == RuntimePlatform.Android)
                {
                    AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
                    starter.CallStatic("SetPass", pass);
                }
                else
                {
                    adokFunc.SetPass(pass);
                }
                isSetPass = true;
            }
            else
            {
                setPassResult = SetPassResult.NotInitialized;
            }
        }
    }

    /// <summary>
    /// "1" success, "-3" Fail and "-1" NotInitialized end the request, and "2" keeps it polling.
    /// </summary>
    void CheckSetPassResult()
    {
        if (InputProblemSetPass)
        {
            isSetPass = false;
            InputProblemSetPass = false;
            if (OnSetPassChange != null)
                OnSetPassChange(setPassResult);
        }
        else
        {
            if (isSetPass)
            {
                string res = "";
                if (Application.platform == RuntimePlatform.Android)
                {
                    AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
                    res = starter.CallStatic<string>("SetPassResult");
                }
                else
                {
                    res = adokFunc.SetPassResult();
                }
                switch (res)
                {
                    case "-1":
                        setPassResult = SetPassResult.NotInitialized;
                        isSetPass = false;
                        break;
                    case "2":
                        setPassResult = SetPassResult.Loading;
                        isSetPass = true;
                        break;
                    case "-3":
                        setPassResult = SetPassResult.Fail;
                        isSetPass = false;
                        break;
                    case "1":
                        setPassResult = SetPassResult.success;
                        // Success leaves "ccp" at "1", so another SetPass is allowed until
                        // Initialize resets it.
                        SetData("ccp", "1", SyncType.Local);
                        isSetPass = false;
                        break;
                }
                if ((setPassResult != SetPassResult.none) && (OnSetPassChange != null))
                {
                    OnSetPassChange(setPassResult);
                }
            }
        }
    }


    /// <summary>
    /// container for when checking code sent via phone no to end
    /// </summary>
    public event OnGetPassWithPhoneDelegate OnGetPassWithPhoneChange;

    /// <summary>
    /// checking taied id to be sent for phone No
    /// </summary>
    /// <param name="PhoneNo"></param>
    public void GetPassWithPhone(string PhoneNo)
    {
        // Uses the same phone rules as registration: trimmed, non-empty, 11 characters, leading
        // '0'. Validation runs even while a request is in flight.
        InputProblemGetPassWithPhone = false;
        if (PhoneNo.Trim() == "")
        {
            InputProblemGetPassWithPhone = true;
            getPassWithPhoneResult = GetPassWithPhoneResult.PhoneNoProblem;
            isGetPassWithPhone = true;
        }
        else if (PhoneNo.Trim().Length != 11)
        {
            InputProblemGetPassWithPhone = true;
            getPassWithPhoneResult = GetPassWithPhoneResult.PhoneNoProblem;
            isGetPassWithPhone = true;
        }
        else if (PhoneNo.Trim()[0] != '0')
        {
            InputProblemGetPassWithPhone = true;
            getPassWithPhoneResult = GetPassWithPhoneResult.PhoneNoProblem;
            isGetPassWithPhone = true;
        }
        else if (!isGetPassWithPhone)
        {
            getPassWithPhoneResult = GetPassWithPhoneResult.none;
            if (!isInisialized)
            {
                Initialize();
            }
            if (isInisialized)
            {
                if (Application.platform == RuntimePlatform.Android)
                {
                    AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
                    starter.CallStatic("GetPassWithPhone", PhoneNo);
                }
                else
                {
                    adokFunc.GetPassWithPhone(PhoneNo);
                }
                isGetPassWithPhone = true;
            }
            else
            {
                getPassWithPhoneResult = GetPassWithPhoneResult.NotInitialized;
            }
        }
    }

    /// <summary>
    /// A validation error is reported once. Otherwise "1" success, "-3" Fail and "-1"
    /// NotInitialized end the request, and "2" keeps it running.
    /// </summary>
    void CheckGetPassWithPhoneResult()
    {
        if (InputProblemGetPassWithPhone)
        {
            isGetPassWithPhone = false;
            InputProblemGetPassWithPhone = false;
            if (OnGetPassWithPhoneChange != null)
                OnGetPassWithPhoneChange(getPassWithPhoneResult);
        }
        else
        {
            if (isGetPassWithPhone)
            {

                string res = "";
                if (Application.platform == RuntimePlatform.Android)
                {
                    AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
                    res = starter.CallStatic<string>("GetPassWithPhoneResult");
                }
                else
                {
                    res = adokFunc.GetPassWithPhoneResult();
                }
                switch (res)
                {
                    case "-1":
                        getPassWithPhoneResult = GetPassWithPhoneResult.NotInitialized;
                        isGetPassWithPhone = false;
                        break;
                    case "2":
                        getPassWithPhoneResult = GetPassWithPhoneResult.Loading;
                        isGetPassWithPhone = true;
                        break;
                    case "-3":
                        getPassWithPhoneResult = GetPassWithPhoneResult.Fail;
                        isGetPassWithPhone = false;
                        break;
                    case "1":
                        getPassWithPhoneResult = GetPassWithPhoneResult.success;
                        isGetPassWithPhone = false;
                        break;
                }
                if ((getPassWithPhoneResult != GetPassWithPhoneResult.none) && (OnGetPassWithPhoneChange != null))
                {
                    OnGetPassWithPhoneChange(getPassWithPhoneResult);
                }
            }
        }
    }


    /// <summary>
    /// when changing username is finished
    /// </summary>
    public event OnChangeUsernameDelegate OnChangeUsernameChange;

    /// <summary>
    /// changing username
    /// </summary>
    /// <param name="username">username</param>
    public void ChangeUsername(string username)//* changign username by a valid user
    {
        // Needs CheckLogin to return true. Without a logged-in user, mustLogin goes through the
        // input-problem path and is reported on the next frame.
        if (CheckLogin())
        {
            InputProblemChangeUsername = false;
            if (username.Trim() == "")
            {
                InputProblemChangeUsername = true;
                changeUsernameResult = ChangeUsernameResult.UserNameProblem;
                isChangeUsername = true;
            }
            else if (!isChangeUsername)
            {
                changeUsernameResult = ChangeUsernameResult.none;
                if (!isInisialized)
                {
                    Initialize();
                }
                if (isInisialized)
                {

                    if (Application.platform == RuntimePlatform.Android)
                    {
                        AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
                        starter.CallStatic("ChangeUsername", username);
                    }
                    else
                    {
                        adokFunc.ChangeUsername(username);
                    }
                    isChangeUsername = true;
                }
                else
                {
                    changeUsernameResult = ChangeUsernameResult.NotInitialized;
                }
            }
        }
        else
        {
            changeUsernameResult = ChangeUsernameResult.mustLogin;
            InputProblemChangeUsername = true;
            isChangeUsername = true;
        }
    }

    /// <summary>
    /// "-2" maps to Exsist and "-3" to Fail; "1" and "-1" also end the request, and "2" keeps it
    /// polling.
    /// </summary>
    void CheckChangeUsernameResult()
    {
        if (InputProblemChangeUsername)
        {
            isChangeUsername = false;
            InputProblemChangeUsername = false;
            if (OnChangeUsernameChange != null)
                OnChangeUsernameChange(changeUsernameResult);
        }
        else
        {
            if (isChangeUsername)
            {

                string res = "";
                if (Application.platform == RuntimePlatform.Android)
                {
                    AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
                    res = starter.CallStatic<string>("ChangeUsernameResult");
                }
                else
                {
                    res = adokFunc.ChangeUsernameResult();
                }
                switch (res)
                {
                    case "-1":
                        changeUsernameResult = ChangeUsernameResult.NotInitialized;
                        isChangeUsername = false;
                        break;
                    case "2":
                        changeUsernameResult = ChangeUsernameResult.Loading;
                        isChangeUsername = true;
                        break;
                    case "-3":
                        changeUsernameResult = ChangeUsernameResult.Fail;
                        isChangeUsername = false;
                        break;
                    case "-2":
                        changeUsernameResult = ChangeUsernameResult.Exsist;
                        isChangeUsername = false;
                        break;
                    case "1":
                        changeUsernameResult = ChangeUsernameResult.success;
                        isChangeUsername = false;
                        break;
                }
                if ((changeUsernameResult != ChangeUsernameResult.none) && (OnChangeUsernameChange != null))
                {
                    OnChangeUsernameChange(changeUsernameResult);
                }
            }
        }
    }

    /// <summary>
    /// when updating phone no has finished
    /// </summary>
    public event OnSetPhoneNoDelegate OnSetPhoneNoChange;

    /// <summary>
    /// setting phoneNo
    /// </summary>
    /// <param name="phoneno"></param>
    public void SetPhoneNo(string phoneno)//* set phone no by valid user
    {
        // Needs a logged-in user, then applies the same phone rules as registration. Both kinds of
        // failure are reported through the input-problem path.
        if (CheckLogin())
        {
            InputProblemSetPhoneNo = false;
            if (phoneno.Trim() == "")
            {
                InputProblemSetPhoneNo = true;
                setPhoneNoResult = SetPhoneNoResult.PhoneNoProblem;
                isSetPhoneNo = true;
            }
            else if (phoneno.Trim().Length != 11)
            {
                InputProblemSetPhoneNo = true;
                setPhoneNoResult = SetPhoneNoResult.PhoneNoProblem;
                isSetPhoneNo = true;
            }
            else if (phoneno.Trim()[0] != '0')
            {
                InputProblemSetPhoneNo = true;
                setPhoneNoResult = SetPhoneNoResult.PhoneNoProblem;
                isSetPhoneNo = true;
            }
            else if (!isSetPhoneNo)
            {
                setPhoneNoResult = SetPhoneNoResult.none;
                if (!isInisialized)
                {
                    Initialize();
                }
                if (isInisialized)
                {
                    if (Application.platform == RuntimePlatform.Android)
                    {
                        AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
                        starter.CallStatic("SetPhoneNo", phoneno);
                    }
                    else
                    {
                        adokFunc.SetPhoneNo(phoneno);
                    }
                    isSetPhoneNo = true;
                }
                else
                {
                    setPhoneNoResult = SetPhoneNoResult.NotInitialized;
                }
            }
        }
        else
        {
            setPhoneNoResult = SetPhoneNoResult.mustLogin;
            InputProblemSetPhoneNo = true;
            isSetPhoneNo = true;
        }
    }

    /// <summary>
    /// "-2" Exsist, "-3" Fail, "-1" NotInitialized and "1" success end the request, and "2" keeps
    /// it polling.
    /// </summary>
    void CheckSetPhoneNoResult()
    {
        if (InputProblemSetPhoneNo)
        {
            isSetPhoneNo = false;
            InputProblemSetPhoneNo = false;
            if (OnSetPhoneNoChange != null)
                OnSetPhoneNoChange(setPhoneNoResult);
        }
        else
        {
            if (isSetPhoneNo)
            {

                string res = "";
                if (Application.platform == RuntimePlatform.Android)
                {
                    AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
                    res = starter.CallStatic<string>("SetPhoneNoResult");
                }
                else
                {
                    res = adokFunc.SetPhoneNoResult();
                }
                switch (res)
                {
                    case "-1":
                        setPhoneNoResult = SetPhoneNoResult.NotInitialized;
                        isSetPhoneNo = false;
                        break;
                    case "2":
                        setPhoneNoResult = SetPhoneNoResult.Loading;
                        isSetPhoneNo = true;
                        break;
                    case "-3":
                        setPhoneNoResult = SetPhoneNoResult.Fail;
                        isSetPhoneNo = false;
                        break;
                    case "-2":
                        setPhoneNoResult = SetPhoneNoResult.Exsist;
                        isSetPhoneNo = false;
                        break;
                    case "1":
                        // Success stores "ccpn" = "1" locally. Initialize resets it to "0".
                        SetData("ccpn", "1", SyncType.Local);
                        setPhoneNoResult = SetPhoneNoResult.success;
                        isSetPhoneNo = false;
                        break;
                }
                if ((setPhoneNoResult != SetPhoneNoResult.none) && (OnSetPhoneNoChange != null))
                {
                    OnSetPhoneNoChange(setPhoneNoResult);
                }
            }
        }
    }


    /// <summary>
    /// setting check codetaied when new changeing on phone no
    /// </summary>
    /// <param name="CodeTaied"></param>
    public void SetPhoneNoCheckCodeTaied(string CodeTaied)//* get codetaied for now
    {
        // Has no initialization or busy check. The busy flag is raised after the backend call, and
        // the result feeds a field and event separate from the register and login code checks.
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
            starter.CallStatic("SetPhoneNoCheckCodeTaied", CodeTaied);
        }
        else
        {
            adokFunc.SetPhoneNoCheckCodeTaied(CodeTaied);
        }
        IsGetCodeTaiedSetPhoneNo = true;
    }

    /// <summary>
    /// container for when codetaied is riceived
    /// </summary>
    public event OnCodeTaieSetPhoneNoChangeDelegate OnCodeTaiedSetPhoneNoChange;
    /// <summary>
    /// Uses the same code mapping as CheckCodeTaiedResult: "-2" and "-3" Fail, "-4" Incorrect, "1"
    /// success.
    /// </summary>
    void SetPhoneNoCheckCodeTaiedResult()//* set checkcode taided 
    {
        if (IsGetCodeTaiedSetPhoneNo)
        {
            string res = "";
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
                res = starter.CallStatic<string>("SetPhoneNoCheckCodeTaiedResult");
            }
            else
            {
                res = adokFunc.SetPhoneNoCheckCodeTaiedResult();
            }

            switch (res)
            {
                case "-1":
                    IsGetCodeTaiedSetPhoneNo = false;
                    codeTaiedResultSetPhoneNo = CodeTaiedResult.NotInitialized;
                    break;
                case "2":
                    codeTaiedResultSetPhoneNo = CodeTaiedResult.Loading;
                    break;
                case "-2":
                    IsGetCodeTaiedSetPhoneNo = false;
                    codeTaiedResultSetPhoneNo = CodeTaiedResult.Fail;
                    break;
                case "-3":
                    IsGetCodeTaiedSetPhoneNo = false;
                    codeTaiedResultSetPhoneNo = CodeTaiedResult.Fail;
                    break;
                case "-4":
                    IsGetCodeTaiedSetPhoneNo = false;
                    codeTaiedResultSetPhoneNo = CodeTaiedResult.Incorrect;
                    break;
                case "1":
                    IsGetCodeTaiedSetPhoneNo = false;
                    codeTaiedResultSetPhoneNo = CodeTaiedResult.success;
                    break;
            }
            if ((codeTaiedResultSetPhoneNo != CodeTaiedResult.none) && (OnCodeTaiedSetPhoneNoChange != null))
            {
                OnCodeTaiedSetPhoneNoChange(codeTaiedResultSetPhoneNo);
            }
        }
    }

    /// <summary>
    /// container for wehn logout is ended
    /// </summary>
    public event OnLogOutChangeDelegate OnLogOutChange;

    /// <summary>
    /// for logging out 
    /// </summary>
    public void LogOut()//* logout
    {
        // Ignored while a logout is running. The busy flag is raised before the backend call.
        if (!IsLogOut)
        {
            logOutResult = LogOutResult.none;
            if (!isInisialized)
            {
                Initialize();
            }
            if (isInisialized)
            {
                IsLogOut = true;
                if (Application.platform == RuntimePlatform.Android)
                {
                    AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
                    starter.CallStatic("LogOut");
                }
                else
                {
                    adokFunc.LogOut();
                }
            }
            else
            {
                logOutResult = LogOutResult.NotInitialized;
            }
        }
    }

    /// <summary>
    /// Calls Initialize every frame while not initialized. "-3" maps to MustLogIn; "1", "-2" and
    /// "-1" also end the request, and "2" keeps it polling.
    /// </summary>
    void CheckLogOutResult()
    {
        if (!isInisialized)
        {
            Initialize();
        }
        if (IsLogOut)
        {
            string res = "";
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
                res = starter.CallStatic<string>("LogOutResult");
            }
            else
            {
                res = adokFunc.LogOutResult();
            }
            switch (res)
            {
                case "-1":
                    IsLogOut = false;
                    logOutResult = LogOutResult.NotInitialized;
                    break;
                case "2":
                    logOutResult = LogOutResult.Loading;
                    break;
                case "-2":
                    IsLogOut = false;
                    logOutResult = LogOutResult.Fail;
                    break;
                case "-3":
                    IsLogOut = false;
                    logOutResult = LogOutResult.MustLogIn;
                    break;
                case "1":
                    IsLogOut = false;
                    logOutResult = LogOutResult.success;
                    break;
            }
            if ((logOutResult != LogOutResult.none) && (OnLogOutChange != null))
            {
                OnLogOutChange(logOutResult);
            }
        }
    }

    /// <summary>
    /// Synchronous read with no Initialize call. Off Android it needs adokFunc to exist.
    /// </summary>
    public string GetDeviceUniqueId()//* get device id for players on android and else
    {
        string r = "";
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass starter = new AndroidJavaClass("evlarel.com.adok.starter");
            r = starter.CallStatic<string>("GetDeviceUniqueId");
        }
        else
        {
            r = adokFunc.GetDeviceUniqueId();
        }

        return (r);
    }
    #region enums
    /// <summary>
    /// Enum numbers are not the backend's status strings. Every Check method converts the strings
    /// with a switch, so renumbering a member here changes no backend mapping.
    /// </summary>
    public enum RegisterResult
    {
        NotInitialized = 0,
        success = 1,
        Fail = 2,
        none = 3,
        Loading = 4,
        Exsist = 5,
        UserNameProblem = 6,
        PassProblem = 7,
        PhoneNoProblem = 8,
        NickNameProblem = 9,
        alreadyRegistered = 10,
        SecurityQuestionProblem = 11,
    }

    public enum LoginResult
    {
        NotInitialized = 0,
        success = 1,
        Fail = 2,
        none = 3,
        Loading = 4,
        notExsist = 5,
        UsernameProblem = 6,
        PhoneNoProblem = 7,
        PassProblem = 8,
        alreadyRegistered = 9,
    }

    public enum LeaderResults
    {
        NotInitialized = 0,
        success = 1,
        Fail = 2,
        none = 3,
        Loading = 4,
    }

    public enum SyncResults
    {
        NotInitialized = 0,
        success = 1,
        Fail = 2,
        none = 3,
        Loading = 4,
        NotRegistered = 5,
    }

    /// <summary>
    /// process is the idle marker Update tests for. Any other value is delivered once and then
    /// replaced by process.
    /// </summary>
    public enum AdvsResults
    {
        Skiped = 0,
        ShowCompleteAndClicked = 1,
        ShowComplete = 2,
        Error = 3,
        NotInitialized = 4,
        process = 5,
    }

    public enum CodeTaiedResult
    {
        NotInitialized = 0,
        success = 1,
        Fail = 2,
        none = 3,
        Loading = 4,
        Incorrect = 5,
        MustWait = 6,
    }

    /// <summary>
    /// Unlike most result enums here, none is 0. A field of this type with no initializer therefore
    /// starts as none.
    /// </summary>
    public enum GetDateResults
    {
        none = 0,
        Error = 1,
        success = 2,
        NotInitialized = 3,
        Loading = 4
    }

    public enum GetTimeResults
    {
        none = 0,
        Error = 1,
        success = 2,
        NotInitialized = 3,
        Loading = 4
    }

    public enum MultiUserResult
    {
        NotInitialized = 0,
        ok = 1,
        Fail = 2,
        anotherOne = 3,
        Loading = 4,
    }

    public enum ChangePassResult
    {
        NotInitialized = 0,
        success = 1,
        Fail = 2,
        none = 3,
        Loading = 4,
        NotEqual = 5,
        passIncorrect = 6,
    }

    public enum ChangeNickNameResult
    {
        NotInitialized = 0,
        success = 1,
        Fail = 2,
        none = 3,
        Loading = 4,
        emptyNickName = 5,
    }

    public enum GetLeagueResult
    {
        NotInitialized = 0,
        success = 1,
        Fail = 2,
        none = 3,
        Loading = 4,
        noLeagueFound = 5,
        noAppFound = 6,
        FailedToLoad = 7,
    }

    public enum GetJoinLeagueResult
    {
        NotInitialized = 0,
        success = 1,
        Fail = 2,
        none = 3,
        Loading = 4,
        noLeagueFound = 5,
        AlreadyJoined = 6,
        LeagueExpired = 7,
    }

    public enum GetSavedLeagueDataResult
    {
        NotInitialized = 0,
        success = 1,
        Fail = 2,
        none = 3,
        Loading = 4,
        noLeagueFound = 5,
        NoData = 6,
    }

    public enum SyncLeagueResults
    {
        NotInitialized = 0,
        success = 1,
        Fail = 2,
        none = 3,
        Loading = 4,
        LeagueExpired = 5,
    }

    public enum RewardResults
    {
        NotInitialized = 0,
        success = 1,
        Fail = 2,
        none = 3,
        Loading = 4,
    }
    public enum SetRewardResults
    {
        NotInitialized = 0,
        success = 1,
        Fail = 2,
        none = 3,
        Loading = 4,
        GetBefore = 5,
    }

    public enum CodeMoarefResult
    {
        NotInitialized = 0,
        success = 1,
        Fail = 2,
        none = 3,
        Loading = 4,
        RegisteredBefore = 5,
        MoarefNotExist = 6,
    }
    public enum MoarefiCountResult
    {
        NotInitialized = 0,
        success = 1,
        Fail = 2,
        none = 3,
        Loading = 4,
    }


    public enum ForgetPassResult
    {
        NotInitialized = 0,
        success = 1,
        Fail = 2,
        none = 3,
        Loading = 4,
        UserNameProblem = 5,
        PassProblem = 6,
        PhoneNoProblem = 7,
        SecurityQuestionProblem = 8,
    }

    public enum SetPassResult
    {
        NotInitialized = 0,
        success = 1,
        Fail = 2,
        none = 3,
        Loading = 4,
        PassProblem = 5,
        notAuthorized = 6,
    }

    public enum GetPassWithPhoneResult
    {
        NotInitialized = 0,
        success = 1,
        Fail = 2,
        none = 3,
        Loading = 4,
        PhoneNoProblem = 5,
    }

    /// <summary>
    /// Exist (5) and Exsist (7) are distinct members. CheckChangeUsernameResult assigns only
    /// Exsist.
    /// </summary>
    public enum ChangeUsernameResult
    {
        NotInitialized = 0,
        success = 1,
        Fail = 2,
        none = 3,
        Loading = 4,
        Exist = 5,
        UserNameProblem = 6,
        Exsist = 7,
        mustLogin = 8,
    }

    public enum SetPhoneNoResult
    {
        NotInitialized = 0,
        success = 1,
        Fail = 2,
        none = 3,
        Loading = 4,
        Exsist = 5,
        PhoneNoProblem = 6,
        mustLogin = 7,
    }

    public enum LogOutResult
    {
        NotInitialized = 0,
        success = 1,
        Fail = 2,
        none = 3,
        Loading = 4,
        MustLogIn = 5,
    }
    #endregion
    #region delegates
    /// <summary>
    /// One delegate per event, each receiving the current result. The Check methods pass that
    /// result every frame while an operation is loading, and once when it ends.
    /// </summary>
    public delegate void OnSyncChangeDelegate(SyncResults result);

    public delegate void OnLeaderChangeDelegate(LeaderResults leaderResult);

    public delegate void OnMyLeaderChangeDelegate(LeaderResults leaderResult);

    public delegate void OnRegisterChangeDelegate(RegisterResult resgisterResult);

    public delegate void OnLoginChangeDelegate(LoginResult loginResult);

    public delegate void OnCodeTaieChangeDelegate(CodeTaiedResult CodeTaiedResult);

    public delegate void OnResendCodeTaieChangeDelegate(CodeTaiedResult CodeTaiedResult);

    public delegate void OnMultiUserChangeDelegate(MultiUserResult getMultiUserResult);

    public delegate void OnVideoAdvShowEndDelegate(AdvsResults result);

    public delegate void OnSyncGetChangeDelegate(SyncResults syncGetResult);

    public delegate void OnGetDateChangeDelegate(GetDateResults getDateResults);

    public delegate void OnGetTimeChangeDelegate(GetTimeResults getTimeResults);

    public delegate void OnChangePassDelegate(ChangePassResult changePassResult);

    public delegate void OnChangeNickNameDelegate(ChangeNickNameResult changeNickNameResult);

    public delegate void OnGetLeaguesDelegate(GetLeagueResult getLeagueResultResult);

    public delegate void OnGetJoinLeaguesDelegate(GetJoinLeagueResult GetJoinLeagueResultResult);

    public delegate void OnGetSavedLeagueDatasDelegate(GetSavedLeagueDataResult getSavedLeagueDataResult);

    public delegate void OnSyncLeagueChangeDelegate(SyncLeagueResults result);

    public delegate void OnLeaderLeagueChangeDelegate(LeaderResults leaderLeagueResults);

    public delegate void OnRewardChangeDelegate(RewardResults rewardResults);

    public delegate void OnSetRewardChangeDelegate(SetRewardResults SetRewardResults);

    public delegate void OnCodeMoarefChangeDelegate(CodeMoarefResult cmResult);

    public delegate void OnMoarefiCountChangeDelegate(MoarefiCountResult cmResult);

    public delegate void OnMoarefiCountAllChangeDelegate(MoarefiCountResult cmResult);

    public delegate void OnMoarefiSetRewardChangeDelegate(MoarefiCountResult cmResult);

    public delegate void OnForgetPassAuthDelegate(ForgetPassResult cmResult);

    public delegate void OnSetPassDelegate(SetPassResult cmResult);

    public delegate void OnGetPassWithPhoneDelegate(GetPassWithPhoneResult cmResult);

    public delegate void OnChangeUsernameDelegate(ChangeUsernameResult cmResult);

    public delegate void OnSetPhoneNoDelegate(SetPhoneNoResult cmResult);

    public delegate void OnCodeTaieSetPhoneNoChangeDelegate(CodeTaiedResult CodeTaiedResult);

    public delegate void OnLogOutChangeDelegate(LogOutResult LogOutResult);
    #endregion
    /// <summary>
    /// Member numbers match the text the leaderboard methods send ("0" to "3"). The conversion is
    /// written out as switches, so the two must be kept in step by hand.
    /// </summary>
    public enum TimePeriod
    {
        all = 0,
        day = 1,
        week = 2,
        mounth = 3
    }
    /// <summary>
    /// Sync makes SetData ask the Android plugin for an immediate sync. Local only stores the
    /// value.
    /// </summary>
    public enum SyncType
    {
        Local = 0,
        Sync = 1
    }
}

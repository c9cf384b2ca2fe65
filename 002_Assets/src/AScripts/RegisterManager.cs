/*
 * Drives sign-up, login, the CodeTaied step, the optional CodeMoaref step, nickname change and
 * sign-out by calling ADokManager and reacting to its result events. RegisterUser or LoginUser
 * sends an 11-character phone number. On a success event the CodeTaied panel opens, a 60-second
 * timer starts, and IsLoginCT records which flow the code belongs to. CheckCodeTaied sends the
 * joined digits to the matching adok check; success moves on to CodeMoaref, after which the scene
 * reloads. Each handler turns Loading into the loading indicator and most failures into an
 * ErrorManager message via menuMgr.
 */
using static ADokManager;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class RegisterManager : MonoBehaviour {
    public ADokManager adok;
    public GameObject Register;
    public GameObject Login;
    public GameObject CodeTaied;
    public GameObject CodeMoaref;
    public GameObject loadingSignOut;
    public GameObject tryAgainSignOut;
    public GameObject loading;

    public DataManager data;
    public MenuManagerAr menuMgr;

    public TMP_InputField txtChangeName;

    /// <summary>
    /// Set by the register and login success events; IsLoginCT decides which adok check
    /// CheckCodeTaied calls.
    /// </summary>
    bool IsRegisterCT = false;
    bool IsLoginCT = false;
    /// <summary>
    /// Every adok result event except nickname change is subscribed once here; the nickname handler
    /// is added per request in ChangeNameUser.
    /// </summary>
    void Start() {
        adok.OnRegisterChange += Adok_OnRegisterChange;
        adok.OnLoginChange += Adok_OnLoginChange;
        adok.OnCodeTaiedChange += Adok_OnCodeTaiedChange;
        adok.OnResendCodeTaiedChange += Adok_OnResendCodeTaiedChange;
        adok.OnLogOutChange += Adok_OnLogOutChange;
        adok.OnCodeMoarefChange += Adok_OnCodeMoarefChange;
    }
    /// <summary>
    /// While the timer is on, shows the seconds left in the 60-second window, padded to two digits,
    /// and hides the label once more than 60 seconds have passed. For example, if the timer started
    /// at 10.0 and the time is now 25.7, (int)15.7 = 15 and 60 - 15 = 45, so "45" is shown; at 59.5
    /// seconds elapsed it shows "01".
    /// </summary>
    void Update() {
        if (IsCodeTaiedTimerOn) {
            if (Time.time - codeTaiedStart > 60) {
                lblTimer.gameObject.SetActive(false);
            } else {
                lblTimer.gameObject.SetActive(true);
                int re = (int)(Time.time - codeTaiedStart);
                re = 60 - re;
                if (re < 0) {
                    re = 0;
                }
                string tempString = re.ToString();
                tempString = tempString.Length == 1 ? "0" + tempString : tempString;
                lblTimer.text = tempString;
            }
        }
    }

    string CodeTaiedw = "";
    string TempWebId = "";
    /// <summary>
    /// Resets the flow flags and the timer, finds a DataManager if none was assigned, and takes
    /// menuMgr from that DataManager's GameObject, so both components must sit on the same object.
    /// A logged-in user sees no auth panel and gets txtChangeName filled with the current nickname;
    /// otherwise the Register panel opens.
    /// </summary>
    public void Load() {
        IsRegisterCT = false;
        IsLoginCT = false;
        IsCodeTaiedTimerOn = false;
        CodeTaiedw = "";
        TempWebId = "";
        if (data == null) {
            data = FindObjectOfType<DataManager>();
        }
        menuMgr = data.gameObject.GetComponent<MenuManagerAr>();
        if (adok.CheckLogin()) {
            Register.SetActive(false);
            Login.SetActive(false);
            CodeTaied.SetActive(false);
            CodeMoaref.SetActive(false);
            txtChangeName.text = adok.GetNickName();
        } else {
            Register.SetActive(true);
            Login.SetActive(false);
            CodeMoaref.SetActive(false);
            CodeTaied.SetActive(false);
        }

        

    }
    /// <summary>
    /// Reloads scene 0. It is also called by name through Invoke("Reset", 5), so renaming it breaks
    /// those delayed reloads.
    /// </summary>
    public void Reset() {
        SceneManager.LoadScene(0);
    }
    /////////
    //// SHOW METHODS
    ////////
    public void ShowRegister() {
        Register.SetActive(true);
        Login.SetActive(false);
        CodeMoaref.SetActive(false);
        CodeTaied.SetActive(false);
    }
    public void ShowLogin() {
        Register.SetActive(false);
        Login.SetActive(true);
        CodeMoaref.SetActive(false);
        CodeTaied.SetActive(false);
    }
    /// <summary>
    /// Hides all four panels and shows nothing in their place; ShowChangeName does the same.
    /// </summary>
    public void ShowForgetPass() {
        Register.SetActive(false);
        Login.SetActive(false);
        CodeMoaref.SetActive(false);
        CodeTaied.SetActive(false);
    }
    public void ShowCodeTaied() {
        Register.SetActive(false);
        Login.SetActive(false);
        CodeMoaref.SetActive(false);
        CodeTaied.SetActive(true);
    }
    public void ShowChangeName() {
        Register.SetActive(false);
        Login.SetActive(false);
        CodeMoaref.SetActive(false);
        CodeTaied.SetActive(false);
    }
    public void ShowCodeMoaref() {
        Register.SetActive(false);
        Login.SetActive(false);
        CodeMoaref.SetActive(true);
        CodeTaied.SetActive(false);
    }

    ////RegisterUser
    string TempName = "";
    /// <summary>
    /// Last phone number sent for registration or login.
    /// </summary>
    string TempPhone = "";
    public TMP_InputField inpRegName;
    public TMP_InputField inpRegPhoneNo;
    public TMP_InputField inpCodeMoaref;
    public GameObject CheckOkPhoneNoReg;
    /// <summary>
    /// The trimmed phone number must be exactly 11 characters; otherwise PhoneError is shown and
    /// nothing is sent. The menu loading shown here is hidden by Adok_OnRegisterChange once a final
    /// result arrives.
    /// </summary>
    public void RegisterUser() {
        if (inpRegPhoneNo.text.Trim() == "" || inpRegPhoneNo.text.Trim().Length != 11) {
            menuMgr.ShowError(ErrorManager.Errors.PhoneError);
            return;
        }
        TempPhone = inpRegPhoneNo.text.Trim();
        menuMgr.ShowLoading();
        adok.RegisterPlayer(inpRegPhoneNo.text.Trim());
        IsLoginCT = false;

    }
    /// <summary>
    /// Sends the entered CodeMoaref only when the field is not empty; an empty field does nothing,
    /// and NoNeedCodeMoaref is the way to skip this step.
    /// </summary>
    public void SetCodeMoaref() {
        if(inpCodeMoaref.text != "") {
            adok.SetCodeMoaref(inpCodeMoaref.text);
        }
    }
    /// <summary>
    /// Skipping the CodeMoaref step ends the same way as its success: the main menu with loading
    /// shown, then a scene reload after 5 seconds.
    /// </summary>
    public void NoNeedCodeMoaref() {
        loading.SetActive(false);
        menuMgr.ShowMainMenu();
        menuMgr.ShowLoading();
        Invoke("Reset", 5);
    }
    /// <summary>
    /// Only success moves on; Fail shows ServerError and the other results just hide the indicator.
    /// The default label sits before RegisteredBefore, which C# allows and which does not change
    /// how cases match.
    /// </summary>
    private void Adok_OnCodeMoarefChange(ADokManager.CodeMoarefResult cmResult) {
        switch (cmResult) {
            case ADokManager.CodeMoarefResult.NotInitialized:
                loading.SetActive(false);
                break;
            case ADokManager.CodeMoarefResult.success:
                loading.SetActive(false);
                menuMgr.ShowMainMenu();
                menuMgr.ShowLoading();
                Invoke("Reset", 5);

                break;
            case ADokManager.CodeMoarefResult.Fail:
                loading.SetActive(false);
                menuMgr.ShowError(ErrorManager.Errors.ServerError);
                break;
            case ADokManager.CodeMoarefResult.MoarefNotExist:
                loading.SetActive(false);
                break;
            case ADokManager.CodeMoarefResult.Loading:
                loading.SetActive(true);
                break;
            default:
                loading.SetActive(false);
                break;
            case ADokManager.CodeMoarefResult.RegisteredBefore:
                loading.SetActive(false);
                break;
        }
    }
    /// <summary>
    /// Shows the check mark only when the trimmed number is exactly 11 characters, the same rule
    /// RegisterUser enforces.
    /// </summary>
    public void RegisterPhoneNoChange() {
        if (inpRegPhoneNo.text.Trim() == "" || inpRegPhoneNo.text.Trim().Length != 11) {
            CheckOkPhoneNoReg.SetActive(false);
        }else {
            CheckOkPhoneNoReg.SetActive(true);
        }
    }

    /// <summary>
    /// Loading turns the local indicator on; every other result hides it, and most of them also
    /// hide the menu loading and show a matching error.
    /// </summary>
    private void Adok_OnRegisterChange(ADokManager.RegisterResult resgisterResult) {
        switch (resgisterResult) {


            case ADokManager.RegisterResult.NotInitialized:

                // Invalid credintial

                loading.SetActive(false);
                menuMgr.HideLoading();
                menuMgr.ShowError(ErrorManager.Errors.ServerError);
                break;
            // Success opens the CodeTaied panel, marks the register flow and starts the 60-second
            // timer that Update and ResendCodeTaied read.
            case ADokManager.RegisterResult.success:
                loading.SetActive(false);
                menuMgr.HideLoading();
                ShowCodeTaied();
                menuMgr.ShowError(ErrorManager.Errors.EnterCodeTaied);
                IsRegisterCT = true;
                IsLoginCT = false;

                codeTaiedStart = Time.time;
                IsCodeTaiedTimerOn = true;


                break;
            case ADokManager.RegisterResult.Fail:
                loading.SetActive(false);

                menuMgr.ShowError(ErrorManager.Errors.ServerError);
                menuMgr.HideLoading();
                break;
            case ADokManager.RegisterResult.none:
                loading.SetActive(false);

                break;
            case ADokManager.RegisterResult.Loading:
                loading.SetActive(true);

                break;
            case ADokManager.RegisterResult.Exsist:
                loading.SetActive(false);

                menuMgr.ShowError(ErrorManager.Errors.UserExsist);
                menuMgr.HideLoading();
                break;
            case ADokManager.RegisterResult.alreadyRegistered:
                loading.SetActive(false);
                menuMgr.HideLoading();
                break;
            case ADokManager.RegisterResult.PassProblem:
                loading.SetActive(false);
                menuMgr.HideLoading();
                menuMgr.ShowError(ErrorManager.Errors.ServerError);
                // Invalid password
                break;
            case ADokManager.RegisterResult.UserNameProblem:
                loading.SetActive(false);
                menuMgr.HideLoading();
                menuMgr.ShowError(ErrorManager.Errors.UserNameError);
                break;
            case ADokManager.RegisterResult.NickNameProblem:
                loading.SetActive(false);
                menuMgr.HideLoading();
                menuMgr.ShowError(ErrorManager.Errors.NameError);

                break;
            case ADokManager.RegisterResult.PhoneNoProblem:
                loading.SetActive(false);
                menuMgr.HideLoading();
                menuMgr.ShowError(ErrorManager.Errors.PhoneError);

                break;
            default:
                loading.SetActive(false);

                break;
        }
    }
    /////////
    //// CHECK CODE TAIED METHODS
    ////////

    public TMP_InputField[] inpCodeTaied;
    public GameObject[] activeCt;
    public GameObject[] doneCt;
    public TextMeshProUGUI lblTimer;
    /// <summary>
    /// Called with the box index after its text changes. A non-empty box moves focus to the next
    /// box, and the last box keeps focus. For example, with four boxes a digit in box 2 focuses box
    /// 3, while a digit in box 3 moves nothing. The markers are refreshed either way.
    /// </summary>
    public void TextChanged(int index) {
        if (inpCodeTaied[index].text.Length > 0) {
            index++;
            if (inpCodeTaied.Length > index) {
                inpCodeTaied[index].Select();
                inpCodeTaied[index].ActivateInputField();
            }
        }
        CheckInputCodeTaied();
    }
    /// <summary>
    /// Each box shows one of three states: the active marker while focused, the done marker when it
    /// holds text, and neither when empty. activeCt and doneCt must have at least as many elements
    /// as inpCodeTaied.
    /// </summary>
    public void CheckInputCodeTaied() {
        for (int i = 0; i < inpCodeTaied.Length; i++) {
            if (inpCodeTaied[i].isFocused) {
                activeCt[i].SetActive(true);
                doneCt[i].SetActive(false);
            } else if (inpCodeTaied[i].text.Length > 0) {
                activeCt[i].SetActive(false);
                doneCt[i].SetActive(true);
            } else {
                activeCt[i].SetActive(false);
                doneCt[i].SetActive(false);
            }
        }
    }
    /// <summary>
    /// Joins the trimmed text of all boxes in order; for example "1", "2", "" and "4" give "124".
    /// The result goes to the login check or the register check, depending on IsLoginCT.
    /// </summary>
    public void CheckCodeTaied() {
        string tempCt = "";
        for (int i = 0; i < inpCodeTaied.Length; i++) {
            tempCt += inpCodeTaied[i].text.Trim();
        }
        if (IsLoginCT) {
            adok.CheckCodeTaiedLogin(tempCt);
        } else {
            adok.CheckCodeTaied(tempCt);
        }
    }
    /// <summary>
    /// Success reloads MenuSliderScript, stops and hides the timer and opens the CodeMoaref panel;
    /// Incorrect and MustWait show their own errors.
    /// </summary>
    private void Adok_OnCodeTaiedChange(ADokManager.CodeTaiedResult CodeTaiedResult) {
        switch (CodeTaiedResult) {

            case ADokManager.CodeTaiedResult.NotInitialized:
                loading.SetActive(false);

                break;
            case ADokManager.CodeTaiedResult.success:

                loading.SetActive(false);

                UnityEngine.Object.FindObjectOfType<MenuSliderScript>().Load();
                menuMgr.ShowError(ErrorManager.Errors.RegisterSuccsess);
                IsCodeTaiedTimerOn = false;
                lblTimer.gameObject.SetActive(false);
                ShowCodeMoaref();

                break;
            case ADokManager.CodeTaiedResult.Fail:
                loading.SetActive(false);
                menuMgr.HideLoading();
                menuMgr.ShowError(ErrorManager.Errors.ServerError);

                break;
            case ADokManager.CodeTaiedResult.none:
                loading.SetActive(false);

                break;
            case ADokManager.CodeTaiedResult.Loading:
                loading.SetActive(true);

                break;
            case ADokManager.CodeTaiedResult.Incorrect:
                loading.SetActive(false);
                menuMgr.HideLoading();
                menuMgr.ShowError(ErrorManager.Errors.CodeTaiedIncorrect);
                break;
            case ADokManager.CodeTaiedResult.MustWait:
                loading.SetActive(false);
                menuMgr.HideLoading();
                menuMgr.ShowError(ErrorManager.Errors.CodeTaiedMustWait);
                break;
            default:

                break;
        }
    }
    /////////
    //// RESEND CODE TAIED METHODS
    ////////
    float codeTaiedStart = 0.0f;
    /// <summary>
    /// Together with codeTaiedStart, the Time.time when the current code was requested.
    /// codeTaiedStart starts at 0, so a resend before any request is allowed once 60 seconds of
    /// play time have passed.
    /// </summary>
    bool IsCodeTaiedTimerOn = false;
    /// <summary>
    /// Resending is allowed only when more than 60 seconds have passed since codeTaiedStart, and it
    /// then restarts the timer and the label. An earlier press shows CodeTaiedTimerError and sends
    /// nothing.
    /// </summary>
    public void ResendCodeTaied() {
        if (Time.time - codeTaiedStart > 60) {
            adok.ResendCodeTaied();
            IsCodeTaiedTimerOn = true;
            lblTimer.gameObject.SetActive(true);
            codeTaiedStart = Time.time;
        } else {
            menuMgr.ShowError(ErrorManager.Errors.CodeTaiedTimerError);
        }
    }
    /// <summary>
    /// Unlike Adok_OnCodeTaiedChange, success here only asks the user to enter the new code, and
    /// MustWait maps to ServerError.
    /// </summary>
    private void Adok_OnResendCodeTaiedChange(ADokManager.CodeTaiedResult CodeTaiedResult) {
        switch (CodeTaiedResult) {
            case ADokManager.CodeTaiedResult.NotInitialized:
                loading.SetActive(false);
                // Data invalid!

                break;
            case ADokManager.CodeTaiedResult.success:
                loading.SetActive(false);



                menuMgr.ShowError(ErrorManager.Errors.EnterCodeTaied);

                break;
            case ADokManager.CodeTaiedResult.Fail:
                loading.SetActive(false);


                menuMgr.ShowError(ErrorManager.Errors.ServerError);
                break;
            case ADokManager.CodeTaiedResult.none:
                loading.SetActive(false);


                break;
            case ADokManager.CodeTaiedResult.Loading:
                loading.SetActive(true);


                break;
            case ADokManager.CodeTaiedResult.Incorrect:
                loading.SetActive(false);

                break;
            case ADokManager.CodeTaiedResult.MustWait:
                loading.SetActive(false);
                menuMgr.ShowError(ErrorManager.Errors.ServerError);
                break;

            default:

                break;
        }
    }
    /////////
    //// LOGOUT METHODS
    ////////
    public void SignOut() {
        // Shows the sign-out indicator and asks adok to log out; everything else happens in
        // Adok_OnLogOutChange.
        loadingSignOut.SetActive(true);
        adok.LogOut();
    }
    private void Adok_OnLogOutChange(ADokManager.LogOutResult LogOutResult) {
        switch (LogOutResult) {
            case ADokManager.LogOutResult.NotInitialized:
                loading.SetActive(false);
                break;
            case ADokManager.LogOutResult.success:
                loading.SetActive(false);
                loadingSignOut.SetActive(false);
                tryAgainSignOut.SetActive(false);

                // On success all PlayerPrefs are wiped and Unity's Caching is cleared. The folder
                // rootFolder/FolderName/cacheAsset is then deleted with its contents and created
                // again empty before scene 0 loads.
                PlayerPrefs.DeleteAll();
                Caching.ClearCache();

                System.IO.Directory.Delete(data.rootFolder + "/" + data.FolderName + "/" + data.cacheAsset,true);

                if (!System.IO.Directory.Exists(data.rootFolder + "/" + data.FolderName + "/" + data.cacheAsset)) {
                    System.IO.Directory.CreateDirectory(data.rootFolder + "/" + data.FolderName + "/" + data.cacheAsset);
                }
                SceneManager.LoadScene(0);
                Invoke("Reset", 5);
                break;
            // Fail shows the try-again object so the user can start sign-out again.
            case ADokManager.LogOutResult.Fail:
                loading.SetActive(false);
                loadingSignOut.SetActive(false);
                tryAgainSignOut.SetActive(true);
                menuMgr.ShowError(ErrorManager.Errors.ServerError);

                break;
            case ADokManager.LogOutResult.none:
                loading.SetActive(false);

                loadingSignOut.SetActive(false);
                tryAgainSignOut.SetActive(false);
                break;
            case ADokManager.LogOutResult.Loading:
                loading.SetActive(true);
                loadingSignOut.SetActive(true);
                tryAgainSignOut.SetActive(false);
                break;
            case ADokManager.LogOutResult.MustLogIn:
                loading.SetActive(false);
                loadingSignOut.SetActive(false);
                tryAgainSignOut.SetActive(false);
                menuMgr.ShowError(ErrorManager.Errors.ServerError);

                break;
            default:

                break;
        }
    }
    /////////
    //// LOGIN METHODS
    ////////
    public TMP_InputField inpLoginPhoneNo;
    /// <summary>
    /// Same 11-character rule as RegisterUser; the result arrives in Adok_OnLoginChange.
    /// </summary>
    public void LoginUser() {
        if (inpLoginPhoneNo.text.Trim() == "" || inpLoginPhoneNo.text.Trim().Length != 11) {
            menuMgr.ShowError(ErrorManager.Errors.PhoneError);
            return;
        }
        menuMgr.ShowLoading();
        TempPhone = inpLoginPhoneNo.text.Trim();
        adok.LoginUser(inpLoginPhoneNo.text.Trim());

    }
    private void Adok_OnLoginChange(ADokManager.LoginResult loginResult) {
        switch (loginResult) {


            case ADokManager.LoginResult.NotInitialized:
                loading.SetActive(false);
                menuMgr.HideLoading();
                menuMgr.ShowError(ErrorManager.Errors.ServerError);
                break;
            // Mirrors registration success but sets IsLoginCT, so CheckCodeTaied uses the login
            // check.
            case ADokManager.LoginResult.success:
                loading.SetActive(false);
                ShowCodeTaied();
                menuMgr.ShowError(ErrorManager.Errors.EnterCodeTaied);
                IsRegisterCT = false;
                IsLoginCT = true;

                codeTaiedStart = Time.time;
                IsCodeTaiedTimerOn = true;
                menuMgr.HideLoading();
                menuMgr.ShowError(ErrorManager.Errors.EnterCodeTaied);


                break;
            case ADokManager.LoginResult.Fail:
                loading.SetActive(false);



                menuMgr.HideLoading();
                menuMgr.ShowError(ErrorManager.Errors.ServerError);
                break;
            case ADokManager.LoginResult.none:
                loading.SetActive(false);

                break;
            case ADokManager.LoginResult.Loading:
                loading.SetActive(true);

                break;
            case ADokManager.LoginResult.notExsist:
                loading.SetActive(false);
                menuMgr.HideLoading();
                menuMgr.ShowError(ErrorManager.Errors.UserNotExsist);
                break;
            case ADokManager.LoginResult.alreadyRegistered:
                loading.SetActive(false);
                menuMgr.HideLoading();
                break;
            case ADokManager.LoginResult.PhoneNoProblem:
                loading.SetActive(false);

                menuMgr.HideLoading();
                menuMgr.ShowError(ErrorManager.Errors.PhoneError);
                //Password Error
                break;
            case ADokManager.LoginResult.UsernameProblem:

                loading.SetActive(false);
                menuMgr.HideLoading();
                menuMgr.ShowError(ErrorManager.Errors.UserNameError);

                //account lock
                break;
            case ADokManager.LoginResult.PassProblem:
                loading.SetActive(false);
                menuMgr.HideLoading();
                menuMgr.ShowError(ErrorManager.Errors.ServerError);
                break;
            default:

                break;
        }
    }
    /////////
    //// CHANGE NAME METHODS
    ////////
    public TMP_InputField inpChangeNameLname;
    /// <summary>
    /// An empty field shows NameError; otherwise the handler is subscribed for this request and the
    /// trimmed name is sent.
    /// </summary>
    public void ChangeNameUser() {

        if (inpChangeNameLname.text == "") {
            menuMgr.ShowError(ErrorManager.Errors.NameError);
            return;
        }
        TempName = inpChangeNameLname.text.Trim();
        adok.OnChangeNickName += Adok_OnChangeNickName;
        adok.ChangeNickName(inpChangeNameLname.text.Trim());
        menuMgr.ShowLoading();
    }
    private void Adok_OnChangeNickName(ADokManager.ChangeNickNameResult changeNickNameResult) {
        // Stays subscribed through Loading updates and unsubscribes on the first other result, so
        // repeated requests do not stack handlers.
        if (changeNickNameResult != ADokManager.ChangeNickNameResult.Loading)
            adok.OnChangeNickName -= Adok_OnChangeNickName;
        switch (changeNickNameResult) {
            case ADokManager.ChangeNickNameResult.NotInitialized:
                loading.SetActive(false);
                break;
            // Success returns to the main menu, reloads MenuSliderScript and shows ChangeNameSuc.
            case ADokManager.ChangeNickNameResult.success:
                loading.SetActive(false);
                menuMgr.ShowMainMenu();
                UnityEngine.Object.FindObjectOfType<MenuSliderScript>().Load();
                menuMgr.ShowError(ErrorManager.Errors.ChangeNameSuc);
                menuMgr.HideLoading();
                break;
            case ADokManager.ChangeNickNameResult.Fail:
                loading.SetActive(false);
                menuMgr.ShowError(ErrorManager.Errors.ServerError);
                menuMgr.HideLoading();
                break;
            case ADokManager.ChangeNickNameResult.none:
                loading.SetActive(false);
                break;
            case ADokManager.ChangeNickNameResult.Loading:
                loading.SetActive(true);
                break;
            case ADokManager.ChangeNickNameResult.emptyNickName:
                loading.SetActive(false);
                menuMgr.ShowError(ErrorManager.Errors.ServerError);
                menuMgr.HideLoading();
                break;

            default:

                break;
        }
    }

}

/*
 * Drives a profile-editing screen. It fills the avatar, nickname, phone and referral-code labels
 * from data.adok, opens one edit panel at a time, and passes button presses for nickname, phone
 * number, confirmation code, avatar and reward to data.adok. Results come back through five
 * data.adok events, which Start routes to the Adok_* handlers. Each handler toggles its loading
 * object and, on success, rereads values from data.adok rather than trusting the inputs. The phone
 * flow has two steps: a successful SetPhoneNo result swaps ChangePhoneNo for CodeTaied and starts
 * the codeTaiedTime countdown, which every Show* method and HideAll stop again.
 */
using UnityEngine;
using System.Collections;
using TMPro;

public class EditProfileManager : MonoBehaviour {
	public MenuManagerAr menuMgr;
	public DataManager data;

	public UnityEngine.UI.Image imgProfile;
	public UnityEngine.UI.Image imgAvatar;
	public UnityEngine.UI.Image imgProfile2;
	public UnityEngine.UI.Image imgAvatar2;
	public GameObject ChooseAvatarSelectKind;

	public TextMeshProUGUI lblName;
	public TextMeshProUGUI lblPhoneno;
	public TextMeshProUGUI lblCodeMoaref;

	public GameObject ChangePhoneNo;
	public GameObject ChangeNickName;
	public GameObject CodeTaied;

	public GameObject ChNickNameLoading;
	public TMP_InputField ChInpNickName;
	public TextMeshProUGUI SliderNickName;

	public GameObject ChSetPhoneLoading;
	public TMP_InputField ChInpPhone;

	public GameObject ChSetCodeTaiedLoading;
	public TMP_InputField ChInpCodeTaied;
	public TextMeshProUGUI lblResendCodeTaied;

	public TextMeshProUGUI lblMoarefiCount;
	public GameObject LoadingMoaref;

	/// <summary>
	/// Makes OnApplicationFocus ignore its first call; every later call rereads the avatar from
	/// data.adok.
	/// </summary>
	private bool firstTime=true;

	/// <summary>
	/// Reload fills the screen first, then the five data.adok result events are attached to the
	/// handlers below.
	/// </summary>
	void Start () {
		Reload();
		data.adok.OnChangeNickName+=Adok_OnChangeNickName;
		data.adok.OnSetPhoneNoChange+=Adok_OnSetPhoneNoChange;
		data.adok.OnCodeTaiedSetPhoneNoChange+=Adok_OnCodeTaiedSetPhoneNoChange;
		data.adok.OnMoarefiCountChange+=Adok_OnMoarefiCountChange;
		data.adok.OnMoarefiSetRewardChange+=Adok_OnMoarefiSetRewardChange;
	}

	/// <summary>
	/// An empty confirmation code shows EnterCodeTaied and sends nothing; otherwise the outcome
	/// arrives later through Adok_OnCodeTaiedSetPhoneNoChange.
	/// </summary>
	public void OkSetPhoneNoCodeTaied(){
		if(ChInpCodeTaied.text!=""){
			data.adok.SetPhoneNoCheckCodeTaied(ChInpCodeTaied.text);
		}else{
			menuMgr.ShowError(ErrorManager.Errors.EnterCodeTaied);
		}
	}

	/// <summary>
	/// Loops without end, writing data.adok's remaining resend time to lblResendCodeTaied once per
	/// second. Only StopCoroutine in the Show* methods and HideAll, or disabling the object, ends
	/// it. It is started and stopped by its name string, which is what lets
	/// StopCoroutine("codeTaiedTime") find it.
	/// </summary>
	IEnumerator codeTaiedTime(){
		while(true){
			lblResendCodeTaied.text=data.adok.GetTimeForResendCodeTaied().ToString();
			yield return new WaitForSeconds(1f);
		}
	}

	public void Resend(){
		data.adok.ResendCodeTaied();
	}

	/// <summary>
	/// Only success does more than toggle the loading object: it rereads phone number and referral
	/// code, clears both inputs, reports ChangePhoneSuc and closes all panels. Loading shows
	/// ChSetCodeTaiedLoading; every other result hides it.
	/// </summary>
	void Adok_OnCodeTaiedSetPhoneNoChange(ADokManager.CodeTaiedResult CodeTaiedResult){
		switch(CodeTaiedResult){
		case ADokManager.CodeTaiedResult.none:
			ChSetCodeTaiedLoading.SetActive(false);
			break;
		case ADokManager.CodeTaiedResult.success:
			// A value of "none" or an empty string is shown as "---"; every label on this screen
			// uses the same rule.
			string val=data.adok.GetPhoneNo();
			if(val=="none" || val=="")
				val="---";
			lblPhoneno.text=FarsiSaz.MakeMePersian(val);
			val=data.adok.GetCodeMoaref().Trim();
			if(val=="none" || val=="")
				val="---";
			lblCodeMoaref.text=FarsiSaz.MakeMePersian(val);
			ChSetCodeTaiedLoading.SetActive(false);
			ChInpPhone.text="";
			ChInpCodeTaied.text="";
			menuMgr.ShowError(ErrorManager.Errors.ChangePhoneSuc);
			HideAll();
			break;
		case ADokManager.CodeTaiedResult.NotInitialized:
			ChSetCodeTaiedLoading.SetActive(false);
			break;
		case ADokManager.CodeTaiedResult.Fail:
			ChSetCodeTaiedLoading.SetActive(false);
			break;
		case ADokManager.CodeTaiedResult.Loading:
			ChSetCodeTaiedLoading.SetActive(true);
			break;
		case ADokManager.CodeTaiedResult.Incorrect:
			ChSetCodeTaiedLoading.SetActive(false);
			break;
		case ADokManager.CodeTaiedResult.MustWait:
			ChSetCodeTaiedLoading.SetActive(false);
			break;
		}
	}

	/// <summary>
	/// Empty input shows PhoneError locally; other rejections come back as PhoneNoProblem or Exsist
	/// results in Adok_OnSetPhoneNoChange.
	/// </summary>
	public void OkSetPhoneNo(){
		Debug.Log(ChInpPhone.text);
		if(ChInpPhone.text!=""){
			data.adok.SetPhoneNo(ChInpPhone.text);
		}else{
			menuMgr.ShowError(ErrorManager.Errors.PhoneError);
		}
	}

	void Adok_OnSetPhoneNoChange(ADokManager.SetPhoneNoResult cmResult){
		Debug.Log(cmResult.ToString());
		switch(cmResult){
		case ADokManager.SetPhoneNoResult.none:
			ChSetPhoneLoading.SetActive(false);
			break;
		// Moves to the confirmation-code step: CodeTaied replaces ChangePhoneNo and the resend
		// countdown starts.
		case ADokManager.SetPhoneNoResult.success:
			ChSetPhoneLoading.SetActive(false);
			CodeTaied.SetActive(true);
			ChangePhoneNo.SetActive(false);
			StartCoroutine("codeTaiedTime");
			break;
		case ADokManager.SetPhoneNoResult.NotInitialized:
			menuMgr.ShowError(ErrorManager.Errors.ServerError);
			ChSetPhoneLoading.SetActive(false);
			break;
		case ADokManager.SetPhoneNoResult.Fail:
			ChSetPhoneLoading.SetActive(false);
			break;
		case ADokManager.SetPhoneNoResult.Loading:
			ChSetPhoneLoading.SetActive(true);
			break;
		case ADokManager.SetPhoneNoResult.Exsist:
			menuMgr.ShowError(ErrorManager.Errors.UserExsist);
			ChSetPhoneLoading.SetActive(false);
			break;
		case ADokManager.SetPhoneNoResult.PhoneNoProblem:
			menuMgr.ShowError(ErrorManager.Errors.PhoneError);
			ChSetPhoneLoading.SetActive(false);
			break;
		case ADokManager.SetPhoneNoResult.mustLogin:
			ChSetPhoneLoading.SetActive(false);
			break;
		}
	}

	/// <summary>
	/// Empty input shows NameError without calling data.adok.
	/// </summary>
	public void OkChangeNickName(){
		if(ChInpNickName.text!=""){
			data.adok.ChangeNickName(ChInpNickName.text);
		}else{
			menuMgr.ShowError(ErrorManager.Errors.NameError);
		}
	}

	void Adok_OnChangeNickName(ADokManager.ChangeNickNameResult changeNickNameResult){
		switch(changeNickNameResult){
		case ADokManager.ChangeNickNameResult.none:
			ChNickNameLoading.SetActive(false);
			break;
		// HideAll runs before the labels are updated. The new name is read back from data.adok,
		// not from the input field, and is written to both lblName and SliderNickName.
		case ADokManager.ChangeNickNameResult.success:
			ChNickNameLoading.SetActive(false);
			menuMgr.ShowError(ErrorManager.Errors.ChangeNameSuc);
			HideAll();
			string nick=data.adok.GetNickName().Trim();
			if(nick=="none" || nick=="")
				nick="---";
			lblName.text=FarsiSaz.MakeMePersian(nick);
			SliderNickName.text=FarsiSaz.MakeMePersian(nick);
			ChInpNickName.text="";
			break;
		case ADokManager.ChangeNickNameResult.NotInitialized:
			menuMgr.ShowError(ErrorManager.Errors.ServerError);
			ChNickNameLoading.SetActive(false);
			break;
		case ADokManager.ChangeNickNameResult.Fail:
			ChNickNameLoading.SetActive(false);
			break;
		case ADokManager.ChangeNickNameResult.Loading:
			ChNickNameLoading.SetActive(true);
			break;
		case ADokManager.ChangeNickNameResult.emptyNickName:
			ChNickNameLoading.SetActive(false);
			menuMgr.ShowError(ErrorManager.Errors.NameError);
			break;
		}
	}

	/// <summary>
	/// The pause argument is not read. The avatar handling matches the top of Reload. With a
	/// texture, both avatar images share one sprite cut from the full texture with a centred pivot,
	/// and the profile images hide. Without one, the profile images show instead.
	/// </summary>
	public void OnApplicationFocus(bool pause){
		if(firstTime){
			firstTime=false;
			return;
		}
		Texture2D tex=data.adok.GetAvatarImage();
		if(tex!=null){
			Sprite sprite=Sprite.Create(tex,new Rect(0f,0f,tex.width,tex.height),new Vector2(0.5f,0.5f));
			imgProfile.gameObject.SetActive(false);
			imgAvatar.gameObject.SetActive(true);
			imgAvatar.sprite=sprite;
			imgProfile2.gameObject.SetActive(false);
			imgAvatar2.gameObject.SetActive(true);
			imgAvatar2.sprite=sprite;
		}else{
			imgProfile.gameObject.SetActive(true);
			imgAvatar.gameObject.SetActive(false);
			imgProfile2.gameObject.SetActive(true);
			imgAvatar2.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Refreshes everything from data.adok and closes the edit panels. It schedules GetCode for
	/// five seconds later and requests the referral count, whose result lands in
	/// Adok_OnMoarefiCountChange.
	/// </summary>
	public void Reload(){
		Texture2D tex=data.adok.GetAvatarImage();
		if(tex!=null){
			Sprite sprite=Sprite.Create(tex,new Rect(0f,0f,tex.width,tex.height),new Vector2(0.5f,0.5f));
			imgProfile.gameObject.SetActive(false);
			imgAvatar.gameObject.SetActive(true);
			imgAvatar.sprite=sprite;
			imgProfile2.gameObject.SetActive(false);
			imgAvatar2.gameObject.SetActive(true);
			imgAvatar2.sprite=sprite;
		}else{
			imgProfile.gameObject.SetActive(true);
			imgAvatar.gameObject.SetActive(false);
			imgProfile2.gameObject.SetActive(true);
			imgAvatar2.gameObject.SetActive(false);
		}

		string val=data.adok.GetNickName().Trim();
		if(val=="none" || val=="")
			val="---";
		lblName.text=FarsiSaz.MakeMePersian(val);

		val=data.adok.GetPhoneNo();
		if(val=="none" || val=="")
			val="---";
		lblPhoneno.text=FarsiSaz.MakeMePersian(val);

		val=data.adok.GetCodeMoaref().Trim();
		if(val=="none" || val=="")
			val="---";
		lblCodeMoaref.text=FarsiSaz.MakeMePersian(val);

		// Invoke by name; GetCode rewrites lblCodeMoaref with whatever data.adok returns five
		// seconds from now.
		Invoke("GetCode",5f);
		ChangePhoneNo.SetActive(false);
		ChangeNickName.SetActive(false);
		ChooseAvatarSelectKind.SetActive(false);
		data.adok.GetMoarefiCount();
	}

	void GetCode(){
		string code=data.adok.GetCodeMoaref().Trim();
		if(code=="none" || code=="")
			code="---";
		lblCodeMoaref.text=FarsiSaz.MakeMePersian(code);
	}

	/// <summary>
	/// Each Show* method activates at most one of the three panels, always closes CodeTaied and
	/// stops the countdown. ShowSetPass and ShowSetUsername activate none, which leaves the same
	/// state as HideAll.
	/// </summary>
	public void ShowSetPhoneNo(){
		ChangePhoneNo.SetActive(true);
		ChangeNickName.SetActive(false);
		ChooseAvatarSelectKind.SetActive(false);
		CodeTaied.SetActive(false);
		StopCoroutine("codeTaiedTime");
	}

	public void ShowSetPass(){
		ChangePhoneNo.SetActive(false);
		ChangeNickName.SetActive(false);
		ChooseAvatarSelectKind.SetActive(false);
		CodeTaied.SetActive(false);
		StopCoroutine("codeTaiedTime");
	}

	public void ShowSetNickname(){
		ChangePhoneNo.SetActive(false);
		ChangeNickName.SetActive(true);
		ChooseAvatarSelectKind.SetActive(false);
		CodeTaied.SetActive(false);
		StopCoroutine("codeTaiedTime");
	}

	public void ShowSetUsername(){
		ChangePhoneNo.SetActive(false);
		ChangeNickName.SetActive(false);
		ChooseAvatarSelectKind.SetActive(false);
		CodeTaied.SetActive(false);
		StopCoroutine("codeTaiedTime");
	}

	public void ShowChooseAvatarKind(){
		ChangePhoneNo.SetActive(false);
		ChangeNickName.SetActive(false);
		ChooseAvatarSelectKind.SetActive(true);
		CodeTaied.SetActive(false);
		StopCoroutine("codeTaiedTime");
	}

	public void HideAll(){
		ChangePhoneNo.SetActive(false);
		ChangeNickName.SetActive(false);
		ChooseAvatarSelectKind.SetActive(false);
		CodeTaied.SetActive(false);
		StopCoroutine("codeTaiedTime");
	}

	public void ChooseAvatarImage(){
		data.adok.AvatarChooseImage();
	}

	public void CaptureAvatarImage(){
		data.adok.AvatarCaptureImage();
	}

	/// <summary>
	/// Builds an Android ACTION_SEND plain-text intent carrying the referral code ("---" when there
	/// is none) and opens the system chooser from Unity's current activity. It uses
	/// AndroidJavaClass, so it needs an Android player.
	/// </summary>
	public void ShareTarget(){
		string code=data.adok.GetCodeMoaref().Trim();
		if(code=="none" || code=="")
			code="---";

		AndroidJavaClass intentClass=new AndroidJavaClass("android.content.Intent");
		AndroidJavaObject intentObject=new AndroidJavaObject("android.content.Intent");
		intentObject.Call<AndroidJavaObject>("setAction",intentClass.GetStatic<string>("ACTION_SEND"));
		intentObject.Call<AndroidJavaObject>("setType","text/plain");
		intentObject.Call<AndroidJavaObject>("putExtra",intentClass.GetStatic<string>("EXTRA_SUBJECT"),"برای دریافت امتیاز با کد معرف من ثبت نام کنید");
		intentObject.Call<AndroidJavaObject>("putExtra",intentClass.GetStatic<string>("EXTRA_TEXT"),"کد معرف:"+code+"\nنرم افزار فروشگاه واقعیت ا افزوده\nhttp://www.google.com");
		AndroidJavaClass unityPlayer=new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity=unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject chooser=intentClass.CallStatic<AndroidJavaObject>("createChooser",intentObject,"Share your high score");
		currentActivity.Call("startActivity",chooser);
	}

	public void GetReward(){
		data.adok.GetMoarefiSetReward();
	}

	/// <summary>
	/// On success, the reward count is multiplied by five and paid into the WalletScript found in
	/// the scene; for example, 3 rewards add 15. A count of 0 or less pays nothing. The referral
	/// count is then requested again so lblMoarefiCount refreshes.
	/// </summary>
	void Adok_OnMoarefiSetRewardChange(ADokManager.MoarefiCountResult cmResult){
		switch(cmResult){
		case ADokManager.MoarefiCountResult.none:
			LoadingMoaref.SetActive(false);
			break;
		case ADokManager.MoarefiCountResult.success:
			LoadingMoaref.SetActive(false);
			int count=data.adok.GetMoreafiSetRewardCount();
			if(count>0){
				count*=5;
				FindObjectOfType<WalletScript>().AddMoneyMoaref(count);
			}
			data.adok.GetMoarefiCount();
			break;
		case ADokManager.MoarefiCountResult.NotInitialized:
			LoadingMoaref.SetActive(false);
			break;
		case ADokManager.MoarefiCountResult.Fail:
			LoadingMoaref.SetActive(false);
			break;
		case ADokManager.MoarefiCountResult.Loading:
			LoadingMoaref.SetActive(true);
			break;
		}
	}

	/// <summary>
	/// Every result other than success shows "0", including Loading, so the label reads zero while
	/// a request is pending.
	/// </summary>
	void Adok_OnMoarefiCountChange(ADokManager.MoarefiCountResult cmResult){
		switch(cmResult){
		case ADokManager.MoarefiCountResult.none:
			LoadingMoaref.SetActive(false);
			lblMoarefiCount.text="0";
			break;
		case ADokManager.MoarefiCountResult.success:
			LoadingMoaref.SetActive(false);
			lblMoarefiCount.text=data.adok.GetMoreafiCountVal().ToString();
			break;
		case ADokManager.MoarefiCountResult.NotInitialized:
			LoadingMoaref.SetActive(false);
			lblMoarefiCount.text="0";
			break;
		case ADokManager.MoarefiCountResult.Fail:
			LoadingMoaref.SetActive(false);
			lblMoarefiCount.text="0";
			break;
		case ADokManager.MoarefiCountResult.Loading:
			LoadingMoaref.SetActive(true);
			lblMoarefiCount.text="0";
			break;
		}
	}
}

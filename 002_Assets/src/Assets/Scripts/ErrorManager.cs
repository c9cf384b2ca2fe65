/*
 * Fills a message dialog from an Errors value, looking up localized header and body text through
 * LanguageManager. It then shows either a single OK button or an OK/Cancel pair. SelectedError
 * keeps the last value so that OkPressed and OnLanguageChanged act on it.
 */
using UnityEngine;
using TMPro;

public class ErrorManager : MonoBehaviour {
	[SerializeField]
	public TextMeshProUGUI lblHeader;
	[SerializeField]
	public TextMeshProUGUI lblMatn;
	[SerializeField]
	public GameObject okBtn;
	[SerializeField]
	public GameObject ocbtnOk;
	[SerializeField]
	public GameObject ocbtnCancel;
	public LanguageManager LanguageMgr;

	public enum Errors
	{
		NameError, PhoneError, CodeTaeidError, ServerError, UserExsist, RegisterSuccsess,EnterCodeTaied,CodeTaiedTimerError,UserNotExsist,ChangeNameSuc,ExitDialog,ExitDialogWhileCache,rateFailDownload,rateSuc,WalletSuccsess,NotEnoughMoney,
		UserNameError
		,ChangeUserNameSuc,ChangePhoneSuc,CodeTaiedIncorrect,CodeTaiedMustWait,CodeMoarefRegisteredBefore,CodeMoarefNotExist,purchaseFail,
		MustLogin,QrCode,NotEnoughSpace
	}
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public Errors SelectedError;
	/// <summary>
	/// The header key is the enum name plus "H", so PhoneError looks up "PhoneErrorH"; a blank
	/// result falls back to the "Error" key. The body key is the bare enum name. Both exit dialogs
	/// get the OK/Cancel pair, and all other errors get the single OK.
	/// </summary>
	public void Load(Errors errorType)
	{
		okBtn.SetActive(false);
		ocbtnOk.SetActive(false);
		ocbtnOk.SetActive(false);

		if(LanguageMgr==null)
			LanguageMgr=FindObjectOfType<LanguageManager>();

		SelectedError=errorType;
		string head=LanguageMgr.GetMyName(SelectedError.ToString()+"H");
		if(head.Trim()=="")
			head=LanguageMgr.GetMyName("Error");
		
		string matn=LanguageMgr.GetMyName(SelectedError.ToString());
		lblHeader.text=head;
		lblMatn.text=matn;

		if(errorType==Errors.ExitDialog || errorType==Errors.ExitDialogWhileCache)
		{
			okBtn.SetActive(false);
			ocbtnOk.SetActive(true);
			ocbtnCancel.SetActive(true);
		}
		else
		{
			okBtn.SetActive(true);
			ocbtnOk.SetActive(false);
			ocbtnCancel.SetActive(false);
		}
	}

	/// <summary>
	/// Quits the application only when the open dialog is one of the two exit dialogs; for any
	/// other error it does nothing.
	/// </summary>
	public void OkPressed()
	{
		if(SelectedError==Errors.ExitDialog || SelectedError==Errors.ExitDialogWhileCache)
		{
			Application.Quit();
		}
	}
	/// <summary>
	/// Repeats Load's text lookup for SelectedError without changing the buttons.
	/// </summary>
	public void OnLanguageChanged()
	{
		if(LanguageMgr==null)
			LanguageMgr=FindObjectOfType<LanguageManager>();
		string head=LanguageMgr.GetMyName(SelectedError.ToString()+"H");
		if(head.Trim()=="")
			head=LanguageMgr.GetMyName("Error");

		string matn=LanguageMgr.GetMyName(SelectedError.ToString());
		lblHeader.text=head;
		lblMatn.text=matn;
	}
}

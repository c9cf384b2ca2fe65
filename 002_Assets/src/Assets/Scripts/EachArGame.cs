/*
 * Shows one AR entry's store page. _load posts the entry id and user id to the server, decrypts
 * the JSON reply into the data fields and labels, then calls CheckStatus to pick which one of buy,
 * download, update or view to show. When an EachMyApp with the same id exists in pageMgr.myApps,
 * Update copies that object's buttons and progress every frame, and Download hands the actual
 * download to it. Buy takes money off the local balance first, confirms with the server, refunds
 * on failure and reloads the page. The AR target image is cached to disk before ViewAr opens the
 * AR view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class EachArGame : MonoBehaviour {
	
	/// <summary>
	/// Set in the inspector; lang and data are also looked up with FindObjectOfType in
	/// OnLanguageChanged and _CheckTargetImage when they are null.
	/// </summary>
	[Header("Managers")]
	[Space]
	public LanguageManager lang;
	public DataManager data;
	public MenuManagerAr menuMgr;
	public MyAppsManager pageMgr;

	[Space]
	[Header("Button Physical GameObjects")]
	public GameObject Loading;
	public GameObject tryAgain;
	public ImageLoader img;
	public TextMeshProUGUI lblName;
	public TextMeshProUGUI lblCatName;
	public TextMeshProUGUI lblRate;
	public GameObject takhfifPlace;
	public TextMeshProUGUI lblTakhfif;
	public GameObject btnView;
	public GameObject btnDownload;
	public GameObject btnUpdate;
	public GameObject btnBuy;
	public TextMeshProUGUI lblPrice;
	public GameObject DownloadInd;
	public Image DownloadFiller;
	public TextMeshProUGUI downloadingVal;
	/// <summary>
	/// The user's own copy of this entry, matched by id in _load or created by Download; while it
	/// is set, Update overrides the buttons chosen by CheckStatus.
	/// </summary>
	public EachMyApp eachMyPage;

	[Space]
	[Header("Data Values")]
	public string id;
	/// <summary>
	/// catId and devId are not filled from the server reply in _load, yet they form part of the
	/// local storage keys read in CheckStatus, so they must be assigned from outside.
	/// </summary>
	public string catId;
	public string devId;
	public string appNamefa;
	public string appNameEn;
	public string appNameAr;
	public string devNamefa;
	public string devNameEn;
	public string devNameAr;
	public string catNamefa;
	public string catNameEn;
	public string catNameAr;
	public float rate;
	public int discount;
	public string picAddress;
	public string assetAddress;
	public string manifestAddress;
	public int webVersion;
	public string targetAddress;
	/// <summary>
	/// Disk path of the cached target image, built from id and the target file name by
	/// CheckTargetImage and _ViewAr.
	/// </summary>
	public string TargetLocalAddress = "";
	public string status;
	/// <summary>
	/// After _load this already holds the discounted price when discount is positive.
	/// </summary>
	public int price;

	public bool IsDownloading;
	public bool IsDownloadEnd;
	/// <summary>
	/// Blocks CheckTargetImage from starting a second target download while one is running.
	/// </summary>
	public bool IsDownloadingTarget;
	/// <summary>
	/// Counts failed target downloads; nothing in this class resets it, so retries stop for good
	/// once it reaches 10.
	/// </summary>
	int targetTries;
	
	
	// Use this for initialization
	void Start () {
		// Nothing is actionable until _load finishes, so all buttons start hidden and the labels
		// show placeholders.
		btnView.SetActive(false);
		btnDownload.SetActive(false);
		btnUpdate.SetActive(false);
		btnBuy.SetActive(false);

		lblName.text = "---";
		lblCatName.text = "---";
		lblRate.text = "---";
		lblTakhfif.text = "---";
	}
	
	// Update is called once per frame
	void Update () {
		// Mirrors the own-app copy so a download started elsewhere shows its progress here too.
		if(eachMyPage != null)
        {
			btnDownload.SetActive(eachMyPage.DownloadBtn.activeInHierarchy);
			btnUpdate.SetActive(eachMyPage.UpdateBtn.activeInHierarchy);
			btnView.SetActive(eachMyPage.ViewBtn.activeInHierarchy);
			DownloadInd.SetActive(eachMyPage.download.activeInHierarchy);
			DownloadFiller.fillAmount = eachMyPage.downloadFiller.fillAmount;
			btnDownload.SetActive(eachMyPage.DownloadBtn.activeInHierarchy);
			// The int cast truncates: a fill of 0.437 becomes 43 and shows "43 / 100".
			downloadingVal.text = ((int)(eachMyPage.downloadFiller.fillAmount * 100)).ToString() + " / 100";
        }
	}

	public void OnLanguageChanged()
    {
		// Farsi and Arabic names both pass through FarsiSaz.MakeMePersian, and English is shown as
		// is; any other language value leaves the labels unchanged.
		if(lang == null)
        {
			lang = FindObjectOfType<LanguageManager>();
        }

		switch(lang.curLanguage)
        {
			case LanguageManager.Languages.Farsi: {
				lblName.text = FarsiSaz.MakeMePersian(appNamefa);
				lblCatName.text = FarsiSaz.MakeMePersian(catNamefa);
				break;
			}
			case LanguageManager.Languages.English: {
				lblName.text = appNameEn;
				lblCatName.text = catNameEn;
				break;
			}
			case LanguageManager.Languages.Arabic: {
				lblName.text = FarsiSaz.MakeMePersian(appNameAr);
				lblCatName.text = FarsiSaz.MakeMePersian(catNameAr);
				break;
			}
		}
    }

	public void reload()
    {
		// Stopping by name first keeps two _load runs from overlapping; this works because _load
		// is always started by name.
		StopCoroutine("_load");
		StartCoroutine("_load");
    }

	public void Load()
    {
		// Same as reload.
		StopCoroutine("_load");
		StartCoroutine("_load");
	}

	IEnumerator _load()
    {
		btnView.SetActive(false);
		btnDownload.SetActive(false);
		btnUpdate.SetActive(false);
		btnBuy.SetActive(false);
		Loading.SetActive(true);

		// If several entries match, the last one wins; if none match, eachMyPage keeps its earlier
		// value.
		for(int i = 0; i < pageMgr.myApps.Count; i++)
        {
			if(pageMgr.myApps[i] != null && pageMgr.myApps[i].GetComponent<EachMyApp>().id == id)
            {
				eachMyPage = pageMgr.myApps[i].GetComponent<EachMyApp>();
			}
        }

		WWWForm form = new WWWForm();

		form.AddField("id",id);
		form.AddField("pid",data.adok.GetUserId());
		// Sends the encrypted concatenation of id and the user id along with the two plain values.
		form.AddField("h",CryptoHelperClSln.CryptoHelper.Encrypt(id + data.adok.GetUserId()));

		
		WWW www = new WWW(data.Domain + "/" + data.WebFolder + "/GetGamePage.php",form);
		while (!www.isDone)
		{
			yield return new WaitForEndOfFrame();
		}
		Debug.Log("GetGamePage.php: www.text" + www.text);
		
		if (www.error == null)
		{
			// A "-1" body is handled like a network error: tryAgain is shown and the fields keep
			// their old values.
			if (www.text != "-1")
			{
				// The reply body is encrypted. ToString returns JSON text, so quotes are stripped
				// and escaped slashes restored, for example "pics\/a.png" becomes pics/a.png. A
				// value that is not a number makes the Parse calls throw, which ends the
				// coroutine.
				string res = CryptoHelperClSln.CryptoHelper.Decrypt(www.text);
				JSONObject js = JSONObject.Create(res);
				Debug.Log("GetGamePage" + ".php:res" + res);

				appNamefa = js.GetField("appNamefa").ToString().Trim().Replace("\"","").Replace("\\/","/");
				appNameEn = js.GetField("appNameEn").ToString().Trim().Replace("\"","").Replace("\\/","/");
				appNameAr = js.GetField("appNameAr").ToString().Trim().Replace("\"","").Replace("\\/","/");
				// The invariant culture makes "4.5" parse the same on every device locale.
				rate = float.Parse(js.GetField("rate").ToString().Trim().Replace("\"","").Replace("\\/","/"), System.Globalization.CultureInfo.InvariantCulture);
				discount = int.Parse(js.GetField("discount").ToString().Trim().Replace("\"","").Replace("\\/","/"));
				picAddress = js.GetField("picAddress").ToString().Trim().Replace("\"","").Replace("\\/","/");
				assetAddress = js.GetField("assetAddress").ToString().Trim().Replace("\"","").Replace("\\/","/");
				manifestAddress = js.GetField("manifestAddress").ToString().Trim().Replace("\"","").Replace("\\/","/");
				webVersion = int.Parse(js.GetField("webVersion").ToString().Trim().Replace("\"","").Replace("\\/","/"));
				targetAddress = js.GetField("targetAddress").ToString().Trim().Replace("\"","").Replace("\\/","/");
				status = js.GetField("status").ToString().Trim().Replace("\"","").Replace("\\/","/");
				price = int.Parse(js.GetField("price").ToString().Trim().Replace("\"","").Replace("\\/","/"));
				devNamefa = js.GetField("devNamefa").ToString().Trim().Replace("\"","").Replace("\\/","/");
				devNameEn = js.GetField("devNameEn").ToString().Trim().Replace("\"","").Replace("\\/","/");
				devNameAr = js.GetField("devNameAr").ToString().Trim().Replace("\"","").Replace("\\/","/");
				catNamefa = js.GetField("catNamefa").ToString().Trim().Replace("\"","").Replace("\\/","/");
				catNameEn = js.GetField("catNameEn").ToString().Trim().Replace("\"","").Replace("\\/","/");
				catNameAr = js.GetField("catNameAr").ToString().Trim().Replace("\"","").Replace("\\/","/");

				lblRate.text = rate.ToString();

				// For price 10000 and discount 20, the price becomes 10000 - 10000*20/100 = 8000
				// and shows "8000 T". With price 0 the price label is not touched.
				if(price > 0)
                {
					if(discount > 0)
                    {
						lblTakhfif.text = discount.ToString() + "%";
						takhfifPlace.SetActive(true);
						price -= price * discount / 100;
						lblPrice.text = price.ToString() + " T";
						
					}
					else
                    {
						takhfifPlace.SetActive(false);
						lblPrice.text = price.ToString() + " T";
					}
                }
				else
                {
					takhfifPlace.SetActive(false);
				}

				img.load(picAddress);
				OnLanguageChanged();

				// Runs last because it needs status, webVersion and assetAddress from the reply.
				CheckStatus();
			}
			else
            {
				tryAgain.SetActive(true);
			}
		}
		else
		{
			tryAgain.SetActive(true);
		}
		www.Dispose();

		// Reached on both success and failure, so the spinner always goes away unless parsing
		// threw.
		Loading.SetActive(false);
	}

	/// <summary>
	/// Checks in order: a download in progress leaves every button hidden; status "0" shows Buy; no
	/// stored version shows Download; a stored version lower than webVersion shows Update (stored
	/// "2" with webVersion 3); a stored hash whose bundle is cached for assetAddress shows View;
	/// anything else shows Download.
	/// </summary>
	public void CheckStatus()
    {
		btnDownload.SetActive(false);
		btnUpdate.SetActive(false);
		btnBuy.SetActive(false);
		btnView.SetActive(false);
		DownloadInd.SetActive(false);

		// Only the flags change here; Update shows the progress from eachMyPage.
		if(eachMyPage != null && eachMyPage.download.activeInHierarchy)
        {
			IsDownloading = true;
			IsDownloadEnd = false;
			return;
        }

		if (status == "0")
		{

			btnDownload.SetActive(false);
			btnUpdate.SetActive(false);
			btnBuy.SetActive(true);
			btnView.SetActive(false);
			DownloadInd.SetActive(false);
			return;
		}

		// Same key prefix that EachArPage.DownloadAsset writes after a successful download.
		string curVersion = data.adok.GetData("JQ8mv?WMUx" + devId + catId + id);
		if (curVersion == "none")
		{
			btnDownload.SetActive(true);
			btnUpdate.SetActive(false);
			btnBuy.SetActive(false);
			btnView.SetActive(false);
			DownloadInd.SetActive(false);
			return;
		}

		if (int.Parse(curVersion) < webVersion)
		{
			btnDownload.SetActive(false);
			btnUpdate.SetActive(true);
			btnBuy.SetActive(false);
			btnView.SetActive(false);
			DownloadInd.SetActive(false);
			return;
		}

		string hash = data.adok.GetData("417B9RF7ED2077622ERB699A638Hash" + devId + catId + id);
		if (hash != "none")
		{
			Hash128 hash128 = Hash128.Parse(hash);
			if (Caching.IsVersionCached(assetAddress, hash128))
			{

				// Sets the same local flag that EachArPage writes after a download, then starts
				// fetching the target image so it is ready for ViewAr.
				data.adok.SetData("page_" + devId + "_" + catId + "_" + id + "_Vf68", "1", ADokManager.SyncType.Local);
				CheckTargetImage();
				btnDownload.SetActive(false);
				btnUpdate.SetActive(false);
				btnBuy.SetActive(false);
				btnView.SetActive(true);
				DownloadInd.SetActive(false);
				return;
			}
			else
			{
				btnDownload.SetActive(true);
				btnUpdate.SetActive(false);
				btnBuy.SetActive(false);
				btnView.SetActive(false);
				DownloadInd.SetActive(false);
				return;

			}
		}
		else
		{
			btnDownload.SetActive(true);
			btnUpdate.SetActive(false);
			btnBuy.SetActive(false);
			btnView.SetActive(false);
			DownloadInd.SetActive(false);
			return;
		}

	}

	/// <summary>
	/// Only starts a download when none is running, the entry has a target and the file is not on
	/// disk.
	/// </summary>
	public void CheckTargetImage()
	{
		if (!IsDownloadingTarget && targetAddress != "")
		{
			string[] addressParts = targetAddress.Split('/');
			// The extension is dropped: id 12 and target "img/card.jpg" give the file name
			// "12_3_card".
			string fileName = id + "_3_" + addressParts[addressParts.Length - 1].Split('.')[0].Trim();
			TargetLocalAddress = data.rootFolder + "/" + data.FolderName + "/" + data.cacheImagesDir + "/" + fileName;
			// Collapses doubled slashes left when a config part ends with "/".
			TargetLocalAddress = TargetLocalAddress.Replace("//", "/");
			if (!File.Exists(TargetLocalAddress))
			{
				StartCoroutine("_CheckTargetImage");
			}
		}
	}

	IEnumerator _CheckTargetImage()
	{
		IsDownloadingTarget = true;
		// A relative address gets Domain + "/admin/" in front, and targetAddress is rewritten, so
		// later calls use the full URL.
		if (!targetAddress.Contains("http"))
		{
			if (data == null)
			{
				data = FindObjectOfType<DataManager>();
			}
			targetAddress = data.Domain + "/admin/" + targetAddress;
		}
		WWW www = new WWW(targetAddress);
		while (!www.isDone)
		{
			yield return new WaitForEndOfFrame();
		}
		if (www.error == null)
		{
			File.WriteAllBytes(TargetLocalAddress, www.bytes);
		}
		else
		{
			// The retry runs 0.1 s later, after IsDownloadingTarget is cleared below, so the guard
			// in CheckTargetImage does not block it.
			if (++targetTries < 10) Invoke("CheckTargetImage", 0.1f);
		}
		www.Dispose();
		IsDownloadingTarget = false;
	}

	public void ViewAr()
	{
		StartCoroutine("_ViewAr");
	}

	/// <summary>
	/// Rebuilds the path the same way as CheckTargetImage. If the file is missing, it waits for a
	/// download inline and checks again before deciding between an error and the AR view.
	/// </summary>
	IEnumerator _ViewAr()
	{
		Loading.SetActive(true);
		string[] addressParts = targetAddress.Split('/');
		string fileName = id + "_3_" + addressParts[addressParts.Length - 1].Split('.')[0].Trim();
		TargetLocalAddress = data.rootFolder + "/" + data.FolderName + "/" + data.cacheImagesDir + "/" + fileName;
		TargetLocalAddress = TargetLocalAddress.Replace("//", "/");
		if (!File.Exists(TargetLocalAddress))
		{
			// Yielding the nested enumerator makes Unity run _CheckTargetImage to completion
			// before this coroutine continues.
			yield return _CheckTargetImage();
		}
		if (!File.Exists(TargetLocalAddress))
		{
			menuMgr.ShowError(ErrorManager.Errors.ServerError);
			Loading.SetActive(false);
		}
		else
		{
			menuMgr.ShowAr(eachMyPage);
			
		}
	}

	public void Buy()
	{
		// Buying requires a logged-in user; otherwise only an error is shown.
		if (data.adok.CheckLogin())
			StartCoroutine("_Buy");
		else
			menuMgr.ShowError(ErrorManager.Errors.MustLogin);
	}
	/// <summary>
	/// Money is kept as a string under "money", and "none" means no value yet, which is stored as
	/// "0" and synced. The price is taken off locally before the server call and added back if the
	/// server does not answer "1".
	/// </summary>
	IEnumerator _Buy()
	{

		Loading.SetActive(true);
		string textMoney = data.adok.GetData("money");
		if (textMoney == "none")
		{
			textMoney = "0";
			data.adok.SetData("money", textMoney, ADokManager.SyncType.Sync);
			data.adok.SyncNow();
		}
		int tempMoney = int.Parse(textMoney);


		int tempPrice = price;
        if (discount > 0)
        {
			tempPrice = price - (discount / 100 * price);
        }

		// With money 5000 and no discount on a price of 3000, the stored money becomes 2000.
		if (tempMoney - tempPrice >= 0)
		{
			tempMoney -= tempPrice;
			data.adok.SetData("money", tempMoney.ToString(), ADokManager.SyncType.Sync);

			WWWForm form = new WWWForm();
			form.AddField("pid", data.adok.GetUserId());
			form.AddField("pageId", id);
			form.AddField("catId", catId);
			form.AddField("devId", devId);
			form.AddField("discount", discount.ToString());
			// Here the hash covers id, the user id and id again.
			form.AddField("h", CryptoHelperClSln.CryptoHelper.Encrypt(id + data.adok.GetUserId() + id));
			WWW www = new WWW(data.Domain + "/" + data.WebFolder + "/BuyAr.php", form);
			while (!www.isDone)
			{
				yield return new WaitForEndOfFrame();
			}
			Debug.Log("BuyAr" + ".php: " + www.text);
			if (www.error == null)
			{
				string res = CryptoHelperClSln.CryptoHelper.Decrypt(www.text);
				Debug.Log("BuyAr" + ".php res: " + res);


				if (res.Trim() == "1")
				{
					data.adok.SyncNow();
				}
				else
				{
					// Money is re-read instead of reusing tempMoney, so the refund is added to
					// whatever the balance is now.
					textMoney = data.adok.GetData("money");
					if (textMoney == "none")
					{
						textMoney = "0";
						data.adok.SetData("money", textMoney, ADokManager.SyncType.Sync);
						data.adok.SyncNow();
					}
					tempMoney = int.Parse(textMoney);

					tempMoney += tempPrice;
					data.adok.SetData("money", tempMoney.ToString(), ADokManager.SyncType.Sync);
				}
			}
			else
			{
				textMoney = data.adok.GetData("money");
				if (textMoney == "none")
				{
					textMoney = "0";
					data.adok.SetData("money", textMoney, ADokManager.SyncType.Sync);
					data.adok.SyncNow();
				}
				tempMoney = int.Parse(textMoney);

				tempMoney += tempPrice;
				data.adok.SetData("money", tempMoney.ToString(), ADokManager.SyncType.Sync);
			}
		}
		else
		{
			menuMgr.ShowError(ErrorManager.Errors.NotEnoughMoney);
		}


		// A WalletScript must exist in the scene. The page is reloaded at the end so CheckStatus
		// sees the new purchase status.
		FindObjectOfType<WalletScript>().reloadOffline();
		data.adok.SyncNow();
		yield return new WaitForEndOfFrame();
		Loading.SetActive(false);
		reload();
	}

	public void Download()
    {
        // Creates the own-app copy through pageMgr when there is none; that copy performs the
        // download and Update mirrors its progress.
        if (eachMyPage == null)
        {
			eachMyPage = pageMgr.CreateMyApp(this);
        }

		IsDownloading = true;
		IsDownloadEnd = false;
		eachMyPage.Download();
	}
}

/*
 * Shows one AR page from a PageData in a list. Load stores the page and runs _Load, which fills
 * the name, rate, detection count and cap, and shows the background from the disk cache or after
 * downloading it. DownloadAsset downloads the asset bundle into Unity's cache under the page
 * version, records the page in a local id list with its names, stores the version, and then shows
 * View. CheckStatus chooses the buttons in the same order as EachArGame. CheckTargetImage caches
 * the AR target image to disk.
 */
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Networking;

public class EachArPage : MonoBehaviour 
{
	public PageData myPage;
	public MenuManagerAr menuMgr;

	public Image BG;
	public TextMeshProUGUI txtName;
	public TextMeshProUGUI txtRate;
	public TextMeshProUGUI txtDetectCount;
	public TextMeshProUGUI txtPrice;
	public TextMeshProUGUI txtCap;
	public GameObject btnDownload;
	public GameObject btnUpdate;
	public GameObject btnBuy;
	public GameObject btnView;
	public GameObject DownloadInd;
	public GameObject loading;
	public Image DownloadFiller;
	public Image rateFiller;
	public TextMeshProUGUI downloadingVal;

	/// <summary>
	/// Found in _Load; CheckStatus and DownloadAsset use it without a lookup, so _Load must have
	/// run first.
	/// </summary>
	DataManager data;
	public LanguageManager lang;

	bool IsDownloadingTarget = false;
	/// <summary>
	/// Retries of the target download stop for good once this reaches 10.
	/// </summary>
	int targetTries;

    public void Load(PageData page)
    {
		btnDownload.SetActive(false);
		btnUpdate.SetActive(false);
		btnBuy.SetActive(false);
		btnView.SetActive(false);
		DownloadInd.SetActive(false);

		// myPage is set before the coroutine starts because _Load reads it, and stopping by name
		// cancels an earlier load for another page.
		myPage = page;
		StopCoroutine("_Load");
		StartCoroutine("_Load");
	}


	IEnumerator _Load()
	{
		loading.SetActive(true);
		yield return new WaitForEndOfFrame();
		if (data == null)
		{
			data = FindObjectOfType<DataManager>();
		}
		if (lang == null)
		{
			lang = FindObjectOfType<LanguageManager>();
		}

		OnLanguageChanged();

		txtRate.text  = myPage.rate.ToString();
		// The rate is out of 5, so 4 fills 0.8 of the bar.
		rateFiller.fillAmount = myPage.rate / 5f;
		txtDetectCount.text = FarsiSaz.AproximateVal(myPage.detectCount);
		txtCap.text = myPage.cap.ToString();

		string[] addressParts = myPage.picAddress.Split('/');
		// devId 3, catId 7, id 12 and "pics/bg.png" give "pg37_1_12_1_bg", without the extension.
		string fileName = "pg" + myPage.devId + myPage.catId + "_1_" + myPage.id + "_1_" + addressParts[addressParts.Length - 1].Split('.')[0].Trim();
		string localAddress = data.rootFolder + "/" + data.FolderName + "/" + data.cacheImagesDir + "/" + fileName;
		localAddress = localAddress.Replace ("//", "/");
		bool isloaded = false;
		WWW www;
		// A cached file is used directly. Otherwise the image is downloaded (with a relative
		// address made absolute and stored back into myPage) and written to disk only on success.
		if (File.Exists (localAddress)) {
			isloaded = true;
		} else {
			if (!myPage.picAddress.Contains ("http")) {
				if (data == null) {
					data = FindObjectOfType<DataManager> ();
				}
				myPage.picAddress = data.Domain + "/admin/" + myPage.picAddress;
			}
			www = new WWW (myPage.picAddress);
			while (!www.isDone) {
				yield return new WaitForEndOfFrame ();
			}
			if (www.error == null) {
				File.WriteAllBytes (localAddress, www.bytes);
				isloaded = true;
			}
			www.Dispose ();
		}
		if (isloaded) {
			www = new WWW ("file://" + localAddress);
			yield return www;
			if (www.error == null) {
				Texture2D texture = www.texture;
				Sprite tempSprite = Sprite.Create (texture, new Rect (0, 0, texture.width, texture.height), new Vector2 (0.5f, 0.5f));
				BG.sprite = tempSprite;
			} else {
				Debug.Log (www.error);
			}
			www.Dispose ();
		}
		loading.SetActive(false);
		// Every button stays hidden after loading; a caller must run CheckStatus to show one.
		btnDownload.SetActive(false);
		btnUpdate.SetActive(false);
		btnBuy.SetActive(false);
		btnView.SetActive(false);
		DownloadInd.SetActive(false);



	}

    public void OnLanguageChanged()
    {

		switch (lang.curLanguage)
		{
			case LanguageManager.Languages.Farsi:
				{
					txtName.text = FarsiSaz.MakeMePersian(myPage.nameFa);
					break;
				}
			case LanguageManager.Languages.English:
				{
					txtName.text = myPage.nameEn;
					break;
				}
			case LanguageManager.Languages.Arabic:
				{
					txtName.text = FarsiSaz.MakeMePersian(myPage.nameAr);
					break;
				}
		}
	}

	public IEnumerator DownloadAsset()
    {
		btnDownload.SetActive(false);
		btnUpdate.SetActive(false);
		btnBuy.SetActive(false);
		btnView.SetActive(false);
		DownloadInd.SetActive(true);
		DownloadFiller.fillAmount = 0;
		// Uses the page version as the cache version and 0 as the CRC, so Unity skips the CRC
		// check and serves the same version from its cache later.
		UnityWebRequest request = UnityWebRequestAssetBundle.GetAssetBundle(myPage.assetAddress, (uint)myPage.version, 0);
		request.SendWebRequest();
		while (!request.isDone)
		{
			yield return new WaitForEndOfFrame();
			// Progress is read after each frame yield, so the bar lags the request by one frame.
			DownloadFiller.fillAmount = request.downloadProgress;
			downloadingVal.text = ((int)(request.downloadProgress * 100)).ToString() + " / 100";
		}
		if (request.isHttpError || request.isNetworkError)
		{
			request.Dispose();
			menuMgr.ShowError(ErrorManager.Errors.ServerError);
			// After an error, CheckStatus puts the buttons back to match the stored state.
			CheckStatus();
		}
		else
		{
			
			// The list holds "devId_catId_id" entries each followed by '#', for example "3_7_15#".
			// The empty element after the last '#' never matches.
			string ids = "";
			ids = data.adok.GetData("417EDE272069779B38R6RF9A6B2");
			if (ids == "none")
			{
				ids = "";
			}
			bool isNew = true;

			string[] idList = ids.Split('#');
			for (int k = 0; k < idList.Length; k++)
			{
				if (idList[k].Trim() == (myPage.devId + "_" + myPage.catId + "_" + myPage.id).Trim())
				{
					isNew = false;
				}
			}

			if (isNew)
			{
				ids += (myPage.devId + "_" + myPage.catId + "_" + myPage.id) + "#";
				data.adok.SetData("417EDE272069779B38R6RF9A6B2", ids, ADokManager.SyncType.Local);
				// Needs myDeveloper set and at least one entry in myCats, because it reads
				// myCats[0].
				string value = myPage.nameFa + "_" + myPage.nameEn + "_" + myPage.nameAr + "_" +
					myPage.picAddress + "_" +
					myPage.myDeveloper.nameFa + "_" + myPage.myDeveloper.nameEn + "_" + myPage.myDeveloper.nameAr + "_" +
					myPage.myCats[0].nameFa + "_" + myPage.myCats[0].nameEn + "_" + myPage.myCats[0].nameAr ;

				data.adok.SetData("4177209A6B229B6977EDER6RF38_"+myPage.id, value, ADokManager.SyncType.Local);
			}
			data.adok.SetData("U2^3;Jj&V7"+myPage.devId + myPage.catId + myPage.id, "1", ADokManager.SyncType.Local);
			// Same key CheckStatus reads, so the next check compares this version against
			// myPage.version.
			data.adok.SetData("JQ8mv?WMUx" + myPage.devId + myPage.catId + myPage.id, myPage.version.ToString(), ADokManager.SyncType.Local);

			// Built from myDeveloper.id, while the keys above use myPage.devId.
			data.adok.SetData("page_" + myPage.myDeveloper.id + "_" + myPage.catId + "_" + myPage.id + "_Vf68", "1", ADokManager.SyncType.Local);

			// The bundle is opened only to log its asset names, then unloaded with false, which
			// keeps any objects already loaded from it.
			AssetBundle myLoadedAssetBundle = DownloadHandlerAssetBundle.GetContent(request);
			request.Dispose();
			string[] assetNames = myLoadedAssetBundle.GetAllAssetNames();
			myLoadedAssetBundle.Unload(false);
			foreach (var assetName in assetNames)
			{
				Debug.Log(assetName);
			}
			btnDownload.SetActive(false);
			btnUpdate.SetActive(false);
			btnBuy.SetActive(false);
			btnView.SetActive(true);
			DownloadInd.SetActive(false);
		}

		yield return new WaitForEndOfFrame();
	}

	/// <summary>
	/// Same order as EachArGame.CheckStatus but with no in-progress check and no target-image
	/// fetch. The hash key is read here but not written in this class.
	/// </summary>
	public void CheckStatus()
    {
		btnDownload.SetActive(false);
		btnUpdate.SetActive(false);
		btnBuy.SetActive(false);
		btnView.SetActive(false);
		DownloadInd.SetActive(false);

		if(myPage.status == "0")
        {
			
			btnDownload.SetActive(false);
			btnUpdate.SetActive(false);
			btnBuy.SetActive(true);
			btnView.SetActive(false);
			DownloadInd.SetActive(false);
			return;
		}

		string curVersion = data.adok.GetData("JQ8mv?WMUx" + myPage.devId + myPage.catId + myPage.id);
		if (curVersion == "none")
        {
			btnDownload.SetActive(true);
			btnUpdate.SetActive(false);
			btnBuy.SetActive(false);
			btnView.SetActive(false);
			DownloadInd.SetActive(false);
			return;
        }

		if(int.Parse(curVersion) < myPage.version)
        {
			btnDownload.SetActive(false);
			btnUpdate.SetActive(true);
			btnBuy.SetActive(false);
			btnView.SetActive(false);
			DownloadInd.SetActive(false);
			return;
		}

		string hash = data.adok.GetData("417B9RF7ED2077622ERB699A638Hash" + myPage.myDeveloper.id + myPage.catId + myPage.id);
		if (hash != "none")
		{
			Hash128 hash128 = Hash128.Parse(hash);
			if (Caching.IsVersionCached(myPage.assetAddress, hash128))
			{
				btnDownload.SetActive(false);
				btnUpdate.SetActive(false);
				btnBuy.SetActive(false);
				btnView.SetActive(true);
				DownloadInd.SetActive(false);

				data.adok.SetData("page_" + myPage.myDeveloper.id + "_" + myPage.catId + "_" + myPage.id + "_Vf68", "1", ADokManager.SyncType.Local);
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
	/// Stores the path in myPage.TargetLocalAddress; the naming ("id_3_name") matches EachArGame,
	/// so both reach the same cached file.
	/// </summary>
	public void CheckTargetImage()
	{
		if (!IsDownloadingTarget && myPage.targetAddress != "")
		{
			string[] addressParts = myPage.targetAddress.Split('/');
			string fileName = myPage.id + "_3_" + addressParts[addressParts.Length - 1].Split('.')[0].Trim();
			myPage.TargetLocalAddress = data.rootFolder + "/" + data.FolderName + "/" + data.cacheImagesDir + "/" + fileName;
			myPage.TargetLocalAddress = myPage.TargetLocalAddress.Replace("//", "/");
			if (!File.Exists(myPage.TargetLocalAddress))
			{
				StartCoroutine("_CheckTargetImage");
			}
		}
	}

	IEnumerator _CheckTargetImage()
	{
		IsDownloadingTarget = true;
		if (!myPage.targetAddress.Contains("http"))
		{
			if (data == null)
			{
				data = FindObjectOfType<DataManager>();
			}
			// myPage.targetAddress is rewritten, so retries and later calls use the full URL.
			myPage.targetAddress = data.Domain + "/admin/" + myPage.targetAddress;
		}
		WWW www = new WWW(myPage.targetAddress);
		while (!www.isDone)
		{
			yield return new WaitForEndOfFrame();
		}
		if (www.error == null)
		{
			File.WriteAllBytes(myPage.TargetLocalAddress, www.bytes);
		}
		else
		{
			// Retries 0.1 s later, after the flag below is cleared, so the guard does not block
			// the retry.
			if (++targetTries < 10) Invoke("CheckTargetImage", 0.1f);
		}
		www.Dispose();
		IsDownloadingTarget = false;
	}
}

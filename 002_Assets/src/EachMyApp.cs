/*
 * Drives one list entry for a downloadable content page. It shows the page's names in the current
 * language and asks the server for the page's version, asset bundle, manifest and target image
 * addresses. It then compares the manifest's hash with the locally stored hash to show View,
 * Update or Download. DownloadAsset stores the manifest hash and CRC, fetches the bundle into a
 * per-id Unity cache folder while filling a progress bar, and records the page in a '#'-separated
 * list plus per-page flags. DeleteFromCache and Delete clear cached bundle versions; Delete also
 * drops the entry from that list and destroys this object. Coroutines are started by name, and
 * each start is preceded by a stop of the same name so only one copy runs.
 */
using System.Collections;
using System.Collections.Generic;
using SimpleDiskUtils;
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using UnityEngine.Networking;
using TMPro;

public class EachMyApp : MonoBehaviour
{

    public LanguageManager lang;
    public DataManager data;
    public MenuManagerAr menuMgr;
    /// <summary>
    /// id, devId and catId are concatenated into the per-page keys this class reads and writes, so
    /// all three must be set before Start runs.
    /// </summary>
    public string id;
    public string devId;
    public string catId;
    /// <summary>
    /// Shown in lblCatName in place of a category name; load overwrites it with the server's value.
    /// </summary>
    public string rate;
    public string appNamefa;
    public string appNameEn;
    public string appNameAr;
    public string devNamefa;
    public string devNameEn;
    public string devNameAr;
    public string catNamefa;
    public string catNameEn;
    public string catNameAr;
    public string picAddress;
    public string assetAddress;
    public string manifestAddress;
    public GameObject Loading;
    public GameObject tryAgain;

    /// <summary>
    /// Version number from the server; stored with the page flags after a successful download.
    /// </summary>
    public int webVersion;
    public ImageLoader img;
    public TextMeshProUGUI lblName;
    public TextMeshProUGUI lblDevName;
    public TextMeshProUGUI lblCatName;
    public GameObject ViewBtn;
    public GameObject DeleteBtn;
    public GameObject UpdateBtn;
    public GameObject DownloadBtn;
    public GameObject DeleteCacheBtn;
    public GameObject download;
    public Image downloadFiller;
    public TextMeshProUGUI downloadingVal;
    /// <summary>
    /// Minimum free space, compared with DiskUtils.CheckAvailableSpace(true) before a download may
    /// start.
    /// </summary>
    public float cap;
    public string targetAddress;
    /// <summary>
    /// Local file path of the target image, built by CheckTargetImage and written by
    /// _CheckTargetImage.
    /// </summary>
    public string TargetLocalAddress = "";
    /// <summary>
    /// When true, load skips all server and cache checks and only refreshes labels; DeleteFromCache
    /// resets it so the next load queries the server.
    /// </summary>
    public bool IsCreateByApp;
    /// <summary>
    /// Set while _CheckTargetImage runs so CheckTargetImage does not start a second image download.
    /// </summary>
    bool IsDownloadingTarget;
    /// <summary>
    /// Counts failed target image downloads; it is never reset here, so an entry gets at most 10
    /// attempts over its lifetime.
    /// </summary>
    int targetTries;
    // Use this for initialization
    void Start()
    {
        // All action buttons stay hidden until load decides which one applies.
        ViewBtn.SetActive(false);
        DownloadBtn.SetActive(false);
        UpdateBtn.SetActive(false);
        img.load(picAddress);
        StopCoroutine("load");
        StartCoroutine("load");

    }

    // Update is called once per frame
    void Update()
    {

    }


    public void OnLanguageChanged()
    {
        // Can run before lang is assigned, since load calls it at its end.
        if (lang == null)
            lang = FindObjectOfType<LanguageManager>();

        // A language matching no case leaves the labels unchanged; Farsi and Arabic text goes
        // through FarsiSaz, English text is used as is.
        switch (lang.curLanguage)
        {
            case LanguageManager.Languages.Farsi:
                lblName.text = FarsiSaz.MakeMePersian(appNamefa);
                lblDevName.text = FarsiSaz.MakeMePersian(devNamefa);
                lblCatName.text = FarsiSaz.ChangeNOEngToNoFA(rate);
                break;

            case LanguageManager.Languages.English:
                lblName.text = appNameEn;
                lblDevName.text = devNameEn;
                lblCatName.text = rate;
                break;

            case LanguageManager.Languages.Arabic:
                lblName.text = FarsiSaz.MakeMePersian(appNameAr);
                lblDevName.text = FarsiSaz.MakeMePersian(devNameAr);
                lblCatName.text = FarsiSaz.ChangeNOEngToNoFA(rate);
                break;
        }
    }





    /// <summary>
    /// Restarts the status check; DeleteFromCache calls it after clearing the cache.
    /// </summary>
    public void reload()
    {
        StopCoroutine("load");
        StartCoroutine("load");
    }

    IEnumerator load()
    {
        ViewBtn.SetActive(false);
        DownloadBtn.SetActive(false);
        UpdateBtn.SetActive(false);
        // Loading is hidden again at the end of load on both the server path and the IsCreateByApp
        // path.
        Loading.SetActive(true);
        if (!IsCreateByApp)
        {


            // The request carries the page id, the user id and h, the encryption of their
            // concatenation; the reply is encrypted too and decrypted below.
            WWWForm Params = new WWWForm();
            Params.AddField("id", id);
            Params.AddField("pid", data.adok.GetUserId());
            Params.AddField("h",CryptoHelperClSln.CryptoHelper.Encrypt(id+data.adok.GetUserId()));
            WWW www = new WWW(data.Domain + "/" + data.WebFolder + "/" + "GetPageVersion.php", Params);
            while (!www.isDone)
            {
                yield return new WaitForEndOfFrame();
            }

            // A reply of "-1" is handled like a network error.
            if (www.error == null && www.text != "-1")
            {
                Debug.Log("GetPageVersion.php: www.text" + www.text);
                JSONObject item = JSONObject.Create(CryptoHelperClSln.CryptoHelper.Decrypt(www.text));
                // Each field is read in its JSON text form, so quotes are removed and escaped
                // slashes are restored, e.g. "a\/b.manifest" with quotes becomes a/b.manifest.
                webVersion = int.Parse(item.GetField("version").ToString().Trim().Replace("\"", "").Replace("\\/", "/"));
                assetAddress = item.GetField("assetAddress").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                manifestAddress = item.GetField("manifestAddress").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                targetAddress = item.GetField("targetAddress").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                targetAddress = item.GetField("targetAddress").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                rate = item.GetField("rate").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                // Called here because targetAddress has only just been filled.
                CheckTargetImage();
                www.Dispose();
                // The manifest is fetched fresh and saved as id.manifest under cacheManifestDir,
                // with doubled slashes collapsed.
                www = new WWW(manifestAddress);
                while (!www.isDone)
                {
                    yield return new WaitForEndOfFrame();
                }

                if (www.error == null)
                    File.WriteAllText(
                        (data.rootFolder + "/" + data.FolderName + "/" + data.cacheManifestDir + "/" + id + ".manifest")
                        .Replace("//", "/"), www.text);

                yield return new WaitForEndOfFrame();


                // Takes the text after "Hash:" on the first line that starts with it; if no line
                // does, hashStr stays empty.
                string[] items = www.text.Split('\n');
                string hashStr = "";
                for (int i = 0; i < items.Length; i++)
                {
                    items[i] = items[i].TrimStart('\n').TrimEnd('\n').Trim();

                    if (items[i].IndexOf("Hash:") == 0)
                    {
                        hashStr = items[i].Replace("Hash:", "");
                        break;
                    }

                }

                // Hash saved by the last successful DownloadAsset; the code treats "none" as no
                // stored value.
                var cachedHashStr = data.adok.GetData("417B9RF7ED2077622ERB699A638Hash" + devId + catId + id);
                Hash128 cachedHash = Hash128.Parse(cachedHashStr);
                Hash128 assetHash = Hash128.Parse(hashStr);



                // Stored hash cached: View if the server's hash is also cached or the manifest
                // fetch failed, otherwise Update. Stored hash not cached: Download.
                if (cachedHashStr != "none" && Caching.IsVersionCached(assetAddress, cachedHash))
                {
                    if (www.error != null || Caching.IsVersionCached(assetAddress, assetHash))
                        ViewBtn.SetActive(true);
                    else UpdateBtn.SetActive(true);
                }
                else
                {
                    DownloadBtn.SetActive(true);
                }
            }
            else
            {
                // On a failed version request no action button is shown, since View was already
                // hidden at the start.
                UpdateBtn.SetActive(false);
                DownloadBtn.SetActive(false);
            }
            www.Dispose();
        }

        OnLanguageChanged();
            Loading.SetActive(false);
    }



    public void ShowMe()
    {
        // Navigation is left to the menu manager, keyed by this page's id.
        menuMgr.ShowPageById(id);
    }

    public void Download()
    {

        // Without enough free space an error is shown and no download starts.
        if (DiskUtils.CheckAvailableSpace(true) < cap)
        {
            menuMgr.ShowError(ErrorManager.Errors.NotEnoughSpace);
            return;
        }
        StopCoroutine("DownloadAsset");
        StartCoroutine("DownloadAsset");
        // Also makes sure the target image is fetched.
        CheckTargetImage();
    }
    IEnumerator DownloadAsset()
    {
        DownloadBtn.SetActive(false);
        UpdateBtn.SetActive(false);
        ViewBtn.SetActive(false);
        DeleteBtn.SetActive(false);
        // Every action button, the delete buttons included, stays hidden while the download runs.
        DeleteCacheBtn.SetActive(false);
        download.SetActive(true);
        downloadFiller.fillAmount = 0;


        // Each page gets its own subfolder under cacheAsset, registered as a Unity cache: AddCache
        // for a new folder, GetCacheByPath for an existing one. Setting it as
        // currentCacheForWriting makes the bundle download land there; an invalid cache leaves the
        // writing cache unchanged.
        if (!Directory.Exists(data.rootFolder + "/" + data.FolderName + "/" + data.cacheAsset))
            Directory.CreateDirectory(data.rootFolder + "/" + data.FolderName + "/" + data.cacheAsset);



        UnityEngine.Cache cache;

        if (!Directory.Exists(data.rootFolder + "/" + data.FolderName + "/" + data.cacheAsset + "/" + id))
        {
            Directory.CreateDirectory(data.rootFolder + "/" + data.FolderName + "/" + data.cacheAsset + "/" + id);
            cache = Caching.AddCache(data.rootFolder + "/" + data.FolderName + "/" + data.cacheAsset + "/" + id);
        }
        else
        {
            cache = Caching.GetCacheByPath(data.rootFolder + "/" + data.FolderName + "/" + data.cacheAsset + "/" + id);
        }

        if (cache.valid)
        {
            Caching.currentCacheForWriting = cache;
        }

        WWW www = new WWW(manifestAddress);
        yield return www;

        if (www.error == null)
            File.WriteAllText(
                (data.rootFolder + "/" + data.FolderName + "/" + data.cacheManifestDir + "/" + id + ".manifest")
                .Replace("//", "/"), www.text);

        yield return new WaitForEndOfFrame();

        string[] items = www.text.Split('\n');
        string hashStr = "";
        string crc = "";
        // Records CRC lines and stops at the first Hash line, so only a CRC line before the Hash
        // line is seen.
        for (int i = 0; i < items.Length; i++)
        {
            items[i] = items[i].TrimStart('\n').TrimEnd('\n').Trim();

            if (items[i].IndexOf("CRC:") == 0)
            {
                crc = items[i].Replace("CRC:", "");
            }
            if (items[i].IndexOf("Hash:") == 0)
            {
                hashStr = items[i].Replace("Hash:", "");
                break;
            }

        }
        // A failed manifest fetch or a CRC that is not a uint stops here, bringing back the
        // Download and delete buttons.
        if (www.error != null || !uint.TryParse(crc, out _))
        {
            www.Dispose();
            menuMgr.ShowError(ErrorManager.Errors.ServerError);
            DownloadBtn.SetActive(true);
            download.SetActive(false);
            DeleteBtn.SetActive(true);
            DeleteCacheBtn.SetActive(true);
            yield break;
        }
        www.Dispose();
        Hash128 assetHash = Hash128.Parse(hashStr);

        // Hash and CRC are saved before the bundle download; load later compares this hash to
        // decide between View and Update.
        data.adok.SetData("417B9RF7ED2077622ERB699A638Hash" + devId + catId + id, hashStr, ADokManager.SyncType.Local);
        data.adok.SetData("417B97ED207762A9RF2ERB69638CRC" + devId + catId + id, crc, ADokManager.SyncType.Local);

        bool IsNetworkHasProblemInAssetbundle = false;
        uint crc2 = uint.Parse(crc);

        UnityWebRequest request = null;
        try
        {
            // Unity uses the hash as the cache version and checks the downloaded bundle against
            // the CRC.
            request = UnityWebRequestAssetBundle.GetAssetBundle(assetAddress, assetHash, crc2);
            request.SendWebRequest();

        }
        catch (System.Exception ex)
        {
            Debug.Log(ex.Message);
            menuMgr.ShowError(ErrorManager.Errors.ServerError);
            // DeleteFromCache stops every coroutine on this object and restarts load.
            DeleteFromCache();
            IsNetworkHasProblemInAssetbundle = true;
        }



        if (!IsNetworkHasProblemInAssetbundle)
        {
            while (!request.isDone)
            {
                yield return new WaitForEndOfFrame();
                // Example: progress 0.437 shows "43 / 100", since the cast truncates.
                downloadFiller.fillAmount = request.downloadProgress;

                downloadingVal.text = (((int)(request.downloadProgress * 100))).ToString() + " / 100";


            }

            // On an HTTP or network error the entry goes back to offering Download.
            if (request.isHttpError || request.isNetworkError)
            {
                menuMgr.ShowError(ErrorManager.Errors.ServerError);
                DownloadBtn.SetActive(true);
                UpdateBtn.SetActive(false);
                ViewBtn.SetActive(false);
                download.SetActive(false);
            }
            else
            {


                string ids = "";
                // A list of devId_catId_id entries, each followed by '#', e.g. "3_7_12#5_2_9#";
                // this page is appended only if it is not already listed.
                ids = data.adok.GetData("417EDE272069779B38R6RF9A6B2");
                if (ids == "none") ids = "";
               


                bool isNew = true;
                string[] idList = ids.Split('#');
                foreach (string i in idList)
                {
                    if (i.Trim() == (devId + "_" + catId + "_" + id).Trim())
                        isNew = false;
                }

                if (isNew)
                {
                    ids += devId + "_" + catId + "_" + id + "#";


                    #region --- Update  _ _ _ _ _ _ ---

                    data.adok.SetData("417EDE272069779B38R6RF9A6B2", ids, ADokManager.SyncType.Local);
                    // Ten fields joined by '_' are stored under a key with this page's id.
                    string appData = appNamefa + "_" + appNameEn + "_" + appNameAr + "_" + picAddress + "_" + devNamefa + "_" + devNameEn + "_" + devNameAr + "_" + catNamefa + "_" + catNameEn + "_" + catNameAr;
                    data.adok.SetData("4177209A6B229B6977EDER6RF38_" + id, appData, ADokManager.SyncType.Local);
                      #endregion



                }


                #region --- Update  _ _ _ _ _ _ ---
                // These flags and webVersion are written before the bundle is opened, so they are
                // set even if GetContent fails below.
                data.adok.SetData("U2^3;Jj&V7" + devId + catId + id, "1", ADokManager.SyncType.Local);
                data.adok.SetData("JQ8mv?WMUx" + devId + catId + id, "" + webVersion, ADokManager.SyncType.Local);
                data.adok.SetData("page_" + devId + "_" + catId + "_" + id + "_Vf68", "1", ADokManager.SyncType.Local);
                #endregion --- Update  _ _ _ _ _ _ ---




                AssetBundle assetBundle = null;

                try
                {
                    // The bundle's name is saved so Delete and DeleteFromCache can clear its
                    // cached versions; Unload(false) then frees the bundle but keeps the cached
                    // file.
                    assetBundle = DownloadHandlerAssetBundle.GetContent(request);
                    data.adok.SetData("417776B229RF7EDERB69209A638" + devId + catId + id, assetBundle.name, ADokManager.SyncType.Local);
                    assetBundle.Unload(false);
                    DownloadBtn.SetActive(false);
                    UpdateBtn.SetActive(false);
                    ViewBtn.SetActive(true);
                    download.SetActive(false);
                }
                catch (System.Exception ex)
                {
                    DownloadBtn.SetActive(true);
                    UpdateBtn.SetActive(false);
                    ViewBtn.SetActive(false);
                    download.SetActive(false);
                    Debug.Log(ex.Message);
                    menuMgr.ShowError(ErrorManager.Errors.ServerError);
                    // A bundle that cannot be opened is cleared from the cache and the entry is
                    // reloaded.
                    DeleteFromCache();
                }

            }
            request.Dispose();

        }


        // Every path that gets here hides the progress panel and restores the delete buttons.
        download.SetActive(false);
        DeleteBtn.SetActive(true);
        DeleteCacheBtn.SetActive(true);

        yield return new WaitForEndOfFrame();
      
    }

    public void CheckTargetImage()
    {
        // Skipped while an image download runs or when no address is known.
        if (!IsDownloadingTarget)
        {
            if (targetAddress != "")
            {

                string[] addressParts = targetAddress.Split('/');
                // Uses the last path segment up to its first dot, e.g. id "12" and
                // "img/t/book.v2.jpg" give "12_3_book".
                string fileName = id + "_3_" + (addressParts[addressParts.Length - 1].Split('.'))[0].Trim();

                TargetLocalAddress = data.rootFolder + "/" + data.FolderName + "/" + data.cacheImagesDir + "/" + fileName;
                TargetLocalAddress = TargetLocalAddress.Replace("//", "/");
                // An existing local file counts as already fetched.
                if (!File.Exists(TargetLocalAddress))
                {
                    StartCoroutine("_CheckTargetImage");
                }
            }
        }
    }

    IEnumerator _CheckTargetImage()
    {
        IsDownloadingTarget = true;
        // A relative address is prefixed with Domain + "/admin/"; targetAddress itself is
        // overwritten, so the prefix is added only once.
        if (!targetAddress.Contains("http"))
        {
            if (data == null)
                data = FindObjectOfType<DataManager>();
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
        else if (++targetTries < 10) Invoke("CheckTargetImage", 0.1f);
        www.Dispose();
        IsDownloadingTarget = false;
    }

    public void DeleteFromCache()
    {

        // Stops any running download or load before the cache is touched.
        StopAllCoroutines();
        string itemNameTmp = data.adok.GetData("417776B229RF7EDERB69209A638" + devId + catId + id);
        AssetBundle.UnloadAllAssetBundles(false);
        string bundleHashTmp = data.adok.GetData("417B9RF7ED2077622ERB699A638Hash" + devId + catId + id);
        Hash128 hash = Hash128.Parse(bundleHashTmp);

        if (!Directory.Exists(data.rootFolder + "/" + data.FolderName + "/" + data.cacheAsset))
            Directory.CreateDirectory(data.rootFolder + "/" + data.FolderName + "/" + data.cacheAsset);

        // Selects the same per-id cache as DownloadAsset so the clear below works on this page's
        // folder.
        UnityEngine.Cache cache;
        if (!Directory.Exists(data.rootFolder + "/" + data.FolderName + "/" + data.cacheAsset + "/" + id))
        {
            Directory.CreateDirectory(data.rootFolder + "/" + data.FolderName + "/" + data.cacheAsset + "/" + id);
            cache = Caching.AddCache(data.rootFolder + "/" + data.FolderName + "/" + data.cacheAsset + "/" + id);
        }
        else
        {
            cache = Caching.GetCacheByPath(data.rootFolder + "/" + data.FolderName + "/" + data.cacheAsset + "/" + id);
        }

        if (cache.valid)
        {
            Caching.currentCacheForWriting = cache;
        }

        // Clears every cached version of the bundle name saved at download time, then reload makes
        // the entry offer Download.
        Caching.ClearAllCachedVersions(itemNameTmp);
        IsCreateByApp = false;
        reload();
    }

    public void Delete()
    {
        StopAllCoroutines();
        string itemNameTmp = data.adok.GetData("417776B229RF7EDERB69209A638" + devId + catId + id);
        // Clears the bundle from whichever cache is current, then rebuilds the list without it.
        Caching.ClearAllCachedVersions(itemNameTmp);

        string ids = "";
        ids = data.adok.GetData("417EDE272069779B38R6RF9A6B2");
        if (ids == "none") ids = "";
      

        string keptIds = "";

        string[] idList = ids.Split('#');
        // Keeps every other non-blank entry, e.g. deleting 3_7_12 from "3_7_12#5_2_9#" leaves
        // "5_2_9#".
        for (int m = 0; m < idList.Length; m++)
            if (idList[m].Trim() != (devId + "_" + catId + "_" + id).Trim() && idList[m].Trim() != "")
                keptIds += idList[m].Trim() + "#";

        data.adok.SetData("417EDE272069779B38R6RF9A6B2", keptIds, ADokManager.SyncType.Local);
        // The list entry itself is removed.
        Destroy(gameObject);


    }

    public void ShareTarget()
    {
        // Builds an Android ACTION_SEND intent with a plain-text subject and targetAddress as the
        // text, then shows it through a chooser from the current Unity activity; it relies on
        // AndroidJavaClass, so it works only on Android.
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("setType", "text/plain");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "Download Image Targets");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), targetAddress);
        AndroidJavaObject currentActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject jChooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "Share your high score");
        currentActivity.Call("startActivity", jChooser);
    }
}

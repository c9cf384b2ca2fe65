/*
 * Shows and changes the state of Unity's asset bundle cache in a settings panel: a fill bar and
 * labels for used and available space, and a dropdown for how long cached entries are kept. Each
 * time the panel is enabled, _Load waits for the cache to become valid, applies the stored
 * expiration delay, caps the allowed size and fills in the labels. ChangeExpTime stores the
 * dropdown choice and applies it at once. ClearCache empties the cache and the on-disk folder,
 * then refreshes the display, and OnLanguageChanged relabels the dropdown options.
 */
using SimpleDiskUtils;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;



public class CacheScript : MonoBehaviour
{
    public DataManager data;
    public Image imgFiller;
    public TextMeshProUGUI lblUsed;
    public TextMeshProUGUI lblavl;
    public TextMeshProUGUI lblUsedPersent;
    public TMP_Dropdown drTime;

    public LanguageManager lang;
    // Start is called before the first frame update
    void Start()
    {
        // Once this listener is added, any later change to drTime.value, including the one in
        // _Load, calls ChangeExpTime.
        drTime.onValueChanged.AddListener(ChangeExpTime);
    }

    /// <summary>
    /// Refreshes the figures each time the panel is shown.
    /// </summary>
    private void OnEnable()
    {
        Load();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void ClearCache()
    {
        Debug.Log("here");
        // Unloads all bundles while keeping loaded assets, so no cached bundle is in use when the
        // cache is cleared.
        AssetBundle.UnloadAllAssetBundles(false);

        Caching.currentCacheForWriting.ClearCache();
        Caching.ClearCache();
        // The folder is deleted with its contents and recreated empty.
        string tmpPath = data.rootFolder + "/" + data.FolderName + "/" + data.cacheAsset;
        if (System.IO.Directory.Exists(tmpPath))
        {
            System.IO.Directory.Delete(tmpPath,true);
        }
        if (!System.IO.Directory.Exists(data.rootFolder + "/" + data.FolderName + "/" + data.cacheAsset))
        {
            System.IO.Directory.CreateDirectory(data.rootFolder + "/" + data.FolderName + "/" + data.cacheAsset);
        }     
        Load();
    }

    void Load()
    {
        // Restarting the coroutine by name means only one refresh runs at a time.
        StopCoroutine("_Load");
        StartCoroutine("_Load");
    }

    IEnumerator _Load()
    {
        Cache c = Caching.currentCacheForWriting;
    

        // The cache's values cannot be read or set until it is valid.
        while (!c.valid)
        {
            yield return new WaitForEndOfFrame();
        }

        // The stored delay is read under a fixed key. "none" gives the largest option; any other
        // non-numeric value makes int.Parse throw.
        string expt = data.adok.GetData("Vf68R6RQ85B512");
        if (expt == "none")
        {
            expt = "12960000";
        }
        c.expirationDelay = int.Parse(expt);

        // Each delay in seconds (86400 is one day) selects the dropdown index whose label names
        // it; an unlisted value leaves the dropdown unchanged.
        switch (c.expirationDelay)
        {
            case 86400:
                drTime.value = 0; drTime.Select();
                break;
            case 604800:
                drTime.value = 1; drTime.Select();
                break;
            case 2592000:
                drTime.value = 2; drTime.Select();
                break;
            case 5184000:
                drTime.value = 3; drTime.Select();
                break;
            case 7776000:
                drTime.value = 4; drTime.Select();
                break;
            case 12960000:
                drTime.value = 5; drTime.Select();
                break;
        }


        double a = 0;
        // Converts bytes to megabytes; the first division is on integers, so a partial kilobyte is
        // dropped.
        a = (double)(c.spaceOccupied / 1024) / 1024;
        // Available space is treated as megabytes. Above 4096 it becomes 4096 minus the used
        // space, so used plus allowed comes to 4096 MB.
        double tt = DiskUtils.CheckAvailableSpace(true);
        if (tt > 4096)
        {
            tt = 4096-a;
        }

        // The allowed size is converted back to bytes for the cache.
        c.maximumAvailableStorageSpace = (long)(tt * 1024 * 1024);


        // Used share of used plus allowed: with 2048 MB used and 10000 MB free, tt becomes 2048, b
        // is 0.5 and the label reads 50 %, and both sizes show as 2 GB.
        double b = a / (tt+a);
        // Rounds the share to five decimals by way of text.
        imgFiller.fillAmount = float.Parse(b.ToString("N5"));
        lblUsedPersent.text = (imgFiller.fillAmount * 100).ToString("N0") + " %";


        // Values above 1024 MB are shown in GB.
        if (tt > 1024)
        {
            tt = tt / 1024;
            lblavl.text = tt.ToString("N0")+" GB";
        }
        else
        {
            lblavl.text = tt.ToString("N0") + " MB";
        }

        if (a > 1024)
        {
            a = a / 1024;
            lblUsed.text = a.ToString("N0") + " GB";
        }
        else
        {
            lblUsed.text = a.ToString("N0") + " MB";
        }

        OnLanguageChanged();
    }   

    public void ChangeExpTime(int val)
    {
        // Stays int.MaxValue for any index outside 0 to 5.
        int tmpVal = int.MaxValue;
        switch (val)
        {
            case 0: tmpVal = 86400;
                break;
            case 1: tmpVal = 604800;
                break;
            case 2:tmpVal = 2592000;
                break;
            case 3:tmpVal = 5184000;
                break;
            case 4:tmpVal = 7776000;
                break;
            case 5:tmpVal = 12960000;
                break;
        }
        // Saved under the same key _Load reads, so the choice outlives a restart, and it is also
        // applied at once.
        data.adok.SetData("Vf68R6RQ85B512", tmpVal.ToString(), ADokManager.SyncType.Local);
        Cache c = Caching.currentCacheForWriting;
        c.expirationDelay = tmpVal;
    }

    public void OnLanguageChanged()
    {
        if (lang == null)
        {
            lang = FindObjectOfType<LanguageManager>();
        }
        // Rewrites the text of all six options, so the dropdown must have at least six.
        switch (lang.curLanguage)
        {
            case LanguageManager.Languages.Farsi:

                drTime.options[0].text = "1 " + FarsiSaz.MakeMePersian("روز");
                drTime.options[1].text = "1 " + FarsiSaz.MakeMePersian("هفته");
                drTime.options[2].text = "1 " + FarsiSaz.MakeMePersian("ماه");
                drTime.options[3].text = "2 " + FarsiSaz.MakeMePersian("ماه");
                drTime.options[4].text = "3 " + FarsiSaz.MakeMePersian("ماه");
                drTime.options[5].text = "5 " + FarsiSaz.MakeMePersian("ماه");
                break;
            case LanguageManager.Languages.English:
                drTime.options[0].text = "1 Day";
                drTime.options[1].text = "1 Week";
                drTime.options[2].text = "1 Mounth";
                drTime.options[3].text = "2 Mounth";
                drTime.options[4].text = "3 Mounth";
                drTime.options[5].text = "5 Mounth";
                break;
            case LanguageManager.Languages.Arabic:
                drTime.options[0].text = "1 " + FarsiSaz.MakeMePersian("يوم");
                drTime.options[1].text = "1 " + FarsiSaz.MakeMePersian("أسبوع");
                drTime.options[2].text = "1 " + FarsiSaz.MakeMePersian("شهر");
                drTime.options[3].text = "2 " + FarsiSaz.MakeMePersian("شهر");
                drTime.options[4].text = "3 " + FarsiSaz.MakeMePersian("شهر");
                drTime.options[5].text = "5 " + FarsiSaz.MakeMePersian("شهر");
                
                break;
        }

        // Changing an option's text does not update the caption already shown, so it is copied
        // over.
        int tmpIndex = drTime.value;
        drTime.captionText.text = drTime.options[tmpIndex].text;
    }
}

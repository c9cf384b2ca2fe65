/*
 * Downloads an image into a UI Image, driving optional loading and download indicators, a progress
 * fill and a try-again object. Start either downloads at once or, half a second later, hides the
 * indicators and keeps the Image's current sprite as the fallback. The load overloads find the
 * Image, store the address and start _load, and two of them also make a per-category cache folder.
 * _load completes relative addresses and reports progress each frame. It then sets LoadedSp (and
 * the linked item's Icon) or shows try-again with the fallback, and Update keeps LoadedSp on the
 * Image every frame.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.UI;

public class ImageLoader : MonoBehaviour
{

    public enum ImageCat
    {
        icon,
        banner,
        advertiseBanner,
        slider,
        arIcon,
        pageIcon,
        catIcon,
    }

    public ImageCat myCat;

    public DataManager dataMgr;
    public string address;
    public GameObject LoadingInd;
    public GameObject DownloadInd;
    public GameObject tryAgain;
    public Image DownloadFiller;
    public Sprite LoadedSp;
    public Sprite DefSp;

    public ItemData data;
    public Image imgPlace;
    public bool LoadInStart = false;

    void Start()
    {
        if (LoadInStart)
        {
            load();
        }
        else
            Invoke("SetDefImage", 0.5f);
    }

    /// <summary>
    /// Captures whatever sprite the Image shows at that moment as the fallback that _load applies
    /// when a download fails.
    /// </summary>
    void SetDefImage()
    {
        if (imgPlace == null)
            imgPlace = GetComponent<Image>();

        if (LoadingInd != null)
            LoadingInd.SetActive(false);

        if (DownloadInd != null)
            DownloadInd.SetActive(false);

        if (tryAgain != null)
            tryAgain.SetActive(false);

        if (GetComponent<Image>() != null)
        {
            DefSp = GetComponent<Image>().sprite;
        }

    }

    public void load()
    {
        if (imgPlace == null)
            imgPlace = GetComponent<Image>();

        if (address != "")
        {

            // The address needs at least one '/', otherwise the index s.Length - 2 is out of
            // range; for example "uploads/items/abc.png" gives "chm_items_abc".
            var s = address.Split('/');
            var id = "chm_" + s[s.Length - 2] + "_" + s[s.Length - 1].Split('.')[0].Trim();

            if (dataMgr == null)
                dataMgr = FindObjectOfType<DataManager>();
            // The folder is rootFolder/FolderName/cacheImagesDir/<category name>, for example
            // ending in "/banner" for banner; Create also makes any missing parent folders.
            DirectoryInfo di = new DirectoryInfo(dataMgr.rootFolder + "/" + dataMgr.FolderName + "/" + dataMgr.cacheImagesDir + "/" + myCat);
            if (!di.Exists)
                di.Create();

            StartCoroutine(_load());
        }

    }

    public void load(string ImgAddress)
    {
        if (imgPlace == null)
            imgPlace = GetComponent<Image>();

        address = ImgAddress;
        if (address != "")
        {

            var s = address.Split('/');
            string imgName = "chm_" + s[s.Length - 2] + "_" + s[s.Length - 1].Split('.')[0].Trim();

            if (dataMgr == null)
                dataMgr = FindObjectOfType<DataManager>();
            DirectoryInfo di = new DirectoryInfo(dataMgr.rootFolder + "/" + dataMgr.FolderName + "/" + dataMgr.cacheImagesDir + "/" + myCat);
            if (!di.Exists)
                di.Create();

            StartCoroutine(_load());
        }

    }

    /// <summary>
    /// Skips the cache-folder step; keeping _data makes _load also set that item's Icon.
    /// </summary>
    public void load(string ImgAddress, ItemData _data)
    {
        if (imgPlace == null)
            imgPlace = GetComponent<Image>();

        data = _data;
        address = ImgAddress;
        if (address != "")
        {
            StartCoroutine(_load());
        }
    }


    IEnumerator _load()
    {
        if (imgPlace == null)
            imgPlace = GetComponent<Image>();

        if (LoadingInd != null)
            LoadingInd.SetActive(true);
        if (DownloadInd != null)
            DownloadInd.SetActive(true);
        if (DownloadFiller != null)
            DownloadFiller.fillAmount = 0;

        if (tryAgain != null)
            tryAgain.SetActive(false);

        // Rewrites address to a full URL so tryAgainDownload reuses it without adding the prefix
        // again.
        if (!address.Contains("http"))
        {
            if (dataMgr == null)
                dataMgr = FindObjectOfType<DataManager>();
            address = dataMgr.Domain + "/admin/" + address;
        }

        WWW www = new WWW(address);
        while (!www.isDone)
        {
            // progress runs from 0 to 1, so the fill tracks the fraction downloaded.
            if (DownloadFiller != null)
                DownloadFiller.fillAmount = www.progress;
            yield return new WaitForEndOfFrame();
        }

        if (www.error == null)
        {
            Texture2D texture = www.texture;
            LoadedSp = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            if (imgPlace != null)
                imgPlace.sprite = LoadedSp;
            if (data != null)
                data.Icon = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));

        }
        else
        {
            // On failure LoadedSp keeps its previous value; if one exists, Update puts it back
            // over DefSp on the next frame.
            if (tryAgain != null)
                tryAgain.SetActive(true);

            if (imgPlace != null)
                imgPlace.sprite = DefSp;
        }
        www.Dispose();

        if (LoadingInd != null)
            LoadingInd.SetActive(false);
        if (DownloadInd != null)
            DownloadInd.SetActive(false);
    }

    /// <summary>
    /// Shows a sprite obtained elsewhere without downloading, hiding every indicator.
    /// </summary>
    public void Loaded(Sprite sp)
    {
        if (imgPlace == null)
            imgPlace = GetComponent<Image>();

        if (LoadingInd != null)
            LoadingInd.SetActive(false);
        if (DownloadInd != null)
            DownloadInd.SetActive(false);
        if (tryAgain != null)
            tryAgain.SetActive(false);
        LoadedSp = sp;
        if (imgPlace != null)
            imgPlace.sprite = LoadedSp;
    }

    /// <summary>
    /// Polls each frame, so once LoadedSp is set, any other code that changes the Image's sprite is
    /// overridden; it also picks up the Image if that is added later.
    /// </summary>
    void Update()
    {
        if (imgPlace == null)
            imgPlace = GetComponent<Image>();

        if (LoadedSp == null)
            return;

        if (imgPlace != null && imgPlace.sprite == LoadedSp)
            return;

        if (imgPlace != null)
            imgPlace.sprite = LoadedSp;
    }

    public void tryAgainDownload()
    {
        StartCoroutine(_load());
    }

}

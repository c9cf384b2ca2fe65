/*
 * Drives the detail screen for one AR page, identified by Id. On enable it posts the page id and
 * user id to the server, decrypts the reply, and parses it into new PageData and DevData clones.
 * It then caches the icon and fills the localized labels, the slider, the rating and the related
 * lists. Each frame, Update copies the button and progress state of the matching EachMyApp entry.
 * CheckStatus chooses Buy, Download, Update or View from stored purchase, version and hash data.
 * Buy takes the price from the stored balance before calling the server, and adds it back when the
 * server does not confirm.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using System.IO;
using System;
using ZXing;
using ZXing.QrCode;
using ZXing.Common;


/// <summary>
/// The GameObject must also carry SetRateScript and a RectTransform, because _Load reaches both
/// through GetComponent.
/// </summary>
public class ArPage : MonoBehaviour {

    //Manager
    [Header("Managers")]
    public string Id;
    public MenuManagerAr menuMgr;
    /// <summary>
    /// Replaced on every successful load: the previous PageData GameObject is destroyed and a fresh
    /// clone of data.PageRef takes its place.
    /// </summary>
    public PageData myPage;
    /// <summary>
    /// Replaced the same way as myPage, from a clone of data.DeveloperRef.
    /// </summary>
    public DevData myDeveloper;
    public DataManager data;
    public MyAppsManager pageMgr;
    /// <summary>
    /// The entry in pageMgr.myApps whose id equals Id. It is found by _Load or created by Download,
    /// and while it is null Update mirrors nothing.
    /// </summary>
    public EachMyApp eachMyPage;


    //texts
    [Header("Design Texts")]
    public TextMeshProUGUI txtPageName;
    public TextMeshProUGUI txtDevName;
    public TextMeshProUGUI txtVersion;
    public TextMeshProUGUI txtDiscount;
    public TextMeshProUGUI txtCap;
    public TextMeshProUGUI txtCat;
    public TextMeshProUGUI txtRate;
    public TextMeshProUGUI txtViewCount;
    public TextMeshProUGUI txtDetectCount;
    public TextMeshProUGUI txtDescription;
    public Image RateFiller;

    //list
    [Header("Other")]
    public List<GameObject> CreatedSlider;

    /// <summary>
    /// releatedApps and otherApps get catId, devId and pageId, all parsed as ints, at the end of a
    /// successful load, and then their own Load runs.
    /// </summary>
    public LoadItemsFromWeb releatedApps;
    public LoadItemsFromWeb otherApps;
    /// <summary>
    /// Builds one visible slider entry per loaded slide. LoadSlider keeps each returned object in
    /// CreatedSlider so the next run can destroy them.
    /// </summary>
    public SliderScript mySlider;
    /// <summary>
    /// OnEnable calls Load only while this is false.
    /// </summary>
    private bool IsLoaded = false;

    /// <summary>
    /// Shown only when the parsed discount is above zero.
    /// </summary>
    public GameObject DiscountPlace;
    public ImageLoader appIcon;

    public GameObject btnDownload;
    public GameObject btnUpdate;
    public GameObject btnBuy;
    public TextMeshProUGUI txtPrice;
    public GameObject btnView;
    public GameObject DownloadInd;
    public Image DownloadFiller;
    public TextMeshProUGUI downloadingVal;
    public GameObject btnDownloadTarget;
    public GameObject btnShare;

    public LanguageManager lang;

    public setSizeToChild descPlace;
    public setTopoButton afterDescPlace;
    public GameObject SliderPlace;
    public GameObject rateWin;
    public GameObject Loading;
    public GameObject TryAgain;

    /// <summary>
    /// Growth or shrink rate of the description area, in units per second, used by
    /// _ToggleTextExpand.
    /// </summary>
    public float speed = 10;
    /// <summary>
    /// Collapsed height of textPlace. OnLanguageChanged resets to it, and the collapse animation
    /// stops at or below it.
    /// </summary>
    public float defY = 640;
    /// <summary>
    /// textTransform is the full text block, and its height is the expand target. textPlace is the
    /// visible area whose height is animated.
    /// </summary>
    public RectTransform textTransform;
    public RectTransform textPlace;
    public Animator expandBtnAnim;
    /// <summary>
    /// Current expand state. ToggleTextExpand flips it, and OnLanguageChanged resets it to false.
    /// </summary>
    private bool isExpand;

    //status
    public bool IsDownloading;
    /// <summary>
    /// Download sets IsDownloading true and IsDownloadEnd false. CheckStatus does the same when it
    /// finds a download already running.
    /// </summary>
    public bool IsDownloadEnd;

    /// <summary>
    /// Path of the QR JPEG that _ShareQr last wrote or reused, with doubled slashes collapsed.
    /// </summary>
    public string localAddress = "";
    public GameObject ExpandBtn;

    /// <summary>
    /// True while _CheckTargetImage runs, so CheckTargetImage does not start a second download of
    /// the same target.
    /// </summary>
    private bool IsDownloadingTarget;
    /// <summary>
    /// Counts failed target downloads across calls. A retry is scheduled only while the incremented
    /// count is below 10.
    /// </summary>
    int targetTries;

    /// <summary>
    /// Clears every label so no prefab placeholder text shows before _Load fills them.
    /// CreatedSlider is created here so LoadSlider can iterate it on the first run.
    /// </summary>
    private void Awake()
    {
        CreatedSlider = new List<GameObject>();

        txtPageName.text = "";
        txtDevName.text = "";
        txtVersion.text = "";
        txtDiscount.text = "";
        txtCap.text = "";
        txtCat.text = "";
        txtRate.text = "";
        txtViewCount.text = "";
        txtDetectCount.text = "";
        txtDescription.text = "";
        txtPrice.text = "";
        downloadingVal.text = "";
    }

    /// <summary>
    /// Starts a fresh load whenever the page becomes active and IsLoaded is false.
    /// </summary>
    private void OnEnable()
    {
        if (!IsLoaded)
        {
            Load();
        }
    }

    

    /// <summary>
    /// Copies the state of the matching EachMyApp into this page every frame. Its download, update
    /// and view buttons and the progress bar set this page's buttons and filler, so both views stay
    /// in step during a download. Progress text example: fillAmount 0.456 becomes (int)45.6 = 45,
    /// shown as "45 / 100".
    /// </summary>
    void Update() {
        if (eachMyPage != null) {
            this.btnDownload.SetActive(eachMyPage.DownloadBtn.activeInHierarchy);
            this.btnUpdate.SetActive(eachMyPage.UpdateBtn.activeInHierarchy);
            this.btnView.SetActive(this.eachMyPage.ViewBtn.activeInHierarchy);
            this.DownloadInd.SetActive(this.eachMyPage.download.activeInHierarchy);
            this.DownloadFiller.fillAmount = this.eachMyPage.downloadFiller.fillAmount;
            this.btnDownload.SetActive(this.eachMyPage.DownloadBtn.activeInHierarchy);
            downloadingVal.text = ((int)(this.eachMyPage.downloadFiller.fillAmount * 100)).ToString() + " / 100";
        }
    }
    /// <summary>
    /// Needs myDeveloper, which exists only after a successful _Load.
    /// </summary>
    public void ShowDeveloper() {
        this.menuMgr.ShowDeveloperById(myDeveloper.id);
    }
    /// <summary>
    /// Stops any running _Load before starting a new one, so two loads never write the same fields.
    /// The string overloads are used together because StopCoroutine(string) only stops coroutines
    /// that were started by name.
    /// </summary>
    public void Load() {
        StopCoroutine("_Load");
        StartCoroutine("_Load");
    }

    /// <summary>
    /// Loads and shows the page. It finds the local EachMyApp and requests the page record. It
    /// parses the page, developer, categories, slides and rate counts, then caches the icon. After
    /// that it fills the labels and starts the slider, status and related-list loads. A network
    /// error shows ServerError and the TryAgain control instead.
    /// </summary>
    IEnumerator _Load()
    {
        Loading.SetActive(true);
        TryAgain.SetActive(false);
        
        // Linear search with null entries skipped. If several entries share the id, the last match
        // wins.
        for (int i = 0; i < pageMgr.myApps.Count; i++) {
            if (pageMgr.myApps[i] != null)
            {
                if (pageMgr.myApps[i].GetComponent<EachMyApp>().id == Id)
                {
                    eachMyPage = pageMgr.myApps[i].GetComponent<EachMyApp>();
                }
            }
        }

        // Id is sent both as id and as pageId. The h field is the encrypted string Id + userId +
        // Id, built with the same CryptoHelper that decrypts the reply.
        WWWForm form = new WWWForm();
        form.AddField("id", Id);
        form.AddField("pid", this.data.adok.GetUserId());
        form.AddField("isPage", "1");
        form.AddField("pageId", Id);
        form.AddField("h", CryptoHelperClSln.CryptoHelper.Encrypt(Id + this.data.adok.GetUserId() + Id));
        WWW www = new WWW(this.data.Domain + "/" + this.data.WebFolder + "/" + "GetArPage.php", form);

        // Polls once per frame instead of yielding the request, so the loop ends as soon as isDone
        // turns true.
        while (!www.isDone)
        {
            yield return new WaitForEndOfFrame();
        }
        Debug.Log("GetArPage.php: " + www.text);
        // Only a missing transport error counts as success. The decrypted body is not checked for
        // content before parsing.
        if (www.error == null)
        {
            // The response body is encrypted and must be decrypted before JSONObject can parse it.
            string fRes = CryptoHelperClSln.CryptoHelper.Decrypt(www.text);
            Debug.Log("GetArPage.php res: " + fRes);

            //Main Json
            JSONObject fTmp = JSONObject.Create(fRes);
            // The first element of the reply holds five entries read by position: page record,
            // developer record, category array, slide array and rate array. A change in that order
            // would shift every section.
            JSONObject myPageData = fTmp[0][0];
            JSONObject myDeveloperData = fTmp[0][1];
            JSONObject catData = fTmp[0][2];
            JSONObject slideData = fTmp[0][3];
            JSONObject RateCountData = fTmp[0][4];


            //Load Page
            if (myPage != null) Destroy(myPage.gameObject);
            if (myDeveloper != null) Destroy(myDeveloper.gameObject);
            // The clone gets the template's parent and local position, rotation and scale, so it
            // sits exactly where the template sits. It is then activated explicitly.
            GameObject newPage = Instantiate(data.PageRef);
            newPage.transform.SetParent(this.data.PageRef.transform.parent);
            newPage.transform.localPosition = this.data.PageRef.transform.localPosition;
            newPage.transform.localRotation = this.data.PageRef.transform.localRotation;
            newPage.transform.localScale = this.data.PageRef.transform.localScale;
            newPage.SetActive(true);

            myPage = newPage.GetComponent<PageData>();
            // Every field follows one pattern. ToString returns JSON text with surrounding quotes,
            // so quotes are removed and escaped slashes are unescaped. Example: the JSON value
            // "img\/a.png" becomes img/a.png.
            myPage.id = myPageData.GetField("id").ToString().Trim().Replace("\"", "").Replace("\\/", "/");

            newPage.name = myPage.id;
            myPage.nameFa = myPageData.GetField("nameFa").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
            myPage.nameEn = myPageData.GetField("nameEn").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
            myPage.nameAr = myPageData.GetField("nameAr").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
            myPage.descriptionFa = myPageData.GetField("descriptionFa").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
            myPage.descriptionEn = myPageData.GetField("descriptionEn").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
            myPage.descriptionAr = myPageData.GetField("descriptionAr").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
            myPage.picAddress = myPageData.GetField("picAddress").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
            myPage.devId = myPageData.GetField("devId").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
            myPage.catId = myPageData.GetField("catId").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
            // int.Parse throws on a non-numeric or empty value. The exception ends the coroutine
            // before Loading is hidden.
            myPage.discount = int.Parse(myPageData.GetField("discount").ToString().Trim().Replace("\"", "").Replace("\\/", "/"));
            myPage.viewCount = int.Parse(myPageData.GetField("viewCount").ToString().Trim().Replace("\"", "").Replace("\\/", "/"));
            myPage.detectCount = int.Parse(myPageData.GetField("detectCount").ToString().Trim().Replace("\"", "").Replace("\\/", "/"));
            // Invariant culture makes "4.5" parse the same whatever decimal separator the device
            // locale uses. The same applies to cap below.
            myPage.rate = float.Parse(myPageData.GetField("rate").ToString().Trim().Replace("\"", "").Replace("\\/", "/"), System.Globalization.CultureInfo.InvariantCulture);
            myPage.assetAddress = myPageData.GetField("assetAddress").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
            myPage.manifestAddress = myPageData.GetField("manifestAddress").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
            myPage.price = int.Parse(myPageData.GetField("price").ToString().Trim().Replace("\"", "").Replace("\\/", "/"));
            myPage.cap = float.Parse(myPageData.GetField("cap").ToString().Trim().Replace("\"", "").Replace("\\/", "/"), System.Globalization.CultureInfo.InvariantCulture);
            myPage.version = int.Parse(myPageData.GetField("version").ToString().Trim().Replace("\"", "").Replace("\\/", "/"));
            myPage.targetAddress = myPageData.GetField("targetAddress").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
            myPage.status = myPageData.GetField("status").ToString().Trim().Replace("\"", "").Replace("\\/", "/");

            //Load Dev

            GameObject Dev = Instantiate(data.DeveloperRef);
            // Placed and activated the same way as the page clone, relative to data.DeveloperRef.
            Dev.transform.SetParent(this.data.DeveloperRef.transform.parent);
            Dev.transform.localPosition = this.data.DeveloperRef.transform.localPosition;
            Dev.transform.localRotation = this.data.DeveloperRef.transform.localRotation;
            Dev.transform.localScale = this.data.DeveloperRef.transform.localScale;
            Dev.SetActive(true);

            myDeveloper = Dev.GetComponent<DevData>();
            myDeveloper.id = myDeveloperData.GetField("id").ToString().Trim().Replace("\"", "").Replace("\\/", "/");

            Dev.name = myDeveloper.id;
            myDeveloper.nameFa = myDeveloperData.GetField("nameFa").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
            myDeveloper.nameEn = myDeveloperData.GetField("nameEn").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
            myDeveloper.nameAr = myDeveloperData.GetField("nameAr").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
            myDeveloper.emailAddress = myDeveloperData.GetField("emailAddress").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
            myDeveloper.iconAddress = myDeveloperData.GetField("iconAddress").ToString().Trim().Replace("\"", "").Replace("\\/", "/");

            // Links the developer to the page. CheckStatus later reads myPage.myDeveloper.id for
            // its hash key.
            myPage.myDeveloper = myDeveloper;

            //Load Cats
            myPage.myCats = new List<ItemData.Cat>();
            // Each category is copied in reply order. OnLanguageChanged reads myCats[0], so the
            // reply must contain at least one category.
            for (int i = 0; i < catData.Count; i++)
            {
                JSONObject fCatData = catData[i];
                ItemData.Cat fCat = new ItemData.Cat();

                fCat.id = fCatData.GetField("id").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                fCat.nameFa = fCatData.GetField("nameFa").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                fCat.nameEn = fCatData.GetField("nameEn").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                fCat.nameAr = fCatData.GetField("nameAr").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                fCat.parId = fCatData.GetField("parId").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                myPage.myCats.Add(fCat);
            }


            //Load Slide Show
            myPage.mySlideAr = new List<GameObject>();
            // Each slide is cloned from the page's refSliderItem template and given its id,
            // address and type. Only the objects are created here, and their images load later in
            // LoadSlider.
            for (int i = 0; i < slideData.Count; i++)
            {
                JSONObject slideItem = slideData[i];
                GameObject newSlide = Instantiate(myPage.refSliderItem);
                newSlide.transform.SetParent(this.myPage.refSliderItem.transform.parent);
                newSlide.transform.localPosition = this.myPage.refSliderItem.transform.localPosition;
                newSlide.transform.localRotation = this.myPage.refSliderItem.transform.localRotation;
                newSlide.transform.localScale = this.myPage.refSliderItem.transform.localScale;

                sliderItem item = newSlide.GetComponent<sliderItem>();
                item.id = slideItem.GetField("id").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                newSlide.name = item.id;
                item.address = slideItem.GetField("address").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                item.type = slideItem.GetField("type").ToString().Trim().Replace("\"", "").Replace("\\/", "/");

                myPage.mySlideAr.Add(newSlide);
                newSlide.SetActive(true);
            }

            // With no slides, the slider area is hidden and the description block moves up to y =
            // -530. Its x is taken from this object's anchorMax.x.
            if (myPage.mySlideAr.Count == 0)
            {
                SliderPlace.SetActive(false);
                this.descPlace.GetComponent<RectTransform>().anchoredPosition = new Vector2(this.GetComponent<RectTransform>().anchorMax.x, -530);
            }

            // One integer per entry of the rate section, parsed from each item's rate field.
            myPage.RateCount = new List<int>();
            for (int i = 0; i < RateCountData.Count; i++)
            {
                JSONObject RateItem = RateCountData[i];
                myPage.RateCount.Add(int.Parse(RateItem.GetField("rate").ToString().Trim().Replace("\"", "").Replace("\\/", "/")));
            }


            // SetRateScript receives this page and the IsPage flag before its Load runs, so it
            // works on the freshly parsed PageData.
            GetComponent<SetRateScript>().myPage = this;
            GetComponent<SetRateScript>().IsPage = true;
            GetComponent<SetRateScript>().Load();

            

            //related Ar
            if (myPage.related.Count == 0)
            {
                // The related and same-developer lists are requested only when the new PageData
                // does not already hold entries.
                myPage.LoadReleated();
            }

            if (myPage.otherArFromThisPub.Count == 0)
            {
                myPage.LoadOtherArThisDev();
            }

            //icon
            string[] fTmp_ = myPage.picAddress.Split('/');
            // Builds the icon cache name from devId, catId, id and the image base name, with no
            // extension. Example: devId 3, catId 7, id 12 and picAddress .../icons/logo.png give
            // pg37_1_12_1_logo.
            string fName = "pg" + myPage.devId + myPage.catId + "_1_" + myPage.id + "_1_" + fTmp_[fTmp_.Length - 1].Split('.')[0].Trim();
            string LocalAddress = data.rootFolder + "/" + data.FolderName + "/" + data.cacheImagesDir + "/" + fName;
            // Collapses doubled separators that appear when a folder setting already ends with a
            // slash.
            LocalAddress = LocalAddress.Replace("//", "/");

            bool isloaded = false;
            WWW www2;
            // A cached file is reused as is, and a changed picAddress is detected only when its
            // base name differs.
            if (File.Exists(LocalAddress))
            {
                isloaded = true;
            }
            else
            {
                // Any address without the substring http is treated as relative and prefixed with
                // Domain plus /admin/.
                if (!myPage.picAddress.Contains("http"))
                {
                    myPage.picAddress = this.data.Domain + "/admin/" + myPage.picAddress;
                }
                www2 = new WWW(myPage.picAddress);
                while (!www2.isDone)
                {
                    yield return new WaitForEndOfFrame();
                }

                // On a download error isloaded stays false, so the icon is skipped but the rest of
                // the page still loads.
                if (www2.error == null)
                {
                    File.WriteAllBytes(LocalAddress, www2.bytes);
                    isloaded = true;
                }

            }


            if (isloaded)
            {
                // Reads the image back from disk through a file URL, so the cached and the freshly
                // downloaded paths produce the texture the same way.
                www2 = new WWW("file://" + LocalAddress);
                yield return www2;
                
                if (www2.error == null)
                {
                    Texture2D texture = www2.texture;
                    // The sprite covers the whole texture with a centered pivot.
                    Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                    myPage.Icon = sprite;
                    appIcon.Loaded(myPage.Icon);
                }
                else
                {
                    Debug.Log(www2.error);
                }

            }



            // Any positive discount shows the badge, for example 20 is shown as "20 %".
            if (myPage.discount > 0)
            {
                DiscountPlace.SetActive(true);
                txtDiscount.text = myPage.discount + " %";
            }
            else
            {
                DiscountPlace.SetActive(false);
            }

            // Maps a rate of 0 to 5 onto the 0 to 1 fill range, for example 3.5 gives 0.7.
            RateFiller.fillAmount = myPage.rate / 5;

            if (lang == null)
            {
                lang = FindObjectOfType<LanguageManager>();
            }

            // Runs after myPage, myDeveloper and myCats are set, because it reads all three.
            OnLanguageChanged();

            // Restarted by name so an earlier slider build is cut off before LoadSlider clears
            // CreatedSlider.
            StopCoroutine("LoadSlider");
            StartCoroutine("LoadSlider");

            // With no target address, the target download and share buttons are disabled.
            if (myPage.targetAddress.Trim() == "")
            {
                btnDownloadTarget.GetComponent<Button>().interactable = false;
                btnShare.GetComponent<Button>().interactable = false;
            }
            else
            {
                btnDownloadTarget.GetComponent<Button>().interactable = true;
                btnShare.GetComponent<Button>().interactable = true;
            }
            // Depends on status, version, ids and assetAddress parsed above.
            CheckStatus();
            Loading.SetActive(false);

            // catId, the developer id and Id must be numeric strings, or int.Parse throws here.
            releatedApps.GetComponent<LoadItemsFromWeb>().catId = int.Parse (myPage.catId);
            releatedApps.GetComponent<LoadItemsFromWeb>().devId = int.Parse(myDeveloper.id);
            releatedApps.GetComponent<LoadItemsFromWeb>().pageId = int.Parse(Id);
            releatedApps.GetComponent<LoadItemsFromWeb>().Load();

            otherApps.GetComponent<LoadItemsFromWeb>().catId = int.Parse(myPage.catId);
            otherApps.GetComponent<LoadItemsFromWeb>().devId = int.Parse(myDeveloper.id);
            otherApps.GetComponent<LoadItemsFromWeb>().pageId = int.Parse(Id);
            otherApps.GetComponent<LoadItemsFromWeb>().Load();
        }
        else
        {
            // On a network error the loading overlay is replaced by TryAgain, so the user can call
            // Load again.
            menuMgr.ShowError(ErrorManager.Errors.ServerError);
            Loading.SetActive(false);
            TryAgain.SetActive(true);
        }
    }

    /// <summary>
    /// Flips the state, fires the matching animator trigger ("down" to expand, "up" to collapse),
    /// then restarts the height animation. Reversing midway therefore continues from the current
    /// height.
    /// </summary>
    public void ToggleTextExpand()
    {

        if (!isExpand)
        {
            isExpand = true;
            this.expandBtnAnim.SetTrigger("down");
        }
        else
        {
            isExpand = false;
            this.expandBtnAnim.SetTrigger("up");
        }
        StopCoroutine("_ToggleTextExpand");
        StartCoroutine("_ToggleTextExpand");
    }

    /// <summary>
    /// Moves the height by speed × deltaTime each frame until it reaches the full text height or
    /// falls to defY. Example: speed 600 at deltaTime 0.016 moves 9.6 units per frame. The last
    /// step can pass the limit by less than one step.
    /// </summary>
    IEnumerator _ToggleTextExpand()
    {
        if (isExpand)
        {

            while (textPlace.sizeDelta.y < textTransform.sizeDelta.y)
            {

                Vector2 temp = textPlace.sizeDelta;
                temp.y += speed * Time.deltaTime;
                textPlace.sizeDelta = temp;

                yield return new WaitForEndOfFrame();
            }
        }
        else
        {
            // The collapse loop stops at the first frame the height is at or below defY.
            while (textPlace.sizeDelta.y > defY)
            {

                Vector2 temp = textPlace.sizeDelta;
                temp.y -= speed * Time.deltaTime;
                textPlace.sizeDelta = temp;

                yield return new WaitForEndOfFrame();
            }

        }
    }

    /// <summary>
    /// Resets the description to its collapsed height and state, then fills every label for the
    /// current language. Farsi and Arabic go through the FarsiSaz shaping and digit helpers, while
    /// English uses the raw strings. Any other language value leaves the labels unchanged.
    /// </summary>
    public void OnLanguageChanged()
    {
        if (lang == null)
        {
            lang = FindObjectOfType<LanguageManager>();
        }

        Vector2 vec = textPlace.sizeDelta;
        vec.y = defY;
        textPlace.sizeDelta = vec;
        expandBtnAnim.SetTrigger("up");
        isExpand = false;
        switch (lang.curLanguage)
        {
            case LanguageManager.Languages.Farsi:
                // The developer's name is also written into the shared menu header.
                this.menuMgr.lblHeader.text = FarsiSaz.MakeMePersian(myDeveloper.nameFa);
                this.txtPageName.text = FarsiSaz.MakeMePersian(myPage.nameFa);
                this.txtDevName.text = FarsiSaz.MakeMePersian(myDeveloper.nameFa);
                this.txtVersion.text = "";
                this.txtCat.text = FarsiSaz.MakeMePersian(myPage.myCats[0].nameFa);
                // ChangeNOEngToNoFA converts the numeric string's digits for display, and the same
                // is done for price, counts and rate below.
                this.txtCap.text = FarsiSaz.ChangeNOEngToNoFA(myPage.cap.ToString());
                // An empty description collapses its block (yOffset 0) and moves the following
                // block down by 180. Otherwise the block reserves 200 and the next one overlaps by
                // 20.
                if (myPage.descriptionFa.Trim() == "")
                {
                    this.descPlace.yOffset = 0;
                    this.afterDescPlace.yOffset = 180;
                }
                else
                {
                    this.descPlace.yOffset = 200;
                    this.afterDescPlace.yOffset = -20;
                    // Literal backslash-n and backslash-r sequences in the stored text become real
                    // line breaks, then remaining backslashes are dropped. The shaped text is
                    // built by MakeMePersianMatn with 50 as its second argument.
                    this.txtDescription.text = FarsiSaz.MakeMePersianMatn (myPage.descriptionFa.Replace("\\n", "\n").Replace("\\r", "\r").Replace("\\", "").Replace("\\", ""),50);
                }
                

                // The price is the undiscounted value, followed by the shaped currency word.
                this.txtPrice.text = FarsiSaz.ChangeNOEngToNoFA(myPage.price.ToString()) + " " + FarsiSaz.MakeMePersian("تومان");
                // AproximateVal shortens large counts before the digits are converted.
                this.txtViewCount.text = FarsiSaz.ChangeNOEngToNoFA(FarsiSaz.AproximateVal(myPage.viewCount));
                this.txtDetectCount.text = FarsiSaz.ChangeNOEngToNoFA(FarsiSaz.AproximateVal(myPage.detectCount));
                this.txtRate.text = FarsiSaz.ChangeNOEngToNoFA(myPage.rate.ToString());

                // The expand check waits one second so the layout can resize textTransform to the
                // new text before the heights are compared.
                Invoke("CheckExpand", 1f);
                break;
            case LanguageManager.Languages.English:

                // English labels use the stored strings directly, with no shaping or digit
                // conversion.
                this.menuMgr.lblHeader.text = myDeveloper.nameEn;
                this.txtPageName.text = myPage.nameEn;
                this.txtDevName.text = myDeveloper.nameEn;
                this.txtVersion.text = "";
                this.txtCat.text = myPage.myCats[0].nameEn;
                this.txtCap.text = myPage.cap.ToString();
                if (myPage.descriptionEn.Trim() == "")
                {
                    this.descPlace.yOffset = 0;
                    this.afterDescPlace.yOffset = 180;
                }
                else
                {
                    this.descPlace.yOffset = 200;
                    this.afterDescPlace.yOffset = -20;
                    // Same escape handling as the Farsi branch, without MakeMePersianMatn.
                    this.txtDescription.text = myPage.descriptionEn.Replace("\\n", "\n").Replace("\\r", "\r").Replace("\\", "").Replace("\\", "");
                }
                
                this.txtPrice.text = myPage.price.ToString() + " Toman";
                this.txtViewCount.text = FarsiSaz.AproximateVal(myPage.viewCount);
                this.txtDetectCount.text = FarsiSaz.AproximateVal(myPage.detectCount);
                this.txtRate.text = myPage.rate.ToString();

                Invoke("CheckExpand", 1f);
                break;
            // Arabic text uses the same FarsiSaz shaping and digit conversion as Farsi.
            case LanguageManager.Languages.Arabic:
                this.menuMgr.lblHeader.text = FarsiSaz.MakeMePersian(myDeveloper.nameAr);
                this.txtPageName.text = FarsiSaz.MakeMePersian(myPage.nameAr);
                this.txtDevName.text = FarsiSaz.MakeMePersian(myDeveloper.nameAr);
                this.txtVersion.text = "";
                this.txtCat.text = FarsiSaz.MakeMePersian(myPage.myCats[0].nameAr);
                this.txtCap.text = FarsiSaz.ChangeNOEngToNoFA(myPage.cap.ToString());

                if (myPage.descriptionAr.Trim() == "")
                {
                    this.descPlace.yOffset = 0;
                    this.afterDescPlace.yOffset = 180;
                }
                else
                {
                    this.descPlace.yOffset = 200;
                    this.afterDescPlace.yOffset = -20;
                    this.txtDescription.text = FarsiSaz.MakeMePersianMatn(myPage.descriptionAr.Replace("\\n", "\n").Replace("\\r", "\r").Replace("\\", "").Replace("\\", ""), 50);
                }

                
                this.txtPrice.text = FarsiSaz.ChangeNOEngToNoFA(myPage.price.ToString()) + " " + FarsiSaz.MakeMePersian("تومان");
                this.txtViewCount.text = FarsiSaz.ChangeNOEngToNoFA(FarsiSaz.AproximateVal(myPage.viewCount));
                this.txtDetectCount.text = FarsiSaz.ChangeNOEngToNoFA(FarsiSaz.AproximateVal(myPage.detectCount));
                this.txtRate.text = FarsiSaz.ChangeNOEngToNoFA(myPage.rate.ToString());

                Invoke("CheckExpand", 1f);
                break;
        }
    }


    /// <summary>
    /// Shows the expand button only when the full text is taller than the visible area.
    /// </summary>
    public void CheckExpand()
    {
        if (textPlace.sizeDelta.y < textTransform.sizeDelta.y)
        {
            ExpandBtn.SetActive(true);
        }
        else
        {
            ExpandBtn.SetActive(false);
        }
    }

    /// <summary>
    /// Destroys the entries from the previous run, then loads each slide in order and waits for one
    /// to finish before starting the next. Broken slides are skipped. A type of "0" passes false to
    /// mySlider.LoadSlider and any other type passes true, along with the slide's index. A slide
    /// that never sets Isloaded keeps this loop waiting.
    /// </summary>
    IEnumerator LoadSlider()
    {
        for (int i = 0; i < CreatedSlider.Count; i++)
        {
            Destroy(CreatedSlider[i].gameObject);
        }
        CreatedSlider.Clear();
        for (int i = 0; i < myPage.mySlideAr.Count; i++)
        {
            sliderItem sld = myPage.mySlideAr[i].GetComponent<sliderItem>();
            sld.load();

            while (!sld.Isloaded)
            {
                yield return new WaitForEndOfFrame();
            }

            if (!sld.IsBroken)
            {
                if (sld.type.Trim() == "0")
                {
                    CreatedSlider.Add(mySlider.LoadSlider(i, false, sld));
                }
                else
                {
                    CreatedSlider.Add(mySlider.LoadSlider(i, true, sld));
                }
            }
        }
    }

    /// <summary>
    /// Opens targetAddress as a URL. After _CheckTargetImage has run, a relative address here
    /// already carries the domain prefix.
    /// </summary>
    public void GoToTargetPage()
    {
        Application.OpenURL(myPage.targetAddress);
    }

    /// <summary>
    /// Pushes the rating window onto the menu's back stack with kind 0, so closeRateWin can pop it
    /// through BackManager.
    /// </summary>
    public void showRateWin()
    {
        this.menuMgr.prePages.Add(rateWin);
        this.menuMgr.prePagesKind.Add(0);
        rateWin.SetActive(true);
    }
    public void closeRateWin()
    {
        this.menuMgr.BackManager();
    }

    /// <summary>
    /// Creates the EachMyApp entry through pageMgr on the first download. From then on Update
    /// mirrors its buttons and progress onto this page.
    /// </summary>
    public void Download()
    {
        if (eachMyPage == null)
        {
            eachMyPage = pageMgr.CreateMyApp(this);
        }
        IsDownloading = true;
        IsDownloadEnd = false;
        eachMyPage.Download();
    }

    /// <summary>
    /// Hides every action, then shows one in this order. A running download keeps all hidden, and
    /// Update mirrors them. Status "0" shows Buy, and no stored version shows Download. A stored
    /// version below the server version shows Update. Otherwise View shows when a stored hash
    /// exists and Unity's cache holds the bundle for that hash, and Download shows if not.
    /// </summary>
    public void CheckStatus()
    {
        btnDownload.SetActive(false);
        btnUpdate.SetActive(false);
        btnBuy.SetActive(false);
        btnView.SetActive(false);
        DownloadInd.SetActive(false);
        if (eachMyPage != null && eachMyPage.download.activeInHierarchy)
        {

            IsDownloading = true;
            IsDownloadEnd = false;
            return;
        }
        else
        {

            if (myPage.status == "0")
            {
                btnDownload.SetActive(false);
                btnUpdate.SetActive(false);
                btnBuy.SetActive(true);
                btnView.SetActive(false);
                DownloadInd.SetActive(false);
            }
            else
            {
                // Reads the stored version under a fixed prefix followed by devId, catId and id.
                // The value "none" means nothing is stored.
                string fPageData = data.adok.GetData("JQ8mv?WMUx" + myPage.devId + myPage.catId + myPage.id);
                if (fPageData == "none")
                {
                    btnDownload.SetActive(true);
                    btnUpdate.SetActive(false);
                    btnBuy.SetActive(false);
                    btnView.SetActive(false);
                    DownloadInd.SetActive(false);
                }
                else
                {
                    // Example: stored "2" with server version 3 shows Update. A stored value that
                    // is not numeric makes int.Parse throw.
                    if (int.Parse(fPageData) < myPage.version)
                    {
                        btnDownload.SetActive(false);
                        btnUpdate.SetActive(true);
                        btnBuy.SetActive(false);
                        btnView.SetActive(false);
                        DownloadInd.SetActive(false);
                    }
                    else
                    {
                        // The hash key is built from myDeveloper.id, not devId, plus catId and id.
                        string fHash = this.data.adok.GetData("417B9RF7ED2077622ERB699A638Hash" + myPage.myDeveloper.id + myPage.catId + myPage.id);
                        if (fHash != "none")
                        {
                            // Hash128.Parse reads the stored hash string. Caching.IsVersionCached
                            // checks Unity's asset bundle cache for assetAddress with that hash.
                            Hash128 fhash = Hash128.Parse(fHash);
                            if (Caching.IsVersionCached(myPage.assetAddress, fhash))
                            {

                                // Stores a local "1" flag for this page once the bundle is
                                // confirmed cached, then starts the target image fetch.
                                this.data.adok.SetData("page_" + myPage.myDeveloper.id + "_" + myPage.catId + "_" + myPage.id + "_Vf68", "1", ADokManager.SyncType.Local);

                                CheckTargetImage();
                                btnDownload.SetActive(false);
                                btnUpdate.SetActive(false);
                                btnBuy.SetActive(false);
                                btnView.SetActive(true);
                                DownloadInd.SetActive(false);
                            }
                            else
                            {
                                btnDownload.SetActive(true);
                                btnUpdate.SetActive(false);
                                btnBuy.SetActive(false);
                                btnView.SetActive(false);
                                DownloadInd.SetActive(false);
                            }
                        }
                        else
                        {
                            btnDownload.SetActive(true);
                            btnUpdate.SetActive(false);
                            btnBuy.SetActive(false);
                            btnView.SetActive(false);
                            DownloadInd.SetActive(false);
                        }
                    }
                }
            }
        }
        
    }
    /// <summary>
    /// Builds the target cache path from id, "_3_" and the base name, for example id 12 with
    /// .../t/photo.jpg gives 12_3_photo. The download starts only when none is running and the file
    /// is missing.
    /// </summary>
    public void CheckTargetImage()
    {
        if (!IsDownloadingTarget && myPage.targetAddress != "")
        {
            string[] fTmp = myPage.targetAddress.Split('/');
            string fName = myPage.id + "_3_" + fTmp[fTmp.Length - 1].Split('.')[0].Trim();
            myPage.TargetLocalAddress = data.rootFolder + "/" + data.FolderName + "/" + data.cacheImagesDir + "/" + fName;
            myPage.TargetLocalAddress = myPage.TargetLocalAddress.Replace("//", "/");
            if (!File.Exists(myPage.TargetLocalAddress))
            {
                StartCoroutine("_CheckTargetImage");
            }
        }
    }
    /// <summary>
    /// Downloads the target and writes it to TargetLocalAddress. A relative address is first
    /// rewritten in place with the domain prefix. On failure a retry is scheduled 0.1 s later. The
    /// busy flag is cleared at the end, before that retry fires.
    /// </summary>
    IEnumerator _CheckTargetImage()
    {
        IsDownloadingTarget = true;
        if (!myPage.targetAddress.Contains("http"))
        {
            myPage.targetAddress = this.data.Domain + "/admin/" + myPage.targetAddress;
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
            if (++targetTries < 10) Invoke("CheckTargetImage", 0.1f);
        }
        IsDownloadingTarget = false;
    }

    /// <summary>
    /// Makes sure the target image exists, downloading it inline once if needed, then opens the AR
    /// view. If the file is still missing it shows ServerError.
    /// </summary>
    public void ViewAr()
    {
        StartCoroutine("_ViewAr");
    }
    IEnumerator _ViewAr()
    {
        Loading.SetActive(true);
        string[] fTmp = myPage.targetAddress.Split('/');
        string fName = myPage.id + "_3_" + fTmp[fTmp.Length - 1].Split('.')[0].Trim();
        myPage.TargetLocalAddress = data.rootFolder + "/" + data.FolderName + "/" + data.cacheImagesDir + "/" + fName;
        myPage.TargetLocalAddress = myPage.TargetLocalAddress.Replace("//", "/");
        if (!File.Exists(myPage.TargetLocalAddress))
        {
            // Yielding the enumerator runs the download to completion inside this coroutine.
            yield return _CheckTargetImage();
        }

        if (!File.Exists(myPage.TargetLocalAddress))
        {
            menuMgr.ShowError(ErrorManager.Errors.ServerError);
            Loading.SetActive(false);
        }
        else
        {
            menuMgr.ShowAr(myPage);
        }
    }

    /// <summary>
    /// Purchases require a logged-in user; otherwise only the MustLogin error is shown.
    /// </summary>
    public void Buy()
    {
        if (data.adok.CheckLogin())
        {
            StartCoroutine("_Buy");
        }
        else
        {
            this.menuMgr.ShowError(ErrorManager.Errors.MustLogin);
        }
    }

    /// <summary>
    /// Buys the page from the locally stored balance. The price is deducted and saved before the
    /// server call. If the server answer is not "1", or the request fails, the price is added back
    /// to the then-current balance. Finally the wallet is refreshed, data is synced and the page
    /// reloads, so CheckStatus sees the new status.
    /// </summary>
    IEnumerator _Buy()
    {
        Loading.SetActive(true);


        string fMoney = data.adok.GetData("money");
        // A missing balance is stored as "0" and synced before use.
        if (fMoney == "none")
        {
            fMoney = "0";
            data.adok.SetData("money", fMoney, ADokManager.SyncType.Sync);
            data.adok.SyncNow();
        }
        int fMon = int.Parse(fMoney);

        int fPrice = myPage.price;
        if (myPage.discount > 0)
        {
            // Integer arithmetic truncates the discount amount. Example: price 5000 with discount
            // 20 gives 5000 − 100000/100 = 4000, and price 999 with discount 15 gives 999 −
            // 14985/100 = 999 − 149 = 850.
            fPrice = this.myPage.price - (this.myPage.discount * this.myPage.price) / 100;
        }

        // A balance equal to the price is enough, leaving 0.
        if ((fMon - fPrice) >= 0)
        {
            fMon -= fPrice;

            data.adok.SetData("money", fMon.ToString(), ADokManager.SyncType.Sync);

            WWWForm fForm = new WWWForm();
            fForm.AddField("pid", this.data.adok.GetUserId());
            fForm.AddField("pageId", Id);
            fForm.AddField("catId", myPage.catId);
            fForm.AddField("devId", myPage.devId);
            fForm.AddField("discount", this.myPage.discount.ToString());
            fForm.AddField("h", CryptoHelperClSln.CryptoHelper.Encrypt(Id + this.data.adok.GetUserId() + Id));
            WWW fWWW = new WWW(this.data.Domain + "/" + this.data.WebFolder + "/" + "BuyAr.php", fForm);


            while (!fWWW.isDone)
            {
                yield return new WaitForEndOfFrame();
            }
            Debug.Log("BuyAr.php: " + fWWW.text);

            if (fWWW.error == null)
            {
                string fRes = CryptoHelperClSln.CryptoHelper.Decrypt(fWWW.text);
                Debug.Log("BuyAr.php res: " + fRes);
                // Only the exact decrypted reply "1" keeps the deduction.
                if (fRes.Trim() == "1")
                {
                    this.data.adok.SyncNow();
                }
                else
                {
                    // The refund re-reads the stored balance instead of reusing fMon, so it adds
                    // to whatever value is stored at that moment.
                    fMoney = data.adok.GetData("money");
                    if (fMoney == "none")
                    {
                        fMoney = "0";
                        data.adok.SetData("money", fMoney, ADokManager.SyncType.Sync);
                        data.adok.SyncNow();
                    }
                    fMon = int.Parse(fMoney);
                    fMon += fPrice;

                    data.adok.SetData("money", fMon.ToString(), ADokManager.SyncType.Sync);
                }
            }
            else
            {
                fMoney = data.adok.GetData("money");
                if (fMoney == "none")
                {
                    fMoney = "0";
                    data.adok.SetData("money", fMoney, ADokManager.SyncType.Sync);
                    data.adok.SyncNow();
                }
                fMon = int.Parse(fMoney);
                fMon += fPrice;

                data.adok.SetData("money", fMon.ToString(), ADokManager.SyncType.Sync);
            }

            // Refreshes the wallet display from the stored balance before the final sync.
            FindObjectOfType<WalletScript>().reloadOffline();

            this.data.adok.SyncNow();
        }
        else
        {
            this.menuMgr.ShowError(ErrorManager.Errors.NotEnoughMoney);
        }

        // This runs after a successful, refused or unaffordable purchase alike, so the page always
        // reloads.
        yield return new WaitForEndOfFrame();
        Loading.SetActive(false);

        this.Load();
    }



    /// <summary>
    /// Renders the text as a QR code into a width × height Color32 array with ZXing's
    /// BarcodeWriter.
    /// </summary>
    private static Color32[] Encode(string textForEncoding, int width, int height)
    {
        var writer = new BarcodeWriter
        {
            Format = BarcodeFormat.QR_CODE,
            Options = new QrCodeEncodingOptions
            {
                Height = height,
                Width = width
            }
        };
        return writer.Write(textForEncoding);
    }
    /// <summary>
    /// Creates a 256 × 256 texture and fills it with the QR pixels. The array size matches because
    /// Encode takes the texture's own dimensions.
    /// </summary>
    public Texture2D generateQR(string text)
    {
        var encoded = new Texture2D(256, 256);
        var color32 = Encode(text, encoded.width, encoded.height);
        encoded.SetPixels32(color32);
        encoded.Apply();
        return encoded;
    }
    public void ShareQr()
    {
        StartCoroutine("_ShareQr");
    }
    /// <summary>
    /// Writes the QR JPEG once and reuses it afterwards, then sends it through an Android share
    /// chooser. The file name is WebFolder, "_-1_", catId, devId and Id, and the QR encodes that
    /// name without ".jpg". Example: WebFolder api, catId 7, devId 3, Id 12 give api_-1_7_3_12.jpg,
    /// encoding api_-1_7_3_12.
    /// </summary>
    IEnumerator _ShareQr()
    {
        string fName = data.WebFolder + "_-1_" + myPage.catId + "_" + myPage.devId + "_" + Id + ".jpg";

        DirectoryInfo fDir = new DirectoryInfo(this.data.rootFolder + "/" + this.data.FolderName + "/" + "qr/");



        // The qr folder is created on first use so WriteAllBytes has a directory to write into.
        if (!fDir.Exists)
        {

            fDir.Create();

        }


        localAddress = data.rootFolder + "/" + data.FolderName + "/" + "qr/" + fName;

        Debug.Log(localAddress);
        localAddress = localAddress.Replace("//", "/");

        if (!File.Exists(localAddress))
        {

            byte[] bytes = generateQR(fName.Replace(".jpg", "")).EncodeToJPG();


            File.WriteAllBytes(localAddress, bytes);
        }

        // Short pause after the write, before the intent is built.
        yield return new WaitForSeconds(0.3f);
        // The Android Intent is built through JNI, so this path needs an Android player.
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("setType", "text/plain");

        string txt = "";



        string body_shipping = "Scan this QR code in Ar Store to open this page.";


        // lang is assigned during _Load, so sharing expects a completed load. The subject is the
        // page name in the current language, with English as the fallback.
        if (lang.curLanguage == LanguageManager.Languages.Farsi)
        {
            txt = myPage.nameFa;
        }
        else if (lang.curLanguage == LanguageManager.Languages.Arabic)
        {
            txt = myPage.nameAr;
        }
        else
        {
            txt = myPage.nameEn;
        }

        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), txt);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), body_shipping);

        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
        AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + localAddress);

        // The type set earlier is replaced here, so the intent is sent as image/jpeg with the file
        // attached as a file URI stream.
        intentObject.Call<AndroidJavaObject>("setType", "image/jpeg");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);

        // start the activity
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

        // Wraps the intent in a chooser so the user picks the receiving app.
        AndroidJavaObject jChooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "Ar Store");
        currentActivity.Call("startActivity", jChooser);


    }
    public void ShareTarget()
    {
        StartCoroutine("_ShareTarget");
    }
    /// <summary>
    /// Shares the cached target image, downloading it first if needed. A copy with a ".jpg"
    /// extension is made because the cache file has none.
    /// </summary>
    IEnumerator _ShareTarget()
    {
        if (myPage.targetAddress != "")
        {
            
            string[] fTmp = myPage.targetAddress.Split('/');
            string fName = myPage.id + "_3_" + fTmp[fTmp.Length - 1].Split('.')[0].Trim();
            myPage.TargetLocalAddress = data.rootFolder + "/" + data.FolderName + "/" + data.cacheImagesDir + "/" + fName;
            myPage.TargetLocalAddress = myPage.TargetLocalAddress.Replace("//", "/");
            if (!File.Exists(myPage.TargetLocalAddress))
            {
                Loading.SetActive(true);
                yield return _CheckTargetImage();
                Loading.SetActive(false);
            }

            if (File.Exists(myPage.TargetLocalAddress))
            {
                // Overwrites any earlier copy. OnApplicationFocus deletes it when the app regains
                // focus.
                File.Copy(myPage.TargetLocalAddress, myPage.TargetLocalAddress + ".jpg", true);

                yield return new WaitForSeconds(0.3f);
                AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
                AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
                intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
                intentObject.Call<AndroidJavaObject>("setType", "text/plain");

                string txt = "";



                string body_shipping = "View this image in AR with Ar Store.";


                if (lang.curLanguage == LanguageManager.Languages.Farsi)
                {
                    txt = myPage.nameFa;
                }
                else if (lang.curLanguage == LanguageManager.Languages.Arabic)
                {
                    txt = myPage.nameAr;
                }
                else
                {
                    txt = myPage.nameEn;
                }

                intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), txt);
                intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), body_shipping);

                AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
                // The stream points at the ".jpg" copy, not the extensionless cache file.
                AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + myPage.TargetLocalAddress + ".jpg");

                intentObject.Call<AndroidJavaObject>("setType", "image/png");
                intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);

                // start the activity
                AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

                AndroidJavaObject jChooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "Ar Store");
                currentActivity.Call("startActivity", jChooser);
            }
        }
    }
    /// <summary>
    /// Deletes the ".jpg" share copy when focus returns, which happens after the user comes back
    /// from the share chooser. The cached original is left in place.
    /// </summary>
    void OnApplicationFocus(bool focusStatus)
    {
        if (focusStatus && myPage.targetAddress != "" && File.Exists(myPage.TargetLocalAddress + ".jpg"))
        {
            File.Delete(myPage.TargetLocalAddress + ".jpg");
        }
    }



}

/*
 * Fetches one AR project's details page from the server, rebuilds the scene objects that hold its
 * data, and fills the page UI in the current language. Load restarts the _Load coroutine, which
 * runs in this order: it starts the related and other-app lists, posts a form, decrypts the reply
 * and parses six JSON sections into freshly instantiated ItemData, DevData, slider and page
 * objects. It then sets the texts through OnLanguageChanged and builds one card per page.
 * LoadSlider runs last and is the only place that sets IsLoaded. The remaining methods animate the
 * description height, open the rating window and share a text or a QR image through Android
 * intents.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Holds the loaded project in myData and myDeveloper. It also owns the objects it creates
/// (CreatedPages and CreatedSlider) and destroys them before each rebuild, so repeated loads do not
/// pile up copies.
/// </summary>
public class ArPageMgr : MonoBehaviour
{
    
    [Header("Managers")]
    public int id, catId, devId;
    public MenuManagerAr menuMgr;
    /// <summary>
    /// Replaced on every successful load: the previous object is destroyed, and a new one is cloned
    /// from data.ArRef.
    /// </summary>
    public ItemData myData;
    /// <summary>
    /// Cloned from data.DeveloperRef on each load. OnLanguageChanged and the page cards read its
    /// names, so it must exist before either of them runs.
    /// </summary>
    public DevData myDeveloper;
    public DataManager data;

    [Header("Design Texts")]
    public TextMeshProUGUI txtAppName, txtDevName, txtVersion, txtDiscount, txtCap, txtCat, txtRate, txtViewCount, txtDescription;
    public Image RateFiller;

    private string assetBundleName="";

    [Header("Other")]
    public List<GameObject> CreatedSlider;
    /// <summary>
    /// Page cards cloned from refPage in _Load. They are destroyed and cleared at the start of each
    /// page rebuild.
    /// </summary>
    public List<GameObject> CreatedPages;
    public GameObject refPage;
    public SliderScript mySlider;
    /// <summary>
    /// Set to false when _Load starts and to true only after LoadSlider finishes. A failed or
    /// interrupted load therefore runs again on the next OnEnable.
    /// </summary>
    bool IsLoaded;
    public GameObject DiscountPlace;
    public ImageLoader appIcon;
    public LanguageManager lang;
    public setSizeToChild descPlace;
    public setTopoButton afterDescPlace;
    public GameObject rateWin;
    public GameObject Loading;
    public GameObject TryAgain;
    public GameObject releatedApps, otherApps;
    /// <summary>
    /// Tracks whether the description box is opening (true) or closing. ToggleTextExpand flips it,
    /// and OnLanguageChanged resets it to false.
    /// </summary>
    bool isExpand;
    public RectTransform textTransform, textPlace;
    public Animator expandBtnAnim;
    public bool IsInProsses=false;
    public RectTransform pagesPlace;
    public GridLayoutGroup pagesGrid;
    public GameObject ExpandBtn;
    /// <summary>
    /// Clears every label when the object is created, so no stale text shows before the first reply
    /// arrives.
    /// </summary>
    private void Awake()
    {
        CreatedPages = new List<GameObject>();
        CreatedSlider = new List<GameObject>();
        txtAppName.text = "";
        txtDevName.text = "";
        txtVersion.text = "";
        txtDiscount.text = "";
        txtCap.text = "";
        txtCat.text = "";
        txtRate.text = "";
        txtViewCount.text = "";
        txtDescription.text = "";
    }

    /// <summary>
    /// Reloads each time the page is enabled until a full load, including the slider, has completed
    /// once.
    /// </summary>
    private void OnEnable()
    {
        if (!IsLoaded)
        {
            //if menu not loaded yet//

            Load();
        }
    }


    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Passes the numeric devId to the menu manager as a string.
    /// </summary>
    public void ShowDeveloper()
    {
        menuMgr.ShowDeveloperById(devId.ToString());
    }

    /// <summary>
    /// Uses the string overloads because StopCoroutine(string) only stops coroutines started by
    /// name. Stopping first keeps at most one _Load running, so two replies never build objects at
    /// the same time.
    /// </summary>
    public void Load()
    {
        StopCoroutine("_Load");
        StartCoroutine("_Load");
    }
    /// <summary>
    /// Success path: parse the reply, rebuild the data objects, refresh the UI, then start
    /// LoadSlider. On a request error it shows a server error and the TryAgain control instead.
    /// </summary>
    IEnumerator _Load()
    {
        // Marks the page as not loaded and shows the spinner before any network work starts.
        IsLoaded = false;
        Loading.SetActive(true);
        TryAgain.SetActive(false);

        ////releated///
        releatedApps.GetComponent<LoadItemsFromWeb>().id = id;
        releatedApps.GetComponent<LoadItemsFromWeb>().catId = catId;
        releatedApps.GetComponent<LoadItemsFromWeb>().devId = devId;
        releatedApps.GetComponent<LoadItemsFromWeb>().pageId = -1;

        releatedApps.GetComponent<LoadItemsFromWeb>().Load();

        ///other///
        otherApps.GetComponent<LoadItemsFromWeb>().id = id;
        otherApps.GetComponent<LoadItemsFromWeb>().catId = catId;
        otherApps.GetComponent<LoadItemsFromWeb>().devId = devId;
        otherApps.GetComponent<LoadItemsFromWeb>().pageId = -1;


        otherApps.GetComponent<LoadItemsFromWeb>().Load();

        ///////

        WWWForm form = new WWWForm();
        // The form sends the user id and the three ids, with isPage set to "0". The "h" field is
        // CryptoHelper.Encrypt of catId, devId and the user id concatenated in that order.
        form.AddField("pid", data.adok.GetUserId());
        form.AddField("isPage", "0");
        form.AddField("projectId", id.ToString());
        form.AddField("catId", catId.ToString());
        form.AddField("devId", devId.ToString());
        form.AddField("h", CryptoHelperClSln.CryptoHelper.Encrypt(catId.ToString() + devId.ToString() + data.adok.GetUserId()));
        WWW www = new WWW(data.Domain + "/" + data.WebFolder + "/GetArPage.php", form);

        // Polls the request once per frame instead of blocking, so the UI and spinner keep running
        // during the download.
        while (!www.isDone)
        {
            yield return new WaitForEndOfFrame();
        }
        Debug.Log("GetArPage.php: " + www.text);
        // A null error is the only success test. The body is then decrypted before it is parsed as
        // JSON.
        if (www.error == null)
        {

            string text = CryptoHelperClSln.CryptoHelper.Decrypt(www.text);
            www.Dispose();
            Debug.Log("GetArPage.php: " + text);
            JSONObject j = JSONObject.Create(text);
            // The reply is an array whose first element holds six sections in fixed positions: 0
            // project, 1 developer, 2 categories, 3 slides, 4 pages, 5 star-rate counts.
            JSONObject prj = j[0][0];
            JSONObject myDev = j[0][1];
            JSONObject myCats = j[0][2];
            JSONObject mySlide = j[0][3];
            JSONObject myPages = j[0][4];
            JSONObject Rate = j[0][5];
            //instaniate pageRef//
            if (myData != null) Destroy(myData.gameObject);
            if (myDeveloper != null) Destroy(myDeveloper.gameObject);
            // Instantiate without a parent puts the clone at the scene root. It is re-parented
            // under the template's parent, then given the template's local position, rotation and
            // scale, so it sits exactly where the template does.
            GameObject inst = Instantiate(data.ArRef);
            inst.transform.SetParent(data.ArRef.transform.parent);
            inst.transform.localPosition = data.ArRef.transform.localPosition;
            inst.transform.localRotation = data.ArRef.transform.localRotation;
            inst.transform.localScale = data.ArRef.transform.localScale;
            inst.SetActive(true);

            myData = inst.GetComponent<ItemData>();
            // JSONObject.ToString returns serialized JSON, so string values keep their quotes and
            // escaped slashes. For example, "img\/a.png" including its quotes becomes img/a.png
            // after the trim and the two replacements. Every field read in this method is cleaned
            // the same way.
            myData.id = prj.GetField("id").ToString().Trim().Replace("\"", "").Replace(@"\/", @"/");
            inst.name = myData.id;
            myData.nameFa = prj.GetField("nameFa").ToString().Trim().Replace("\"", "").Replace(@"\/", @"/");
            myData.nameEn = prj.GetField("nameEn").ToString().Trim().Replace("\"", "").Replace(@"\/", @"/");
            myData.nameAr = prj.GetField("nameAr").ToString().Trim().Replace("\"", "").Replace(@"\/", @"/");
            myData.descriptionFa = prj.GetField("descriptionFa").ToString().Trim().Replace("\"", "").Replace(@"\/", @"/");
            myData.descriptionEn = prj.GetField("descriptionEn").ToString().Trim().Replace("\"", "").Replace(@"\/", @"/");
            myData.descriptionAr = prj.GetField("descriptionAr").ToString().Trim().Replace("\"", "").Replace(@"\/", @"/");
            myData.iconAddress = prj.GetField("iconAddressAr").ToString().Trim().Replace("\"", "").Replace(@"\/", @"/");
            myData.devId = prj.GetField("devId").ToString().Trim().Replace("\"", "").Replace(@"\/", @"/");
            myData.catId = prj.GetField("catId").ToString().Trim().Replace("\"", "").Replace(@"\/", @"/");
            // int.Parse needs a plain integer once the quotes are removed.
            myData.discount = int.Parse(prj.GetField("discount").ToString().Trim().Replace("\"", "").Replace(@"\/", @"/"));
            myData.viewCount = int.Parse(prj.GetField("viewCount").ToString().Trim().Replace("\"", "").Replace(@"\/", @"/"));
            // Parsed with the invariant culture, so "4.5" means four and a half whatever the
            // device locale is.
            myData.rate = float.Parse(prj.GetField("rate").ToString().Trim().Replace("\"", "").Replace(@"\/", @"/"), System.Globalization.CultureInfo.InvariantCulture);

            //dev data/
            GameObject devinst = Instantiate(data.DeveloperRef);
            devinst.transform.SetParent(data.DeveloperRef.transform.parent);
            devinst.transform.localPosition = data.DeveloperRef.transform.localPosition;
            devinst.transform.localRotation = data.DeveloperRef.transform.localRotation;
            devinst.transform.localScale = data.DeveloperRef.transform.localScale;
            devinst.SetActive(true);
            myDeveloper = devinst.GetComponent<DevData>();
            myDeveloper.id = myDev.GetField("id").ToString().Trim().Replace("\"", "").Replace(@"\/", @"/");
            devinst.name = myDeveloper.id;
            myDeveloper.nameFa = myDev.GetField("nameFa").ToString().Trim().Replace("\"", "").Replace(@"\/", @"/");
            myDeveloper.nameEn = myDev.GetField("nameEn").ToString().Trim().Replace("\"", "").Replace(@"\/", @"/");
            myDeveloper.nameAr = myDev.GetField("nameAr").ToString().Trim().Replace("\"", "").Replace(@"\/", @"/");
            myDeveloper.emailAddress = myDev.GetField("emailAddress").ToString().Trim().Replace("\"", "").Replace(@"\/", @"/");
            myDeveloper.iconAddress = myDev.GetField("iconAddress").ToString().Trim().Replace("\"", "").Replace(@"\/", @"/");


            // Links the developer to the project so code holding only myData can reach it.
            myData.myDeveloper = myDeveloper;

            //myCats///
            myData.myCats = new List<ItemData.Cat>();
            for (int i = 0; i < myCats.Count; i++)
            {
                JSONObject j1 = myCats[i];
                ItemData.Cat cat = new ItemData.Cat();
                cat.id= j1.GetField("id").ToString().Trim().Replace("\"", "").Replace(@"\/", @"/");
                cat.nameFa = j1.GetField("nameFa").ToString().Trim().Replace("\"", "").Replace(@"\/", @"/");
                cat.nameEn = j1.GetField("nameEn").ToString().Trim().Replace("\"", "").Replace(@"\/", @"/");
                cat.nameAr = j1.GetField("nameAr").ToString().Trim().Replace("\"", "").Replace(@"\/", @"/");
                cat.parId = j1.GetField("parId").ToString().Trim().Replace("\"", "").Replace(@"\/", @"/");
                myData.myCats.Add(cat);
            }

            ////mySlide///
            myData.mySlideAr = new List<GameObject>();
            for (int i = 0; i < mySlide.Count; i++)
            {
                JSONObject j1 = mySlide[i];
                GameObject inst1 = Instantiate(myData.refSliderItem);
                inst1.transform.SetParent(myData.refSliderItem.transform.parent);
                inst1.transform.localPosition = myData.refSliderItem.transform.localPosition;
                inst1.transform.localRotation = myData.refSliderItem.transform.localRotation;
                inst1.transform.localScale = myData.refSliderItem.transform.localScale;
                sliderItem si = inst1.GetComponent<sliderItem>();
                si.id = j1.GetField("id").ToString().Trim().Replace("\"", "").Replace(@"\/", @"/");
                inst1.name = si.id;
                si.address = j1.GetField("address").ToString().Trim().Replace("\"", "").Replace(@"\/", @"/");
                si.type = j1.GetField("type").ToString().Trim().Replace("\"", "").Replace(@"\/", @"/");

                myData.mySlideAr.Add(inst1);
                inst1.SetActive(true);
            }

            myData.myPages = new List<GameObject>();
            // Running total of the page sizes, which becomes myData.cap. For example, pages with
            // cap 1.5 and 2.25 give 3.75.
            float tcap = 0;
            // Removes the page cards from the previous load before new pages are parsed.
            for (int i5 = 0; i5 < CreatedPages.Count; i5++)
            {
                Destroy(CreatedPages[i5].gameObject);
            }
            CreatedPages.Clear();
            for (int i = 0; i < myPages.Count; i++)
            {
                JSONObject p = myPages[i];
                // One PageData clone per entry in the pages section. It is cloned next to
                // myData.refPage, so it lives under the new project object's template rather than
                // in the visible card grid.
                GameObject pageinst = Instantiate(myData.refPage);
                pageinst.transform.SetParent(myData.refPage.transform.parent);
                pageinst.transform.localPosition = myData.refPage.transform.localPosition;
                pageinst.transform.localRotation = myData.refPage.transform.localRotation;
                pageinst.transform.localScale = myData.refPage.transform.localScale;

                //start fro value
                PageData pd = pageinst.GetComponent<PageData>();
                pd.id= p.GetField("id").ToString().Trim().Replace("\"", "").Replace(@"\/", @"/");
                pageinst.name = pd.id;
                pd.devId = p.GetField("devId").ToString().Trim().Replace("\"", "").Replace(@"\/", @"/");
                pd.catId = p.GetField("catId").ToString().Trim().Replace("\"", "").Replace(@"\/", @"/");
                pd.viewCount=  int.Parse(p.GetField("viewCount").ToString().Trim().Replace("\"", "").Replace(@"\/", @"/"));
                pd.detectCount = int.Parse(p.GetField("detectCount").ToString().Trim().Replace("\"", "").Replace(@"\/", @"/"));
                pd.rate= float.Parse(p.GetField("rate").ToString().Trim().Replace("\"", "").Replace(@"\/", @"/"), System.Globalization.CultureInfo.InvariantCulture);
                pd.picAddress = p.GetField("picAddress").ToString().Trim().Replace("\"", "").Replace(@"\/", @"/");
                pd.assetAddress = p.GetField("assetAddress").ToString().Trim().Replace("\"", "").Replace(@"\/", @"/");
                pd.manifestAddress = p.GetField("manifestAddress").ToString().Trim().Replace("\"", "").Replace(@"\/", @"/");
                pd.price = int.Parse(p.GetField("price").ToString().Trim().Replace("\"", "").Replace(@"\/", @"/"));
                pd.nameFa = p.GetField("nameFa").ToString().Trim().Replace("\"", "").Replace(@"\/", @"/");
                pd.nameEn = p.GetField("nameEn").ToString().Trim().Replace("\"", "").Replace(@"\/", @"/");
                pd.nameAr = p.GetField("nameAr").ToString().Trim().Replace("\"", "").Replace(@"\/", @"/");
                pd.descriptionFa = p.GetField("descriptionFa").ToString().Trim().Replace("\"", "").Replace(@"\/", @"/");
                pd.descriptionEn = p.GetField("descriptionEn").ToString().Trim().Replace("\"", "").Replace(@"\/", @"/");
                pd.descriptionAr = p.GetField("descriptionAr").ToString().Trim().Replace("\"", "").Replace(@"\/", @"/");
                pd.status = p.GetField("status").ToString().Trim().Replace("\"", "").Replace(@"\/", @"/");
                pd.cap= float.Parse(p.GetField("cap").ToString().Trim().Replace("\"", "").Replace(@"\/", @"/"), System.Globalization.CultureInfo.InvariantCulture);
                pd.version = int.Parse(p.GetField("version").ToString().Trim().Replace("\"", "").Replace(@"\/", @"/"));
                pd.targetAddress = p.GetField("targetAddress").ToString().Trim().Replace("\"", "").Replace(@"\/", @"/");

                //start pageSlider
                JSONObject pageSlider = p.GetField("pageSlider");
                pd.mySlideAr = new List<GameObject>();
                for (int i1 = 0; i1 < pageSlider.Count; i1++)
                {
                    JSONObject j1 = pageSlider[i1];
                    GameObject inst1 = Instantiate(pd.refSliderItem);
                    inst1.transform.SetParent(pd.refSliderItem.transform.parent);
                    inst1.transform.localPosition = pd.refSliderItem.transform.localPosition;
                    inst1.transform.localRotation = pd.refSliderItem.transform.localRotation;
                    inst1.transform.localScale = pd.refSliderItem.transform.localScale;
                    sliderItem si = inst1.GetComponent<sliderItem>();
                    si.id = j1.GetField("id").ToString().Trim().Replace("\"", "").Replace(@"\/", @"/");
                    inst1.name = si.id;
                    si.address = j1.GetField("address").ToString().Trim().Replace("\"", "").Replace(@"\/", @"/");
                    si.type = j1.GetField("type").ToString().Trim().Replace("\"", "").Replace(@"\/", @"/");

                    pd.mySlideAr.Add(inst1);
                    inst1.SetActive(true);
                }
                //end pageSlider

                //start rating
                pd.RateCount = new List<int>();
                JSONObject myRate = p.GetField("starRate");
                for (int i1 = 0; i1 < myRate.Count; i1++)
                {
                    int rc = int.Parse(myRate[i1].GetField("rate").ToString().Trim().Replace("\"", "").Replace(@"\/", @"/"));
                    pd.RateCount.Add(rc);
                }
                //end rating

                //starCats//
                JSONObject myCats1 = p.GetField("mycats");
                pd.myCats = new List<ItemData.Cat>();
                for (int i1 = 0; i1 < myCats1.Count; i1++)
                {
                    JSONObject j1 = myCats1[i1];
                    ItemData.Cat cat = new ItemData.Cat();
                    cat.id = j1.GetField("id").ToString().Trim().Replace("\"", "").Replace(@"\/", @"/");
                    cat.nameFa = j1.GetField("nameFa").ToString().Trim().Replace("\"", "").Replace(@"\/", @"/");
                    cat.nameEn = j1.GetField("nameEn").ToString().Trim().Replace("\"", "").Replace(@"\/", @"/");
                    cat.nameAr = j1.GetField("nameAr").ToString().Trim().Replace("\"", "").Replace(@"\/", @"/");
                    cat.parId = j1.GetField("parId").ToString().Trim().Replace("\"", "").Replace(@"\/", @"/");
                    pd.myCats.Add(cat);
                }
                //endCats//

                //end fro value
                tcap += pd.cap;
                myData.myPages.Add(pageinst);
                pageinst.SetActive(true);

            }

            // Project-level rate counts from section 5. They are filled before SetRateScript.Load
            // runs, which reads from this component's object.
            myData.RateCount = new List<int>();
            for (int rc = 0; rc < Rate.Count; rc++)
            {
                JSONObject tr = Rate[rc];
                myData.RateCount.Add(int.Parse(tr.GetField("rate").ToString().Trim().Replace("\"", "").Replace(@"\/", @"/")));
            }
            GetComponent<SetRateScript>().Load();
            myData.cap = tcap;
            // Related and same-developer lists are fetched only while empty, so a project object
            // that already has them skips the extra requests.
            if (myData.related.Count == 0)
                myData.LoadReleated();
            if (myData.otherArFromThisPub.Count == 0)
                myData.LoadOtherArThisDev();

            // Reuses an icon already stored on myData; otherwise the loader downloads it from
            // iconAddress.
            if (myData.Icon==null)
                this.appIcon.load(myData.iconAddress);
            else
                this.appIcon.Loaded(myData.Icon);

            // The badge appears only for a positive discount. For example, 20 shows as "20 %".
            if (myData.discount > 0)
            {
                DiscountPlace.SetActive(true);
                txtDiscount.text = myData.discount + " %";
            }
            else
            {
                DiscountPlace.SetActive(false);
            }
            // Rates are on a 0–5 scale, so 3.5 fills the star bar to 0.7.
            RateFiller.fillAmount = myData.rate / 5f;


            // Resolves the language manager if none is assigned. OnLanguageChanged then fills
            // every label from the new data.
            if (lang == null)
                lang = FindObjectOfType<LanguageManager>();
            OnLanguageChanged();

            // Restarted by name so only one slider build runs. It destroys the previous slides
            // itself.
            StopCoroutine("LoadSlider");
            StartCoroutine("LoadSlider");

            //cashing aperances data//
            for (int o = 0; o < myData.myPages.Count; o++)
            {
                GameObject inst2 = Instantiate(refPage);
                inst2.transform.SetParent(refPage.transform.parent);
                inst2.transform.localPosition = refPage.transform.localPosition;
                inst2.transform.localRotation = refPage.transform.localRotation;
                inst2.transform.localScale = refPage.transform.localScale;
                inst2.SetActive(true);
                eachAr each = inst2.GetComponent<eachAr>();
                PageData pp = myData.myPages[o].GetComponent<PageData>();
                each.isPage = true;
                each.id = pp.id;
                inst2.name = each.id;
                each.nameFa = pp.nameFa;
                each.nameEn = pp.nameEn;
                each.nameAr = pp.nameAr;
                each.descriptionFa = pp.descriptionFa;
                each.descriptionEn = pp.descriptionEn;
                each.descriptionAr = pp.descriptionAr;
                each.picAddress = pp.picAddress;
                each.devId = pp.devId;
                each.catId = pp.catId;
                each.discount = pp.discount;
                each.viewCount = pp.viewCount;
                each.detectCount = pp.detectCount;
                each.rate = pp.rate;
                each.assetAddress = pp.assetAddress;
                each.manifestAddress = pp.manifestAddress;
                each.price = pp.price;
                each.cap = pp.cap;
                each.version = pp.version;
                each.targetAddress = pp.targetAddress;
                each.status = pp.status;
                each.dev.id = pp.devId;
                each.dev.nameFa = myDeveloper.nameFa;
                each.dev.nameEn = myDeveloper.nameEn;
                each.dev.nameAr = myDeveloper.nameAr;
                each.dev.emailAddress = myDeveloper.emailAddress;
                each.dev.iconAddress = myDeveloper.iconAddress;
                // Copies each category into a new Cat, so the card's list does not share Cat
                // objects with PageData.
                for (int  cats= 0; cats < pp.myCats.Count; cats++)
                {
                    
                    ItemData.Cat cat = new ItemData.Cat();
                    cat.id = pp.myCats[cats].id;
                    cat.nameFa = pp.myCats[cats].nameFa;
                    cat.nameEn = pp.myCats[cats].nameEn;
                    cat.nameAr = pp.myCats[cats].nameAr;
                    cat.parId = pp.myCats[cats].parId;
                    each.myCats.Add(cat);
                }
                inst2.SetActive(true);
                each.Load();
                CreatedPages.Add(inst2);
            }

            // More than four cards switches the grid to two constraint rows or columns and a
            // height of 770. For example, 5 cards get 2 and 770, while 4 cards get 1 and 380.
            if (CreatedPages.Count > 4)
            {
                pagesGrid.constraintCount = 2;
                pagesPlace.sizeDelta = new Vector2(pagesPlace.sizeDelta.x, 770);
            }
            else
            {
                pagesGrid.constraintCount = 1;
                pagesPlace.sizeDelta = new Vector2(pagesPlace.sizeDelta.x, 380);
            }

                Loading.SetActive(false);
        }
        else
        {
            // The request is disposed on both branches. The failure branch leaves IsLoaded false,
            // so enabling the page again retries.
            www.Dispose();
            menuMgr.ShowError(ErrorManager.Errors.ServerError);
            Loading.SetActive(false);
            TryAgain.SetActive(true);
        }
    }
   

    /// <summary>
    /// Needs myData with at least one category, and myDeveloper, which means a successful _Load has
    /// run. It first collapses the description to defY and resets the expand arrow, then fills the
    /// labels for the current language.
    /// </summary>
    public void OnLanguageChanged()
    {
        if (lang == null)
            lang = FindObjectOfType<LanguageManager>();

        Vector2 tv = textPlace.sizeDelta;
        tv.y = defY;
        textPlace.sizeDelta = tv;
        expandBtnAnim.SetTrigger("up");
        isExpand = false;
        switch (lang.curLanguage)
        {
            // Farsi and Arabic text goes through FarsiSaz for shaping, and their numbers through
            // ChangeNOEngToNoFA. English uses the raw strings and numbers.
            case LanguageManager.Languages.Farsi:
                menuMgr.lblHeader.text =FarsiSaz.MakeMePersian(myDeveloper.nameFa);
                txtAppName.text = FarsiSaz.MakeMePersian(myData.nameFa);
                txtDevName.text =FarsiSaz.MakeMePersian(myDeveloper.nameFa);
                txtVersion.text = "";
                txtCat.text =FarsiSaz.MakeMePersian(myData.myCats[0].nameFa);
                txtCap.text = FarsiSaz.ChangeNOEngToNoFA(myData.cap.ToString());
                // An empty description collapses its area (offset 0) and moves the next block by
                // 180. Otherwise the area gets 200 and the next block -20. The description label
                // is only written in the non-empty branch.
                if (myData.descriptionFa.Trim() == "")
                {
                    descPlace.yOffset = 0;
                    afterDescPlace.yOffset = 180;
                }
                else
                {
                    descPlace.yOffset = 200;
                    afterDescPlace.yOffset = -20;
                    // Turns literal backslash-n and backslash-r sequences from the data into real
                    // line breaks, then strips any remaining backslashes.
                    txtDescription.text = FarsiSaz.MakeMePersianMatn(myData.descriptionFa.Replace(@"\n", "\n").Replace(@"\r", "\r").Replace(@"\", "").Replace(@"\", ""), 50);
                }
                txtViewCount.text = FarsiSaz.ChangeNOEngToNoFA(FarsiSaz.AproximateVal(myData.viewCount));
                txtRate.text = FarsiSaz.ChangeNOEngToNoFA(myData.rate.ToString());
                // CheckExpand runs one second later, so it measures the text after the new content
                // has been laid out.
                Invoke("CheckExpand", 1);
                break;
            // English branch: raw strings and numbers, with the view count still shortened by
            // AproximateVal.
            case LanguageManager.Languages.English:
                    menuMgr.lblHeader.text =myDeveloper.nameEn;
                    txtAppName.text = myData.nameEn;
                    txtDevName.text = myDeveloper.nameEn;
                    txtVersion.text = "";
                    txtCat.text = myData.myCats[0].nameEn;
                    txtCap.text = myData.cap.ToString();
                    if (myData.descriptionEn.Trim() == "")
                    {
                        descPlace.yOffset = 0;
                        afterDescPlace.yOffset = 180;
                    }
                    else
                    {
                        descPlace.yOffset = 200;
                        afterDescPlace.yOffset = -20;
                        txtDescription.text = myData.descriptionEn.Replace(@"\n", "\n").Replace(@"\r", "\r").Replace(@"\", "").Replace(@"\", "");
                    }
                    txtViewCount.text = FarsiSaz.AproximateVal(myData.viewCount);
                    txtRate.text = myData.rate.ToString();
                Invoke("CheckExpand", 1);
                break;
            // Arabic uses the same FarsiSaz shaping and digit conversion as Farsi, reading the Ar
            // fields.
            case LanguageManager.Languages.Arabic:
                menuMgr.lblHeader.text = FarsiSaz.MakeMePersian(myDeveloper.nameAr);
                txtAppName.text = FarsiSaz.MakeMePersian(myData.nameAr);
                txtDevName.text = FarsiSaz.MakeMePersian(myDeveloper.nameAr);
                txtVersion.text = "";
                txtCat.text = FarsiSaz.MakeMePersian(myData.myCats[0].nameAr);
                txtCap.text = FarsiSaz.ChangeNOEngToNoFA(myData.cap.ToString());
                if (myData.descriptionAr.Trim() == "")
                {
                    descPlace.yOffset = 0;
                    afterDescPlace.yOffset = 180;
                }
                else
                {
                    descPlace.yOffset = 200;
                    afterDescPlace.yOffset = -20;
                    txtDescription.text = FarsiSaz.MakeMePersianMatn(myData.descriptionAr.Replace(@"\n", "\n").Replace(@"\r", "\r").Replace(@"\", "").Replace(@"\", ""), 50);
                }
                txtViewCount.text = FarsiSaz.ChangeNOEngToNoFA(FarsiSaz.AproximateVal(myData.viewCount));
                txtRate.text = FarsiSaz.ChangeNOEngToNoFA(myData.rate.ToString());
                Invoke("CheckExpand", 1);
                break;
        }
    }
    /// <summary>
    /// Shows the expand button only when the text is taller than its box. For example, with a 640
    /// box, 500 of text hides the button and 900 shows it.
    /// </summary>
    public void CheckExpand()
    {
        if (textPlace.sizeDelta.y>=textTransform.sizeDelta.y)
        {
            ExpandBtn.SetActive(false);
        }
        else
        {
            ExpandBtn.SetActive(true);
        }
    }
    /// <summary>
    /// Loads the slides one at a time, waiting each frame until the current one reports Isloaded.
    /// Broken slides are skipped, but the original index i is still passed to mySlider, so skipped
    /// slides leave gaps in the indices.
    /// </summary>
    IEnumerator LoadSlider()
    {
        for (int i5 = 0; i5 < CreatedSlider.Count; i5++)
        {
            Destroy(CreatedSlider[i5].gameObject);
        }
        CreatedSlider.Clear();
        for (int i = 0; i < myData.mySlideAr.Count; i++)
        {
            sliderItem sld = myData.mySlideAr[i].GetComponent<sliderItem>();
            sld.load();
            while (!sld.Isloaded)
            {
                yield return new WaitForEndOfFrame();
            }
            if (!sld.IsBroken)
            {
                // A type of "0" passes false to mySlider.LoadSlider; any other value passes true.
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
        // Reached only after every slide has finished, which completes the load as far as OnEnable
        // is concerned.
        IsLoaded = true;
    }
    /// <summary>
    /// speed is the resize rate in height units per second. defY is the collapsed description
    /// height that OnLanguageChanged and the collapse loop return to.
    /// </summary>
    public float speed = 10, defY=640;
    /// <summary>
    /// Flips the state and plays the matching arrow animation. It then restarts the resize
    /// coroutine by name, so a new toggle interrupts a resize still in progress.
    /// </summary>
    public void ToggleTextExpand()
    {
        if (!isExpand)
        {
            isExpand = true;
            
            expandBtnAnim.SetTrigger("down");
        }
        else
        {
            isExpand = false;
           
            expandBtnAnim.SetTrigger("up");
        }
        StopCoroutine("_ToggleTextExpand");
        StartCoroutine("_ToggleTextExpand");
    }
    /// <summary>
    /// Moves the box height by speed × deltaTime each frame until it reaches the text height or
    /// defY. The last step can overshoot by up to one step. For example, speed 10 at 0.02 s per
    /// frame moves 0.2 units per step.
    /// </summary>
    IEnumerator _ToggleTextExpand()
    {
        if (isExpand)
        {
            while (textPlace.sizeDelta.y < textTransform.sizeDelta.y)
            {
                Vector2 v = textPlace.sizeDelta;
                v.y += speed * Time.deltaTime;
                textPlace.sizeDelta = v;
                yield return new WaitForEndOfFrame();
            }
        }
        else
        {
            while (textPlace.sizeDelta.y > defY)
            {
                Vector2 v = textPlace.sizeDelta;
                v.y -= speed * Time.deltaTime;
                textPlace.sizeDelta = v;
                yield return new WaitForEndOfFrame();
            }
        }
    }

    /// <summary>
    /// Builds an ACTION_SEND intent with plain text and a subject, wraps it in a chooser titled "Ar
    /// Store", and starts it from Unity's current Android activity. It works only where the Android
    /// Java bridge is available.
    /// </summary>
    public void ShareTarget()
    {
        AndroidJavaClass intentCls = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intent = new AndroidJavaObject(
            "android.content.Intent");
        intent.Call<AndroidJavaObject>("setAction",
            intentCls.GetStatic<string>("ACTION_SEND"));
        intent.Call<AndroidJavaObject>("setType", "text/plain");
        intent.Call<AndroidJavaObject>(
              "putExtra", intentCls.GetStatic<string>("EXTRA_SUBJECT"),
              "Download Image Targets");

        AndroidJavaObject currentActivity =
              new AndroidJavaClass("com.unity3d.player.UnityPlayer")
              .GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject chooser =
              intentCls.CallStatic<AndroidJavaObject>(
              "createChooser",intent,
              "Ar Store");
        currentActivity.Call(
              "startActivity", chooser);

    }

    /// <summary>
    /// Records the rating window and a kind of 0 in the menu manager's previous-page lists before
    /// showing it.
    /// </summary>
    public void showRateWin()
    {
        menuMgr.prePages.Add(rateWin);
        menuMgr.prePagesKind.Add(0);
        rateWin.SetActive(true);
    }
    /// <summary>
    /// Closes through menuMgr.BackManager, the same manager whose prePages list showRateWin
    /// appended to.
    /// </summary>
    public void closeRateWin()
    {
        menuMgr.BackManager();
    }

    /// <summary>
    /// ZXing renders the text as a QR code of the given size and returns width × height colors.
    /// </summary>
    private static Color32[] Encode(string textForEncoding, int width, int height)
    {
        var writer = new ZXing.BarcodeWriter
        {
            Format = ZXing.BarcodeFormat.QR_CODE,
            Options = new ZXing.QrCode.QrCodeEncodingOptions
            {
                Height = height,
                Width = width
            }
        };
        return writer.Write(textForEncoding);
    }
    /// <summary>
    /// The returned color count must equal the texture's 256 × 256 = 65536 pixels for SetPixels32.
    /// Apply uploads the pixels so the texture can be encoded.
    /// </summary>
    public Texture2D generateQR(string text)
    {
        var encoded = new Texture2D(256, 256);
        var color32 = Encode(text, encoded.width, encoded.height);
        encoded.SetPixels32(color32);
        encoded.Apply();
        return (encoded);
    }

    /// <summary>
    /// Started by name so it runs as a coroutine.
    /// </summary>
    public void ShareQr()
    {
        StartCoroutine("_ShareQr");
    }
    IEnumerator _ShareQr()
    {
        // The file name and the QR payload share the same key. For example, WebFolder "w" with ids
        // 12, 3 and 7 gives "w_12_3_7_-1", and the file is "w_12_3_7_-1.jpg".
        string imgName = data.WebFolder + "_" + id + "_" + catId + "_" + devId + "_" + -1 + ".jpg";
        // Creates the qr folder under the app folder on first use.
        System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(data.rootFolder + "/" + data.FolderName + "/qr/");
        if (!di.Exists)
        {
            di.Create();
        }
        string localAddress = data.rootFolder + "/" + data.FolderName + "/qr/" + imgName;
        Debug.Log(localAddress);
        // Collapses doubled separators, for example when rootFolder already ends in "/".
        localAddress = localAddress.Replace("//", "/");
        // The JPG is written only if it does not already exist, so later shares reuse the cached
        // file.
        if (!System.IO.File.Exists(localAddress))
        {
            var bytes = generateQR(data.WebFolder + "_" + id + "_" + catId + "_" + devId + "_" + -1).EncodeToJPG();
            System.IO.File.WriteAllBytes(localAddress, bytes);
        }
        // Waits 0.3 seconds after any write before handing the file to another app.
        yield return new WaitForSeconds(.3f);
        AndroidJavaClass intentCls = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intent = new AndroidJavaObject("android.content.Intent");
        intent.Call<AndroidJavaObject>("setAction", intentCls.GetStatic<string>("ACTION_SEND"));
        intent.Call<AndroidJavaObject>("setType", "text/plain");

        string txt = "";
        string start = "Scan this QR code in Ar Store to open this project.";
        // Needs lang to be set, as OnLanguageChanged does. The subject is the project name in the
        // current language, with English as the fallback.
        if (lang.curLanguage == LanguageManager.Languages.Farsi)
        {
            txt = myData.nameFa;
        }
        else if (lang.curLanguage == LanguageManager.Languages.Arabic)
        {
            txt = myData.nameAr;
        }
        else
        {
            txt = myData.nameEn;
        }
        intent.Call<AndroidJavaObject>("putExtra", intentCls.GetStatic<string>("EXTRA_SUBJECT"), txt);
        intent.Call<AndroidJavaObject>("putExtra", intentCls.GetStatic<string>("EXTRA_TEXT"), start);

        AndroidJavaClass uriCls = new AndroidJavaClass("android.net.Uri");
        AndroidJavaObject uri = uriCls.CallStatic<AndroidJavaObject>("parse", "file://" + localAddress);
        intent.Call<AndroidJavaObject>("setType", "image/jpeg");
        intent.Call<AndroidJavaObject>("putExtra", intentCls.GetStatic<string>("EXTRA_STREAM"), uri);

        AndroidJavaObject currentActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject chooser = intentCls.CallStatic<AndroidJavaObject>("createChooser", intent, "Ar Store");
        currentActivity.Call("startActivity", chooser);

    }
}

/*
 * Drives a drill-down category browser in which each level is a header button plus a content
 * panel, both cloned from template objects, and shows the selected category's items as buttons
 * fetched from the server. load builds level 0 from rootCat, ShowSubCat pushes a level for a
 * chosen EachCat, and ShowCat goes back to the level of a clicked header; each of the three ends
 * in ShowCatApp. Headers and Contents are parallel lists indexed by depth, and curIndex names the
 * deepest level shown. ShowCatApp restarts one coroutine, which clears the old buttons, posts to
 * GetPages.php and builds a category button or a page button for each returned entry, each with
 * its own developer object.
 */
using System.Collections;
using System.Collections.Generic;
using CryptoHelperClSln;
using UnityEngine;
using UnityEngine.UI;


public class CatManagerLayer : MonoBehaviour
{
    /// <summary>
    /// Supplies the user id, the server domain and folder, and the DeveloperRef template used while
    /// building item buttons.
    /// </summary>
    public DataManager data;
    /// <summary>
    /// Owns the Loading and tryAgain objects and the menu manager that _ShowCatApp toggles and
    /// reports errors to; inside _ShowCatApp, the name cat means this field.
    /// </summary>
    public catManager cat;
    /// <summary>
    /// Inactive templates for a level's content panel and header. Clones take the template's parent
    /// and local transform, so they appear where the template sits.
    /// </summary>
    public GameObject refContent;
    public GameObject refHeader;
    /// <summary>
    /// Index k of Contents and Headers holds the panel and the header of depth k. They are added
    /// and removed together and must stay the same length.
    /// </summary>
    public List<GameObject> Contents;
    public List<GameObject> Headers;
    /// <summary>
    /// Handed to the level-0 content panel, and the EachCat on it becomes the category of the root
    /// header.
    /// </summary>
    public Transform rootCat;
    private bool isInit;
    /// <summary>
    /// Depth of the deepest level shown, and the index given to the header created for it.
    /// </summary>
    public int curIndex = 0;
    public GameObject refAppBtn;
    public GameObject refCatBtn;
    /// <summary>
    /// Buttons built from the last response; each one's eachAr.dev object is destroyed along with
    /// it.
    /// </summary>
    public List<GameObject> AppBtns;
    private bool isInitApps;
    /// <summary>
    /// Category whose items are requested; _ShowCatApp reads it for the catId field and the hash.
    /// </summary>
    public EachCat selectedCat;

    public GridLayoutGroup grid;
    public RectTransform menuCanvasRectTransform;
    // Start is called before the first frame update
    void Start()
    {
        load();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void load()
    {
        // Starts at the first RectTransform on this object or its parents, then climbs while the
        // parent is still a RectTransform, ending at the topmost one.
        menuCanvasRectTransform = GetComponentInParent<RectTransform>();
        while (menuCanvasRectTransform.parent is RectTransform)
            menuCanvasRectTransform = (RectTransform)menuCanvasRectTransform.parent;

        // The horizontal grid spacing is a third of what is left of the scaled top width after a
        // fixed 485.6 is taken off; for a width of 1080 at scale 1 that is (1080 − 485.6) / 3 ≈
        // 198.1.
        float w = menuCanvasRectTransform.rect.width * menuCanvasRectTransform.localScale.x;
        w -= 485.6f;
        w /= 3;
        grid.spacing = new Vector2(w, grid.spacing.y);

        // The lists are created only on the first call; later calls reuse them and destroy what
        // they hold.
        if (isInit == false)
        {
            isInit = true;
            Headers = new List<GameObject>();
            Contents = new List<GameObject>();
        }

        // Every existing level is destroyed so the breadcrumb is rebuilt from nothing; null
        // entries are skipped.
        for (int i = 0; i < Headers.Count; i++)
        {
            if (Headers[i] != null)
            {
                Destroy(Headers[i].gameObject);
            }
        }
        Headers.Clear();

        for (int i = 0; i < Contents.Count; i++)
        {
            if (Contents[i] != null)
            {
                Destroy(Contents[i].gameObject);
            }
        }
        Contents.Clear();

        // Level 0 is rebuilt with header index 0 and the root's EachCat, so ShowCat can always
        // come back to it.
        GameObject header = Instantiate(refHeader);
        // SetParent keeps the world position, so the local position, rotation and scale are copied
        // afterwards to match the template.
        header.transform.SetParent(refHeader.transform.parent);
        header.transform.localPosition = refHeader.transform.localPosition;
        header.transform.localRotation = refHeader.transform.localRotation;
        header.transform.localScale = refHeader.transform.localScale;

        headerCatBtn tmpHeader = header.GetComponent<headerCatBtn>();
        tmpHeader.index = 0;
        tmpHeader.mycat = rootCat.GetComponent<EachCat>();
        header.SetActive(true);
        Headers.Add(header);


        GameObject cont = Instantiate(refContent);
        cont.transform.SetParent(refContent.transform.parent);
        cont.transform.localPosition = refContent.transform.localPosition;
        cont.transform.localRotation = refContent.transform.localRotation;
        cont.transform.localScale = refContent.transform.localScale;
        // Offsets are copied after parenting, so that under stretched anchors the clone fills the
        // same rectangle as the template.
        cont.GetComponent<RectTransform>().offsetMin = refContent.GetComponent<RectTransform>().offsetMin;
        cont.GetComponent<RectTransform>().offsetMax = refContent.GetComponent<RectTransform>().offsetMax;
        
        Contents.Add(cont);
        // The panel is pointed at rootCat before its Load runs and is made active only after
        // loading.
        cont.GetComponent<catContent>().rootCat = rootCat;
        cont.GetComponent<catContent>().Load();
        cont.SetActive(true);


        // Only one header exists at this point, so this relies on curIndex being 0; the root
        // category's items are requested.
        ShowCatApp(Headers[curIndex].GetComponent<headerCatBtn>().mycat);
    }

    /// <summary>
    /// Pushes a new level for cat above the current one: a header indexed curIndex + 1 and a
    /// content panel rooted at cat.myCat, then requests cat's items. Earlier levels stay in the
    /// lists and are not hidden here.
    /// </summary>
    public void ShowSubCat(EachCat cat)
    {
        GameObject header = Instantiate(refHeader);
        header.transform.SetParent(refHeader.transform.parent);
        header.transform.localPosition = refHeader.transform.localPosition;
        header.transform.localRotation = refHeader.transform.localRotation;
        header.transform.localScale = refHeader.transform.localScale;
        // curIndex is raised before the header gets it, so the header's index matches its position
        // in Headers as long as curIndex was the last index.
        curIndex++;
        headerCatBtn tmpHeader = header.GetComponent<headerCatBtn>();
        tmpHeader.index = curIndex;
        tmpHeader.mycat = cat;
        header.SetActive(true);
        Headers.Add(header);


        GameObject cont = Instantiate(refContent);
        cont.transform.SetParent(refContent.transform.parent);
        cont.transform.localPosition = refContent.transform.localPosition;
        cont.transform.localRotation = refContent.transform.localRotation;
        cont.transform.localScale = refContent.transform.localScale;
        cont.GetComponent<RectTransform>().offsetMin = refContent.GetComponent<RectTransform>().offsetMin;
        cont.GetComponent<RectTransform>().offsetMax = refContent.GetComponent<RectTransform>().offsetMax;
        
        Contents.Add(cont);
        cont.GetComponent<catContent>().rootCat = cat.myCat;
        cont.GetComponent<catContent>().Load();
        cont.SetActive(true);

        ShowCatApp(cat);
    }

    

    /// <summary>
    /// Returns to the level of a clicked header by destroying deeper levels, then shows the
    /// remaining deepest level and reloads its items.
    /// </summary>
    public void ShowCat(headerCatBtn btn)
    {
        int j = btn.index;
        // j becomes the first index to remove. With four levels: header 1 gives j = 2 (levels 2
        // and 3 go, curIndex 1); header 3, the last, gives j = 3 (level 3 goes, curIndex 2);
        // header 0 gives j = 1 (levels 1 to 3 go). With a single level, j goes from 0 to 1 and
        // nothing is removed, so the root level always stays.
        if (Contents.Count - 1 != j)
        {
            j = j + 1;
        }
        if (j == 0)
        {
            j = 1;
        }

        
        for (int i = j; i < Contents.Count; i++)
        {
            Destroy(Contents[i].gameObject);
            Destroy(Headers[i].gameObject);
        }
        // The entries are removed after their objects are destroyed, so the lists never keep
        // destroyed objects.
        Contents.RemoveRange(j, Contents.Count - j);
        Headers.RemoveRange(j, Headers.Count - j);

        curIndex = j - 1;

        // The level that is now deepest is reactivated, and the items of its header's category are
        // requested.
        Contents[curIndex].SetActive(true);
        Headers[curIndex].SetActive(true);
        ShowCatApp(Headers[(curIndex)].GetComponent<headerCatBtn>().mycat);

    }

    /// <summary>
    /// selectedCat is stored first because the coroutine reads it. Stopping by name abandons a
    /// request still waiting for an earlier category, so only the latest selection builds buttons.
    /// </summary>
    public void ShowCatApp(EachCat cat)
    {
        selectedCat = cat;
        StopCoroutine("_ShowCatApp");
        StartCoroutine("_ShowCatApp");
    }

    IEnumerator _ShowCatApp()
    {
        if (isInitApps == false)
        {
            isInitApps = true;
            AppBtns = new List<GameObject>();
        }


        // The developer objects live under DeveloperRef's parent, not under their buttons, so they
        // are destroyed separately.
        for (int i = 0; i < AppBtns.Count; i++)
        {
            if (AppBtns[i] != null)
            {
                if (AppBtns[i].GetComponent<eachAr>().dev != null)
                    Destroy(AppBtns[i].GetComponent<eachAr>().dev.gameObject);
                Destroy(AppBtns[i].gameObject);
            }
        }
        AppBtns.Clear();

        cat.Loading.SetActive(true);
        cat.tryAgain.SetActive(false);
        // pid carries the user id and catId the selected category. h is the encrypted text of the
        // category id followed by the user id.
        WWWForm form = new WWWForm();
        form.AddField("pid", data.adok.GetUserId());
        form.AddField("isPage", "0");
        form.AddField("catId", selectedCat.id);
        form.AddField("h", CryptoHelper.Encrypt(selectedCat.id + data.adok.GetUserId()));
        WWW w = new WWW(data.Domain + "/" + data.WebFolder + "/GetPages.php", form);
        // Polls once per frame until the request finishes.
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }
        Debug.Log("GetPages.php: " + w.text);
        // A null error means success: the body is decrypted and parsed as a JSON array with one
        // element per item.
        if (w.error == null)
        {
            string result = w.text;
            result = CryptoHelper.Decrypt(result);

            Debug.Log("GetPages.php res: " + result);

            JSONObject Items = JSONObject.Create(result); // string in Jsonformat
            for (int i = 0; i < Items.Count; i++)
            {
                // ToString gives the value's JSON text with its quotes. Trimming, removing quotes
                // and turning "\/" into "/" makes "img\/a.png", in quotes, into img/a.png. Every
                // field below is cleaned the same way.
                string t = Items[i].GetField("page").ToString().Trim().Replace("\"", "").Replace("\\/", "/");

                // content holds three entries in a fixed order: the item, its developer and an
                // array of its categories.
                JSONObject content = Items[i].GetField("content");
                JSONObject Item = content[0];
                JSONObject dev = content[1];
                JSONObject cats = content[2];
                // A page value of 0 builds a category button; any other value builds a page button
                // with more fields.
                if (t == "0")//if it is a cat btn
                {
                    GameObject itemObj = Instantiate(refCatBtn);
                    itemObj.transform.SetParent(refCatBtn.transform.parent);
                    itemObj.transform.localPosition = refCatBtn.transform.localPosition;
                    itemObj.transform.localRotation = refCatBtn.transform.localRotation;
                    itemObj.transform.localScale = refCatBtn.transform.localScale;
                    eachAr tmp = itemObj.GetComponent<eachAr>();
                    tmp.isPage = false;
                    tmp.id = Item.GetField("id").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                    // The "0" or "1" prefix gives a category and a page that share an id different
                    // object names.
                    itemObj.name = "0" + tmp.id;

                    tmp.devId = Item.GetField("devId").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                    tmp.catId = Item.GetField("catId").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                    // A value that is not a whole number makes int.Parse throw, which ends the
                    // coroutine with the buttons built so far and Loading still shown.
                    tmp.viewCount =
                        int.Parse(Item.GetField("viewCount").ToString().Trim().Replace("\"", "")
                            .Replace("\\/", "/"));
                    // The invariant culture makes "4.5" read as 4.5 even on devices whose locale
                    // uses a decimal comma.
                    tmp.rate =
                        float.Parse(Item.GetField("rate").ToString().Trim().Replace("\"", "")
                            .Replace("\\/", "/"), System.Globalization.CultureInfo.InvariantCulture);
                    tmp.picAddress = Item.GetField("picAddress").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                    tmp.descriptionFa = Item.GetField("descriptionFa").ToString().Trim().Replace("\"", "")
                        .Replace("\\/", "/");
                    tmp.descriptionEn = Item.GetField("descriptionEn").ToString().Trim().Replace("\"", "")
                        .Replace("\\/", "/");
                    tmp.descriptionAr = Item.GetField("descriptionAr").ToString().Trim().Replace("\"", "")
                        .Replace("\\/", "/");


                    AppBtns.Add(itemObj);
                    // One developer object per button is cloned from DeveloperRef and linked
                    // through tmp.dev, so the next refresh can destroy it.
                    GameObject devObj = Instantiate(data.DeveloperRef);
                    devObj.transform.SetParent(data.DeveloperRef.transform.parent);
                    devObj.transform.localPosition = data.DeveloperRef.transform.localPosition;
                    devObj.transform.localRotation = data.DeveloperRef.transform.localRotation;
                    devObj.transform.localScale = data.DeveloperRef.transform.localScale;
                    devObj.SetActive(true);
                    tmp.dev = devObj.GetComponent<DevData>();
                    tmp.dev.id = dev.GetField("id").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                    devObj.name = tmp.dev.id;
                    tmp.dev.nameFa = dev.GetField("nameFa").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                    tmp.dev.nameEn = dev.GetField("nameEn").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                    tmp.dev.nameAr = dev.GetField("nameAr").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                    tmp.dev.emailAddress =
                        dev.GetField("emailAddress").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                    tmp.dev.iconAddress = dev.GetField("iconAddress").ToString().Trim().Replace("\"", "")
                        .Replace("\\/", "/");

                    // Rebuilt from content[2]; an empty array gives an empty list.
                    tmp.myCats = new List<ItemData.Cat>();
                    for (int j = 0; j < cats.Count; j++)
                    {
                        JSONObject catJson = cats[j];

                        ItemData.Cat tmpItem = new ItemData.Cat();
                        tmpItem.id = catJson.GetField("id").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                        tmpItem.nameFa = catJson.GetField("nameFa").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                        tmpItem.nameEn = catJson.GetField("nameEn").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                        tmpItem.nameAr = catJson.GetField("nameAr").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                        tmpItem.parId = catJson.GetField("parId").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                        tmp.myCats.Add(tmpItem);
                    }

                    // The button is activated before its Load runs.
                    itemObj.SetActive(true);
                    tmp.Load();
                }
                else
                {
                    GameObject itemObj = Instantiate(refAppBtn);
                    itemObj.transform.SetParent(refAppBtn.transform.parent);
                    itemObj.transform.localPosition = refAppBtn.transform.localPosition;
                    itemObj.transform.localRotation = refAppBtn.transform.localRotation;
                    itemObj.transform.localScale = refAppBtn.transform.localScale;
                    eachAr tmp = itemObj.GetComponent<eachAr>();
                    // Page buttons also carry names, counts, price, asset, manifest and target
                    // addresses, status and cap.
                    tmp.isPage = true;
                    tmp.id = Item.GetField("id").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                    itemObj.name = "1" + tmp.id;
                    tmp.devId = Item.GetField("devId").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                    tmp.catId = Item.GetField("catId").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                    tmp.viewCount =
                        int.Parse(Item.GetField("viewCount").ToString().Trim().Replace("\"", "")
                            .Replace("\\/", "/"));
                    tmp.detectCount =
                        int.Parse(Item.GetField("detectCount").ToString().Trim().Replace("\"", "")
                            .Replace("\\/", "/"));
                    tmp.rate =
                        float.Parse(Item.GetField("rate").ToString().Trim().Replace("\"", "")
                            .Replace("\\/", "/"), System.Globalization.CultureInfo.InvariantCulture);
                    tmp.picAddress = Item.GetField("picAddress").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                    tmp.assetAddress =
                        Item.GetField("assetAddress").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                    tmp.manifestAddress =
                        Item.GetField("manifestAddress").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                    tmp.price = int.Parse(Item.GetField("price").ToString().Trim().Replace("\"", "").Replace("\\/", "/"));
                    tmp.nameFa = Item.GetField("nameFa").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                    tmp.nameEn = Item.GetField("nameEn").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                    tmp.nameAr = Item.GetField("nameAr").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                    tmp.descriptionFa = Item.GetField("descriptionFa").ToString().Trim().Replace("\"", "")
                        .Replace("\\/", "/");
                    tmp.descriptionEn = Item.GetField("descriptionEn").ToString().Trim().Replace("\"", "")
                        .Replace("\\/", "/");
                    tmp.descriptionAr = Item.GetField("descriptionAr").ToString().Trim().Replace("\"", "")
                        .Replace("\\/", "/");
                    tmp.status = Item.GetField("status").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                    // cap is parsed with the invariant culture for the same reason as rate.
                    tmp.cap = float.Parse(Item.GetField("cap").ToString().Trim().Replace("\"", "").Replace("\\/", "/"), System.Globalization.CultureInfo.InvariantCulture);


                    tmp.version =
                        int.Parse(Item.GetField("version").ToString().Trim().Replace("\"", "").Replace("\\/", "/"));
                    tmp.targetAddress =
                        Item.GetField("targetAddress").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                    tmp.status = Item.GetField("status").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                    AppBtns.Add(itemObj);
                    GameObject devObj = Instantiate(data.DeveloperRef);
                    devObj.transform.SetParent(data.DeveloperRef.transform.parent);
                    devObj.transform.localPosition = data.DeveloperRef.transform.localPosition;
                    devObj.transform.localRotation = data.DeveloperRef.transform.localRotation;
                    devObj.transform.localScale = data.DeveloperRef.transform.localScale;
                    devObj.SetActive(true);
                    tmp.dev = devObj.GetComponent<DevData>();
                    tmp.dev.id = dev.GetField("id").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                    devObj.name = tmp.dev.id;
                    tmp.dev.nameFa = dev.GetField("nameFa").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                    tmp.dev.nameEn = dev.GetField("nameEn").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                    tmp.dev.nameAr = dev.GetField("nameAr").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                    tmp.dev.emailAddress =
                        dev.GetField("emailAddress").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                    tmp.dev.iconAddress = dev.GetField("iconAddress").ToString().Trim().Replace("\"", "")
                        .Replace("\\/", "/");

                    tmp.myCats = new List<ItemData.Cat>();
                    for (int j = 0; j < cats.Count; j++)
                    {
                        JSONObject catJson = cats[j];

                        ItemData.Cat tmpItem = new ItemData.Cat();
                        tmpItem.id = catJson.GetField("id").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                        tmpItem.nameFa = catJson.GetField("nameFa").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                        tmpItem.nameEn = catJson.GetField("nameEn").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                        tmpItem.nameAr = catJson.GetField("nameAr").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                        tmpItem.parId = catJson.GetField("parId").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                        tmp.myCats.Add(tmpItem);
                    }


                    itemObj.SetActive(true);
                    tmp.Load();
                }
            }

            // Loading is hidden only after every entry has been built.
            cat.Loading.SetActive(false);
        }
        else
        {
            // On a failed request no buttons are built; the menu shows a server error and tryAgain
            // is shown.
            cat.menuMgr.ShowError(ErrorManager.Errors.ServerError);
            cat.Loading.SetActive(false);
            cat.tryAgain.SetActive(true);
        }
        // Releases the request in both branches.
        w.Dispose();
    }
}

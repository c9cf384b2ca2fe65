/*
 * Runs a debounced text search against the server and rebuilds a list of result buttons from the
 * reply. TextChange arms a timer on the first edit, and Update starts the Search coroutine once
 * five seconds have passed with more than three characters typed; SearchByBtn and tryAgainSearch
 * start it at once. Search locks the input field, destroys the previous result buttons and posts
 * the query with a category id and the sort order stored by ChangeOrder. It then decrypts the JSON
 * reply, clones one of three template buttons per entry and unlocks the input. AppBtns is the
 * state shared between runs: each run clears it and refills it.
 */
using UnityEngine;
using System.Collections;
using TMPro;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class SearchScript : MonoBehaviour {
    
	/// <summary>
	/// Supplies the user id through adok, the server Domain and WebFolder, and the DeveloperRef
	/// template that Search clones for every project or app result.
	/// </summary>
	public  DataManager data;
    /// <summary>
    /// Used here only to show a server error when the search request fails.
    /// </summary>
    public MenuManagerAr menuMgr;
    /// <summary>
    /// Its sizeDelta.x is moved between 0 and maxSize by _GoOut and _GoIn.
    /// </summary>
    public RectTransform searchBtn;
    /// <summary>
    /// Template cloned for results whose page value is "1"; clones take its parent, local position,
    /// rotation and scale.
    /// </summary>
    public GameObject refAppBtn;
    /// <summary>
    /// Template cloned for results whose page value is "0".
    /// </summary>
    public GameObject refProjectBtn;
    /// <summary>
    /// Template cloned for any result whose page value is neither "0" nor "1".
    /// </summary>
    public GameObject refDevBtn;
    /// <summary>
    /// Clones created by the last search. The next Search destroys them and clears the list before
    /// adding new ones.
    /// </summary>
    public List<GameObject> AppBtns;
    /// <summary>
    /// Set on the first Search so that AppBtns is replaced by a new list only once; later runs
    /// reuse that list.
    /// </summary>
    bool isInitApps;
    /// <summary>
    /// Half the menu canvas width after scaling, set in Start.
    /// </summary>
    float maxSize;
    /// <summary>
    /// Width change per second applied to searchBtn.
    /// </summary>
    public float speed;
    bool IsOut;
    public GameObject Loading;
    public GameObject  tryAgain;
    public GameObject nothingFound;
    public DesignColor[] mydes;
    public RectTransform menuCanvasRectTransform;
    /// <summary>
    /// Supplies the category filter: the last entry in its createdCats list, or -1 when the list is
    /// empty.
    /// </summary>
    public SearchCatHandler searchCat;
    /// <summary>
    /// ChangeOrder uses index 0 for unselected buttons and index 1 for the selected one;
    /// btnTextColors follows the same rule.
    /// </summary>
    public Sprite[] SelectSp;
    /// <summary>
    /// Indexed in parallel with txtBtns, so txtBtns needs at least as many entries.
    /// </summary>
    public Image[] imgBtns;
    public Color[] btnTextColors;
    public TextMeshProUGUI[] txtBtns;
    /// <summary>
    /// Index of the chosen sort button as text; it is trimmed and posted as the order field.
    /// </summary>
    public string order = "0";
    /// <summary>
    /// True from the first edit after a search until a search starts.
    /// </summary>
    public bool IsChanged;
    /// <summary>
    /// Time.time when the current five-second debounce window began.
    /// </summary>
    float startTimer;
    public GameObject SearchInd;
    public TMP_InputField inpSearch;
	// Use this for initialization
	void  Start () {
       // Rect width multiplied by the x scale. For example, a width of 720 at scale 1.5 gives
       // 1080, so maxSize becomes 540.
       float totalSize = menuCanvasRectTransform.rect.width * menuCanvasRectTransform.localScale.x;
        maxSize = totalSize / 2;
    }
	
	// Update is called once per frame
	void  Update () {
		
        // TextChange sets startTimer only when IsChanged was false, so further typing does not
        // extend the wait. A first edit at t=10 is checked on frames after t=15.
        if(IsChanged && Time.time - startTimer > 5)
        {
            // Text of three characters or fewer does not search. Instead the window restarts, so
            // the check repeats every five seconds while IsChanged stays true.
            if(inpSearch.text.Length > 3)
            {
                // The field stays disabled while the request runs; Search re-enables it after
                // either outcome.
                inpSearch.interactable = false;
                inpSearch.shouldHideMobileInput = true;
                inpSearch.enabled = false;
                IsChanged = false;
                // Stopping by name first cancels any run still in progress, so two runs never add
                // buttons to AppBtns at the same time.
                StopCoroutine("Search");
                StartCoroutine("Search");
            }
            else
            {
                startTimer = Time.time;
            }
        }
    }


    public void GoOut()
    {
    }

    IEnumerator _GoOut()
    {
        for(int i = 0;i < mydes.Length;i++)
        {
            mydes[i].DesignType01 = ColorManager.DesignTypes.color01;
            mydes[i].ReDesign();
        }
        while(searchBtn.sizeDelta.x < maxSize)
        {
            yield return new WaitForFixedUpdate();
            Vector2 val = searchBtn.sizeDelta;
            val.x =val.x + (speed * Time.deltaTime);            
            searchBtn.sizeDelta = val;
        }
        Vector2 val1 = searchBtn.sizeDelta;
        val1.x = maxSize;
        searchBtn.sizeDelta = val1;

    }

    public void GoIn()
    {
    }

    IEnumerator _GoIn()
    {
        while (searchBtn.sizeDelta.x > 0 )
        {
            yield return new WaitForFixedUpdate();
            Vector2 val = searchBtn.sizeDelta;
            val.x =val.x - (speed * Time.deltaTime);
            searchBtn.sizeDelta = val;
        }

        for (int i = 0; i < mydes.Length; i++)
        {
            mydes[i].DesignType01 = ColorManager.DesignTypes.color06;
            mydes[i].ReDesign();
        }

        Vector2 val1 = searchBtn.sizeDelta;
        val1.x = 0;
        searchBtn.sizeDelta = val1;
    }

    /// <summary>
    /// Called for each edit. Only the first edit after a search starts the window; later edits
    /// leave startTimer alone.
    /// </summary>
    public void TextChange()
    {
        if (IsChanged == false)
        {
            IsChanged = true;
            startTimer = Time.time;
        }
    }

    /// <summary>
    /// Starts Search again with the current text. Unlike SearchByBtn and Update, it applies no
    /// length check.
    /// </summary>
    public void tryAgainSearch()
    {
        inpSearch.interactable = false;
        inpSearch.shouldHideMobileInput = true;
        inpSearch.enabled = false;
        IsChanged = false;
        StopCoroutine("Search");
        StartCoroutine("Search");
    }

    /// <summary>
    /// Skips the debounce wait. With three characters or fewer it does nothing and the field stays
    /// enabled.
    /// </summary>
    public void SearchByBtn()
    {
        if(inpSearch.text.Length > 3)
        {
            inpSearch.interactable = false;
            inpSearch.shouldHideMobileInput = true;
            inpSearch.enabled = false;
            IsChanged = false;
            StopCoroutine("Search");
            StartCoroutine("Search");
        }
    }

    IEnumerator Search()
    {
        
        nothingFound.SetActive(false);

        if (!isInitApps)
        {
            isInitApps = true;
            AppBtns = new List<GameObject>();
        }
        // Entries that are already destroyed compare equal to null under Unity's equality, so they
        // are skipped instead of being destroyed twice.
        for (int i = 0; i < AppBtns.Count; i++)
        {
            if (AppBtns[i] != null)
            {
                Destroy(AppBtns[i].gameObject);
            }
        }

        // Cleared after destroying, so the list holds only this run's clones.
        AppBtns.Clear();

        Loading.SetActive(true);
        tryAgain.SetActive(false);

        WWWForm wf = new WWWForm();

        wf.AddField("pid", data.adok.GetUserId());
        wf.AddField("search", inpSearch.text);
        // The category id is the parBtn id of the SearchSubCatHandler on the last created category
        // object.
        if (searchCat.createdCats.Count > 0)
        {
            wf.AddField("cat", searchCat.createdCats[searchCat.createdCats.Count - 1].GetComponent<SearchSubCatHandler>().parBtn.id);
        }
        else
        {
            wf.AddField("cat", "-1");
        }        
        wf.AddField("order",order.Trim());        
        // The h field is the encrypted concatenation of the search text and user id; text "abcd"
        // with id "42" encrypts "abcd42".
        wf.AddField("h", CryptoHelperClSln.CryptoHelper.Encrypt(inpSearch.text + data.adok.GetUserId()));

        WWW w = new WWW(data.Domain + "/" + data.WebFolder + "/Search.php", wf);

        // Polls isDone once per frame until the response arrives.
        while (w.isDone == false)
        {
            yield return new WaitForEndOfFrame();
        }

        Debug.Log("Search.php: " + w.text);
        // On success the body is encrypted text. It is decrypted before it is parsed as JSON.
        if (w.error == null)
        {

            string res = CryptoHelperClSln.CryptoHelper.Decrypt(w.text);
            Debug.Log("Search.php res: " + res);
            // Each array element is expected to have a page value and a content array: index 0
            // holds the item, 1 the developer and 2 its categories.
            JSONObject j = JSONObject.Create(res);
            // An empty array shows nothingFound, and the loop below adds nothing.
            if(j.Count == 0)
            {
                nothingFound.SetActive(true);
            }
            for (int i = 0; i < j.Count; i++)
            {

                // Every string field is cleaned the same way. ToString on a JSON string keeps its
                // quotes, so they are removed and escaped "\/" becomes "/"; for example
                // "\"img\/a.png\"" becomes img/a.png.
                string typ = j[i].GetField("page").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                JSONObject content = j[i].GetField("content");
                JSONObject item = content[0];
                JSONObject developer = content[1];
                JSONObject cats = content[2];
                // Page "0" builds a project button with isPage false and a name prefixed "0". Page
                // "1" builds an app button with isPage true and extra asset fields. Any other
                // value builds a developer-style button.
                if (typ == "0")
                {
                    

                    // The clone takes the template's parent and local transform, so it appears in
                    // the same layout container as the template.
                    GameObject newApp = Instantiate(refProjectBtn);
                    newApp.transform.SetParent(refProjectBtn.transform.parent);
                    newApp.transform.localPosition = refProjectBtn.transform.localPosition;
                    newApp.transform.localRotation = refProjectBtn.transform.localRotation;
                    newApp.transform.localScale = refProjectBtn.transform.localScale;
                    eachAr newAppData = newApp.GetComponent<eachAr>();
                    newAppData.isPage = false;
                    newAppData.id = item.GetField("id").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                    newApp.name = "0" + newAppData.id;
                    newAppData.devId = item.GetField("devId").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                    newAppData.catId = item.GetField("catId").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                    // int.Parse throws on a non-numeric value, which ends the coroutine before
                    // Loading is hidden and the input is re-enabled.
                    newAppData.viewCount = int.Parse(item.GetField("viewCount").ToString().Trim().Replace("\"", "").Replace("\\/", "/"));                    
                    // The invariant culture makes "4.5" parse as 4.5 whatever the device locale
                    // is.
                    newAppData.rate = float.Parse(item.GetField("rate").ToString().Trim().Replace("\"", "").Replace("\\/", "/"), System.Globalization.CultureInfo.InvariantCulture);
                    newAppData.picAddress = item.GetField("picAddress").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                    newAppData.nameFa = item.GetField("nameFa").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                    newAppData.nameEn = item.GetField("nameEn").ToString().Trim().Replace("\"", "").Replace("\\/", "/");                    
                    newAppData.nameAr = item.GetField("nameAr").ToString().Trim().Replace("\"", "").Replace("\\/", "/");

                    newAppData.descriptionFa = item.GetField("descriptionFa").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                    newAppData.descriptionEn = item.GetField("descriptionEn").ToString().Trim().Replace("\"", "").Replace("\\/", "/");

                    newAppData.descriptionAr = item.GetField("descriptionAr").ToString().Trim().Replace("\"", "").Replace("\\/", "/");



                    AppBtns.Add(newApp);
                    // Each result gets its own developer object cloned from data.DeveloperRef,
                    // activated, named by the developer id and linked through dev.
                    GameObject newDev = Instantiate(data.DeveloperRef);
                    newDev.transform.SetParent(data.DeveloperRef.transform.parent);
                    newDev.transform.localPosition = data.DeveloperRef.transform.localPosition;
                    newDev.transform.localRotation = data.DeveloperRef.transform.localRotation;
                    newDev.transform.localScale = data.DeveloperRef.transform.localScale;
                    newDev.SetActive(true);
                    newAppData.dev = newDev.GetComponent<DevData>();
                    newAppData.dev.id = developer.GetField("id").ToString().Trim().Replace("\"", "").Replace("\\/", "/");                    
                    newDev.name = newAppData.dev.id;
                    newAppData.dev.nameFa = developer.GetField("nameFa").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                    newAppData.dev.nameEn = developer.GetField("nameEn").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                    newAppData.dev.nameAr = developer.GetField("nameAr").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                    newAppData.dev.emailAddress = developer.GetField("emailAddress").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                    newAppData.dev.iconAddress = developer.GetField("iconAddress").ToString().Trim().Replace("\"", "").Replace("\\/", "/");

                    // Builds one ItemData.Cat per entry in the categories array, keeping each
                    // entry's parent id.
                    newAppData.myCats = new List<ItemData.Cat>();
                    for (int ww = 0; ww < cats.Count; ww++)
                    {
                        JSONObject eachData = cats[ww];
                        ItemData.Cat myNewCat = new ItemData.Cat();
                        myNewCat.id = eachData.GetField("id").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                        myNewCat.nameFa = eachData.GetField("nameFa").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                        myNewCat.nameEn = eachData.GetField("nameEn").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                        myNewCat.nameAr = eachData.GetField("nameAr").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                        myNewCat.parId = eachData.GetField("parId").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                        
                        
                        newAppData.myCats.Add(myNewCat);
                    }
                    // Load runs only after every field, the developer and the categories are
                    // filled.
                    newApp.SetActive(true);
                    newAppData.Load();
                }
                else if (typ == "1")
                {
                    // Same steps as the project branch, plus detectCount, assetAddress,
                    // manifestAddress, price, cap, version, targetAddress and status.
                    GameObject newApp = Instantiate(refAppBtn);
                    newApp.transform.SetParent(refAppBtn.transform.parent);
                    newApp.transform.localPosition = refAppBtn.transform.localPosition;
                    newApp.transform.localRotation = refAppBtn.transform.localRotation;
                    newApp.transform.localScale = refAppBtn.transform.localScale;
                    eachAr newAppData = newApp.GetComponent<eachAr>();
                    newAppData.isPage = true;
                    newAppData.id = item.GetField("id").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                    newApp.name = "1" + newAppData.id;
                    newAppData.devId = item.GetField("devId").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                    newAppData.catId = item.GetField("catId").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                    newAppData.viewCount = int.Parse(item.GetField("viewCount").ToString().Trim().Replace("\"", "").Replace("\\/", "/"));
                    newAppData.detectCount = int.Parse(item.GetField("detectCount").ToString().Trim().Replace("\"", "").Replace("\\/", "/"));
                    newAppData.rate = float.Parse(item.GetField("rate").ToString().Trim().Replace("\"", "").Replace("\\/", "/"), System.Globalization.CultureInfo.InvariantCulture);
                    newAppData.picAddress = item.GetField("picAddress").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                    newAppData.assetAddress = item.GetField("assetAddress").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                    newAppData.manifestAddress = item.GetField("manifestAddress").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                    newAppData.price = int.Parse(item.GetField("price").ToString().Trim().Replace("\"", "").Replace("\\/", "/"));
                    newAppData.nameFa = item.GetField("nameFa").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                    newAppData.nameEn = item.GetField("nameEn").ToString().Trim().Replace("\"", "").Replace("\\/", "/");                    
                    newAppData.nameAr = item.GetField("nameAr").ToString().Trim().Replace("\"", "").Replace("\\/", "/");

                    newAppData.descriptionFa = item.GetField("descriptionFa").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                    newAppData.descriptionEn = item.GetField("descriptionEn").ToString().Trim().Replace("\"", "").Replace("\\/", "/");

                    newAppData.descriptionAr = item.GetField("descriptionAr").ToString().Trim().Replace("\"", "").Replace("\\/", "/");

                    newAppData.status = item.GetField("status").ToString().Trim().Replace("\"", "").Replace("\\/", "/");

                    // Parsed with the invariant culture, like rate.
                    newAppData.cap = float.Parse(item.GetField("cap").ToString().Trim().Replace("\"", "").Replace("\\/", "/"), System.Globalization.CultureInfo.InvariantCulture);                    
                    newAppData.version = int.Parse(item.GetField("version").ToString().Trim().Replace("\"", "").Replace("\\/", "/"));
                    newAppData.targetAddress= item.GetField("targetAddress").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                    newAppData.status = item.GetField("status").ToString().Trim().Replace("\"", "").Replace("\\/", "/");


                    AppBtns.Add(newApp);
                    GameObject newDev = Instantiate(data.DeveloperRef);
                    newDev.transform.SetParent(data.DeveloperRef.transform.parent);
                    newDev.transform.localPosition = data.DeveloperRef.transform.localPosition;
                    newDev.transform.localRotation = data.DeveloperRef.transform.localRotation;
                    newDev.transform.localScale = data.DeveloperRef.transform.localScale;
                    newDev.SetActive(true);
                    newAppData.dev = newDev.GetComponent<DevData>();
                    newAppData.dev.id = developer.GetField("id").ToString().Trim().Replace("\"", "").Replace("\\/", "/");                    
                    newDev.name = newAppData.dev.id;
                    newAppData.dev.nameFa = developer.GetField("nameFa").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                    newAppData.dev.nameEn = developer.GetField("nameEn").ToString().Trim().Replace("\"", "").Replace("\\/", "/");                    
                    newAppData.dev.nameAr = developer.GetField("nameAr").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                    newAppData.dev.emailAddress = developer.GetField("emailAddress").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                    newAppData.dev.iconAddress = developer.GetField("iconAddress").ToString().Trim().Replace("\"", "").Replace("\\/", "/");

                    newAppData.myCats = new List<ItemData.Cat>();
                    for (int ww = 0; ww < cats.Count; ww++)
                    {
                        JSONObject eachData = cats[ww];
                        ItemData.Cat myNewCat = new ItemData.Cat();
                        myNewCat.id = eachData.GetField("id").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                        myNewCat.nameFa = eachData.GetField("nameFa").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                        myNewCat.nameEn = eachData.GetField("nameEn").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                        myNewCat.nameAr = eachData.GetField("nameAr").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                        myNewCat.parId = eachData.GetField("parId").ToString().Trim().Replace("\"", "").Replace("\\/", "/");


                        newAppData.myCats.Add(myNewCat);
                    }
                    newApp.SetActive(true);
                    newAppData.Load();
                }
                else
                {
                    // Reads only the id, picture address and three names. It gets no developer
                    // object and an empty category list.
                    GameObject newApp = Instantiate(refDevBtn);
                    newApp.transform.SetParent(refDevBtn.transform.parent);
                    newApp.transform.localPosition = refDevBtn.transform.localPosition;
                    newApp.transform.localRotation = refDevBtn.transform.localRotation;
                    newApp.transform.localScale = refDevBtn.transform.localScale;
                    eachAr newAppData = newApp.GetComponent<eachAr>();
                    newAppData.isPage = true;
                    newAppData.id = item.GetField("id").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                    newApp.name = "1"+newAppData.id; 
                    newAppData.picAddress = item.GetField("picAddress").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                    newAppData.nameFa = item.GetField("nameFa").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                    newAppData.nameEn = item.GetField("nameEn").ToString().Trim().Replace("\"", "").Replace("\\/", "/");                    
                    newAppData.nameAr = item.GetField("nameAr").ToString().Trim().Replace("\"", "").Replace("\\/", "/");

                    


                    AppBtns.Add(newApp);
                    
                    newAppData.myCats = new List<ItemData.Cat>();
                    
                    newApp.SetActive(true);
                    newAppData.Load();
                }

            }
            // Hidden only after all results are built. An empty reply still leaves nothingFound
            // showing.
            Loading.SetActive(false);
        }
        else
        {
            // A failed request shows the server error and the tryAgain object, which leads to
            // tryAgainSearch.
            menuMgr.ShowError(ErrorManager.Errors.ServerError);
            
            Loading.SetActive(false);
            tryAgain.SetActive(true);
        }
        // Reached on both paths, so the request is released whether or not it succeeded.
        w.Dispose();

        // Restores the input and hides SearchInd after either outcome.
        inpSearch.interactable = true;
        inpSearch.shouldHideMobileInput = true;
        inpSearch.enabled = true;
        SearchInd.SetActive(false);
    }

    /// <summary>
    /// Stores the index as order for the next search without starting one, then highlights only the
    /// matching button. With index 2 of three buttons, buttons 0 and 1 get SelectSp[0] and button 2
    /// gets SelectSp[1]. An index outside the array is still stored but leaves every button
    /// unselected.
    /// </summary>
    public void ChangeOrder(int index)
    {
        order = index.ToString();
        for(int i = 0;i < imgBtns.Length;i++)
        {
            if(i == index)
            {
                imgBtns[i].sprite = SelectSp[1];
                txtBtns[i].color = btnTextColors[1];
            }
            else
            {
                imgBtns[i].sprite = SelectSp[0];
                txtBtns[i].color = btnTextColors[0];
            }
        }
    }

}

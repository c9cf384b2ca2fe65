/*
 * Drives the app's screen navigation, QR scanning and AR viewing from one MonoBehaviour. Each
 * navigation method hides the current top page, then shows or clones the next one. It moves that
 * page next to the footer in the UI sibling order and pushes it onto three parallel lists (page
 * object, kind, header name) that BackManager later pops together. Fixed scene panels are pushed
 * with kind 0 and only hidden on back. AR page, project and developer views are cloned from
 * templates, cached for reuse, pushed with kind 1 and destroyed on back unless still stacked lower
 * down. ShowAr swaps the menu for the AR root, and _ShowAr downloads an asset bundle checked by a
 * stored hash and CRC and binds its prefabs to the image tracker.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BarcodeScanner;
using BarcodeScanner.Scanner;
using System;
using easyar;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// GetComponent is called on this GameObject for DataManager, SearchScript, RegisterManager and
/// EditProfileManager with no null checks, so those components must sit beside this one, and every
/// public panel, footer, slider and manager reference must be assigned in the Inspector.
/// </summary>
public class MenuManagerAr : MonoBehaviour
{


    /// <summary>
    /// Header for each stacked page, index-aligned with prePages and prePagesKind. BackManager
    /// removes the last element of all three at once and restores headerName from the new last
    /// entry, so any method that pushes a page must push to all three or the lists drift apart.
    /// </summary>
    public List<HeaderName> preHeaderName;
    /// <summary>
    /// Navigation stack whose last element is the page on screen; Start replaces whatever the
    /// Inspector serialized with an empty list. A reused clone can be pushed more than once, which
    /// is why BackManager compares names before destroying the top entry.
    /// </summary>
    public List<GameObject> prePages;
    /// <summary>
    /// Parallel to prePages: 0 marks a panel that lives in the scene and is only hidden when
    /// popped, 1 marks a view cloned from ViewArPage, ViewAr or ViewDeveloperPage that BackManager
    /// may destroy.
    /// </summary>
    public List<int> prePagesKind;
    /// <summary>
    /// Cache of cloned developer views, searched by DeveloperPageScript.Id before a new clone is
    /// made. BackManager destroys clones without removing them from these caches; a destroyed Unity
    /// object compares equal to null, so every search loop here skips null entries before calling
    /// GetComponent.
    /// </summary>
    public List<GameObject> developers;
    /// <summary>
    /// Cache of cloned project views, matched by ArPageMgr.id converted to a string.
    /// </summary>
    public List<GameObject> projects;
    /// <summary>
    /// Cache of cloned AR page views, matched by ArPage.Id.
    /// </summary>
    public List<GameObject> ars;

    /// <summary>
    /// Scene panels switched by the Show methods. Most of those methods list the panels one by one,
    /// so a panel added here stays visible under other pages unless each of them turns it off too.
    /// </summary>
    public GameObject splashScreen;
    public GameObject MainMenu;
    public GameObject Games;
    public GameObject Search;
    public GameObject cat;
    /// <summary>
    /// The Show methods never deactivate myApps; they push it to sibling index 0 behind the other
    /// pages instead. CheckFooter reads a sibling index above 0 as myApps being on screen, and
    /// BackManager leaves a popped myApps active.
    /// </summary>
    public GameObject myApps;
    /// <summary>
    /// Template for project views. Each clone takes its parent, local transform and RectTransform
    /// anchors, offsets and size from it.
    /// </summary>
    public GameObject ViewAr;
    /// <summary>
    /// Template for AR page views; clones are named ar_ plus nameId and stored in ars.
    /// </summary>
    public GameObject ViewArPage;
    /// <summary>
    /// Template for developer views; clones are named developer_ plus nameId and stored in
    /// developers.
    /// </summary>
    public GameObject ViewDeveloperPage;
    public GameObject Register;
    /// <summary>
    /// While Loading, splashScreen or Permittion is active in the hierarchy, BackManager ignores
    /// back presses. The exception is Permittion, which makes the back press quit the application.
    /// </summary>
    public GameObject Loading;
    /// <summary>
    /// Dialog shown by ShowError and closed by BackManager, which checks it right after the AR
    /// view.
    /// </summary>
    public GameObject Error;
    public GameObject Setting;
    public GameObject editProfile;
    public GameObject AboutUs;
    /// <summary>
    /// menu holds the 2D interface and ar the AR view. ShowAr turns menu off and ar on; BackManager
    /// reverses that before it handles any other back action.
    /// </summary>
    public GameObject menu;
    public GameObject ar;
    /// <summary>
    /// Parent under which _ShowAr places each prefab instantiated from the downloaded bundle and
    /// its refAr companion.
    /// </summary>
    public GameObject imgTargetPar;
    /// <summary>
    /// ShowAr sets exactly one of selectedPage and selectedPageMy and clears the other. _ShowAr,
    /// Detect and _Detect test selectedPage first and fall back to selectedPageMy, so calling them
    /// with both null throws.
    /// </summary>
    public PageData selectedPage;
    public EachMyApp selectedPageMy;
    /// <summary>
    /// Image tracker assigned to every ImageTargetController that _ShowAr configures.
    /// </summary>
    public ImageTrackerBehaviour tracker;
    /// <summary>
    /// Template cloned once per bundle prefab; the clone takes over the prefab's first child and
    /// becomes the active tracked object.
    /// </summary>
    public GameObject refAr;
    /// <summary>
    /// Most Show methods call ToggleMenu when IsOut is true, so opening a page also closes the
    /// slide-out menu.
    /// </summary>
    public MenuSliderScript menuSlider;
    public footerManager footer;
    public GameObject Qr;
    /// <summary>
    /// RawImage that shows the scanner camera texture; OnReady sets its rotation, scale and
    /// texture, and SetQrResolution resizes it.
    /// </summary>
    public RawImage imgCam;
    public PermitionManager permittionScript;
    public GameObject Permittion;
    /// <summary>
    /// Header label; each assignment here passes headerName.ToString() through
    /// LanguageManager.GetMyName.
    /// </summary>
    public TextMeshProUGUI lblHeader;
    public LanguageManager lang;
    /// <summary>
    /// Search bar that Update and the Show methods move between MainPlaceForSearch and
    /// SearchPlaceForSearch, with a different anchored y offset for each parent.
    /// </summary>
    public GameObject SearchPlace;
    public Transform MainPlaceForSearch;
    public Transform SearchPlaceForSearch;
    public  TMP_InputField inpSearch;

    /// <summary>
    /// The field has the same name as the BarcodeScanner namespace, which is why types from that
    /// namespace are written fully qualified here. Start creates it, Update ticks it while Qr is
    /// active, and StartScanner arms one scan at a time.
    /// </summary>
    BarcodeScanner.IScanner BarcodeScanner;
    private float RestartTime;

    /// <summary>
    /// Update shows this button only when the top page carries ArPage, ArPageMgr or
    /// DeveloperPageScript, the three types SharePageQr can forward to.
    /// </summary>
    public GameObject ShareBtn;
    
    /// <summary>
    /// Incremented before each clone is named, so starting from 0 the first clone gets suffix 1,
    /// the next 2, across all three kinds. BackManager tells a reused clone from a different one by
    /// name, which depends on these suffixes being distinct.
    /// </summary>
    public int nameId = 0;

    /// <summary>
    /// Header of the page on screen; BackManager restores it from preHeaderName after a pop, and
    /// OnLanguageChanged re-translates it.
    /// </summary>
    public HeaderName headerName = HeaderName.Main;

    /// <summary>
    /// Makes OnApplicationFocus skip its first call, so the permission check is left to StartApp at
    /// launch.
    /// </summary>
    private bool firstTime = true;

    /// <summary>
    /// Canvas whose rect size times local scale gives the screen size that SetQrResolution grows
    /// the camera image to cover.
    /// </summary>
    public RectTransform menuCanvasRectTransform;

    private float startQr;



    /// <summary>
    /// Member names, not numeric values, are the keys passed to LanguageManager.GetMyName through
    /// ToString(), so renaming a member changes which text the header shows. None is used for the
    /// Qr and Register pages.
    /// </summary>
    public enum HeaderName
    {
        None = 0,
        Main = 1,
        MyApps = 2,
        Games = 3,
        Search = 4,
        Cats = 5,
        ARCatDev = 6,
        ARPage = 7,
        Setting = 8,
        Profile = 9,
        aboutus = 10
    }
    // Start is called before the first frame update
    void Start()
    {
        // Allows both portrait orientations to auto-rotate.
        Screen.autorotateToPortrait = true;
        Screen.autorotateToPortraitUpsideDown = true;
        // Syncs rendering to every vertical blank of the display.
        QualitySettings.vSyncCount = 1;
        // Replacing the serialized lists makes the navigation stack and clone caches start empty
        // on each run.
        this.prePages = new List<GameObject>();
        this.prePagesKind = new List<int>();
        this.preHeaderName = new List<HeaderName>();
        this.developers = new List<GameObject>();
        this.projects = new List<GameObject>();
        this.ars = new List<GameObject>();
        // ShowSplashScreen deactivates Qr together with the other panels.
        ShowSplashScreen();
        // Re-enables Qr right after the splash hid it, so Update keeps calling
        // BarcodeScanner.Update during the splash; StartApp hides Qr again.
        Qr.SetActive(true);
        // Invoke finds StartApp by its string name after 4 seconds, so renaming the method stops
        // the app from leaving the splash screen.
        this.Invoke("StartApp",4);


        // Every page is later moved to the footer's sibling index minus one, so it is drawn under
        // the footer, which Unity UI draws later.
        footer.GetComponent<RectTransform>().SetSiblingIndex(8);

        	
		// Create a basic scanner
		BarcodeScanner = new BarcodeScanner.Scanner.Scanner();
		// Starts the device camera before any scan is requested, so the preview can be ready by
		// the time ShowQr calls StartScanner.
		BarcodeScanner.Camera.Play();

		// Display the camera texture through a RawImage
		BarcodeScanner.OnReady += (sender, arg) => {
			Debug.Log("cam is ready");
			// Display the camera texture through a RawImage
			imgCam.transform.localEulerAngles = BarcodeScanner.Camera.GetEulerAngles ();
			imgCam.transform.localScale = BarcodeScanner.Camera.GetScale ();
			imgCam.texture = BarcodeScanner.Camera.Texture;
            StartCoroutine(SetQrResolution());
		};
		
		// Track status of the scanner
		BarcodeScanner.StatusChanged += (sender, arg) => {
			
			Debug.Log ("Status: " + BarcodeScanner.Status);
		};

    }
/// <summary>
/// Sets imgCam's height from its width and the camera aspect, then enlarges both sides by 1% per
/// fixed update until the image covers the canvas. Example: width 1000 and a 640x480 camera give
/// height 1000*480/640 = 750, computed in float. Against a canvas 1080 wide at scale 1, eight steps
/// reach about 1082.9 by 812.2.
/// </summary>
IEnumerator SetQrResolution()
    {
        RectTransform rect = imgCam.GetComponent<RectTransform>();
        float height = rect.sizeDelta.x * BarcodeScanner.Camera.Height / BarcodeScanner.Camera.Width;
        Debug.Log(rect.sizeDelta.x + " --- " + BarcodeScanner.Camera.Height + " --- " + BarcodeScanner.Camera.Width + " --- " + height);
        rect.sizeDelta = new Vector2(rect.sizeDelta.x, height);
        float CurrentScreenWidth = menuCanvasRectTransform.rect.width * menuCanvasRectTransform.localScale.x;
        float CurrentScreenHeght = menuCanvasRectTransform.rect.height * menuCanvasRectTransform.localScale.y;
        // Multiplying sizeDelta as a whole scales both axes, so the camera aspect set above is
        // kept while growing.
        while (rect.sizeDelta.x < CurrentScreenWidth)
        {
            rect.sizeDelta *= 1.01f;
            yield return new WaitForFixedUpdate();
        }
        // After the width covers the screen, keeps growing until the height does too; on a tall
        // portrait canvas this pushes the width past the screen edges.
        while (rect.sizeDelta.y < CurrentScreenHeght)
        {
            rect.sizeDelta *= 1.01f;
            yield return new WaitForFixedUpdate();
        }
    }
    /// <summary>
    /// Arms one scan whose callback turns a QR value into a page. ShowQr calls it, and BackManager
    /// calls it again when a page named Qr becomes the top of the stack.
    /// </summary>
    private void StartScanner()
	{
		BarcodeScanner.Scan((barCodeType, barCodeValue) => {
            
			// Stopping inside the callback ends the scan, so one code is handled per StartScanner
			// call.
			BarcodeScanner.Stop();
            try
            {
                Debug.Log("Found: " + barCodeType + " / " + barCodeValue);

                // Only codes containing DataManager.WebFolder are treated as app links; any other
                // code pops the QR page through BackManager and shows the QrCode error.
                if (barCodeValue.Contains(GetComponent<DataManager>().WebFolder))
                {


                    // Hides the QR page but leaves it on the stack, so backing out of the opened
                    // page returns to it and BackManager restarts the scanner.
                    prePages[prePages.Count - 1].SetActive(false);
                    // Underscore-separated ids are read from positions 1 to 4. Example:
                    // "<WebFolder>_12_3_7_0" yields project 12, category 3, developer 7, page 0. A
                    // value with fewer parts or non-numeric ids throws and is handled by the catch
                    // below.
                    string[] id = barCodeValue.Split('_');
                    int projId = int.Parse(id[1]);
                    int catId = int.Parse(id[2]);
                    int devId = int.Parse(id[3]);
                    int pageId = int.Parse(id[4]);

                    footer.SelectNone();
                    // pageId wins over projId, which wins over devId: a positive pageId opens an
                    // AR page, else a positive projId opens a project, else the developer view
                    // opens.
                    if (pageId > 0)
                    {
                        bool tmpExit = false;
                        // Every cached clone with a matching Id is brought forward and pushed.
                        // Matching is by string, so "7" and "07" count as different ids.
                        for (int i = 0; i < ars.Count; i++)
                        {
                            if (ars[i] != null && ars[i].GetComponent<ArPage>().Id == pageId.ToString())
                            {
                                tmpExit = true;
                                // Places the reused view at the footer's sibling index minus one,
                                // so it is drawn above the other pages and under the footer.
                                ars[i].GetComponent<RectTransform>().SetSiblingIndex(footer.GetComponent<RectTransform>().GetSiblingIndex() - 1);
                                prePagesKind.Add(1);
                                prePages.Add(ars[i]);
                                headerName = HeaderName.ARPage;
                                preHeaderName.Add(headerName);
                                lblHeader.text = lang.GetMyName(headerName.ToString());
                                ars[i].SetActive(true);
                            }
                        }
                        if (!tmpExit)
                        {
                            // Clones the template, and the unique name given next is what
                            // BackManager later compares.
                            GameObject pObj = Instantiate(ViewArPage);
                            nameId++;
                            pObj.name = "ar_" + nameId;
                            // SetParent keeps the world position by default, which changes local
                            // values; the lines below copy the template's local transform and
                            // RectTransform fields so the clone lays out like the template.
                            pObj.transform.SetParent(ViewArPage.transform.parent);
                            pObj.transform.localPosition = ViewArPage.transform.localPosition;
                            pObj.transform.localRotation = ViewArPage.transform.localRotation;
                            pObj.transform.localScale = ViewArPage.transform.localScale;
                            pObj.GetComponent<RectTransform>().SetSiblingIndex(footer.GetComponent<RectTransform>().GetSiblingIndex() - 1);
                            pObj.GetComponent<RectTransform>().sizeDelta = ViewArPage.GetComponent<RectTransform>().sizeDelta;
                            pObj.GetComponent<RectTransform>().anchorMax = ViewArPage.GetComponent<RectTransform>().anchorMax;
                            pObj.GetComponent<RectTransform>().anchorMin = ViewArPage.GetComponent<RectTransform>().anchorMin;
                            pObj.GetComponent<RectTransform>().offsetMax = ViewArPage.GetComponent<RectTransform>().offsetMax;
                            pObj.GetComponent<RectTransform>().offsetMin = ViewArPage.GetComponent<RectTransform>().offsetMin;


                            // GetComponentInChildren also searches the clone's root, so ArPage may
                            // sit on the root or on any child.
                            pObj.GetComponentInChildren<ArPage>().Id = pageId.ToString();
                            prePagesKind.Add(1);
                            prePages.Add(pObj);
                            preHeaderName.Add(HeaderName.ARPage);
                            pObj.SetActive(true);
                            ars.Add(pObj);
                            pObj.SetActive(true);
                        }


                    }
                    else if (projId > 0)
                    {
                        // Same reuse-or-clone pattern for projects; the clone also receives the
                        // category and developer ids parsed from the code.
                        bool tmpExit = false;
                        for (int i = 0; i < projects.Count; i++)
                        {
                            if (projects[i] != null && projects[i].GetComponent<ArPageMgr>().id.ToString() == projId.ToString())
                            {
                                tmpExit = true;
                                projects[i].GetComponent<RectTransform>().SetSiblingIndex(footer.GetComponent<RectTransform>().GetSiblingIndex() - 1);
                                prePagesKind.Add(1);
                                prePages.Add(projects[i]);
                                headerName = HeaderName.ARPage;
                                preHeaderName.Add(headerName);
                                lblHeader.text = lang.GetMyName(headerName.ToString());
                                projects[i].SetActive(true);
                            }
                        }
                        if (!tmpExit)
                        {
                            GameObject pObj = Instantiate(ViewAr);
                            nameId++;
                            pObj.name = "project_" + nameId;
                            pObj.transform.SetParent(ViewAr.transform.parent);
                            pObj.transform.localPosition = ViewAr.transform.localPosition;
                            pObj.transform.localRotation = ViewAr.transform.localRotation;
                            pObj.transform.localScale = ViewAr.transform.localScale;
                            pObj.GetComponent<RectTransform>().SetSiblingIndex(footer.GetComponent<RectTransform>().GetSiblingIndex() - 1);
                            pObj.GetComponent<RectTransform>().sizeDelta = ViewAr.GetComponent<RectTransform>().sizeDelta;
                            pObj.GetComponent<RectTransform>().anchorMax = ViewAr.GetComponent<RectTransform>().anchorMax;
                            pObj.GetComponent<RectTransform>().anchorMin = ViewAr.GetComponent<RectTransform>().anchorMin;
                            pObj.GetComponent<RectTransform>().offsetMax = ViewAr.GetComponent<RectTransform>().offsetMax;
                            pObj.GetComponent<RectTransform>().offsetMin = ViewAr.GetComponent<RectTransform>().offsetMin;


                            pObj.GetComponentInChildren<ArPageMgr>().catId = catId;
                            pObj.GetComponentInChildren<ArPageMgr>().devId = devId;
                            pObj.GetComponentInChildren<ArPageMgr>().id = projId;
                            prePagesKind.Add(1);
                            prePages.Add(pObj);
                            preHeaderName.Add(HeaderName.ARPage);
                            pObj.SetActive(true);
                            pObj.SetActive(true);
                            projects.Add(pObj);
                        }

                    }
                    else
                    {
                        // Reached when pageId and projId are both zero or negative, so the
                        // developer id decides what opens.
                        bool tmpExit = false;
                        for (int i = 0; i < developers.Count; i++)
                        {
                            if (developers[i] != null && developers[i].GetComponent<DeveloperPageScript>().Id == devId.ToString())
                            {
                                tmpExit = true;
                                developers[i].GetComponent<RectTransform>().SetSiblingIndex(footer.GetComponent<RectTransform>().GetSiblingIndex() - 1);
                                prePagesKind.Add(1);
                                prePages.Add(developers[i]);
                                headerName = HeaderName.ARPage;
                                preHeaderName.Add(headerName);
                                lblHeader.text = lang.GetMyName(headerName.ToString());
                                developers[i].SetActive(true);
                            }
                        }
                        if (!tmpExit)
                        {
                            GameObject pObj = Instantiate(ViewDeveloperPage);
                            nameId++;
                            pObj.name = "developer_" + nameId;
                            pObj.transform.SetParent(ViewDeveloperPage.transform.parent);
                            pObj.transform.localPosition = ViewDeveloperPage.transform.localPosition;
                            pObj.transform.localRotation = ViewDeveloperPage.transform.localRotation;
                            pObj.transform.localScale = ViewDeveloperPage.transform.localScale;
                            pObj.GetComponent<RectTransform>().SetSiblingIndex(footer.GetComponent<RectTransform>().GetSiblingIndex() - 1);
                            pObj.GetComponent<RectTransform>().sizeDelta = ViewDeveloperPage.GetComponent<RectTransform>().sizeDelta;
                            pObj.GetComponent<RectTransform>().anchorMax = ViewDeveloperPage.GetComponent<RectTransform>().anchorMax;
                            pObj.GetComponent<RectTransform>().anchorMin = ViewDeveloperPage.GetComponent<RectTransform>().anchorMin;
                            pObj.GetComponent<RectTransform>().offsetMax = ViewDeveloperPage.GetComponent<RectTransform>().offsetMax;
                            pObj.GetComponent<RectTransform>().offsetMin = ViewDeveloperPage.GetComponent<RectTransform>().offsetMin;



                            pObj.GetComponentInChildren<DeveloperPageScript>().Id = devId.ToString();
                            prePagesKind.Add(1);
                            prePages.Add(pObj);
                            preHeaderName.Add(HeaderName.ARPage);
                            pObj.SetActive(true);
                            developers.Add(pObj);
                        }
                    }

                   
                }
                else
                {

                    // The code did not contain WebFolder: BackManager pops the QR page, then the
                    // QrCode error dialog is shown above the previous page.
                    BackManager();
                    ShowError(ErrorManager.Errors.QrCode);

                }
            }
            catch (Exception ex)
            {
                // Parse failures, too few parts, or a cached view missing the expected component
                // land here and are handled like an unrecognised code.
                Debug.LogWarning( ex.Message);
                BackManager();
                ShowError(ErrorManager.Errors.QrCode);
            }



            // Runs after every scan result, valid or not, because the catch does not rethrow.
            Handheld.Vibrate();
		});
        
	}
    /// <summary>
    /// Finds a LanguageManager in the scene if none was assigned, then re-translates the current
    /// header.
    /// </summary>
    public void OnLanguageChanged()
    {
        if (lang == null)
        {
            lang = FindObjectOfType<LanguageManager>();
        }
        lblHeader.text = lang.GetMyName(headerName.ToString());
    }
    /// <summary>
    /// The bool argument is ignored, so permissions are rechecked on every focus change after the
    /// first, both when focus is gained and when it is lost. The Permittion panel opens whenever
    /// CheckAllPermition returns false.
    /// </summary>
    public void OnApplicationFocus(bool pause)
    {
        if (firstTime)
        {
            firstTime = false;
            return;
        }
        if (!permittionScript.CheckAllPermition())
        {
            Permittion.SetActive(true);
        }
        else
        {
            Permittion.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Ticks the scanner only while the QR panel is active in the hierarchy and the scanner
        // exists.
        if (Qr.activeInHierarchy && BarcodeScanner != null)
        {
            BarcodeScanner.Update();
        }
        // Repositions the search bar every frame from the top page's name, which overrides any
        // placement made elsewhere while the stack is non-empty.
        if (prePages.Count > 0)
        {
            if (prePages[prePages.Count - 1].name == "pnlMain")
            {
                SearchPlace.transform.SetParent(MainPlaceForSearch);
                SearchPlace.GetComponent<RectTransform>().SetSiblingIndex(0);
                SearchPlace.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -89.20013f);
                SearchPlace.SetActive(true);
            }
            else if (prePages[prePages.Count - 1].name == "pnlSearch")
            {
                SearchPlace.transform.SetParent(SearchPlaceForSearch);
                SearchPlace.GetComponent<RectTransform>().SetSiblingIndex(0);
                SearchPlace.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -189.1999f);
                SearchPlace.SetActive(true);
            }
            else
            {
                SearchPlace.SetActive(false);
            }
            // Shows the share button when the top page holds one of the components SharePageQr
            // forwards to.
            if (prePages[prePages.Count - 1].GetComponent<ArPage>() != null || prePages[prePages.Count - 1].GetComponent<ArPageMgr>() != null || prePages[prePages.Count - 1].GetComponent<DeveloperPageScript>() != null)
            {
                ShareBtn.SetActive(true);
            }
            else
            {
                ShareBtn.SetActive(false);
            }
        }
        else
        {
            // With an empty stack, as during the splash, the search bar is shown where it was last
            // parented.
            SearchPlace.SetActive(true);
        }

        // Escape is also what Unity reports for the Android back button, so both routes go through
        // BackManager.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            BackManager();

        }
    }
    /// <summary>
    /// Forwards to the ShareQr of the top page's ArPage, ArPageMgr or DeveloperPageScript, checked
    /// in that order. It expects a non-empty stack, since the last index is read without a count
    /// check.
    /// </summary>
    public void SharePageQr()
    {
        if (prePages[prePages.Count - 1].GetComponent<ArPage>() != null)
        {
            prePages[prePages.Count - 1].GetComponent<ArPage>().ShareQr();
        }
        else if (prePages[prePages.Count - 1].GetComponent<ArPageMgr>() != null)
        {
            prePages[prePages.Count - 1].GetComponent<ArPageMgr>().ShareQr();
        }
        else if (prePages[prePages.Count - 1].GetComponent<DeveloperPageScript>() != null)
        {
            prePages[prePages.Count - 1].GetComponent<DeveloperPageScript>().ShareQr();
        }
    }
    /// <summary>
    /// Shows the splash and hides the listed panels without touching the navigation stack.
    /// </summary>
    public void ShowSplashScreen()
    {
        splashScreen.SetActive(true);
        MainMenu.SetActive(false);
        Games.SetActive(false);
        Search.SetActive(false);
        cat.SetActive(false);
        ViewAr.SetActive(false);
        Register.SetActive(false);
        Loading.SetActive(false);
        Qr.SetActive(false);
        Setting.SetActive(false);
        editProfile.SetActive(false);
        AboutUs.SetActive(false);
        footer.GotHome();

    }
    /// <summary>
    /// Called by Invoke from Start. It pushes MainMenu as the first stack entry, so a back press on
    /// the main screen sees a count of 1 and shows the exit dialog.
    /// </summary>
    public void StartApp()
    {

        splashScreen.SetActive(false);
        MainMenu.SetActive(true);
        Games.SetActive(false);
        Search.SetActive(false);
        cat.SetActive(false);
        ViewAr.SetActive(false);
        Register.SetActive(false);
        Qr.SetActive(false);
        Setting.SetActive(false);
        editProfile.SetActive(false);
        AboutUs.SetActive(false);

        // Sends myApps behind everything; since myApps is never deactivated, this is what hides
        // it.
        myApps.GetComponent<RectTransform>().SetSiblingIndex(0);
        MainMenu.GetComponent<RectTransform>().SetSiblingIndex(footer.GetComponent<RectTransform>().GetSiblingIndex() - 1);
        prePages.Add(MainMenu);
        prePagesKind.Add(0);
        footer.GotHome();
        // Opens the permission panel when CheckAllPermition returns false; while it is active,
        // BackManager quits on back.
        if (!permittionScript.CheckAllPermition())
        {
            Permittion.SetActive(true);
        }
        else
        {
            Permittion.SetActive(false);
        }
        headerName = HeaderName.Main;
        
        preHeaderName.Add(headerName);
        lblHeader.text =lang.GetMyName(headerName.ToString());
    }
    /// <summary>
    /// Pushes MainMenu again without clearing the stack, so returning home from another page keeps
    /// the earlier pages below it for BackManager.
    /// </summary>
    public void ShowMainMenu()
    {
        if (menuSlider.IsOut)
        {
            menuSlider.ToggleMenu();
        }
        splashScreen.SetActive(false);
        MainMenu.SetActive(true);
        SearchPlace.transform.SetParent(MainPlaceForSearch);
        SearchPlace.GetComponent<RectTransform>().SetSiblingIndex(0);
        SearchPlace.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -89.20013f);
        SearchPlace.SetActive(true);
        Games.SetActive(false);
        Search.SetActive(false);
        cat.SetActive(false);
        ViewAr.SetActive(false);
        Register.SetActive(false);
        Qr.SetActive(false);
        Setting.SetActive(false);
        editProfile.SetActive(false);
        AboutUs.SetActive(false);

        myApps.GetComponent<RectTransform>().SetSiblingIndex(0);
        MainMenu.GetComponent<RectTransform>().SetSiblingIndex(footer.GetComponent<RectTransform>().GetSiblingIndex() - 1);
        prePages.Add(MainMenu);
        prePagesKind.Add(0);
        footer.GotHome();
        headerName = HeaderName.Main;
        
        preHeaderName.Add(headerName);
        lblHeader.text = lang.GetMyName(headerName.ToString());
    }
    /// <summary>
    /// Shows the categories panel and pushes it as a kind-0 page with the Cats header.
    /// </summary>
    public void ShowCats()
    {
        if (menuSlider.IsOut)
        {
            menuSlider.ToggleMenu();
        }

        splashScreen.SetActive(false);
        MainMenu.SetActive(false);
        Games.SetActive(false);
        Search.SetActive(false);
        cat.SetActive(true);
        ViewAr.SetActive(false);
        Register.SetActive(false);
        Qr.SetActive(false);
        Setting.SetActive(false);
        editProfile.SetActive(false);
        AboutUs.SetActive(false);
        myApps.GetComponent<RectTransform>().SetSiblingIndex(0);
        cat.GetComponent<RectTransform>().SetSiblingIndex(footer.GetComponent<RectTransform>().GetSiblingIndex() - 1);
        prePages.Add(cat);
        prePagesKind.Add(0);
        footer.GoCats();
        headerName = HeaderName.Cats;
        
        preHeaderName.Add(headerName);
        lblHeader.text = lang.GetMyName(headerName.ToString());

    }

    /// <summary>
    /// Shows the games panel and pushes it as a kind-0 page with the Games header.
    /// </summary>
    public void ShowGames()
    {
        if (menuSlider.IsOut)
        {
            menuSlider.ToggleMenu();
        }
        splashScreen.SetActive(false);
        MainMenu.SetActive(false);
        Games.SetActive(true);
        Search.SetActive(false);
        cat.SetActive(false);
        ViewAr.SetActive(false);
        Register.SetActive(false);
        Qr.SetActive(false);
        Setting.SetActive(false);
        editProfile.SetActive(false);
        AboutUs.SetActive(false);
        myApps.GetComponent<RectTransform>().SetSiblingIndex(0);
        Games.GetComponent<RectTransform>().SetSiblingIndex(footer.GetComponent<RectTransform>().GetSiblingIndex() - 1);
        prePages.Add(Games);
        prePagesKind.Add(0);
        footer.GoGame();
        headerName = HeaderName.Games;
        
        preHeaderName.Add(headerName);
        lblHeader.text = lang.GetMyName(headerName.ToString());

    }
    /// <summary>
    /// Brings myApps in front of the other pages by sibling order instead of activating it, and
    /// pushes it as a kind-0 page.
    /// </summary>
    public void ShowmyApps()
    {
        if (menuSlider.IsOut)
        {
            menuSlider.ToggleMenu();
        }
        splashScreen.SetActive(false);
        MainMenu.SetActive(false);
        Games.SetActive(false);
        Search.SetActive(false);
        cat.SetActive(false);
        ViewAr.SetActive(false);
        Register.SetActive(false);
        Qr.SetActive(false);
        Setting.SetActive(false);
        editProfile.SetActive(false);
        AboutUs.SetActive(false);
        myApps.GetComponent<RectTransform>().SetSiblingIndex(footer.GetComponent<RectTransform>().GetSiblingIndex() - 1);
        prePages.Add(myApps);
        prePagesKind.Add(0);
        footer.GoMyApps();
        headerName = HeaderName.MyApps;
        

        preHeaderName.Add(headerName);
        lblHeader.text = lang.GetMyName(headerName.ToString());
    }
    /// <summary>
    /// Shows the QR panel, pushes it with header None, clears the footer selection and arms a scan.
    /// </summary>
    public void ShowQr()
    {
        if (menuSlider.IsOut)
        {
            menuSlider.ToggleMenu();
        }
        splashScreen.SetActive(false);
        MainMenu.SetActive(false);
        Games.SetActive(false);
        Search.SetActive(false);
        cat.SetActive(false);
        ViewAr.SetActive(false);
        Register.SetActive(false);
        Qr.SetActive(true);
        Setting.SetActive(false);
        editProfile.SetActive(false);
        AboutUs.SetActive(false);
        myApps.GetComponent<RectTransform>().SetSiblingIndex(0);
        Qr.GetComponent<RectTransform>().SetSiblingIndex(footer.GetComponent<RectTransform>().GetSiblingIndex() - 1);
        prePages.Add(Qr);
        prePagesKind.Add(0);
        headerName = HeaderName.None;
        
        preHeaderName.Add(headerName);
        lblHeader.text = lang.GetMyName(headerName.ToString());
        footer.SelectNone();
        StartScanner();
    }
    /// <summary>
    /// Shows the settings panel as a kind-0 page with no footer tab selected.
    /// </summary>
    public void ShowSettings()
    {
        if (menuSlider.IsOut)
        {
            menuSlider.ToggleMenu();
        }
        splashScreen.SetActive(false);
        MainMenu.SetActive(false);
        Games.SetActive(false);
        Search.SetActive(false);
        cat.SetActive(false);
        ViewAr.SetActive(false);
        Register.SetActive(false);
        Qr.SetActive(false);
        Setting.SetActive(true);
        editProfile.SetActive(false);
        AboutUs.SetActive(false);
        myApps.GetComponent<RectTransform>().SetSiblingIndex(0);
        Setting.GetComponent<RectTransform>().SetSiblingIndex(footer.GetComponent<RectTransform>().GetSiblingIndex() - 1);
        prePages.Add(Setting);
        prePagesKind.Add(0);
        footer.SelectNone();
        headerName = HeaderName.Setting;
        
        preHeaderName.Add(headerName);
        lblHeader.text = lang.GetMyName(headerName.ToString());
    }
    /// <summary>
    /// Does nothing while Search is already active in the hierarchy, so repeated taps do not stack
    /// duplicate Search entries.
    /// </summary>
    public void ShowSearch()
    {
        if (!Search.activeInHierarchy)
        {
            if (menuSlider.IsOut)
            {
                menuSlider.ToggleMenu();
            }
            splashScreen.SetActive(false);
            Games.SetActive(false);
            Search.SetActive(true);
            SearchPlace.SetActive(true);
            // Moves the search bar under the search page's holder at its own y offset, the same
            // placement Update applies while pnlSearch is on top.
            SearchPlace.transform.SetParent(SearchPlaceForSearch);
            SearchPlace.GetComponent<RectTransform>().SetSiblingIndex(0);
            SearchPlace.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -189.1999f);
            MainMenu.SetActive(false);
            cat.SetActive(false);
            ViewAr.SetActive(false);
            Register.SetActive(false);
            Qr.SetActive(false);
            Setting.SetActive(false);
            editProfile.SetActive(false);
            AboutUs.SetActive(false);
            myApps.GetComponent<RectTransform>().SetSiblingIndex(0);
            Search.GetComponent<RectTransform>().SetSiblingIndex(footer.GetComponent<RectTransform>().GetSiblingIndex() - 1);
            
            prePages.Add(Search);
            prePagesKind.Add(0);
            footer.SelectNone();
            
            // Lets SearchScript reset its own state each time the search page opens.
            GetComponent<SearchScript>().GoOut();
            headerName = HeaderName.Search;
            
            preHeaderName.Add(headerName);
            lblHeader.text = lang.GetMyName(headerName.ToString());
        }
    }
    /// <summary>
    /// Shows the profile editor as a kind-0 page with the Profile header.
    /// </summary>
    public void ShowEditProfile()
    {
        if (menuSlider.IsOut)
        {
            menuSlider.ToggleMenu();
        }
        splashScreen.SetActive(false);
        MainMenu.SetActive(false);
        Games.SetActive(false);
        Search.SetActive(false);
        cat.SetActive(false);
        ViewAr.SetActive(false);
        Register.SetActive(false);
        Qr.SetActive(false);
        Setting.SetActive(false);
        editProfile.SetActive(true);
        AboutUs.SetActive(false);
       
        myApps.GetComponent<RectTransform>().SetSiblingIndex(0);
        editProfile.GetComponent<RectTransform>().SetSiblingIndex(footer.GetComponent<RectTransform>().GetSiblingIndex() - 1);

        prePages.Add(editProfile);
        prePagesKind.Add(0);
        footer.SelectNone();
        headerName = HeaderName.Profile;
        
        preHeaderName.Add(headerName);
        lblHeader.text = lang.GetMyName(headerName.ToString());
    }
    /// <summary>
    /// Shows the about page. It hides the search bar itself, and the footer is set to the home tab.
    /// </summary>
    public void ShowAboutus()
    {
        if (menuSlider.IsOut)
        {
            menuSlider.ToggleMenu();
        }
        splashScreen.SetActive(false);
        MainMenu.SetActive(false);
        SearchPlace.SetActive(false);
        Games.SetActive(false);
        Search.SetActive(false);
        cat.SetActive(false);
        ViewAr.SetActive(false);
        Register.SetActive(false);
        Qr.SetActive(false);
        Setting.SetActive(false);
        editProfile.SetActive(false);
        AboutUs.SetActive(true);
        myApps.GetComponent<RectTransform>().SetSiblingIndex(0);
        AboutUs.GetComponent<RectTransform>().SetSiblingIndex(footer.GetComponent<RectTransform>().GetSiblingIndex() - 1);
        prePages.Add(AboutUs);
        prePagesKind.Add(0);
        footer.GotHome();
        headerName = HeaderName.aboutus;

        preHeaderName.Add(headerName);
        lblHeader.text = lang.GetMyName(headerName.ToString());
    }

    /// <summary>
    /// Syncs the footer tab with what is visible, checking home, games, categories and then myApps
    /// in that order. myApps counts as visible when its sibling index is above 0. When none match,
    /// the footer keeps its current selection.
    /// </summary>
    public void CheckFooter()
    {
      
        if (MainMenu.activeInHierarchy)
        {
            footer.GotHome();
        }
        else if (Games.activeInHierarchy)
        {
            footer.GoGame();
        }
        else if (cat.activeInHierarchy)
        {
            footer.GoCats();
        }
        else if (myApps.GetComponent<RectTransform>().GetSiblingIndex() > 0)
        {
            footer.GoMyApps();
        }
    }
    /// <summary>
    /// Opens Register on top of the current page without hiding it or changing sibling order, then
    /// lets RegisterManager load its data.
    /// </summary>
    public void ShowRegister()
    {
        if (menuSlider.IsOut)
        {
            menuSlider.ToggleMenu();
        }
        prePages.Add(Register);
        prePagesKind.Add(0);
        Register.SetActive(true);
        GetComponent<RegisterManager>().Load();
        footer.SelectNone();
        headerName = HeaderName.None;
        
        preHeaderName.Add(headerName);
        lblHeader.text = lang.GetMyName(headerName.ToString());
    }

    /// <summary>
    /// Handles back presses in priority order: leave the AR view, close the error dialog, close the
    /// slide-out menu, offer the exit dialog on the last page, otherwise pop one page. After any of
    /// these it reloads the profile editor if visible and resyncs the footer.
    /// </summary>
    public void BackManager()
    {

        if (!splashScreen.activeInHierarchy && !Loading.activeInHierarchy && !Permittion.activeInHierarchy)
        {
            // Leaving AR brings back the menu and clears both selections; the objects created by
            // _ShowAr stay until the next _ShowAr call destroys them.
            if (ar.activeInHierarchy)
            {

                menu.SetActive(true);
                ar.SetActive(false);
                selectedPage = null;
                selectedPageMy = null;

            }
            else if (Error.activeInHierarchy)
            {

                Error.SetActive(false);

            }
            else if (menuSlider.IsOut)
            {
                menuSlider.ToggleMenu();
            }
            else if (prePages.Count == 1)
            {
                // On the last page, scans the my-apps entries for a visible download indicator to
                // choose which exit dialog to show.
                MyAppsManager MY = myApps.GetComponent<MyAppsManager>();
                bool downloading = false;
                for (int i = 0; i < MY.myApps.Count; i++)
                {
                    if (MY.myApps[i] != null && MY.myApps[i].GetComponent<EachMyApp>().download.activeInHierarchy)
                    {
                        downloading = true;
                    }
                }

                if (downloading)
                {
                    ShowError(ErrorManager.Errors.ExitDialogWhileCache);
                }
                else
                {
                    ShowError(ErrorManager.Errors.ExitDialog);
                }

            }else
            {
                // Kind-0 pages are only hidden. A page named pnlMyApps stays active and is hidden
                // by sibling order, a page named Qr also stops the scanner, and viewRate is hidden
                // without being sent to the back.
                if (prePagesKind[prePagesKind.Count - 1] == 0){
                    if(prePages[prePages.Count-1].name.Trim() == "viewRate")
                {
                       prePages[prePages.Count - 1].SetActive(false);

                }
                else if (prePages[prePages.Count - 1].name.Trim() != "pnlMyApps" && prePages[prePages.Count - 1].name.Trim() != "Qr")
                    {
                        prePages[prePages.Count - 1].SetActive(false);
                        prePages[prePages.Count - 1].GetComponent<RectTransform>().SetSiblingIndex(0);
                    }
                    else if (prePages[prePages.Count - 1].name.Trim() == "Qr")
                    {
                        BarcodeScanner.Stop();
                        prePages[prePages.Count - 1].SetActive(false);
                    }
                 if (prePages[prePages.Count -1].name.Trim() == "viewRate")
                    {
                        prePages[prePages.Count - 1].SetActive(false);
                    }
                }
                else
                {
                    // A kind-1 clone is destroyed only when no lower stack entry has the same
                    // name; otherwise it is the same reused object, so it is only hidden. Example:
                    // project_3 opened, then ar_4, then project_3 again gives a stack with
                    // project_3 twice, so popping the top one just hides it.
                    bool notElsewhereInStack = true;
                    for (int j = 0; j < prePages.Count -1; j++)
                    {
                        if (prePages[prePages.Count - 1].name.Trim() == prePages[j].name.Trim())
                        {
                            notElsewhereInStack = false;
                        }
                    }
                    if (notElsewhereInStack)
                    {
                        Destroy(prePages[prePages.Count - 1].gameObject);
                    }
                    else
                    {
                        prePages[prePages.Count - 1].GetComponent<RectTransform>().SetSiblingIndex(0);
                        prePages[prePages.Count - 1].SetActive(false);
                    }
                    
                }
                
                // Pops all three parallel lists together to keep them index-aligned.
                prePagesKind.RemoveAt(prePagesKind.Count - 1);
                prePages.RemoveAt(prePages.Count - 1);
                preHeaderName.RemoveAt(preHeaderName.Count - 1);
                // An emptied stack goes back through ShowMainMenu, which pushes MainMenu again.
                if (prePages.Count == 0)
                {
                    ShowMainMenu();
                }
                else
                {
                    // Reactivates the new top page and takes its header from the entry that was
                    // pushed with it.
                    prePages[prePages.Count - 1].SetActive(true);
                    headerName = preHeaderName[preHeaderName.Count - 1];
                    if (prePages[prePages.Count - 1].name.Trim() != "pnlMyApps")
                    {
                        myApps.GetComponent<RectTransform>().SetSiblingIndex(0);
                    }
                    // An ArPage reloads only when its DownloadInd is not shown; an ArPageMgr
                    // reloads every time it returns to the top.
                    if (prePages[prePages.Count - 1].GetComponent<ArPage>() != null)
                    {
                        if (!prePages[prePages.Count - 1].GetComponent<ArPage>().DownloadInd.activeInHierarchy)
                        {
                            prePages[prePages.Count - 1].GetComponent<ArPage>().Load();
                        }
                        lblHeader.text = lang.GetMyName(headerName.ToString());
                    }
                    else if (prePages[prePages.Count - 1].GetComponent<ArPageMgr>() != null)
                    {
                        prePages[prePages.Count - 1].GetComponent<ArPageMgr>().Load();
                    }
                    else
                    {
                        lblHeader.text = lang.GetMyName(headerName.ToString());
                    }

                    // Returning to a page named Qr arms a new scan, since the previous scan was
                    // stopped in its callback.
                    if (prePages[prePages.Count - 1].name.Trim() == "Qr")
                    {
                        StartScanner();
                    }

                    // Moves the page back to just under the footer, since it was sent to index 0
                    // when it was covered.
                    prePages[prePages.Count - 1].GetComponent<RectTransform>().SetSiblingIndex(footer.GetComponent<RectTransform>().GetSiblingIndex() - 1);
                }

            }
            // Reloads the profile editor whenever it is visible after a back action, including
            // when only a dialog or the AR view was closed.
            if (editProfile.activeInHierarchy)
            {
                GetComponent<EditProfileManager>().Reload();
            }
            CheckFooter();

        }
        else if (Permittion.activeInHierarchy)
        {
            // With the permission panel open, a back press exits the application instead of
            // navigating.
            Application.Quit();
        }
        
    }

    /// <summary>
    /// While Loading is active, BackManager ignores back presses.
    /// </summary>
    public void ShowLoading()
    {
        Loading.SetActive(true);
    }
    public void HideLoading()
    {
        Loading.SetActive(false);
    }
    /// <summary>
    /// Logs the error kind and lets ErrorManager fill the dialog; BackManager closes it on the next
    /// back press.
    /// </summary>
    public void ShowError(ErrorManager.Errors errorMes)
    {
       Debug.Log(errorMes);
        Error.SetActive(true);
        Error.GetComponent<ErrorManager>().Load(errorMes);
    }
    /// <summary>
    /// Hides and sends back the current top page, then opens the slider's AR page when pageId is
    /// positive, otherwise its project. A cached clone with the same id is reused, or a new one is
    /// cloned.
    /// </summary>
    public void ShowApp(sliderImageScript slider)
    {
        if (prePages.Count > 0)
        {
            prePages[prePages.Count - 1].GetComponent<RectTransform>().SetSiblingIndex(0);
            prePages[prePages.Count - 1].SetActive(false);
        }
        footer.SelectNone();

        if (slider.pageId > 0)
        {
            bool tmpExit = false;
            for (int i = 0; i < ars.Count; i++)
            {
                if (ars[i] != null && ars[i].GetComponent<ArPage>().Id == slider.pageId.ToString())
                {
                    tmpExit = true;
                    ars[i].GetComponent<RectTransform>().SetSiblingIndex(footer.GetComponent<RectTransform>().GetSiblingIndex() - 1);
                    prePagesKind.Add(1);
                    prePages.Add(ars[i]);
                    headerName = HeaderName.ARPage;
                    preHeaderName.Add(headerName);
                    lblHeader.text = lang.GetMyName(headerName.ToString());
                    ars[i].SetActive(true);



                }
            }
            if (!tmpExit)
            {
                GameObject pObj = Instantiate(ViewArPage);
                nameId++;
                pObj.name = "ar_" + nameId;
                pObj.transform.SetParent(ViewArPage.transform.parent);
                pObj.transform.localPosition = ViewArPage.transform.localPosition;
                pObj.transform.localRotation = ViewArPage.transform.localRotation;
                pObj.transform.localScale = ViewArPage.transform.localScale;
                pObj.GetComponent<RectTransform>().SetSiblingIndex(footer.GetComponent<RectTransform>().GetSiblingIndex() - 1);
                pObj.GetComponent<RectTransform>().sizeDelta = ViewArPage.GetComponent<RectTransform>().sizeDelta;
                pObj.GetComponent<RectTransform>().anchorMax = ViewArPage.GetComponent<RectTransform>().anchorMax;
                pObj.GetComponent<RectTransform>().anchorMin = ViewArPage.GetComponent<RectTransform>().anchorMin;
                pObj.GetComponent<RectTransform>().offsetMax = ViewArPage.GetComponent<RectTransform>().offsetMax;
                pObj.GetComponent<RectTransform>().offsetMin = ViewArPage.GetComponent<RectTransform>().offsetMin;

                pObj.GetComponentInChildren<ArPage>().Id = slider.pageId.ToString();
                prePagesKind.Add(1);
                prePages.Add(pObj);
                headerName = HeaderName.ARPage;
                preHeaderName.Add(headerName);
                lblHeader.text = lang.GetMyName(headerName.ToString());
                ars.Add(pObj);
                pObj.SetActive(true);
            }


        }
        else
        {
            bool tmpExit = false;
            for (int i = 0; i < projects.Count; i++)
            {
                if (projects[i] != null && projects[i].GetComponent<ArPageMgr>().id.ToString() == slider.projectId.ToString())
                {
                    tmpExit = true;
                    projects[i].GetComponent<RectTransform>().SetSiblingIndex(footer.GetComponent<RectTransform>().GetSiblingIndex() - 1);
                    prePagesKind.Add(1);
                    prePages.Add(projects[i]);
                    headerName = HeaderName.ARPage;
                    preHeaderName.Add(headerName);
                    lblHeader.text = lang.GetMyName(headerName.ToString());
                    projects[i].SetActive(true);
                }
            }
            if (!tmpExit)
            {
                GameObject pObj = Instantiate(ViewAr);
                nameId++;
                pObj.name = "project_" + nameId;
                pObj.transform.SetParent(ViewAr.transform.parent);
                pObj.transform.localPosition = ViewAr.transform.localPosition;
                pObj.transform.localRotation = ViewAr.transform.localRotation;
                pObj.transform.localScale = ViewAr.transform.localScale;
                pObj.GetComponent<RectTransform>().SetSiblingIndex(footer.GetComponent<RectTransform>().GetSiblingIndex() - 1);
                pObj.GetComponent<RectTransform>().sizeDelta = ViewAr.GetComponent<RectTransform>().sizeDelta;
                pObj.GetComponent<RectTransform>().anchorMax = ViewAr.GetComponent<RectTransform>().anchorMax;
                pObj.GetComponent<RectTransform>().anchorMin = ViewAr.GetComponent<RectTransform>().anchorMin;
                pObj.GetComponent<RectTransform>().offsetMax = ViewAr.GetComponent<RectTransform>().offsetMax;
                pObj.GetComponent<RectTransform>().offsetMin = ViewAr.GetComponent<RectTransform>().offsetMin;


                pObj.GetComponentInChildren<ArPageMgr>().catId = slider.catId;
                pObj.GetComponentInChildren<ArPageMgr>().devId = slider.devId;
                pObj.GetComponentInChildren<ArPageMgr>().id = slider.projectId;

                // A newly cloned project gets the ARCatDev header, while a reused one gets ARPage.
                headerName = HeaderName.ARCatDev;
                preHeaderName.Add(headerName);
                lblHeader.text = lang.GetMyName(headerName.ToString());
               

                prePagesKind.Add(1);
                prePages.Add(pObj);
                projects.Add(pObj);
                pObj.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Opens a project from an entry whose ids are strings, reusing a cached clone whose
    /// id.ToString() equals page.id exactly.
    /// </summary>
    public void ShowApp(eachAr page)
    {
        if (prePages.Count > 0)
        {
            prePages[prePages.Count - 1].GetComponent<RectTransform>().SetSiblingIndex(0);
            prePages[prePages.Count - 1].SetActive(false);
        }
        footer.SelectNone();

       
            bool tmpExit = false;
            for (int i = 0; i < projects.Count; i++)
            {
                if (projects[i] != null && projects[i].GetComponent<ArPageMgr>().id.ToString() == page.id)
                {
                    tmpExit = true;
                    projects[i].GetComponent<RectTransform>().SetSiblingIndex(footer.GetComponent<RectTransform>().GetSiblingIndex() - 1);
                    prePagesKind.Add(1);
                    prePages.Add(projects[i]);
                    headerName = HeaderName.ARPage;
                    preHeaderName.Add(headerName);
                    lblHeader.text = lang.GetMyName(headerName.ToString());
                    projects[i].SetActive(true);
                }
            }
            if (!tmpExit)
            {
                GameObject pObj = Instantiate(ViewAr);
                nameId++;
                pObj.name = "project_" + nameId;
                pObj.transform.SetParent(ViewAr.transform.parent);
                pObj.transform.localPosition = ViewAr.transform.localPosition;
                pObj.transform.localRotation = ViewAr.transform.localRotation;
                pObj.transform.localScale = ViewAr.transform.localScale;
            pObj.GetComponent<RectTransform>().SetSiblingIndex(footer.GetComponent<RectTransform>().GetSiblingIndex() - 1);
            pObj.GetComponent<RectTransform>().sizeDelta = ViewAr.GetComponent<RectTransform>().sizeDelta;
            pObj.GetComponent<RectTransform>().anchorMax = ViewAr.GetComponent<RectTransform>().anchorMax;
            pObj.GetComponent<RectTransform>().anchorMin = ViewAr.GetComponent<RectTransform>().anchorMin;
            pObj.GetComponent<RectTransform>().offsetMax = ViewAr.GetComponent<RectTransform>().offsetMax;
            pObj.GetComponent<RectTransform>().offsetMin = ViewAr.GetComponent<RectTransform>().offsetMin;

            // The string ids are parsed only when cloning, so a non-numeric id throws here after
            // the clone is already made and named but before it is stacked.
            pObj.GetComponentInChildren<ArPageMgr>().catId =int.Parse( page.catId);
                pObj.GetComponentInChildren<ArPageMgr>().devId =int.Parse( page.devId);
                pObj.GetComponentInChildren<ArPageMgr>().id =int.Parse( page.id);

            prePagesKind.Add(1);
                prePages.Add(pObj);
                headerName = HeaderName.ARCatDev;
                preHeaderName.Add(headerName);
                lblHeader.text = lang.GetMyName(headerName.ToString());
                projects.Add(pObj);
                pObj.SetActive(true);
            }
        
    }
    /// <summary>
    /// Opens an AR page by page.myPage.id; a new clone also receives the whole myPage data object.
    /// </summary>
    public void ShowPage(EachArPage page)
    {
        if (prePages.Count > 0)
        {
            prePages[prePages.Count - 1].GetComponent<RectTransform>().SetSiblingIndex(0);
            prePages[prePages.Count - 1].SetActive(false);
        }
        footer.SelectNone();
        bool tmpExit = false;
        for (int i = 0; i < ars.Count; i++)
        {
            if (ars[i] != null && ars[i].GetComponent<ArPage>().Id == page.myPage.id)
            {
                tmpExit = true;
                ars[i].GetComponent<RectTransform>().SetSiblingIndex(footer.GetComponent<RectTransform>().GetSiblingIndex() - 1);
                prePagesKind.Add(1);
                prePages.Add(ars[i]);
                headerName = HeaderName.ARPage;
                preHeaderName.Add(headerName);
                lblHeader.text = lang.GetMyName(headerName.ToString());
                ars[i].SetActive(true);
            }
        }
        if (!tmpExit)
        {
            GameObject pObj = Instantiate(ViewArPage);
            nameId++;
            pObj.name = "ar_" + nameId;
            pObj.transform.SetParent(ViewArPage.transform.parent);
            pObj.transform.localPosition = ViewArPage.transform.localPosition;
            pObj.transform.localRotation = ViewArPage.transform.localRotation;
            pObj.transform.localScale = ViewArPage.transform.localScale;
            pObj.GetComponent<RectTransform>().SetSiblingIndex(footer.GetComponent<RectTransform>().GetSiblingIndex() - 1);
            pObj.GetComponent<RectTransform>().sizeDelta = ViewArPage.GetComponent<RectTransform>().sizeDelta;
            pObj.GetComponent<RectTransform>().anchorMax = ViewArPage.GetComponent<RectTransform>().anchorMax;
            pObj.GetComponent<RectTransform>().anchorMin = ViewArPage.GetComponent<RectTransform>().anchorMin;
            pObj.GetComponent<RectTransform>().offsetMax = ViewArPage.GetComponent<RectTransform>().offsetMax;
            pObj.GetComponent<RectTransform>().offsetMin = ViewArPage.GetComponent<RectTransform>().offsetMin;
            
            pObj.GetComponentInChildren<ArPage>().Id = page.myPage.id;
            // Hands the page data to the new view along with its id.
            pObj.GetComponentInChildren<ArPage>().myPage = page.myPage;
            prePagesKind.Add(1);
            prePages.Add(pObj);
            headerName = HeaderName.ARPage;
            preHeaderName.Add(headerName);
            lblHeader.text = lang.GetMyName(headerName.ToString());
            ars.Add(pObj);
            pObj.SetActive(true);
        }
    }
    /// <summary>
    /// Same as the other ShowPage overloads, but it hides the old top before sending it back, so
    /// the old top is inactive either way.
    /// </summary>
    public void ShowPage(eachAr page)
    {
        if (prePages.Count > 0)
        {
            prePages[prePages.Count - 1].SetActive(false);

            prePages[prePages.Count - 1].GetComponent<RectTransform>().SetSiblingIndex(0);
        }
        footer.SelectNone();
        bool tmpExit = false;
        for (int i = 0; i < ars.Count; i++)
        {
           
            if (ars[i] != null && ars[i].GetComponent<ArPage>().Id == page.id)
            {
               
                tmpExit = true;
                ars[i].GetComponent<RectTransform>().SetSiblingIndex(footer.GetComponent<RectTransform>().GetSiblingIndex() - 1);
                prePagesKind.Add(1);
                prePages.Add(ars[i]);

                headerName = HeaderName.ARPage;
                preHeaderName.Add(headerName);
                lblHeader.text = lang.GetMyName(headerName.ToString());
                ars[i].SetActive(true);
            }
        }
        if (!tmpExit)
        {
            GameObject pObj = Instantiate(ViewArPage);
            nameId++;
            pObj.name = "ar_" + nameId;
            pObj.transform.SetParent(ViewArPage.transform.parent);
            pObj.transform.localPosition = ViewArPage.transform.localPosition;
            pObj.transform.localRotation = ViewArPage.transform.localRotation;
            pObj.transform.localScale = ViewArPage.transform.localScale;
            pObj.GetComponent<RectTransform>().SetSiblingIndex(footer.GetComponent<RectTransform>().GetSiblingIndex() - 1);
            pObj.GetComponent<RectTransform>().sizeDelta = ViewArPage.GetComponent<RectTransform>().sizeDelta;
            pObj.GetComponent<RectTransform>().anchorMax = ViewArPage.GetComponent<RectTransform>().anchorMax;
            pObj.GetComponent<RectTransform>().anchorMin = ViewArPage.GetComponent<RectTransform>().anchorMin;
            pObj.GetComponent<RectTransform>().offsetMax = ViewArPage.GetComponent<RectTransform>().offsetMax;
            pObj.GetComponent<RectTransform>().offsetMin = ViewArPage.GetComponent<RectTransform>().offsetMin;

            pObj.GetComponentInChildren<ArPage>().Id = page.id;
            prePagesKind.Add(1);
            prePages.Add(pObj);
            headerName = HeaderName.ARPage;
            preHeaderName.Add(headerName);
            lblHeader.text = lang.GetMyName(headerName.ToString());
            ars.Add(pObj);
            pObj.SetActive(true);
        }
    }
    /// <summary>
    /// Opens the AR page for a game entry by its string id, reusing or cloning as the other
    /// overloads do.
    /// </summary>
    public void ShowPage(EachArGame page)
    {
        if (prePages.Count > 0)
        {
            prePages[prePages.Count - 1].GetComponent<RectTransform>().SetSiblingIndex(0);
            prePages[prePages.Count - 1].SetActive(false);
        }
        footer.SelectNone();
        bool tmpExit = false;
        for (int i = 0; i < ars.Count; i++)
        {
            if (ars[i] != null && ars[i].GetComponent<ArPage>().Id == page.id)
            {
                tmpExit = true;
                ars[i].GetComponent<RectTransform>().SetSiblingIndex(footer.GetComponent<RectTransform>().GetSiblingIndex() - 1);
                prePagesKind.Add(1);
                prePages.Add(ars[i]);
                headerName = HeaderName.ARPage;
                preHeaderName.Add(headerName);
                lblHeader.text = lang.GetMyName(headerName.ToString());
                ars[i].SetActive(true);
            }
        }
        if (!tmpExit)
        {
            GameObject pObj = Instantiate(ViewArPage);
            nameId++;
            pObj.name = "ar_" + nameId;
            pObj.transform.SetParent(ViewArPage.transform.parent);
            pObj.transform.localPosition = ViewArPage.transform.localPosition;
            pObj.transform.localRotation = ViewArPage.transform.localRotation;
            pObj.transform.localScale = ViewArPage.transform.localScale;
            pObj.GetComponent<RectTransform>().SetSiblingIndex(footer.GetComponent<RectTransform>().GetSiblingIndex() - 1);
            pObj.GetComponent<RectTransform>().sizeDelta = ViewArPage.GetComponent<RectTransform>().sizeDelta;
            pObj.GetComponent<RectTransform>().anchorMax = ViewArPage.GetComponent<RectTransform>().anchorMax;
            pObj.GetComponent<RectTransform>().anchorMin = ViewArPage.GetComponent<RectTransform>().anchorMin;
            pObj.GetComponent<RectTransform>().offsetMax = ViewArPage.GetComponent<RectTransform>().offsetMax;
            pObj.GetComponent<RectTransform>().offsetMin = ViewArPage.GetComponent<RectTransform>().offsetMin;

            pObj.GetComponentInChildren<ArPage>().Id = page.id;
            prePagesKind.Add(1);
            prePages.Add(pObj);
            headerName = HeaderName.ARPage;
            preHeaderName.Add(headerName);
            lblHeader.text = lang.GetMyName(headerName.ToString());
            ars.Add(pObj);
            pObj.SetActive(true);
        }
    }
    /// <summary>
    /// Opens an AR page by id, but leaves myApps active when it is the top page and relies on the
    /// sibling order to hide it; the final line sends myApps behind everything in every case.
    /// </summary>
    public void ShowPageById(string id)
    {
        if (prePages.Count > 0)
        {
            prePages[prePages.Count - 1].GetComponent<RectTransform>().SetSiblingIndex(0);
            if (prePages[prePages.Count - 1] != myApps)
            {
                prePages[prePages.Count - 1].SetActive(false);
            }
        }
        footer.SelectNone();
        bool tmpExit = false;
        for (int i = 0; i < ars.Count; i++)
        {
            if (ars[i] != null && ars[i].GetComponent<ArPage>().Id == id)
            {
                tmpExit = true;
                ars[i].GetComponent<RectTransform>().SetSiblingIndex(footer.GetComponent<RectTransform>().GetSiblingIndex() - 1);
                prePagesKind.Add(1);
                prePages.Add(ars[i]);
                headerName = HeaderName.ARPage;
                preHeaderName.Add(headerName);
                lblHeader.text = lang.GetMyName(headerName.ToString());
                ars[i].SetActive(true);
            }
        }
        if (!tmpExit)
        {
            GameObject pObj = Instantiate(ViewArPage);
            nameId++;
            pObj.name = "ar_" + nameId;
            pObj.transform.SetParent(ViewArPage.transform.parent);
            pObj.transform.localPosition = ViewArPage.transform.localPosition;
            pObj.transform.localRotation = ViewArPage.transform.localRotation;
            pObj.transform.localScale = ViewArPage.transform.localScale;
            pObj.GetComponent<RectTransform>().SetSiblingIndex(footer.GetComponent<RectTransform>().GetSiblingIndex() - 1);
            pObj.GetComponent<RectTransform>().sizeDelta = ViewArPage.GetComponent<RectTransform>().sizeDelta;
            pObj.GetComponent<RectTransform>().anchorMax = ViewArPage.GetComponent<RectTransform>().anchorMax;
            pObj.GetComponent<RectTransform>().anchorMin = ViewArPage.GetComponent<RectTransform>().anchorMin;
            pObj.GetComponent<RectTransform>().offsetMax = ViewArPage.GetComponent<RectTransform>().offsetMax;
            pObj.GetComponent<RectTransform>().offsetMin = ViewArPage.GetComponent<RectTransform>().offsetMin;

            pObj.GetComponentInChildren<ArPage>().Id = id;
            prePagesKind.Add(1);
            prePages.Add(pObj);
            headerName = HeaderName.ARPage;
            preHeaderName.Add(headerName);
            lblHeader.text = lang.GetMyName(headerName.ToString());
            ars.Add(pObj);
            pObj.SetActive(true);
        }
        myApps.GetComponent<RectTransform>().SetSiblingIndex(0);
    }
    /// <summary>
    /// Forwards the entry's own id as the developer id.
    /// </summary>
    public void ShowDeveloperById(eachAr ar)
    {
        ShowDeveloperById(ar.id);
    }
    /// <summary>
    /// Opens a developer view by id, reusing a cached clone with the same Id or cloning
    /// ViewDeveloperPage. It then sends myApps behind the other pages.
    /// </summary>
    public void ShowDeveloperById(string id)
    {
        if (prePages.Count > 0)
        {
            prePages[prePages.Count - 1].GetComponent<RectTransform>().SetSiblingIndex(0);
            prePages[prePages.Count - 1].SetActive(false);
        }
        footer.SelectNone();
        bool tmpExit = false;
        for (int i = 0; i < developers.Count; i++)
        {
            if (developers[i] != null && developers[i].GetComponent<DeveloperPageScript>().Id == id)
            {
                tmpExit = true;
                developers[i].GetComponent<RectTransform>().SetSiblingIndex(footer.GetComponent<RectTransform>().GetSiblingIndex() - 1);
                prePagesKind.Add(1);
                prePages.Add(developers[i]);
                headerName = HeaderName.ARPage;
                preHeaderName.Add(headerName);
                lblHeader.text = lang.GetMyName(headerName.ToString());
                developers[i].SetActive(true);
            }
        }
        if (!tmpExit)
        {
            GameObject pObj = Instantiate(ViewDeveloperPage);
            nameId++;
            pObj.name = "developer_" + nameId;
            pObj.transform.SetParent(ViewDeveloperPage.transform.parent);
            pObj.transform.localPosition = ViewDeveloperPage.transform.localPosition;
            pObj.transform.localRotation = ViewDeveloperPage.transform.localRotation;
            pObj.transform.localScale = ViewDeveloperPage.transform.localScale;
            pObj.GetComponent<RectTransform>().SetSiblingIndex(footer.GetComponent<RectTransform>().GetSiblingIndex() - 1);
            pObj.GetComponent<RectTransform>().sizeDelta = ViewDeveloperPage.GetComponent<RectTransform>().sizeDelta;
            pObj.GetComponent<RectTransform>().anchorMax = ViewDeveloperPage.GetComponent<RectTransform>().anchorMax;
            pObj.GetComponent<RectTransform>().anchorMin = ViewDeveloperPage.GetComponent<RectTransform>().anchorMin;
            pObj.GetComponent<RectTransform>().offsetMax = ViewDeveloperPage.GetComponent<RectTransform>().offsetMax;
            pObj.GetComponent<RectTransform>().offsetMin = ViewDeveloperPage.GetComponent<RectTransform>().offsetMin;

            pObj.GetComponentInChildren<DeveloperPageScript>().Id = id;
            prePagesKind.Add(1);
            prePages.Add(pObj);
            headerName = HeaderName.ARPage;
            preHeaderName.Add(headerName);
            lblHeader.text = lang.GetMyName(headerName.ToString());
            developers.Add(pObj);
            pObj.SetActive(true);
        }
        myApps.GetComponent<RectTransform>().SetSiblingIndex(0);
    }
    /// <summary>
    /// Switches to the AR view for a page from the data lists and starts the bundle download; the
    /// other selection is cleared so _ShowAr reads this one.
    /// </summary>
    public void ShowAr(PageData page)
    {
        footer.SelectNone();
        this.menu.SetActive(false);
        ar.SetActive(true);
        selectedPage = page;
        selectedPageMy = null;
        // The coroutine is started by its string name, so it can also be stopped by name and must
        // keep that name.
        StartCoroutine("_ShowAr");
    }
    /// <summary>
    /// Same as the PageData overload but for an installed my-app entry.
    /// </summary>
    public void ShowAr(EachMyApp page)
    {
        footer.SelectNone();
        this.menu.SetActive(false);
        ar.SetActive(true);
        selectedPage = null;
        selectedPageMy = page;
        StartCoroutine("_ShowAr");
    }
    /// <summary>
    /// Opens content from an advertise banner with the same precedence as a scanned code: a
    /// positive pageId opens an AR page, else a positive projectId opens a project, otherwise the
    /// developer view opens.
    /// </summary>
    public void ShowAppAdv(GetAdvertiseBanner slider)
    {
        if (prePages.Count > 0)
        {
            prePages[prePages.Count - 1].GetComponent<RectTransform>().SetSiblingIndex(0);
            prePages[prePages.Count - 1].SetActive(false);
        }
        footer.SelectNone();

        if (slider.pageId > 0)
        {
            bool tmpExit = false;
            for (int i = 0; i < ars.Count; i++)
            {
                if (ars[i] != null && ars[i].GetComponent<ArPage>().Id == slider.pageId.ToString())
                {
                    tmpExit = true;
                    ars[i].GetComponent<RectTransform>().SetSiblingIndex(footer.GetComponent<RectTransform>().GetSiblingIndex() - 1);
                    prePagesKind.Add(1);
                    prePages.Add(ars[i]);
                    headerName = HeaderName.ARPage;
                    preHeaderName.Add(headerName);
                    lblHeader.text = lang.GetMyName(headerName.ToString());
                    ars[i].SetActive(true);



                }
            }
            if (!tmpExit)
            {
                GameObject pObj = Instantiate(ViewArPage);
                nameId++;
                pObj.name = "ar_" + nameId;
                pObj.transform.SetParent(ViewArPage.transform.parent);
                pObj.transform.localPosition = ViewArPage.transform.localPosition;
                pObj.transform.localRotation = ViewArPage.transform.localRotation;
                pObj.transform.localScale = ViewArPage.transform.localScale;
                pObj.GetComponent<RectTransform>().SetSiblingIndex(footer.GetComponent<RectTransform>().GetSiblingIndex() - 1);
                pObj.GetComponent<RectTransform>().sizeDelta = ViewArPage.GetComponent<RectTransform>().sizeDelta;
                pObj.GetComponent<RectTransform>().anchorMax = ViewArPage.GetComponent<RectTransform>().anchorMax;
                pObj.GetComponent<RectTransform>().anchorMin = ViewArPage.GetComponent<RectTransform>().anchorMin;
                pObj.GetComponent<RectTransform>().offsetMax = ViewArPage.GetComponent<RectTransform>().offsetMax;
                pObj.GetComponent<RectTransform>().offsetMin = ViewArPage.GetComponent<RectTransform>().offsetMin;

                pObj.GetComponentInChildren<ArPage>().Id = slider.pageId.ToString();
                prePagesKind.Add(1);
                prePages.Add(pObj);
                headerName = HeaderName.ARPage;
                preHeaderName.Add(headerName);
                lblHeader.text = lang.GetMyName(headerName.ToString());
                ars.Add(pObj);
                pObj.SetActive(true);
            }


        }
        else if (slider.projectId > 0)
        {
            bool tmpExit = false;
            for (int i = 0; i < projects.Count; i++)
            {
                if (projects[i] != null && projects[i].GetComponent<ArPageMgr>().id.ToString() == slider.projectId.ToString())
                {
                    tmpExit = true;
                    projects[i].GetComponent<RectTransform>().SetSiblingIndex(footer.GetComponent<RectTransform>().GetSiblingIndex() - 1);
                    prePagesKind.Add(1);
                    prePages.Add(projects[i]);
                    headerName = HeaderName.ARPage;
                    preHeaderName.Add(headerName);
                    lblHeader.text = lang.GetMyName(headerName.ToString());
                    projects[i].SetActive(true);
                }
            }
            if (!tmpExit)
            {
                GameObject pObj = Instantiate(ViewAr);
                nameId++;
                pObj.name = "project_" + nameId;
                pObj.transform.SetParent(ViewAr.transform.parent);
                pObj.transform.localPosition = ViewAr.transform.localPosition;
                pObj.transform.localRotation = ViewAr.transform.localRotation;
                pObj.transform.localScale = ViewAr.transform.localScale;
                pObj.GetComponent<RectTransform>().SetSiblingIndex(footer.GetComponent<RectTransform>().GetSiblingIndex() - 1);
                pObj.GetComponent<RectTransform>().sizeDelta = ViewAr.GetComponent<RectTransform>().sizeDelta;
                pObj.GetComponent<RectTransform>().anchorMax = ViewAr.GetComponent<RectTransform>().anchorMax;
                pObj.GetComponent<RectTransform>().anchorMin = ViewAr.GetComponent<RectTransform>().anchorMin;
                pObj.GetComponent<RectTransform>().offsetMax = ViewAr.GetComponent<RectTransform>().offsetMax;
                pObj.GetComponent<RectTransform>().offsetMin = ViewAr.GetComponent<RectTransform>().offsetMin;


                pObj.GetComponentInChildren<ArPageMgr>().catId = slider.catId;
                pObj.GetComponentInChildren<ArPageMgr>().devId = slider.devId;
                pObj.GetComponentInChildren<ArPageMgr>().id = slider.projectId;
                prePagesKind.Add(1);
                prePages.Add(pObj);
                headerName = HeaderName.ARCatDev;
                preHeaderName.Add(headerName);
                lblHeader.text = lang.GetMyName(headerName.ToString());
                projects.Add(pObj);
                pObj.SetActive(true);
            }
        }
        else
        {
            bool tmpExit = false;
            for (int i = 0; i < developers.Count; i++)
            {
                if (developers[i] != null && developers[i].GetComponent<DeveloperPageScript>().Id == slider.devId.ToString())
                {
                    tmpExit = true;
                    developers[i].GetComponent<RectTransform>().SetSiblingIndex(footer.GetComponent<RectTransform>().GetSiblingIndex() - 1);
                    prePagesKind.Add(1);
                    prePages.Add(developers[i]);
                    headerName = HeaderName.ARPage;
                    preHeaderName.Add(headerName);
                    lblHeader.text = lang.GetMyName(headerName.ToString());
                    developers[i].SetActive(true);
                }
            }
            if (!tmpExit)
            {
                GameObject pObj = Instantiate(ViewDeveloperPage);
                nameId++;
                pObj.name = "developer_" + nameId;
                pObj.transform.SetParent(ViewDeveloperPage.transform.parent);
                pObj.transform.localPosition = ViewDeveloperPage.transform.localPosition;
                pObj.transform.localRotation = ViewDeveloperPage.transform.localRotation;
                pObj.transform.localScale = ViewDeveloperPage.transform.localScale;
                pObj.GetComponent<RectTransform>().SetSiblingIndex(footer.GetComponent<RectTransform>().GetSiblingIndex() - 1);
                pObj.GetComponent<RectTransform>().sizeDelta = ViewDeveloperPage.GetComponent<RectTransform>().sizeDelta;
                pObj.GetComponent<RectTransform>().anchorMax = ViewDeveloperPage.GetComponent<RectTransform>().anchorMax;
                pObj.GetComponent<RectTransform>().anchorMin = ViewDeveloperPage.GetComponent<RectTransform>().anchorMin;
                pObj.GetComponent<RectTransform>().offsetMax = ViewDeveloperPage.GetComponent<RectTransform>().offsetMax;
                pObj.GetComponent<RectTransform>().offsetMin = ViewDeveloperPage.GetComponent<RectTransform>().offsetMin;


                pObj.GetComponentInChildren<DeveloperPageScript>().Id = slider.devId.ToString();
                prePagesKind.Add(1);
                prePages.Add(pObj);
                headerName = HeaderName.ARCatDev;
                preHeaderName.Add(headerName);
                lblHeader.text = lang.GetMyName(headerName.ToString());






                developers.Add(pObj);
                pObj.SetActive(true);
            }
        }

    }
    /// <summary>
    /// Objects from the last _ShowAr run, destroyed at the start of the next. Each loop pass
    /// overwrites them, so they hold the last prefab's pair.
    /// </summary>
    public GameObject CreatedAr;
    public GameObject CreatedBundle;
    public AssetBundle bundle;
    /// <summary>
    /// Clears the previous AR content and bundles, waits a second, then downloads the selected
    /// page's bundle. Each prefab in it becomes an inactive configured copy plus an active refAr
    /// clone that carries the prefab's content and tracks the same local image.
    /// </summary>
    IEnumerator _ShowAr()
    {
        if (CreatedAr != null)
        {
            Destroy(CreatedAr);
        }
        if (CreatedBundle != null)
        {
            // DestroyImmediate with true also allows destroying assets, not only scene instances.
            DestroyImmediate(CreatedBundle, true);
        }
        if (bundle != null)
        {

            // Unload(false) drops the bundle's data but keeps objects already loaded from it.
            bundle.Unload(false);
        }
        // Then unloads every loaded bundle and its loaded objects, so nothing from an earlier
        // bundle stays in memory.
        AssetBundle.UnloadAllAssetBundles(true);



        // The one-second pause happens before any selection is read, so selectedPage and
        // selectedPageMy must not change in that time.
        yield return new WaitForSeconds (1);
       

        if (selectedPage != null){
            // Hash and CRC are read from DataManager.adok under a fixed prefix followed by devId,
            // catId and id joined with no separator.
            string Hash = GetComponent<DataManager>().adok.GetData("417B9RF7ED2077622ERB699A638Hash" + selectedPage.devId + selectedPage.catId + selectedPage.id);
            // uint.Parse throws on a missing or non-numeric stored value, which ends the coroutine
            // before any request is made.
            uint CRC = uint.Parse(GetComponent<DataManager>().adok.GetData("417B97ED207762A9RF2ERB69638CRC" + selectedPage.devId + selectedPage.catId + selectedPage.id));
            Hash128 bundleHash = Hash128.Parse(Hash);
            // Requesting with a Hash128 lets Unity's bundle cache serve a stored copy for that
            // hash, and the CRC is checked when the bundle loads.
            UnityEngine.Networking.UnityWebRequest request = UnityEngine.Networking.UnityWebRequestAssetBundle.GetAssetBundle(selectedPage.assetAddress, bundleHash, CRC);
            request.SendWebRequest();
            // Polls once per frame until the download finishes.
            while (!request.isDone)
            {
                yield return new WaitForEndOfFrame();
            }
            // On failure it leaves the AR view if that is still open, then shows the server error
            // over the menu.
            if (request.error != null)
            {
                request.Dispose();
                if (ar.activeInHierarchy) BackManager();
                ShowError(ErrorManager.Errors.ServerError);
                yield break;
            }

            bundle = UnityEngine.Networking.DownloadHandlerAssetBundle.GetContent(request);
            request.Dispose();
            string[] names = bundle.GetAllAssetNames();
            // The target name is the last path segment, trimmed. Example:
            // "/data/targets/poster.jpg" gives "poster.jpg".
            string[] pathParts = selectedPage.TargetLocalAddress.Split('/');
            string targetName = pathParts[pathParts.Length - 1].Trim();
            for (int i = 0; i < names.Length; i++)
            {
                // Every asset in the bundle is instantiated as a GameObject and must carry an
                // ImageTargetController and at least one child, or the lines below throw.
                GameObject assetInstantiate = GameObject.Instantiate(bundle.LoadAsset<GameObject>(names[i]));
                // Kept inactive: this instance only serves as the source of the layout and content
                // copied below.
                assetInstantiate.SetActive(false);
                assetInstantiate.GetComponent<ImageTargetController>().TargetPath = selectedPage.TargetLocalAddress;
                assetInstantiate.GetComponent<ImageTargetController>().TargetName = targetName;
                assetInstantiate.GetComponent<ImageTargetController>().Type = PathType.Absolute;

                assetInstantiate.GetComponent<ImageTargetController>().ImageTracker = tracker;
                assetInstantiate.GetComponent<ImageTargetController>().targetType = ImageTargetController.TargetType.LocalImage;

                assetInstantiate.transform.SetParent(imgTargetPar.transform);
                CreatedBundle = assetInstantiate;

                // The refAr clone gets the same target settings and sits under the same parent
                // with the same local transform as the bundle instance.
                GameObject instantiateRef = GameObject.Instantiate(refAr);
                instantiateRef.GetComponent<ImageTargetController>().TargetPath = selectedPage.TargetLocalAddress;
                instantiateRef.GetComponent<ImageTargetController>().TargetName = targetName;
                instantiateRef.GetComponent<ImageTargetController>().Type = PathType.Absolute;

                instantiateRef.GetComponent<ImageTargetController>().ImageTracker = tracker;
                instantiateRef.GetComponent<ImageTargetController>().targetType = ImageTargetController.TargetType.LocalImage;
                instantiateRef.transform.SetParent(assetInstantiate.transform.parent);
                instantiateRef.transform.localPosition = assetInstantiate.transform.localPosition;
                instantiateRef.transform.localRotation = assetInstantiate.transform.localRotation;
                instantiateRef.transform.localScale = assetInstantiate.transform.localScale;
                // Copies the prefab's first child and gives it that child's local transform under
                // the bundle instance.
                GameObject content = GameObject.Instantiate(assetInstantiate.transform.GetChild(0).gameObject);
                content.transform.SetParent(assetInstantiate.transform);
                content.transform.localPosition = assetInstantiate.transform.GetChild(0).localPosition;
                content.transform.localRotation = assetInstantiate.transform.GetChild(0).localRotation;
                content.transform.localScale = assetInstantiate.transform.GetChild(0).localScale;
                // SetParent keeps the world pose, and the two parents share one pose, so the
                // content keeps the same placement relative to its new parent.
                content.transform.SetParent(instantiateRef.transform);
                instantiateRef.SetActive(true);
                CreatedAr = instantiateRef;
            }





        }
        else
        {
            // Same steps for a my-app entry, keyed by selectedPageMy's ids.
            string Hash = GetComponent<DataManager>().adok.GetData("417B9RF7ED2077622ERB699A638Hash" + selectedPageMy.devId + selectedPageMy.catId + selectedPageMy.id);
            uint CRC = uint.Parse(GetComponent<DataManager>().adok.GetData("417B97ED207762A9RF2ERB69638CRC" + selectedPageMy.devId + selectedPageMy.catId + selectedPageMy.id));
            Hash128 bundleHash = Hash128.Parse(Hash);
            UnityEngine.Networking.UnityWebRequest request = UnityEngine.Networking.UnityWebRequestAssetBundle.GetAssetBundle(selectedPageMy.assetAddress, bundleHash, CRC);
            request.SendWebRequest();
            while (!request.isDone)
            {
                yield return new WaitForEndOfFrame();
            }
            if (request.error != null)
            {
                request.Dispose();
                if (ar.activeInHierarchy) BackManager();
                ShowError(ErrorManager.Errors.ServerError);
                yield break;
            }

            bundle = UnityEngine.Networking.DownloadHandlerAssetBundle.GetContent(request);
            request.Dispose();
            string[] names = bundle.GetAllAssetNames();
            string[] pathParts = selectedPageMy.TargetLocalAddress.Split('/');
            string targetName = pathParts[pathParts.Length - 1].Trim();
            for (int i = 0; i < names.Length; i++)
            {
                Debug.Log(names[i]);
                GameObject assetInstantiate = GameObject.Instantiate(bundle.LoadAsset<GameObject>(names[i]));
                assetInstantiate.SetActive(false);
                assetInstantiate.GetComponent<ImageTargetController>().TargetPath = selectedPageMy.TargetLocalAddress;
                assetInstantiate.GetComponent<ImageTargetController>().TargetName = targetName;
                assetInstantiate.GetComponent<ImageTargetController>().Type = PathType.Absolute;

                assetInstantiate.GetComponent<ImageTargetController>().ImageTracker = tracker;
                assetInstantiate.GetComponent<ImageTargetController>().targetType = ImageTargetController.TargetType.LocalImage;

                assetInstantiate.transform.SetParent(imgTargetPar.transform);
                CreatedBundle = assetInstantiate;

                GameObject instantiateRef = GameObject.Instantiate(refAr);
                instantiateRef.GetComponent<ImageTargetController>().TargetPath = selectedPageMy.TargetLocalAddress;
                instantiateRef.GetComponent<ImageTargetController>().TargetName = targetName;
                instantiateRef.GetComponent<ImageTargetController>().Type = PathType.Absolute;

                instantiateRef.GetComponent<ImageTargetController>().ImageTracker = tracker;
                instantiateRef.GetComponent<ImageTargetController>().targetType = ImageTargetController.TargetType.LocalImage;
                instantiateRef.transform.SetParent(assetInstantiate.transform.parent);
                instantiateRef.transform.localPosition = assetInstantiate.transform.localPosition;
                instantiateRef.transform.localRotation = assetInstantiate.transform.localRotation;
                instantiateRef.transform.localScale = assetInstantiate.transform.localScale;
                GameObject content = GameObject.Instantiate(assetInstantiate.transform.GetChild(0).gameObject);
                content.transform.SetParent(assetInstantiate.transform);
                content.transform.localPosition = assetInstantiate.transform.GetChild(0).localPosition;
                content.transform.localRotation = assetInstantiate.transform.GetChild(0).localRotation;
                content.transform.localScale = assetInstantiate.transform.GetChild(0).localScale;
                content.transform.SetParent(instantiateRef.transform);
                instantiateRef.SetActive(true);
                CreatedAr = instantiateRef;
            }
            





        }


            
        
    }
    /// <summary>
    /// Reports a detection for the selected page only while the stored detect_ value for that page
    /// is the string "none". After _Detect succeeds it stores "1", so later detections of that page
    /// send nothing.
    /// </summary>
    public void Detect()
    {
        string pageId = "";
        if (selectedPage != null)
        {
            pageId = selectedPage.id;
        }
        else
        {
            pageId = selectedPageMy.id;
        }

        if (GetComponent<DataManager>().adok.GetData("detect_"+pageId) == "none")
        {
            StartCoroutine("_Detect");
        }
        
    }
    /// <summary>
    /// Posts the page id, the user id and an encrypted form of both joined together to
    /// AddDetectCount.php under DataManager.Domain and WebFolder.
    /// </summary>
    IEnumerator _Detect()
    {
        string pageId = "";
        if (selectedPage != null)
        {
            pageId = selectedPage.id;
        }
        else
        {
            pageId = selectedPageMy.id;
        }
        WWWForm form = new WWWForm();
        form.AddField("pageId", pageId);
        form.AddField("pid", GetComponent<DataManager>().adok.GetUserId());
        // The h field is CryptoHelper.Encrypt of the page id followed directly by the user id.
        form.AddField("h", CryptoHelperClSln.CryptoHelper.Encrypt(pageId + GetComponent<DataManager>().adok.GetUserId()));
        WWW www = new WWW(GetComponent<DataManager>().Domain + "/" + GetComponent<DataManager>().WebFolder + "/AddDetectCount.php", form);
        while (!www.isDone)
        {

            yield return new WaitForEndOfFrame();
        }
        Debug.Log("AddDetectCount.php: " + www.text);
        // Counts as success only when there is no error and the body is exactly "1"; then the flag
        // is saved with SyncType.Local, so any other reply leaves "none" and a later Detect sends
        // again.
        if (www.error == null && www.text == "1")
        {
            GetComponent<DataManager>().adok.SetData("detect_" + pageId, "1", ADokManager.SyncType.Local);
        }
        www.Dispose();
    }
    public void ShowKeyBoard(TMP_InputField inp)
    {

    }
}

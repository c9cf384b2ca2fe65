/*
 * Keeps a list of app entries on screen, each a clone of the template refEachApp placed under the
 * same parent. Load rebuilds the whole list from stored data read through data.adok. The two
 * CreateMyApp overloads add one entry at a time from a page object and mark it IsCreateByApp.
 * Every clone goes into myApps, which Load destroys and refills on later calls. Deleting takes two
 * steps: SelectForDelete remembers the entry and opens the dialog, then Delete acts on that
 * remembered entry.
 */
using static ADokManager;
using System.Collections.Generic;
using UnityEngine;

public class MyAppsManager : MonoBehaviour {
    public DataManager data;
    public GameObject refEachApp;
    /// <summary>
    /// Clones created by this manager; on every Load after the first, each non-null entry is
    /// destroyed and the list cleared before refilling.
    /// </summary>
    public List<GameObject> myApps;
    /// <summary>
    /// False until the first Load, which creates myApps instead of clearing it.
    /// </summary>
    private bool isInit = false;
    public GameObject nothingFound;
    public GameObject DeleteDoalog;
    /// <summary>
    /// Entry chosen by SelectForDelete; Delete acts on it, so it must be set first.
    /// </summary>
    public EachMyApp SelectedFile;
	void Start () {
        Load();
    }
	void Update () {
		
	}
    /// <summary>
    /// A stored value of "none" shows the nothingFound placeholder and creates nothing. Any other
    /// value is split on '#' into entries, and each usable entry becomes one clone.
    /// </summary>
    public void Load() {
        if (!isInit) {
            isInit = true;
            myApps = new List<GameObject>();
        } else {
            for(int i=0;i< myApps.Count; i++) {
                if (myApps[i] != null) {
                    Destroy(myApps[i]);
                }
            }
            myApps.Clear();
            
        }
        string tempApps = data.adok.GetData("417EDE272069779B38R6RF9A6B2");
        if (tempApps == "none") {
            nothingFound.SetActive(true);
        } else {
            string[] resultsTemp = tempApps.Split('#');
            foreach (string c in resultsTemp) {

                // Each entry is dev, category and page ids joined by '_'; for example "d1_c2_p3"
                // gives devId d1, catId c2 and pageId p3. Entries with fewer than three parts are
                // skipped.
                string[] idParts = c.Split('_');
                if (idParts.Length > 2) {
                    string devId = idParts[0].Trim();
                    string catId = idParts[1].Trim();
                    string pageId = idParts[2].Trim();
                    string cachePath = data.rootFolder + "/" + data.FolderName + "/" + data.cacheAsset + "/" + pageId;
                    // If a cache folder for this page exists on disk but Unity's Caching has no
                    // valid cache at that path, the folder is registered with Caching.AddCache.
                    if (System.IO.Directory.Exists(cachePath) && !Caching.GetCacheByPath(cachePath).valid) Caching.AddCache(cachePath);



                    // Per-page record, keyed by the prefix plus pageId; it must hold at least ten
                    // '_'-separated fields, in the order listed below.
                    string tempData = data.adok.GetData("4177209A6B229B6977EDER6RF38_" + pageId);

                    string[] tempArr = tempData.Split('_');

                    /*
                        * appNameFa
                        * appNameEn
                        * appNameAr
                        * picAddress
                        * devNameFa
                        * devNameEn
                        * devNameAr
                        * catNameFa
                        * catNameEn
                        * catNameAr
                        */


                    GameObject NewGame = Instantiate(refEachApp);
                    // Copying the parent and the local transform puts the clone alongside the
                    // template with the same layout.
                    NewGame.transform.SetParent(refEachApp.transform.parent);
                    NewGame.transform.localPosition = refEachApp.transform.localPosition;
                    NewGame.transform.localRotation = refEachApp.transform.localRotation;
                    NewGame.transform.localScale = refEachApp.transform.localScale;
                    EachMyApp myApp = NewGame.GetComponent<EachMyApp>();
                    myApp.id = pageId;
                    myApp.catId = catId;
                    myApp.devId = devId;

                    myApp.appNamefa = tempArr[0];
                    myApp.appNameEn = tempArr[1];
                    myApp.appNameAr = tempArr[2];
                    myApp.picAddress = tempArr[3];
                    myApp.devNamefa = tempArr[4];
                    myApp.devNameEn = tempArr[5];
                    myApp.devNameAr = tempArr[6];
                    myApp.catNamefa = tempArr[7];
                    myApp.catNameEn = tempArr[8];
                    myApp.catNameAr = tempArr[9];
                    myApps.Add(NewGame);
                    // Activated only after all fields are set, so the clone appears with its data
                    // already filled in.
                    NewGame.SetActive(true);
                }
            }
        }




    }
    /// <summary>
    /// Adds one entry from an ArPage and hides the placeholder. Category names come from the first
    /// element of page.myPage.myCats, which must not be empty. Unlike Load, this also fills the
    /// asset, target and manifest addresses, the web version and cap, and returns the component to
    /// the caller.
    /// </summary>
    public EachMyApp CreateMyApp(ArPage page) {
        nothingFound.SetActive(false);
        string devId = page.myDeveloper.id;
        string catId = page.myPage.catId;
        string pageId = page.Id;
        



        GameObject NewGame = Instantiate(refEachApp);
        NewGame.transform.SetParent(refEachApp.transform.parent);
        NewGame.transform.localPosition = refEachApp.transform.localPosition;
        NewGame.transform.localRotation = refEachApp.transform.localRotation;
        NewGame.transform.localScale = refEachApp.transform.localScale;
        EachMyApp myApp = NewGame.GetComponent<EachMyApp>();
        myApp.id = pageId;
        myApp.catId = catId;
        myApp.devId = devId;
        myApp.IsCreateByApp = true;

        myApp.appNamefa = page.myPage.nameFa;
        myApp.appNameEn = page.myPage.nameEn;
        myApp.appNameAr = page.myPage.nameAr;
        myApp.picAddress = page.myPage.picAddress;
        myApp.devNamefa = page.myDeveloper.nameFa;
        myApp.devNameEn = page.myDeveloper.nameEn;
        myApp.devNameAr = page.myDeveloper.nameAr;
        myApp.catNamefa = page.myPage.myCats[0].nameFa;
        myApp.catNameEn = page.myPage.myCats[0].nameEn;
        myApp.catNameAr = page.myPage.myCats[0].nameAr;

        myApp.assetAddress = page.myPage.assetAddress;
        myApp.targetAddress = page.myPage.targetAddress;
        myApp.manifestAddress = page.myPage.manifestAddress;
        myApp.webVersion = page.myPage.version;
        myApp.cap = page.myPage.cap;

        myApps.Add(NewGame);
        NewGame.SetActive(true);

        return myApp;
    }
    /// <summary>
    /// Same as the ArPage overload, but every field is copied straight from an EachArGame and no
    /// cap is set.
    /// </summary>
    public EachMyApp CreateMyApp(EachArGame page) {
        nothingFound.SetActive(false);
       
        string devId = page.devId;
        string catId = page.catId;
        string pageId = page.id;

        GameObject NewGame = Instantiate(refEachApp);
        NewGame.transform.SetParent(refEachApp.transform.parent);
        NewGame.transform.localPosition = refEachApp.transform.localPosition;
        NewGame.transform.localRotation = refEachApp.transform.localRotation;
        NewGame.transform.localScale = refEachApp.transform.localScale;
        EachMyApp myApp = NewGame.GetComponent<EachMyApp>();
        myApp.id = page.id;
        myApp.catId = page.catId;
        myApp.devId = page.devId;
        myApp.IsCreateByApp = true;

        myApp.appNamefa = page.appNamefa;
        myApp.appNameEn = page.appNameEn;
        myApp.appNameAr = page.appNameAr;
        myApp.picAddress = page.picAddress;
        myApp.devNamefa = page.devNamefa;
        myApp.devNameEn = page.devNameEn;
        myApp.devNameAr = page.devNameAr;
        myApp.catNamefa = page.catNamefa;
        myApp.catNameEn = page.catNameEn;
        myApp.catNameAr = page.catNameAr;
        myApp.assetAddress = page.assetAddress;
        myApp.targetAddress = page.targetAddress;
        myApp.manifestAddress = page.manifestAddress;
        myApp.webVersion = page.webVersion;

        myApps.Add(NewGame);
        NewGame.SetActive(true);

        return myApp;
    }
    public void SelectForDelete(EachMyApp selected) {
        SelectedFile = selected;
        DeleteDoalog.SetActive(true);
    }
    /// <summary>
    /// Second step of deletion: calls Delete on the entry stored by SelectForDelete, then closes
    /// the dialog.
    /// </summary>
    public void Delete() {
        SelectedFile.Delete();
        DeleteDoalog.SetActive(false);
    }
}

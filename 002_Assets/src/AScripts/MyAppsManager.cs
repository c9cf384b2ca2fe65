using static ADokManager;
using System.Collections.Generic;
using UnityEngine;

public class MyAppsManager : MonoBehaviour {
    public DataManager data;
    public GameObject refEachApp;
    public List<GameObject> myApps;
    private bool isInit = false;
    public GameObject nothingFound;
    public GameObject DeleteDoalog;
    public EachMyApp SelectedFile;
	void Start () {
        Load();
    }
	void Update () {
		
	}
    public void Load() {
        if (!isInit) {
            isInit = true;
            myApps = new List<GameObject>();
        } else {
            for(int i=0;i< myApps.Count; i++) {
                if (myApps[i] != null) {
                    Destroy(myApps[i].gameObject);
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

                string[] de = c.Split('_');
                if (de.Length > 2) {
                    string devId = de[0].Trim();
                    string catId = de[1].Trim();
                    string pageId = de[2].Trim();
                    string cachePath = data.rootFolder + "/" + data.FolderName + "/" + data.cacheAsset + "/" + pageId;
                    if (System.IO.Directory.Exists(cachePath) && !Caching.GetCacheByPath(cachePath).valid) Caching.AddCache(cachePath);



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
                    NewGame.transform.SetParent(refEachApp.transform.parent);
                    NewGame.transform.localPosition = refEachApp.transform.localPosition;
                    NewGame.transform.localRotation = refEachApp.transform.localRotation;
                    NewGame.transform.localScale = refEachApp.transform.localScale;
                    EachMyApp fThings = NewGame.GetComponent<EachMyApp>();
                    fThings.id = pageId;
                    fThings.catId = catId;
                    fThings.devId = devId;

                    fThings.appNamefa = tempArr[0];
                    fThings.appNameEn = tempArr[1];
                    fThings.appNameAr = tempArr[2];
                    fThings.picAddress = tempArr[3];
                    fThings.devNamefa = tempArr[4];
                    fThings.devNameEn = tempArr[5];
                    fThings.devNameAr = tempArr[6];
                    fThings.catNamefa = tempArr[7];
                    fThings.catNameEn = tempArr[8];
                    fThings.catNameAr = tempArr[9];
                    myApps.Add(NewGame);
                    NewGame.SetActive(true);
                }
            }
        }




    }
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
        EachMyApp fThings = NewGame.GetComponent<EachMyApp>();
        fThings.id = pageId;
        fThings.catId = catId;
        fThings.devId = devId;
        fThings.IsCreateByApp = true;

        fThings.appNamefa = page.myPage.nameFa;
        fThings.appNameEn = page.myPage.nameEn;
        fThings.appNameAr = page.myPage.nameAr;
        fThings.picAddress = page.myPage.picAddress;
        fThings.devNamefa = page.myDeveloper.nameFa;
        fThings.devNameEn = page.myDeveloper.nameEn;
        fThings.devNameAr = page.myDeveloper.nameAr;
        fThings.catNamefa = page.myPage.myCats[0].nameFa;
        fThings.catNameEn = page.myPage.myCats[0].nameEn;
        fThings.catNameAr = page.myPage.myCats[0].nameAr;

        fThings.assetAddress = page.myPage.assetAddress;
        fThings.targetAddress = page.myPage.targetAddress;
        fThings.manifestAddress = page.myPage.manifestAddress;
        fThings.webVersion = page.myPage.version;
        fThings.cap = page.myPage.cap;

        myApps.Add(NewGame);
        NewGame.SetActive(true);

        return fThings;
    }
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
        EachMyApp fThings = NewGame.GetComponent<EachMyApp>();
        fThings.id = page.id;
        fThings.catId = page.catId;
        fThings.devId = page.devId;
        fThings.IsCreateByApp = true;

        fThings.appNamefa = page.appNamefa;
        fThings.appNameEn = page.appNameEn;
        fThings.appNameAr = page.appNameAr;
        fThings.picAddress = page.picAddress;
        fThings.devNamefa = page.devNamefa;
        fThings.devNameEn = page.devNameEn;
        fThings.devNameAr = page.devNameAr;
        fThings.catNamefa = page.catNamefa;
        fThings.catNameEn = page.catNameEn;
        fThings.catNameAr = page.catNameAr;
        fThings.assetAddress = page.assetAddress;
        fThings.targetAddress = page.targetAddress;
        fThings.manifestAddress = page.manifestAddress;
        fThings.webVersion = page.webVersion;

        myApps.Add(NewGame);
        NewGame.SetActive(true);

        return fThings;
    }
    public void SelectForDelete(EachMyApp selected) {
        SelectedFile = selected;
        DeleteDoalog.SetActive(true);
    }
    public void Delete() {
        SelectedFile.Delete();
        DeleteDoalog.SetActive(false);
    }
}

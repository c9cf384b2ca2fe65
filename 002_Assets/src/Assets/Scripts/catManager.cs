/*
 * Fetches the category list from GetCats.php and builds it into a tree of cloned refcats objects,
 * each holding its data in an EachCat component; it also switches which of the App and Game panels
 * is shown. loadCats first destroys clones left from an earlier run. It then passes the response
 * text through CryptoHelper.Decrypt, parses it as a JSON array and creates one clone per record. A
 * second pass reparents each clone under its parent, found from the dash-separated parId. The
 * records with id "1" and "2" become the rootCat of GameLayer and AppLayer. GoGame and GoApp
 * reorder the two panels' siblings so the chosen one is drawn on top, and give the other tab's
 * button colors an alpha of 0.3.
 */
using CryptoHelperClSln;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Manages the display and navigation of categories for both the App and Game layers.
/// Handles data loading and UI updates.
/// </summary>
public class catManager : MonoBehaviour
{
    /// <summary>
    /// Reference to the central data manager.
    /// </summary>
    public DataManager data;

    /// <summary>
    /// Reference to the menu manager.
    /// </summary>
    public MenuManagerAr menuMgr;

    /// <summary>
    /// Root GameObject for the App category layer.
    /// </summary>
    public GameObject App;

    /// <summary>
    /// Root GameObject for the Game category layer.
    /// </summary>
    public GameObject Game;

    /// <summary>
    /// Reference prefab or template for category buttons.
    /// </summary>
    public GameObject refcats;

    /// <summary>
    /// List of all loaded category GameObjects.
    /// </summary>
    public List<GameObject> cats;

    /// <summary>
    /// Makes sure cats is allocated only on the first loadCats run; later runs reuse the same list
    /// and clear it.
    /// </summary>
    private bool isinit;
    /// <summary>
    /// loadCats sets rootCat on both of these; either stays unchanged if the response has no record
    /// with the matching id.
    /// </summary>
    public CatManagerLayer AppLayer, GameLayer;

    /// <summary>
    /// UI element to display while loading categories.
    /// </summary>
    public GameObject Loading;

    /// <summary>
    /// UI element to show if category loading fails.
    /// </summary>
    public GameObject tryAgain;

    /// <summary>
    /// Label text for App tab.
    /// </summary>
    public TextMeshProUGUI lblApp;

    /// <summary>
    /// Label text for Game tab.
    /// </summary>
    public TextMeshProUGUI lblGame;

    /// <summary>
    /// Colors for the active and inactive tabs.
    /// </summary>
    public Color ActiveColor, DeactiveColor;

    /// <summary>
    /// Initializes UI tab colors and loads categories.
    /// </summary>
    // Start is called before the first frame update
    void Start()
    {
        // Fades over one second, with alpha included, so the App tab starts out as the active one.
        lblGame.CrossFadeColor(DeactiveColor, 1, false, true);
        lblApp.CrossFadeColor(ActiveColor, 1, false, true);

        // Button.colors is a ColorBlock struct, so this is a copy. The copy's four state colors
        // get alpha 1 with their RGB kept, and the whole block has to be assigned back for the
        // button to change.
        var activeColors = lblApp.GetComponent<Button>().colors;

        var activeColor = activeColors.normalColor;
        activeColor.a = 1;
        activeColors.normalColor = activeColor;

        activeColor = activeColors.highlightedColor;
        activeColor.a = 1;
        activeColors.highlightedColor = activeColor;

        activeColor = activeColors.pressedColor;
        activeColor.a = 1;
        activeColors.pressedColor = activeColor;

        activeColor = activeColors.disabledColor;
        activeColor.a = 1;
        activeColors.disabledColor = activeColor;
        lblApp.GetComponent<Button>().colors = activeColors;

        // Same copy-edit-assign pattern, but every state of the inactive Game button is set to
        // alpha 0.3.
        var inactiveColors = lblGame.GetComponent<Button>().colors;

        var inactiveColor = inactiveColors.normalColor;
        inactiveColor.a = .3f;
        inactiveColors.normalColor = inactiveColor;

        inactiveColor = inactiveColors.highlightedColor;
        inactiveColor.a = .3f;
        inactiveColors.highlightedColor = inactiveColor;

        inactiveColor = inactiveColors.pressedColor;
        inactiveColor.a = .3f;
        inactiveColors.pressedColor = inactiveColor;

        inactiveColor = inactiveColors.disabledColor;
        inactiveColor.a = .3f;
        inactiveColors.disabledColor = inactiveColor;
        lblGame.GetComponent<Button>().colors = inactiveColors;
       
        // The first category load starts only after both tabs have their colors.
        StartCoroutine("loadCats");
    }

    /// <summary>
    /// Switches UI to Game tab and updates label colors.
    /// </summary>
    public void GoGame()
    {
        // App takes Game's sibling index, then Game is moved to one past App's new index. Game
        // ends up after App, and later UI siblings are drawn over earlier ones.
        App.GetComponent<RectTransform>().SetSiblingIndex(Game.GetComponent<RectTransform>().GetSiblingIndex());
        Game.GetComponent<RectTransform>().SetSiblingIndex((App.GetComponent<RectTransform>().GetSiblingIndex()) + 1);
        lblGame.CrossFadeColor(ActiveColor, 1, false, true);
        lblApp.CrossFadeColor(DeactiveColor, 1, false, true);

        // Same alpha scheme as Start with the roles swapped: the Game button is set to alpha 1 and
        // the App button to 0.3.
        var activeColors = lblGame.GetComponent<Button>().colors;

        var activeColor = activeColors.normalColor;
        activeColor.a = 1;
        activeColors.normalColor = activeColor;

        activeColor = activeColors.highlightedColor;
        activeColor.a = 1;
        activeColors.highlightedColor = activeColor;

        activeColor = activeColors.pressedColor;
        activeColor.a = 1;
        activeColors.pressedColor = activeColor;

        activeColor = activeColors.disabledColor;
        activeColor.a = 1;
        activeColors.disabledColor = activeColor;
        lblGame.GetComponent<Button>().colors = activeColors;



        var inactiveColors = lblApp.GetComponent<Button>().colors;

        var inactiveColor = inactiveColors.normalColor;
        inactiveColor.a = .3f;
        inactiveColors.normalColor = inactiveColor;

        inactiveColor = inactiveColors.highlightedColor;
        inactiveColor.a = .3f;
        inactiveColors.highlightedColor = inactiveColor;

        inactiveColor = inactiveColors.pressedColor;
        inactiveColor.a = .3f;
        inactiveColors.pressedColor = inactiveColor;

        inactiveColor = inactiveColors.disabledColor;
        inactiveColor.a = .3f;
        inactiveColors.disabledColor = inactiveColor;
        lblApp.GetComponent<Button>().colors = inactiveColors;
    }

    /// <summary>
    /// Switches UI to App tab and updates label colors.
    /// </summary>
    public void GoApp()
    {
        // Mirror of GoGame: App is placed after Game, so the App panel is drawn on top.
        Game.GetComponent<RectTransform>().SetSiblingIndex(App.GetComponent<RectTransform>().GetSiblingIndex());
        App.GetComponent<RectTransform>().SetSiblingIndex((Game.GetComponent<RectTransform>().GetSiblingIndex()) + 1);
        lblGame.CrossFadeColor(DeactiveColor, 1, false, true);
        lblApp.CrossFadeColor(ActiveColor, 1, false, true);

        var activeColors = lblApp.GetComponent<Button>().colors;

        var activeColor = activeColors.normalColor;
        activeColor.a = 1;
        activeColors.normalColor = activeColor;

        activeColor = activeColors.highlightedColor;
        activeColor.a = 1;
        activeColors.highlightedColor = activeColor;

        activeColor = activeColors.pressedColor;
        activeColor.a = 1;
        activeColors.pressedColor = activeColor;

        activeColor = activeColors.disabledColor;
        activeColor.a = 1;
        activeColors.disabledColor = activeColor;
        lblApp.GetComponent<Button>().colors = activeColors;



        var inactiveColors = lblGame.GetComponent<Button>().colors;

        var inactiveColor = inactiveColors.normalColor;
        inactiveColor.a = .3f;
        inactiveColors.normalColor = inactiveColor;

        inactiveColor = inactiveColors.highlightedColor;
        inactiveColor.a = .3f;
        inactiveColors.highlightedColor = inactiveColor;

        inactiveColor = inactiveColors.pressedColor;
        inactiveColor.a = .3f;
        inactiveColors.pressedColor = inactiveColor;

        inactiveColor = inactiveColors.disabledColor;
        inactiveColor.a = .3f;
        inactiveColors.disabledColor = inactiveColor;
        lblGame.GetComponent<Button>().colors = inactiveColors;
    }

    /// <summary>
    /// Re-triggers category loading process.
    /// </summary>
    public void reload()
    {
        // Runs the whole load again, so clones from the last run are destroyed and the list is
        // rebuilt from a new response.
        StartCoroutine("loadCats");
    }

    /// <summary>
    /// Loads categories from the server, decrypts and populates the structure.
    /// </summary>
    IEnumerator loadCats()
    {
       
        // The loading indicator stays visible until one of the success or failure branches hides
        // it.
        Loading.SetActive(true);
        tryAgain.SetActive(false);

        if (isinit == false)
        {
            cats = new List<GameObject>();
            isinit = true;
        }
        // The null check skips entries that Unity already reports as destroyed. Destroy itself
        // happens at the end of the frame, but Clear empties the list at once.
        for (int i = 0; i < cats.Count; i++)
        {
            if (cats[i] != null)
                Destroy(cats[i].gameObject);

        }
        cats.Clear();

        // The URL is Domain + "/" + WebFolder + "/GetCats.php"; the yield resumes the coroutine
        // once the download has finished.
        WWW www = new WWW(data.Domain + "/" + data.WebFolder + "/GetCats.php");
        yield return www;
        Debug.Log("GetCats.php: " + www.text);

        // A null error counts as success; any transport error shows tryAgain and builds nothing.
        if (www.error == null)
        {
            try
            {
                // Any exception thrown from here on, in decoding, parsing or reading fields, is
                // caught below. Clones created before the throw stay in cats.
                string decryptedCat = CryptoHelper.Decrypt(www.text);
                Debug.Log("GetCats.php CryptoHelper: " + decryptedCat);
                JSONObject j = JSONObject.Create(decryptedCat);
                for (int i = 0; i < j.Count; i++)
                {

                    JSONObject j1 = j[i];
                    // The JSON value's text keeps its quotes and escaped slashes, so both are
                    // stripped. For example "\"img\/a.png\"" becomes img/a.png. Quotes inside the
                    // value are removed too.
                    string id = j1.GetField("id").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                    string nameFa = j1.GetField("nameFa").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                    string nameEn = j1.GetField("nameEn").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                    string nameAr = j1.GetField("nameAr").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                    string parId = j1.GetField("parId").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                    string picAdd = j1.GetField("picAdd").ToString().Trim().Replace("\"", "").Replace("\\/", "/");



                    // Every clone starts as a sibling of the template; the second pass moves
                    // children under their parents.
                    GameObject c = Instantiate(refcats);
                    c.transform.SetParent(refcats.transform.parent);
                    EachCat eac = c.GetComponent<EachCat>();
                    eac.id = id;
                    eac.nameFa = nameFa;
                    eac.nameEn = nameEn;
                    eac.nameAr = nameAr;
                    eac.parId = parId;
                    eac.picAdd = picAdd;
                    eac.myCat = c.transform;
                    cats.Add(c);
                 

                    c.SetActive(true);
                    // The object name is set to the id because the reparenting pass finds parents
                    // by comparing names.
                    c.name = id;
                    if(id=="1")
                    {
                        GameLayer.rootCat = c.transform;
                    }
                    if(id=="2")
                    {
                        AppLayer.rootCat = c.transform;
                    }



                }

                // Reparenting waits until all records exist, so a child may come before its parent
                // in the response. parentId is the second-to-last part of parId: "0-1-5" gives
                // "1". A parId with no dash, such as "0", keeps the clone at the top level. If
                // several clones match, the last one in cats wins.
                for (int i = 0; i < cats.Count; i++)
                {
                    EachCat ec = cats[i].GetComponent<EachCat>();
                    string[] ss = ec.parId.Trim().Split(new char[] { '-' });

                    if (ss.Length >1)
                    {
                        string parentId = ss[ss.Length - 2];
                        for (int m = 0; m < cats.Count; m++)
                        {
                            if(parentId.Trim() == cats[m].name.Trim())
                            {

                                cats[i].transform.SetParent(cats[m].transform);
                                ec.parent = cats[m].transform;
                            }
                        }
                    }

                }





            }
            catch(Exception ef)
            {
                // On a caught failure tryAgain appears, while Loading is still hidden just below.
                Debug.Log("GetCats.php catch: " + ef.Message);
                tryAgain.SetActive(true);
            }




            // Reached after both a successful parse and a caught exception.
            Loading.SetActive(false);
        }
        else
        {
            tryAgain.SetActive(true);
            Loading.SetActive(false);
        }
        // Dispose runs on both the success and the error path.
        www.Dispose();
    }

}

using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Handles category selection and nesting for the search screen.
/// </summary>
public class SearchCatHandler : MonoBehaviour
{
    public Transform catRoot;
    public GameObject firstCat;
    public GameObject refCatBtnFirst;
    public List<GameObject> FirstBtns;
    public GameObject OtherCat;
    public List<GameObject> createdCats;
    public Sprite app, game;
    public bool isInGame;

    // Start is called before the first frame update
    void Start()
    {
        FirstBtns = new List<GameObject>();
        createdCats = new List<GameObject>();
        // Starts at 1, so child 0 of catRoot never gets a button. Each later child gets one clone.
        // With one child or none, no buttons are made.
        for (int i = 1; i < catRoot.childCount; i++)
        {
            GameObject btn = Instantiate(refCatBtnFirst);
            // The clone goes under the template's parent and copies its local transform, so it
            // lays out like the hidden template.
            btn.transform.SetParent(refCatBtnFirst.transform.parent);
            btn.transform.localPosition = refCatBtnFirst.transform.localPosition;
            btn.transform.localRotation = refCatBtnFirst.transform.localRotation;
            btn.transform.localScale = refCatBtnFirst.transform.localScale;
            EachCat ec = btn.GetComponent<EachCat>();
            EachCat ecRef = catRoot.GetChild(i).GetComponent<EachCat>();
           
            ec.id = ecRef.id;
            // Only id "1" gets the game sprite. Every other id gets the app sprite.
            if (ec.id.Trim()=="1")
            {
                ec.defSp = game;
            }
            else
            {
                ec.defSp = app;
            }
            ec.nameFa = ecRef.nameFa;
            ec.nameEn = ecRef.nameEn;
            ec.nameAr = ecRef.nameAr;
            ec.parId = ecRef.parId;
            ec.picAdd = ecRef.picAdd;
            ec.parent = ecRef.parent;
            ec.myCat = ecRef.myCat;
            btn.SetActive(true);
            FirstBtns.Add(btn);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// Opens a sub-category panel when a category is selected.
    /// </summary>
    public void SelectCat(EachCat ec)
    {
        // Check if the category is top-level (parId == "0") and whether it's the game or app root.
        if (ec.parId == "0")
        {
            // isInGame changes only when a top-level category (parId "0") is picked. Nested picks
            // keep the value from the last top-level pick.
            if (ec.id=="1")
            {
                // this cat is for game
                isInGame = true;
            }
            else
            {
                //this cat is for app
                isInGame = false;
            }
        }
        // Instantiate a new sub-category UI panel from the reference prefab.
        GameObject c = Instantiate(OtherCat);
        c.transform.SetParent(OtherCat.transform.parent);
        c.transform.localPosition = OtherCat.transform.localPosition;
        c.transform.localRotation = OtherCat.transform.localRotation;
        c.transform.localScale = OtherCat.transform.localScale;
        c.GetComponent<RectTransform>().offsetMin = OtherCat.GetComponent<RectTransform>().offsetMin;
        c.GetComponent<RectTransform>().offsetMax = OtherCat.GetComponent<RectTransform>().offsetMax;
        c.SetActive(true);
        c.GetComponent<SearchSubCatHandler>().Load(ec, isInGame);
        // createdCats works as a stack. The panel below is hidden, not destroyed, so DeselectCat
        // can show it again. Only the newest panel stays visible.
        if (createdCats.Count > 0)
        {
            createdCats[createdCats.Count - 1].SetActive(false);
        }
        createdCats.Add(c);
    }
    /// <summary>
    /// Closes the currently displayed sub-category and returns to the parent.
    /// </summary>
    public void DeselectCat( )
    {

        // Needs at least one open panel. On an empty list the index is -1 and List throws
        // ArgumentOutOfRangeException.
        Destroy(createdCats[createdCats.Count - 1].gameObject);
        createdCats.RemoveAt(createdCats.Count - 1);
        if (createdCats.Count > 0)
        {
            createdCats[createdCats.Count - 1].SetActive(true);
        }
    }
}

/*
 * Fills one category's panel with a button for each sub-category child that has an EachCat;
 * clicking a button passes it to SearchCatHandler.SelectCat.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The search filter's panel for one category: a button for each sub-category; picking one selects it in SearchCatHandler.
/// </summary>
public class SearchSubCatHandler : MonoBehaviour
{
    public EachCat parBtn;
    public GameObject refBtn;
    public SearchCatHandler handler;
    public Sprite app, game;
    public List<GameObject> Btns = new List<GameObject>();

    public void Load(EachCat ec, bool isInGame)
    {
        parBtn = ec;
        if (handler == null)
            handler = FindObjectOfType<SearchCatHandler>();
        // Children without EachCat are skipped.
        for (int i = 0; i < ec.myCat.childCount; i++)
        {
            EachCat ecRef = ec.myCat.GetChild(i).GetComponent<EachCat>();
            if (ecRef == null)
                continue;
            EachCat sub = catContent.CopyButton(refBtn, ecRef);
            GameObject btn = sub.gameObject;
            // isInGame picks the game or app sprite as the default image.
            sub.defSp = isInGame ? game : app;
            // sub is declared inside the loop, so each listener selects its own button.
            btn.GetComponent<Button>().onClick.AddListener(() => handler.SelectCat(sub));
            btn.SetActive(true);
            Btns.Add(btn);
        }
    }
}

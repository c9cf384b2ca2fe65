/*
 * Builds one level's category buttons. Load destroys the buttons of any earlier call, copies the
 * template refBtn once for each EachCat directly under rootCat, fills each copy through CopyButton
 * and wires its click to the owning CatManagerLayer's ShowSubCat. Btns keeps the copies between
 * calls, so a second Load rebuilds the level instead of adding to it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One level of the category tree: a button for each category under rootCat; a button opens that category's level.
/// </summary>
public class catContent : MonoBehaviour
{
    public Transform rootCat;
    public GameObject refBtn;
    public CatManagerLayer layer;
    public List<GameObject> Btns = new List<GameObject>();

    public void Load()
    {
        for (int i = 0; i < Btns.Count; i++)
        {
            // A button already destroyed elsewhere compares equal to null in Unity, so it is
            // skipped here and only removed from the list.
            if (Btns[i] != null)
                Destroy(Btns[i]);
        }
        Btns.Clear();
        // Looked up only when unset; the click handlers use this layer, so an ancestor must carry
        // CatManagerLayer.
        if (layer == null)
            layer = GetComponentInParent<CatManagerLayer>();
        for (int i = 0; i < rootCat.childCount; i++)
        {
            EachCat ecRef = rootCat.GetChild(i).GetComponent<EachCat>();
            // Children of rootCat without an EachCat get no button.
            if (ecRef == null)
                continue;
            EachCat ec = CopyButton(refBtn, ecRef);
            GameObject btn = ec.gameObject;
            // ec is a new local on each pass, so every listener passes its own category.
            btn.GetComponent<Button>().onClick.AddListener(() => layer.ShowSubCat(ec));
            // Instantiate copies the template's active state, so each copy is switched on here.
            btn.SetActive(true);
            Btns.Add(btn);
        }
    }

    /// <summary>A copy of refBtn beside it, standing for the category ecRef.</summary>
    public static EachCat CopyButton(GameObject refBtn, EachCat ecRef)
    {
        GameObject btn = Instantiate(refBtn);
        // SetParent keeps the world position, so the local position, rotation and scale are copied
        // afterwards to put the copy exactly on the template.
        btn.transform.SetParent(refBtn.transform.parent);
        btn.transform.localPosition = refBtn.transform.localPosition;
        btn.transform.localRotation = refBtn.transform.localRotation;
        btn.transform.localScale = refBtn.transform.localScale;
        EachCat ec = btn.GetComponent<EachCat>();
        ec.id = ecRef.id;
        ec.nameFa = ecRef.nameFa;
        ec.nameEn = ecRef.nameEn;
        ec.nameAr = ecRef.nameAr;
        ec.parId = ecRef.parId;
        ec.picAdd = ecRef.picAdd;
        ec.parent = ecRef.parent;
        // Only these eight fields are carried over; any other field of EachCat keeps the
        // template's value.
        ec.myCat = ecRef.myCat;
        return ec;
    }
}

/*
 * Holds one catalogue item's server values (names and descriptions in three languages, icon URL,
 * developer and category ids, discount, view count, rating) and its links to scene objects, and
 * downloads the item's icon. Start looks up the DataManager when none is set, then starts the icon
 * download only while Icon is empty. After that it restarts the related-items and same-developer
 * coroutines. The download reads the DataManager's Domain for relative addresses, so data must be
 * set before Load runs on one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ItemData : MonoBehaviour
{
    private DataManager data;


    [Header(" Web Values ")]
    [Space]
    public string id;
    public string nameFa;
    public string nameEn;
    public string nameAr;

    public string descriptionFa;
    public string descriptionEn;
    public string descriptionAr;

    public string iconAddress;

    public string devId;
    public string catId;

    public int discount = 0;
    public int viewCount;
    public float rate;
    public float cap = 0;

    [Space]
    [Header(" Rate Values ")]
    public List<int> RateCount;

    [Space]
    [Header(" Code Values ")]
    public DevData myDeveloper;
    public List<GameObject> myPages;
    public List<ItemData> related;
    public List<ItemData> otherArFromThisPub;
    public Sprite Icon;
    public GameObject refPage;

    public List<Cat> myCats;
    [System.Serializable]
    public struct Cat
    {
        public string id;
        public string nameFa;
        public string nameEn;
        public string nameAr;
        public string parId;
    }

    #region sliders
    public GameObject refSliderItem;
    public List<GameObject> mySlideAr;
    #endregion

    private void Start()
    {
        if (data == null)
            data = FindObjectOfType<DataManager>();

        if (Icon == null)
        {
            // Stopping by name first keeps a single copy of the download running; the string form
            // only stops coroutines that were started with the string form, as here.
            StopCoroutine("_load");
            StartCoroutine("_load");
        }

        LoadReleated();
        LoadOtherArThisDev();
    }

    public void LoadReleated()
    {
        StopCoroutine("_LoadReleated");
        StartCoroutine("_LoadReleated");
    }
    IEnumerator _LoadReleated()
    {
        yield return new WaitForEndOfFrame();
    }

    public void LoadOtherArThisDev()
    {
        StopCoroutine("_LoadOtherArThisDev");
        StartCoroutine("_LoadOtherArThisDev");
    }
    IEnumerator _LoadOtherArThisDev()
    {
        yield return new WaitForEndOfFrame();
    }

    public void Load()
    {
        if (Icon == null)
        {
            StopCoroutine("_load");
            StartCoroutine("_load");
        }
    }
    IEnumerator _load()
    {
        // Any address without "http" counts as relative: "img/a.png" becomes Domain +
        // "/admin/img/a.png". The field is overwritten, so a retry does not add the prefix twice.
        if (!iconAddress.Contains("http"))
        {
            iconAddress = data.Domain + "/admin/" + iconAddress;
        }

        WWW www = new WWW(iconAddress);

        while (!www.isDone)
        {
            yield return new WaitForEndOfFrame();
        }

        // On error Icon stays null, so a later Load call tries the download again.
        if (www.error == null)
        {
            Texture2D texture = www.texture;
            Icon = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        }
        www.Dispose();

    }

    public void LoadSlider()
    {
        StopCoroutine("_LoadSlider");
        StartCoroutine("_LoadSlider");
    }


}

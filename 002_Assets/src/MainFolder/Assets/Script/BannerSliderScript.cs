/*
 * Shows a horizontally scrolling strip of banners loaded from the server, with one page indicator
 * per banner, and can advance it on a timer. _LoadBanners picks the main or game slider endpoint
 * by myType, decrypts the reply and hands it to _Load, which clones a slide and an indicator for
 * each entry; it then sizes the slides and the content from the canvas width. Update moves
 * scrollRect a little toward the current banner each frame, and BeginDrag and EndDrag pause that
 * movement during a drag and resync curIndex from where the user let go. The ScrollSnap
 * page-change event highlights the matching indicator.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CryptoHelperClSln;
using UnityEngine;
using UnityEngine.UI.Extensions;
using UnityEngine.UI;

public class BannerSliderScript : MonoBehaviour
{
    /// <summary>
    /// Seconds between automatic advances, measured from startTime.
    /// </summary>
    public float ChangeRate;
    public int curIndex;
    float startTime;
    /// <summary>
    /// Number of banners after a load; while it is 0, Update does not move the strip.
    /// </summary>
    public int MaxItems;
    public ScrollSnap scroller;
    /// <summary>
    /// Index i of pageIndacators and eachSlider is created in the same pass of _Load, so the two
    /// lists stay the same length.
    /// </summary>
    public List<DesignColor> pageIndacators;
    public GameObject refPageIndicator;
    public List<GameObject> eachSlider;
    public GameObject refSlider;
    public GameObject Loading;
    public GameObject tryAgain;

    /// <summary>
    /// False while the user drags, which stops both the advance and the movement.
    /// </summary>
    public bool CanSlide = true;
    public bool IsLoaded;

    public DataManager data;
    public MenuManagerAr menuMgr;
    public ScrollSnap scroSnap;
    public ScrollRect scrollRect;
    public RectTransform Content;
    public HorizontalLayoutGroup hGroup;

    /// <summary>
    /// Forward movement in normalized scroll units per second; backward movement is twice this.
    /// tollerance is the distance at which movement stops.
    /// </summary>
    public float speed=0.01f;
    public float tollerance = 0.0001f;

    /// <summary>
    /// Target and current normalized positions from the last frame.
    /// </summary>
    public float mb;
    public float cur;

    /// <summary>
    /// Each slide is panelWidth minus panelWidth / DivideVal wide; gaps are a quarter of that
    /// slice.
    /// </summary>
    public float DivideVal = 10;
    public RectTransform menuCanvasRectTransform;

    public enum SliderType
    {
        Main,
        Game
    };

    public SliderType myType;

    /// <summary>
    /// Off by default; Update does nothing unless this is set and the banners are loaded.
    /// </summary>
    public bool IsSlideAutomaticly=false;
    // Start is called before the first frame update
    void Start()
    {
        tryAgain.SetActive(false);
        pageIndacators = new List<DesignColor>();
        eachSlider = new List<GameObject>();
        startTime = Time.time;
        scroller.onPageChange += Scroller_onPageChange;
        MaxItems = 0;
        LoadBanners();
    }

    /// <summary>
    /// Clears every indicator and then highlights one, so page must be below the indicator count.
    /// </summary>
    private void Scroller_onPageChange(int page)
    {
        for (int i = 0; i < pageIndacators.Count; i++)
        {
            pageIndacators[i].ChangeColorDesign(false);
        }
        pageIndacators[page].ChangeColorDesign(true);
    }

    // Update is called once per frame
    void Update()
    {
        if (IsLoaded && IsSlideAutomaticly)
        {
            if (MaxItems > 0)
            {
                if (Time.time - startTime > ChangeRate)
                {
                    startTime = Time.time;
                    // If the timer fires during a drag, it still resets but the index does not
                    // advance.
                    if (CanSlide)
                    {
                        curIndex = curIndex + 1;
                        if (curIndex >= MaxItems)
                        {
                            curIndex = 0;
                        }
                    }
                }

                if (CanSlide)
                {
                    // The target is curIndex / (MaxItems − 1) as a normalized position: with five
                    // banners and curIndex 2, fnc is a quarter of the width and mb = 0.5.
                    float fnc = Content.sizeDelta.x / (MaxItems - 1);
                    mb = fnc * curIndex;
                    mb = mb / Content.sizeDelta.x;
                    cur = scrollRect.horizontalNormalizedPosition;

                    // Moves toward mb, going back at twice the forward rate, as in the wrap from
                    // the last banner to 0.
                    if (mb > cur)
                    {
                        if (mb-cur > tollerance)
                        {
                            cur = cur+ (speed * Time.deltaTime);
                            
                            scrollRect.horizontalNormalizedPosition = cur;
                        }
                    }
                    else
                    {
                        if (cur - mb > tollerance)
                        {
                            cur = cur - (speed*2 * Time.deltaTime);

                            scrollRect.horizontalNormalizedPosition = cur;
                        }
                    }
                }
            }
        }
    }

    public void BeginDrag()
    {
        CanSlide = false;
    }

    public void EndDrag()
    {
        startTime = Time.time;
        CanSlide = true;
        // Snaps to the nearest page: with five banners, a position of 0.6 gives 0.6 / 0.25 = 2.4,
        // which rounds to 2.
        this.curIndex = Mathf.RoundToInt(scrollRect.horizontalNormalizedPosition / (1F / (MaxItems - 1)));
    }
    public void LoadBanners()
    {
        StartCoroutine("_LoadBanners");
    }

    IEnumerator _LoadBanners()
    {
        // Falls back to the DataManager in the scene when none is assigned; the menu manager is
        // taken from the same object.
        if (data == null)
        {
            data = FindObjectOfType<DataManager>();
        }

        menuMgr = data.gameObject.GetComponent<MenuManagerAr>();
        tryAgain.SetActive(false);
        Loading.SetActive(true);    
        // Removes the banners of an earlier load, relying on the two lists having the same length.
        for (int i = 0; i < eachSlider.Count; i++)
        {
            Destroy(pageIndacators[i].gameObject);
            Destroy(eachSlider[i].gameObject);
        }
        pageIndacators.Clear();
        eachSlider.Clear();
        string url = "";
        switch (myType)
        {
            case SliderType.Main:
                url = data.Domain + "/" + data.WebFolder + "/GetSlider.php";    
                break;
            case SliderType.Game:
                url = data.Domain + "/" + data.WebFolder + "/GetSliderGame.php";
                break;
        }        

        // Fetches with GET and polls once per frame until done.
        WWW www = new WWW(url);
        while (!www.isDone)
        {
            yield return new WaitForEndOfFrame();
        }

        // menuCanvasRectTransform must be assigned beforehand, since this method does not look it
        // up.
        float panelWidth = menuCanvasRectTransform.rect.width * menuCanvasRectTransform.localScale.x;
        float panelHeight = menuCanvasRectTransform.rect.height * menuCanvasRectTransform.localScale.y;
        Vector3 localScale = menuCanvasRectTransform.localScale;
        if (www.error == null)
        {
            string result = "";
            result = CryptoHelper.Decrypt(www.text);
            // The reply is saved locally before decryption, under a fixed key.
            data.adok.SetData("K7jj94ntrE", www.text, ADokManager.SyncType.Local);
            // Waits for _Load to finish, including its pauses, before counting the slides.
            yield return _Load(result);
            MaxItems = eachSlider.Count;

            if (MaxItems > 0)
            {
                for (int i = 0; i < eachSlider.Count; i++)
                {
               
                        // With panelWidth 1000 and DivideVal 10, each slide is 900 wide.
                        eachSlider[i].GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal,
                            (panelWidth - (panelWidth / DivideVal)));
                        eachSlider[i].GetComponent<LayoutElement>().minWidth = (panelWidth - (panelWidth / DivideVal));                   
                }

                IsLoaded = true;
                Vector2 tmp = Content.sizeDelta;
                // Same numbers with three banners: the content is 3 × 900 + 5 × 25 = 2825 wide,
                // and the left padding and spacing are both 25.
                tmp.x = MaxItems * ((panelWidth - (panelWidth / DivideVal))) +((float)(MaxItems+2)*(panelWidth / DivideVal/4));
                Content.sizeDelta = tmp;
                hGroup.padding.left = Mathf.RoundToInt (panelWidth / DivideVal/4);
                hGroup.spacing= panelWidth / DivideVal/4;
            }
        }
        else
        {
            tryAgain.SetActive(true);
            menuMgr.ShowError(ErrorManager.Errors.ServerError);
        }
        // Releases the request and hides Loading on both paths.
        www.Dispose();

        Loading.SetActive(false);
        yield break;
    }


    IEnumerator _Load(string res)
    {
        JSONObject sliders =
            JSONObject.Create(res);

        int i = 0;
        while (i < sliders.Count)
        {
            // The banner's fields are in the first element of each entry.
            JSONObject c = sliders[i][0];

            GameObject eo = Instantiate(refSlider);
            eo.transform.SetParent(refSlider.transform.parent);
            eo.transform.localPosition = refSlider.transform.localPosition;
            eo.transform.localRotation = refSlider.transform.localRotation;
            eo.transform.localScale = refSlider.transform.localScale;
            eo.SetActive(true);
            sliderImageScript sc = eo.GetComponent<sliderImageScript>();
            sc.id = c.GetField("id").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
            eo.name = sc.id;
            // A non-numeric id makes int.Parse throw, which stops the load.
            sc.catId = int.Parse(c.GetField("catId").ToString().Trim().Replace("\"", "").Replace("\\/", "/"));
            sc.devId = int.Parse(c.GetField("devId").ToString().Trim().Replace("\"", "").Replace("\\/", "/"));
            sc.pageId = int.Parse(c.GetField("pageId").ToString().Trim().Replace("\"", "").Replace("\\/", "/"));
            sc.projectId = int.Parse(c.GetField("pId").ToString().Trim().Replace("\"", "").Replace("\\/", "/"));
            sc.picAddress = c.GetField("picAddress").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
            eachSlider.Add(eo);


            // Each slide gets its own indicator in the same pass, which keeps the indicator index
            // equal to the page index.
            GameObject pageIndicator = Instantiate(refPageIndicator);
            pageIndicator.transform.SetParent(refPageIndicator.transform.parent);
            pageIndicator.transform.localPosition = refPageIndicator.transform.localPosition;
            pageIndicator.transform.localRotation = refPageIndicator.transform.localRotation;
            pageIndicator.transform.localScale = refPageIndicator.transform.localScale;
            pageIndicator.SetActive(true);
            pageIndacators.Add(pageIndicator.GetComponent<DesignColor>());
            sc.loadImage();
            // The 0.1 s pause means ten banners take at least one second to build.
            yield return new WaitForSeconds(0.1F);
            i++;
        }
    }

    /// <summary>
    /// Runs the full load again; old banners are cleared first.
    /// </summary>
    public void TryAgain()
    {
        LoadBanners();
    }
}

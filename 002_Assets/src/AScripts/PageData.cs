/*
 * Holds one item's page data as public fields filled from outside, such as identifiers, counts,
 * rating, price, names and descriptions in three language variants, and asset and target
 * addresses. It also holds lists of related items and other items from the same developer.
 * LoadReleated and LoadOtherArThisDev each restart a named coroutine that waits until the end of
 * the current frame before finishing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PageData : MonoBehaviour {

    public string id;
    public string projectId;
    public string devId;
    public string catId;
    public int viewCount;
    public int detectCount;
    public float rate;
    public string picAddress;
    public string assetAddress;
    public string manifestAddress;
    public int price;
    public string nameFa;
    public string nameEn;
    public string nameAr;
    public string descriptionFa;
    public string descriptionEn;
    public string descriptionAr;
    public string status;
    public float cap;
    public int version;
    public int discount;
    public string targetAddress;
    public string TargetLocalAddress;
    public GameObject refSliderItem;
    public List<GameObject> mySlideAr;
    public DevData myDeveloper;
    public List<ItemData.Cat> myCats;
    public List<int> RateCount;

    public List<ItemData> related;
    public List<ItemData> otherArFromThisPub;

    public Sprite Icon;



    public void LoadReleated() {
        // Stopping by name before starting cancels a run still waiting from an earlier call, so
        // repeated calls leave one active instance. This works because the coroutine is started by
        // its string name, which StopCoroutine by name requires.
        StopCoroutine("_LoadReleated");
        StartCoroutine("_LoadReleated");
    }
    IEnumerator _LoadReleated() {
       
        yield return new WaitForEndOfFrame();

    }
    public void LoadOtherArThisDev() {
        // Same restart pattern as LoadReleated, applied to its own coroutine name.
        StopCoroutine("_LoadOtherArThisDev");
        StartCoroutine("_LoadOtherArThisDev");
    }
    IEnumerator _LoadOtherArThisDev() { 
        yield return new WaitForEndOfFrame();

    }


}

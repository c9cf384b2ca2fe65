using UnityEngine;

/// <summary>
/// The slides of an item page: each slide is a copy of refSlide showing a downloaded image or video.
/// </summary>
public class SliderScript : MonoBehaviour
{
    public sliderImageScript refSlide;

    /// <summary>
    /// The slide copies refSlide's parent and local transform. It takes its index, id and both
    /// local addresses from item and is returned already active.
    /// </summary>
    public GameObject LoadSlider(int index, bool isVideo, sliderItem item)
    {
        GameObject slide = Instantiate(refSlide.gameObject);
        slide.transform.SetParent(refSlide.transform.parent);
        slide.transform.localPosition = refSlide.transform.localPosition;
        slide.transform.localRotation = refSlide.transform.localRotation;
        slide.transform.localScale = refSlide.transform.localScale;
        sliderImageScript s = slide.GetComponent<sliderImageScript>();
        s.index = index;
        s.IsVideo = isVideo;
        s.id = item.id;
        s.sliderItem = item;
        s.picAddress = item.localAddress;
        s.vidAddress = item.localAddressVid;
        slide.SetActive(true);
        // A video slide shows its thumbnail (with the video sign) and then a frame of the video.
        s.LoadLocalImage();
        if (isVideo)
            s.LoadLocalVideo();
        return slide;
    }
}

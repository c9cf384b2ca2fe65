using System.Collections;
using UnityEngine;
using UnityEngine.Video;

/// <summary>
/// Handles loading and playback of an image or video within a slider item.
/// Supports both remote (cached) and local assets, and manages UI feedback during loading.
/// </summary>
public class sliderImageScript : MonoBehaviour
{
    /// <summary>
    /// Determines if the content is a video rather than an image.
    /// </summary>
    public bool IsVideo;

    /// <summary>
    /// Index of this slider image item.
    /// </summary>
    public int index;

    /// <summary>
    /// Reference to the 2D Image component for displaying a photo.
    /// </summary>
    public UnityEngine.UI.Image img;

    /// <summary>
    /// Reference to the Raw image for displaying a Video.
    /// </summary>
    public UnityEngine.UI.RawImage vidimg;

    /// <summary>
    /// Reference to the ItemData component holding metadata about the item.
    /// </summary>
    public ItemData myAr;

    /// <summary>
    /// Unique identifier for this slider element.
    /// </summary>
    public string id;

    /// <summary>
    /// Project ID associated with the item.
    /// </summary>
    public int projectId;

    /// <summary>
    /// Category ID this content belongs to.
    /// </summary>
    public int catId;

    /// <summary>
    /// Developer ID who owns the content.
    /// </summary>
    public int devId;

    /// <summary>
    /// Page ID reference.
    /// </summary>
    public int pageId;

    /// <summary>
    /// Current active state of the item.
    /// </summary>
    public string isActive;

    /// <summary>
    /// Address of the image or video thumbnail.
    /// </summary>
    public string picAddress;

    /// <summary>
    /// Address of the actual video file (only for video type).
    /// </summary>
    public string vidAddress;

    /// <summary>
    /// Helper for loading and caching images.
    /// </summary>
    public ImageLoader imgLoad;

    /// <summary>
    /// Component used to play video.
    /// </summary>
    public VideoPlayer videoPlayer;

    /// <summary>
    /// Audio source attached to the video.
    /// </summary>
    public AudioSource audioSource;

    /// <summary>
    /// Reference to the slider item object that manages this UI.
    /// </summary>
    public sliderItem sliderItem;

    /// <summary>
    /// Loading indicator shown while content is being loaded.
    /// </summary>
    public GameObject loading;

    /// <summary>
    /// Indicator shown when the content is a video.
    /// </summary>
    public GameObject VideoInd;



    /// <summary>
    /// Loads the image using the ImageLoader utility.
    /// </summary>
    public void loadImage()
    {
        imgLoad.load(picAddress);
    }

    /// <summary>
    /// Used for loading images from local file path.
    /// </summary>
    public void LoadLocalImage()
    {
        StartCoroutine("_LoadLocalImage");
    }

    /// <summary>
    /// Coroutine to load a local image file using WWW and assign it to the image component.
    /// Displays a loading indicator during the process.
    /// </summary>
    IEnumerator _LoadLocalImage()
    {
        loading.SetActive(true);
 if (IsVideo)
        {
        VideoInd.SetActive(true);
        }
        // A remote address is first fetched through sliderItem, and the cached file path then
        // replaces picAddress.
        if (picAddress.IndexOf("http") >= 0)
        {
            yield return sliderItem._Load();
            picAddress = sliderItem.localAddress;
        }

        // Only a non-http address is read from disk. If localAddress is still an http: address,
        // nothing is loaded and the indicator is simply hidden.
        if (picAddress.IndexOf("http:") < 0)
        {


            WWW www = new WWW("file://" + picAddress);
            yield return www;
            if (www.error == null)
            {
                Texture2D texture = www.texture;
                Sprite sp = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                img.sprite = sp;
            }
            else
            {
                // On error the previous sprite stays, and the indicator below is still hidden.
                Debug.Log(www.error);
            }
        }
        loading.SetActive(false);
    }

    /// <summary>
    /// Used for Loading videos from local external Source
    /// </summary>
    public void LoadLocalVideo()
    {
        StartCoroutine("_LoadLocalVideo");
    }

    /// <summary>
    /// Coroutine that prepares a local video, shows its middle frame on the raw image
    /// and scales this object to the video's aspect ratio.
    /// </summary>
    IEnumerator _LoadLocalVideo()
    {
        loading.SetActive(true);
        videoPlayer.playOnAwake = false;
        audioSource.playOnAwake = false;

        // Direct output lets track 0 be muted and unmuted separately around the preview play
        // below.
        videoPlayer.audioOutputMode = UnityEngine.Video.VideoAudioOutputMode.Direct;
        videoPlayer.url = vidAddress;
        // Prepare is asynchronous. Without the wait below, the texture read at the end would not
        // exist yet.
        videoPlayer.Prepare();

        if (!videoPlayer.isPrepared)
        {

            videoPlayer.Prepare();
            //Wait until video is prepared
            while (!videoPlayer.isPrepared) { yield return null; }
        }
        yield return new WaitForSeconds(.1f);
        videoPlayer.EnableAudioTrack(0, true);
        // The one-second play only pushes frames into the texture, so it is muted. Sound is
        // restored after pausing so later playback is audible.
        videoPlayer.SetDirectAudioMute(0, true);
        videoPlayer.Play();
        yield return new WaitForSeconds(1);
        videoPlayer.Pause();
        videoPlayer.SetDirectAudioMute(0, false);
        // Seeks to the middle frame for the thumbnail. For example, 300 frames give frame 150.
        videoPlayer.frame = (long)videoPlayer.frameCount / 2;
        loading.SetActive(false);
        vidimg.texture = videoPlayer.texture;

        float width = videoPlayer.texture.width;
        float height = videoPlayer.texture.height;
        // The division by 1000 cancels out in the ratio. The x scale stays 1 and y becomes
        // height/width, so 1920x1080 gives 0.5625.
        width = width / 1000;
        height = height / 1000;

        Vector3 size = transform.localScale;

        size.x = 1;
        size.y = (height / width);

        transform.localScale = size;
    }
}

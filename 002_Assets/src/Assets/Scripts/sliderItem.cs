/*
 * Downloads a slider entry's content into local cache files and reports the outcome through
 * Isloaded and IsBroken. A type of "0" is an image: one download is saved under cacheImagesDir.
 * Any other type expects an address of the form video_sep_thumbnail. The thumbnail goes to
 * cacheImagesDir and the video to cacheVidsDir with an .mp4 name. Addresses without "http" are
 * prefixed with Domain + "/admin/". _Load is public, so a caller's coroutine can yield on it and
 * then read localAddress.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using System.IO;
using UnityEngine.Profiling;
using System;

/// <summary>
/// Manages loading of a slider item which can be either an image or a video.
/// Handles downloading and local caching of images & thumbnails and videos.
/// </summary>
public class sliderItem : MonoBehaviour
{
    /// <summary>
    /// Found in the scene on first use by _Load.
    /// </summary>
    private DataManager data;
    public string id = "";

    /// <summary>
    /// Remote address of the content (image or video).
    /// </summary>
    public string address = "";

    /// <summary>
    /// Indicates whether the content is an image or video.
    /// </summary>
    public string type = "";

    /// <summary>
    /// Local path to the cached thumbnail or image.
    /// </summary>
    public string localAddress = "";

    /// <summary>
    /// Local path to the cached video.
    /// </summary>
    public string localAddressVid = "";

    /// <summary>
    /// Address to the video thumbnail image.
    /// </summary>
    public string thumbAddress = "";

    /// <summary>
    /// Reset to false when _Load starts and set to true when it ends, on success or failure.
    /// IsBroken tells the two outcomes apart.
    /// </summary>
    public bool Isloaded = false;

    public bool IsBroken = false;
    /// <summary>
    /// Initiates the loading process for the item.
    /// </summary>
    public  void load() 
{
        {
            // Stopping by name first means a repeated load() restarts the download instead of
            // running two that write the same fields.
            StopCoroutine("_Load");
            StartCoroutine("_Load");
        }
    }
    /// <summary>
    /// A caller that yields on this enumerator runs it inside its own coroutine, so
    /// StopCoroutine("_Load") in load() does not stop it.
    /// </summary>
    public IEnumerator _Load()
    {
        Isloaded = false;
        IsBroken = false;

        if (data == null)
        {
            data = FindObjectOfType<DataManager>();
        }


        // The type is trimmed before the comparison, so " 0" also counts as an image.
        if (type.Trim() == "0")
        {
            {
                string[] s = address.Split(new char[] { '/' });
                // The cache name is id_type_ plus the last path segment up to its first dot.
                // Example: id "7", type "0", address ".../banner.jpg" gives "7_0_banner".
                string fn = id + "_" + type + "_" + s[s.Length - 1].Split(new char[] { '.' })[0].Trim();
                {
                    localAddress = data.rootFolder + "/" + data.FolderName + "/" + data.cacheImagesDir + "/" + fn;
                    // Collapses doubled slashes left by empty or slash-ended folder settings.
                    localAddress = localAddress.Replace("//", "/");
                }

                // Any address containing "http" is used as is.
                if (!address.Contains("http"))
                {
                    if (data == null)
                    {
                        data = FindObjectOfType<DataManager>();
                    }
                    address = data.Domain + "/admin/" + address;
                }
                WWW wwwA = new WWW(address);
                // Checks the download once per frame until it is done.
                while (!wwwA.isDone)
                {
                    yield return new WaitForEndOfFrame();
                }

                if (wwwA.error == null)
                {
                    // Overwrites any earlier cache file of the same name.
                    File.WriteAllBytes(localAddress, wwwA.bytes);
                    Isloaded = true;
                    IsBroken = false;
                }
                else
                {
                    {
                        // A failed download writes no file but still marks loading as finished.
                        IsBroken = true;
                        Isloaded = true;
                    }

                }



            }
        }
        else
        {
            // The separator must come after position 0; an address that starts with it, or lacks
            // it, counts as broken.
            if (address.IndexOf("_sep_") > 0)
            {
                string[] ss = address.Split(new string[] { "_sep_" }, StringSplitOptions.None);
                address = ss[0];
                thumbAddress = ss[1];

                {
                    string[] s = thumbAddress.Split(new char[] { '/' });
                    // Example: id "3", type "1", thumbnail ".../clip.jpg" gives "3_1_vidth_clip".
                    // The "_vidth_" part keeps it apart from image cache names.
                    string fn = id + "_" + type + "_vidth_" + s[s.Length - 1].Split(new char[] { '.' })[0].Trim();
                    {
                        localAddress = data.rootFolder + "/" + data.FolderName + "/" + data.cacheImagesDir + "/" + fn;
                        localAddress = localAddress.Replace("//", "/");
                    }

                    if (!thumbAddress.Contains("http"))
                    {
                        if (data == null)
                        {
                            data = FindObjectOfType<DataManager>();
                        }
                        thumbAddress = data.Domain + "/admin/" + thumbAddress;
                    }
                    WWW wwwA = new WWW(thumbAddress);
                    while (!wwwA.isDone)
                    {
                        yield return new WaitForEndOfFrame();
                    }


                    // A failed thumbnail download does not change the flags; only the video result
                    // sets them.
                    if (wwwA.error == null)
                    {
                        File.WriteAllBytes(localAddress, wwwA.bytes);
                    }
                }


                {
                    string[] s = address.Split(new char[] { '/' });
                    // The same naming as for images, with ".mp4" appended, saved under
                    // cacheVidsDir.
                    string fn = id + "_" + type + "_" + s[s.Length - 1].Split(new char[] { '.' })[0].Trim() + ".mp4";
                    {
                        localAddressVid = data.rootFolder + "/" + data.FolderName + "/" + data.cacheVidsDir + "/" + fn;
                        localAddressVid = localAddressVid.Replace("//", "/");
                    }

                    if (!address.Contains("http"))
                    {
                        if (data == null)
                        {
                            data = FindObjectOfType<DataManager>();
                        }
                        address = data.Domain + "/admin/" + address;
                    }
                    WWW wwwA = new WWW(address);
                    while (!wwwA.isDone)
                    {
                        yield return new WaitForEndOfFrame();
                    }


                    if (wwwA.error == null)
                    {
                        File.WriteAllBytes(localAddressVid, wwwA.bytes);
                        Isloaded = true;
                        IsBroken = false;
                    }
                    else
                    {
                        {
                            IsBroken = true;
                            Isloaded = true;
                        }
                    }
                }
            }
            else
            {
                
                // A non-image type with no usable separator is marked finished and broken without
                // any download.
                IsBroken = true;
                Isloaded = true;
            }
        }
        // One last frame wait before the coroutine ends, whichever branch ran.
        yield return new WaitForEndOfFrame();
    }
}

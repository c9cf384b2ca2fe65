/*
 * Turns a developer id into two things: loaded item lists and a shareable QR image. Showing the
 * page gives each list the id and starts its load. Sharing builds a QR code from the store's web
 * folder and the id, caches it as a JPEG under the app folder, and hands it to Android's share
 * chooser.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// A developer's page: when shown it loads the developer's items into its lists; its QR code opens the page again.
/// </summary>
public class DeveloperPageScript : MonoBehaviour
{
    public string Id;
    public DataManager data;
    public List<LoadItemsFromWeb> lists;

    /// <summary>
    /// With no Id set the lists are left as they are; a non-numeric Id makes int.Parse throw.
    /// </summary>
    void OnEnable()
    {
        if (string.IsNullOrEmpty(Id))
            return;
        for (int i = 0; i < lists.Count; i++)
        {
            lists[i].devId = int.Parse(Id);
            lists[i].Load();
        }
    }

    public void ShareQr()
    {
        // Started by name, so it can also be stopped by the name "_ShareQr".
        StartCoroutine("_ShareQr");
    }

    IEnumerator _ShareQr()
    {
        if (data == null)
            data = FindObjectOfType<DataManager>();
        // Read by MenuManagerAr.StartScanner: WebFolder_projectId_catId_devId_pageId.
        string qrText = data.WebFolder + "_-1_-1_" + Id + "_-1";
        // The qr folder is not one of those DataManager creates, so it is made here.
        Directory.CreateDirectory(data.rootFolder + "/" + data.FolderName + "/qr/");
        string localAddress = (data.rootFolder + "/" + data.FolderName + "/qr/" + qrText + ".jpg").Replace("//", "/");
        // The file name is the QR text, so a developer's image is drawn once and reused.
        if (!File.Exists(localAddress))
        {
            var writer = new ZXing.BarcodeWriter
            {
                Format = ZXing.BarcodeFormat.QR_CODE,
                Options = new ZXing.QrCode.QrCodeEncodingOptions { Height = 256, Width = 256 }
            };
            // The same 256 by 256 size as the encoder output, so SetPixels32 gets a full texture.
            Texture2D tex = new Texture2D(256, 256);
            tex.SetPixels32(writer.Write(qrText));
            tex.Apply();
            File.WriteAllBytes(localAddress, tex.EncodeToJPG());
        }
        yield return new WaitForSeconds(.3f);
        // Uses Android Java classes, so sharing works only on Android.
        AndroidJavaClass intentCls = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intent = new AndroidJavaObject("android.content.Intent");
        intent.Call<AndroidJavaObject>("setAction", intentCls.GetStatic<string>("ACTION_SEND"));
        AndroidJavaClass uriCls = new AndroidJavaClass("android.net.Uri");
        AndroidJavaObject uri = uriCls.CallStatic<AndroidJavaObject>("parse", "file://" + localAddress);
        intent.Call<AndroidJavaObject>("setType", "image/jpeg");
        intent.Call<AndroidJavaObject>("putExtra", intentCls.GetStatic<string>("EXTRA_STREAM"), uri);
        AndroidJavaObject currentActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject chooser = intentCls.CallStatic<AndroidJavaObject>("createChooser", intent, "Ar Store");
        currentActivity.Call("startActivity", chooser);
    }
}

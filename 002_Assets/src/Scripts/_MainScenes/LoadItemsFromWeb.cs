/*
 * Fetches a list of items from a web endpoint and rebuilds a row of buttons from the reply. Load
 * restarts the _Load coroutine, which destroys the previous clones, posts the filter fields with
 * an encrypted check value, waits for the reply, decrypts it and parses it as JSON. Each array
 * entry becomes a clone of refBtn whose eachAr component is filled from an item object, a
 * developer object and a category list before its own Load runs. An empty reply or empty array
 * collapses the row to zero height, and a request error or any exception while building shows
 * tryAgain.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LoadItemsFromWeb : MonoBehaviour
{
    /// <summary>
    /// Looked up with FindObjectOfType on the first load if left unassigned; supplies the server
    /// address parts and the user id sent with each request.
    /// </summary>
    public DataManager data;
    public MenuManagerAr menuMgr;
    /// <summary>
    /// Its name is sent as the "typ" form field, and it picks which of the two parsing branches in
    /// _Load is used.
    /// </summary>
    public enum LoadType
    {
        New,       
        MostView,       
        Related,       
        OtherFromDev,      
        NewGame,       
        OtherProjectFromDev,       
        RelatedProject
    }  
    /// <summary>
    /// OtherProjectFromDev and RelatedProject produce buttons with isPage false and fewer fields;
    /// every other value produces buttons with isPage true and the full set of fields.
    /// </summary>
    public LoadType myModel;
    public GameObject refBtn;
    /// <summary>
    /// Holds the clones made by the last load, so the next load can destroy them before adding new
    /// ones.
    /// </summary>
    public List<GameObject> Btns;
    /// <summary>
    /// Set on the first run of _Load, which then replaces Btns with a new empty list; later runs
    /// reuse that list.
    /// </summary>
    private bool isLoaded;
    /// <summary>
    /// These four filters all start at -1 and are sent as they are; the request never leaves one
    /// out.
    /// </summary>
    public int id = -1;
    public int catId = -1;
    public int devId = -1;
    public int pageId = -1;
    public GameObject Loading;
    public GameObject tryAgain;
    public bool IsLoadOnStart;
    /// <summary>
    /// Set after an empty reply or a successful build, never after a failure, so re-enabling the
    /// object retries automatically only until a load has worked.
    /// </summary>
    public bool IsAppLoaded;
    private void OnEnable()
    {
        // Only auto-loads when asked to and when no load has succeeded yet, so toggling the panel
        // does not refetch data already shown.
        if(IsLoadOnStart && !IsAppLoaded)
        {
            // Calls Load after a one second delay.
            Invoke("Load",1);
        }
    }
    public void Load()
    {
        // Unity cannot start a coroutine on an inactive object, so a call made while the object is
        // hidden does nothing.
        if (gameObject.activeInHierarchy)
        {
            tryAgain.SetActive(false);
            Loading.SetActive(false);
            // Stopping by name before starting keeps at most one _Load running; a second call
            // abandons the earlier request instead of building two sets of buttons.
            StopCoroutine("_Load");
            StartCoroutine("_Load");
        }

    }
    IEnumerator _Load()
    {
        Loading.SetActive(true);
        if (!isLoaded)
        {
            Btns = new List<GameObject>();
            isLoaded = true;
        }
        // Entries can already be null if a clone was destroyed elsewhere, so each one is checked
        // before Destroy.
        if (Btns.Count > 0)
        {
            for (int i = 0; i < Btns.Count; i++)
            {
                if (Btns[i] != null)
                {
                    Destroy(Btns[i].gameObject);
                }
            }
        }
        Btns.Clear();
        if (data == null)
        {
            data = FindObjectOfType<DataManager>();
        }
        // Every filter is sent on each request; the "h" field is an encrypted form of devId, catId
        // and pageId joined as text, so for devId 3, catId -1 and pageId 0 the joined string is
        // "3-10".
        WWWForm form = new WWWForm();
        form.AddField("projectId", id);
        form.AddField("devId", devId);
        form.AddField("catId", catId);
        form.AddField("pid", data.adok.GetUserId());
        form.AddField("pageId", pageId);
        form.AddField("typ", myModel.ToString());
        form.AddField("h", CryptoHelperClSln.CryptoHelper.Encrypt(devId.ToString() + catId.ToString() + pageId.ToString()));
        // The tick count in the query string makes each request URL differ from the previous one.
        WWW www = new WWW(data.Domain + "/" + data.WebFolder + "/GetItems.php?t=" + System.DateTime.Now.Ticks.ToString(), form);
        // The wait happens before the try block because C# does not allow yield return inside a
        // try that has a catch clause.
        yield return www;
        Debug.Log("GetItems.php "+ myModel.ToString()+" www:" + www.text);

        try
        {

            if (www.error == null)
            {
                // An empty body means there is nothing to show, so the row is shrunk to zero
                // height and flattened on y; this still counts as a completed load.
                if (www.text == "")
                {
                    Vector2 size = GetComponent<RectTransform>().sizeDelta;
                    size.y = 0;
                    GetComponent<RectTransform>().sizeDelta = size;
                    transform.localScale = new Vector3(1, 0, 1);
                    IsAppLoaded = true;
                }
                else
                {
                    string txt = "";
                    // A non-empty reply is decrypted first and only then parsed as JSON.
                    txt = CryptoHelperClSln.CryptoHelper.Decrypt(www.text);
                    Debug.Log("GetItems.php " + myModel.ToString() + " res:" + txt);

                    JSONObject newArr = JSONObject.Create(txt);
                    // The row height is set to the fixed value only when at least one item came
                    // back; an empty array hides the row like an empty reply does.
                    if (newArr.Count > 0)
                    {
                        Vector2 size = GetComponent<RectTransform>().sizeDelta;
                        size.y = 482.94f;
                        GetComponent<RectTransform>().sizeDelta = size;
                        transform.localScale = new Vector3(1, 1, 1);
                    }
                    else
                    {
                        Vector2 size = GetComponent<RectTransform>().sizeDelta;
                        size.y = 0;
                        GetComponent<RectTransform>().sizeDelta = size;
                        transform.localScale = new Vector3(1, 0, 1);
                    }
                    // Each entry is expected to be an array of three parts: index 0 is the item,
                    // index 1 its developer and index 2 its list of categories.
                    for (int i = 0; i < newArr.Count; i++)
                    {
                        if (myModel == LoadType.OtherProjectFromDev|| myModel == LoadType.RelatedProject)
                        {
                            // Project entries read fewer item fields than the other branch: no
                            // detectCount, asset, manifest, price, cap, version, target or status.
                            JSONObject obj = newArr[i][0];
                            JSONObject dev = newArr[i][1];
                            JSONObject cats = newArr[i][2];
                            // The clone takes refBtn's parent and local transform so it sits in
                            // the same layout as the template.
                            GameObject tmp = Instantiate(refBtn);
                            tmp.transform.SetParent(refBtn.transform.parent);
                            tmp.transform.localPosition = refBtn.transform.localPosition;
                            tmp.transform.localRotation = refBtn.transform.localRotation;
                            tmp.transform.localScale = refBtn.transform.localScale;

                            Btns.Add(tmp);
                            eachAr ea = tmp.GetComponent<eachAr>();
                            ea.isPage = false;
                            // ToString gives the JSON text form of the value, so the quotes are
                            // stripped and escaped slashes restored; for example "\"img\\/a.png\""
                            // becomes img/a.png.
                            ea.id = obj.GetField("id").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                            tmp.name = ea.id;
                            ea.nameFa = obj.GetField("nameFa").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                            ea.nameEn = obj.GetField("nameEn").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                            ea.nameAr = obj.GetField("nameAr").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                            ea.descriptionFa = obj.GetField("descriptionFa").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                            ea.descriptionEn = obj.GetField("descriptionEn").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                            ea.descriptionAr = obj.GetField("descriptionAr").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                            ea.picAddress = obj.GetField("picAddress").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                            ea.devId = obj.GetField("devId").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                            ea.catId = obj.GetField("catId").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                            // int.Parse works after the quotes are stripped, turning "\"12\"" into
                            // 12; a value that is not a whole number throws, and the catch block
                            // below handles it.
                            ea.discount = int.Parse(obj.GetField("discount").ToString().Trim().Replace("\"", "").Replace("\\/", "/"));
                            ea.viewCount = int.Parse(obj.GetField("viewCount").ToString().Trim().Replace("\"", "").Replace("\\/", "/"));
                            // Parsing with the invariant culture reads "4.5" as 4.5 even on
                            // devices whose locale uses a comma as the decimal separator.
                            ea.rate = float.Parse(obj.GetField("rate").ToString().Trim().Replace("\"", "").Replace("\\/", "/"), System.Globalization.CultureInfo.InvariantCulture);
                            ea.dev.id = dev.GetField("id").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                            ea.dev.nameFa = dev.GetField("nameFa").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                            ea.dev.nameEn = dev.GetField("nameEn").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                            ea.dev.nameAr = dev.GetField("nameAr").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                            ea.dev.emailAddress = dev.GetField("emailAddress").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                            ea.dev.iconAddress = dev.GetField("iconAddress").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                            // Categories are added to the clone's existing myCats list rather than
                            // assigned to it.
                            for (int j = 0; j < cats.Count; j++)
                            {
                                JSONObject cc = cats[j];
                                ItemData.Cat c = new ItemData.Cat();
                                c.id = cc.GetField("id").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                                c.nameFa = cc.GetField("nameFa").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                                c.nameEn = cc.GetField("nameEn").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                                c.nameAr = cc.GetField("nameAr").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                                c.parId = cc.GetField("parId").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                                ea.myCats.Add(c);
                            }

                            // The clone is activated before ea.Load runs, so that call sees an
                            // active object with all its fields already set.
                            tmp.SetActive(true);
                            ea.Load();
                        }
                        else
                        {
                            JSONObject obj = newArr[i][0];
                            JSONObject dev = newArr[i][1];
                            JSONObject cats = newArr[i][2];
                            GameObject tmp = Instantiate(refBtn);
                            tmp.transform.SetParent(refBtn.transform.parent);
                            tmp.transform.localPosition = refBtn.transform.localPosition;
                            tmp.transform.localRotation = refBtn.transform.localRotation;
                            tmp.transform.localScale = refBtn.transform.localScale;

                            Btns.Add(tmp);
                            eachAr ea = tmp.GetComponent<eachAr>();
                            // Entries for every other load type are marked as pages and carry the
                            // full set of fields, including price, version and the asset
                            // addresses.
                            ea.isPage = true;
                            ea.id = obj.GetField("id").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                            tmp.name = ea.id;
                            ea.nameFa = obj.GetField("nameFa").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                            ea.nameEn = obj.GetField("nameEn").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                            ea.nameAr = obj.GetField("nameAr").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                            ea.descriptionFa = obj.GetField("descriptionFa").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                            ea.descriptionEn = obj.GetField("descriptionEn").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                            ea.descriptionAr = obj.GetField("descriptionAr").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                            ea.picAddress = obj.GetField("picAddress").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                            ea.devId = obj.GetField("devId").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                            ea.catId = obj.GetField("catId").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                            ea.discount = int.Parse(obj.GetField("discount").ToString().Trim().Replace("\"", "").Replace("\\/", "/"));
                            ea.viewCount = int.Parse(obj.GetField("viewCount").ToString().Trim().Replace("\"", "").Replace("\\/", "/"));
                            ea.detectCount = int.Parse(obj.GetField("detectCount").ToString().Trim().Replace("\"", "").Replace("\\/", "/"));
                            ea.rate = float.Parse(obj.GetField("rate").ToString().Trim().Replace("\"", "").Replace("\\/", "/"), System.Globalization.CultureInfo.InvariantCulture);
                            ea.assetAddress = obj.GetField("assetAddress").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                            ea.manifestAddress = obj.GetField("manifestAddress").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                            ea.price = int.Parse(obj.GetField("price").ToString().Trim().Replace("\"", "").Replace("\\/", "/"));
                            // cap is the only field besides rate that is parsed as a float, using
                            // the same invariant culture so decimal points read the same on every
                            // locale.
                            ea.cap = float.Parse(obj.GetField("cap").ToString().Trim().Replace("\"", "").Replace("\\/", "/"), System.Globalization.CultureInfo.InvariantCulture);
                            ea.version = int.Parse(obj.GetField("version").ToString().Trim().Replace("\"", "").Replace("\\/", "/"));
                            ea.targetAddress = obj.GetField("targetAddress").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                            ea.status = obj.GetField("status").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                            ea.dev.id = dev.GetField("id").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                            ea.dev.nameFa = dev.GetField("nameFa").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                            ea.dev.nameEn = dev.GetField("nameEn").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                            ea.dev.nameAr = dev.GetField("nameAr").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                            ea.dev.emailAddress = dev.GetField("emailAddress").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                            ea.dev.iconAddress = dev.GetField("iconAddress").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                            for (int j = 0; j < cats.Count; j++)
                            {
                                JSONObject cc = cats[j];
                                ItemData.Cat c = new ItemData.Cat();
                                c.id = cc.GetField("id").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                                c.nameFa = cc.GetField("nameFa").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                                c.nameEn = cc.GetField("nameEn").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                                c.nameAr = cc.GetField("nameAr").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                                c.parId = cc.GetField("parId").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
                                ea.myCats.Add(c);
                            }

                            tmp.SetActive(true);
                            ea.Load();
                        }
                    }
                    // Reached only when every entry has been built without an exception.
                    IsAppLoaded = true;

                }
            }
            else
            {
                // A transport error leaves the buttons from the previous load already destroyed
                // and shows the retry object.
                tryAgain.SetActive(true);
            }
            Loading.SetActive(false);
        }
        catch (System.Exception e)
        {
            // Any exception during decrypting, parsing or filling stops the loop; clones made
            // before the failure stay in Btns and are destroyed on the next load.
            Debug.Log(e.Message);
            tryAgain.SetActive(true);
            Loading.SetActive(false);
        }
        // Placed after the try and catch, so it runs whether building succeeded or failed.
        www.Dispose();
    }

}

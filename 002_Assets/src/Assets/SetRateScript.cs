/*
 * Shows a star rating and lets the user submit one, either for a page or for an AR item. IsPage
 * chooses which, and in every method myPage or myArPage is the data source. Load fills the
 * per-star count labels, the average and the total from data already held, and colours starFiller
 * from a locally stored rating. ChangeRate previews a choice. RegisterRate checks a stored flag
 * and starts _RegisterRate, which on success stores the rating and calls GetRate to fetch fresh
 * counts and the average. Load must run before the other methods, because only Load finds the
 * DataManager they use.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;

public class SetRateScript : MonoBehaviour {

    /// <summary>
    /// English shows Latin digits; any other language converts digits with FarsiSaz.
    /// </summary>
    public  LanguageManager lang;
    public MenuManagerAr menuMgr;
    /// <summary>
    /// Source of developer, category and rate data when IsPage is false.
    /// </summary>
    public  ArPageMgr myArPage;
    /// <summary>
    /// Source of developer, category, page and rate data when IsPage is true.
    /// </summary>
    public ArPage myPage;
    /// <summary>
    /// Star n uses color[5 - n], so five-star ratings use color[0]. At least five entries are
    /// needed.
    /// </summary>
    public Color[] color;
	/// <summary>
	/// One label per rating bucket. It needs at least as many entries as the RateCount list being
	/// shown.
	/// </summary>
	public 	List<TextMeshProUGUI> lblStar; 
	public 	TextMeshProUGUI lbltotalRate;
	public 	TextMeshProUGUI lbltotalComments;
	public 	Image starFiller;
    public  GameObject loading;
	/// <summary>
	/// Found on the first Load. GetRate and RegisterRate read it without a lookup of their own.
	/// </summary>
	DataManager data;
    public bool IsPage;

    // Use this for initialization
    void Start () {
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Builds labels only from counts already in memory. The filler comes from the rating stored
    /// under a per-item key.
    /// </summary>
    public void Load()
    {
        int RateCount = 0;
        if (data == null)
        {
            // Looked up once; later calls reuse the cached reference.
            data = FindObjectOfType<DataManager>();
        }
        string tmpRate = "";
        if (IsPage)
        {
            // The page key joins the developer id, category id and page id with a fixed suffix;
            // the AR key below has no page id. _RegisterRate writes the user's star value under
            // the same keys.
            tmpRate = data.adok.GetData("page_" + myPage.myDeveloper.id + "_" + myPage.myPage.catId + "_" + myPage.myPage.id + "_Vf68gZxNMR6R");
            // Sums the bucket counts while writing " X n" labels. Counts 3, 0, 1, 2 and 4 give a
            // total of 10.
            for (int i = 0; i < myPage.myPage.RateCount.Count; i++)
            {
                RateCount += myPage.myPage.RateCount[i];
                if (lang.curLanguage == LanguageManager.Languages.English)
                {
                    lblStar[i].text = " X " + myPage.myPage.RateCount[i].ToString().Trim();
                }
                else
                {
                    lblStar[i].text = " X " + FarsiSaz.ChangeNOEngToNoFA(myPage.myPage.RateCount[i].ToString().Trim());
                }
            }

            if (lang.curLanguage == LanguageManager.Languages.English)
            {
                lbltotalRate.text = myPage.myPage.rate.ToString();

            }
            else
            {
                lbltotalRate.text = FarsiSaz.ChangeNOEngToNoFA(myPage.myPage.rate.ToString());
            }
        }
        else
        {
            tmpRate = data.adok.GetData("ar_" + myArPage.myDeveloper.id + "_" + myArPage.myData.catId + "_Vf68gZxNMR6R");
            for (int i = 0; i < myArPage.myData.RateCount.Count; i++)
            {
                RateCount += myArPage.myData.RateCount[i];
                if (lang.curLanguage == LanguageManager.Languages.English)
                {
                    lblStar[i].text = " X " + myArPage.myData.RateCount[i].ToString().Trim();
                }
                else
                {
                    lblStar[i].text = " X " + FarsiSaz.ChangeNOEngToNoFA(myArPage.myData.RateCount[i].ToString().Trim());
                }
            }
            if (lang.curLanguage == LanguageManager.Languages.English)
            {
                lbltotalRate.text = myArPage.myData.rate.ToString();
            }
            else
            {
                lbltotalRate.text = FarsiSaz.ChangeNOEngToNoFA(myArPage.myData.rate.ToString());
            }
        }
        if (lang.curLanguage == LanguageManager.Languages.English)
        {
            lbltotalComments.text = RateCount.ToString();
        }
        else
        {
            lbltotalComments.text = FarsiSaz.ChangeNOEngToNoFA(RateCount.ToString());
        }
        // "none" leaves the filler as it was. Values "1" to "5" set the fill to n/5 with color[5 -
        // n]; "3" gives 0.6 and color[2]. Any other value is treated as one star.
        if (tmpRate != "none")
        {
            switch (tmpRate)
            {
                case "1":
                    starFiller.fillAmount = 0.2f;
                    starFiller.color = color[4];
                    break;
                case "2":
                    starFiller.fillAmount = 0.4f;
                    starFiller.color = color[3];
                    break;
                case "3":
                    starFiller.fillAmount = 0.6f;
                    starFiller.color = color[2];
                    break;
                case "4":
                    starFiller.fillAmount = 0.8f;
                    starFiller.color = color[1];
                    break;
                case "5":
                    starFiller.fillAmount = 1f;
                    starFiller.color = color[0];
                    break;
                default:
                    starFiller.fillAmount = 0.2f;
                    starFiller.color = color[4];
                    break;
            }
        }
    }

    /// <summary>
    /// Stopping first means only one fetch runs at a time.
    /// </summary>
    public  void GetRate()
    {
        StopCoroutine("_GetRate");
        StartCoroutine("_GetRate");        
    }

    IEnumerator _GetRate()
    {
        WWWForm wf = new WWWForm();
        
        if (IsPage)
        {
            wf.AddField("devId", myPage.myDeveloper.id);
            wf.AddField("catId", myPage.myPage.catId);
            wf.AddField("pid", data.adok.GetUserId());
            wf.AddField("isPage", "1");
            wf.AddField("pageId", myPage.Id);
            // The h field encrypts developer id + category id + page id. AR items use "-1" as the
            // page id here and in the pageId field.
            wf.AddField("h", CryptoHelperClSln.CryptoHelper.Encrypt(myPage.myDeveloper.id + myPage.myPage.catId + myPage.Id));
        }
        else
        {
            wf.AddField("devId", myArPage.myDeveloper.id);
            wf.AddField("catId", myArPage.myData.catId);
            wf.AddField("pid", data.adok.GetUserId());
            wf.AddField("isPage", "0");
            wf.AddField("pageId", "-1");
            wf.AddField("h", CryptoHelperClSln.CryptoHelper.Encrypt(myArPage.myDeveloper.id + myArPage.myData.catId + "-1"));
        }
        
        WWW w = new WWW(data.Domain + "/" + data.WebFolder + "/GetRate.php", wf);

        // Yielding the request waits until the download has finished.
        yield return w;

        Debug.Log(w.text);
        if (w.error != null)
        {
            menuMgr.ShowError(ErrorManager.Errors.ServerError);                     
        }
        else
        {
            // The decrypted reply is expected to be an array whose first element holds star, the
            // average, and rates, one entry per bucket in RateCount order.
            string tr = CryptoHelperClSln.CryptoHelper.Decrypt(w.text);
            Debug.Log(tr);
            JSONObject j = JSONObject.Create(tr);
            string newStar =j[0].GetField("star").ToString().Trim().Replace("\"", "").Replace("\\/", "/");
            JSONObject rates = j[0].GetField("rates");
            
            if (IsPage)
            {
                int newCount = 0;
                // The length of RateCount drives the loop, so rates must have at least that many
                // entries; each count is replaced in place.
                for (int i = 0; i < myPage.myPage.RateCount.Count; i++)
                {
                    myPage.myPage.RateCount[i] = int.Parse(rates[i].GetField("rate").ToString().Trim().Replace("\"", "").Replace("\\/", "/"));    

                    newCount += myPage.myPage.RateCount[i];
                    if (lang.curLanguage == LanguageManager.Languages.English)
                    {
                        lblStar[i].text = " X " + myPage.myPage.RateCount[i].ToString().Trim();
                    }
                    else
                    {
                        lblStar[i].text = " X " + FarsiSaz.ChangeNOEngToNoFA(myPage.myPage.RateCount[i].ToString().Trim());
                    }
                }
                
                myPage.myPage.rate = float.Parse(newStar);                
                if (lang.curLanguage == LanguageManager.Languages.English)
                {
                    lbltotalRate.text = myPage.myPage.rate.ToString();
                    lbltotalComments.text = newCount.ToString();
                }
                else
                {
                    lbltotalRate.text = FarsiSaz.ChangeNOEngToNoFA(myPage.myPage.rate.ToString());
                    lbltotalComments.text = FarsiSaz.ChangeNOEngToNoFA(newCount.ToString());
                }
                // Also updates the page's own rate text and filler; an average of 4.2 gives a fill
                // of 0.84.
                myPage.txtRate.text = myPage.myPage.rate.ToString();
                myPage.RateFiller.fillAmount = myPage.myPage.rate / 5;
            }
            else
            {
                int newCount = 0;
                for (int i = 0; i < myArPage.myData.RateCount.Count; i++)
                {
                    myArPage.myData.RateCount[i] = int.Parse(rates[i].GetField("rate").ToString().Trim().Replace("\"", "").Replace("\\/", "/"));

                    newCount += myArPage.myData.RateCount[i];
                    if (lang.curLanguage == LanguageManager.Languages.English)
                    {
                        lblStar[i].text = " X " + myArPage.myData.RateCount[i].ToString().Trim();
                    }
                    else
                    {
                        lblStar[i].text = " X " + FarsiSaz.ChangeNOEngToNoFA(myArPage.myData.RateCount[i].ToString().Trim());
                    }
                }

                myArPage.myData.rate = float.Parse(newStar);
                if (lang.curLanguage == LanguageManager.Languages.English)
                {
                    lbltotalRate.text = myArPage.myData.rate.ToString();
                    lbltotalComments.text = newCount.ToString();
                }
                else
                {
                    lbltotalRate.text = FarsiSaz.ChangeNOEngToNoFA(myArPage.myData.rate.ToString());
                    lbltotalComments.text = FarsiSaz.ChangeNOEngToNoFA(newCount.ToString());
                }
                myArPage.txtRate.text = myArPage.myData.rate.ToString();
                myArPage.RateFiller.fillAmount = myArPage.myData.rate / 5;
            }
        }
    }

    /// <summary>
    /// Previews a choice with the same mapping as Load and sends nothing. _RegisterRate later turns
    /// the fill back into a star count.
    /// </summary>
    public void ChangeRate(string val)
    {
        switch (val)
        {
            case "1":
                starFiller.fillAmount = 0.2f;
                starFiller.color = color[4];
                break;
            case "2":
                starFiller.fillAmount = 0.4f;
                starFiller.color = color[3];
                break;
            case "3":
                starFiller.fillAmount = 0.6f;
                starFiller.color = color[2];
                break;
            case "4":
                starFiller.fillAmount = 0.8f;
                starFiller.color = color[1];
                break;
            case "5":
                starFiller.fillAmount = 1f;
                starFiller.color = color[0];
                break;
            default:
                starFiller.fillAmount = 0.2f;
                starFiller.color = color[4];
                break;
        }

    }

    public void RegisterRate()
    {
        string downloaded = "";
        if (IsPage)
        {
            // Submission is allowed only when the value stored under this key is "1". Otherwise
            // the rateFailDownload error is shown.
            downloaded = data.adok.GetData("page_" + myPage.myDeveloper.id + "_" + myPage.myPage.catId + "_" + myPage.Id + "_"+ "Vf68");
        }
        else
        {
            downloaded = data.adok.GetData("ar_" + myArPage.myDeveloper.id + "_" + myArPage.myData.catId + "_Vf68");
        }
        if (downloaded == "1")
        {
            StopCoroutine("_RegisterRate");
            StartCoroutine("_RegisterRate");
        }
        else
        {
            menuMgr.ShowError(ErrorManager.Errors.rateFailDownload);
        }
    }


    IEnumerator _RegisterRate()
    {

        // Turns the fill back into stars: 0.6 becomes 60, and 60 / 20 gives 3. A fill of 1 gives 5
        // and 0.2 gives 1.
        int fill = (int)(starFiller.fillAmount * 100);
        fill = fill / 20;

        WWWForm wf = new WWWForm();
     
        wf.AddField("val", fill);
        wf.AddField("pid", data.adok.GetUserId());
        
        if (IsPage)
        {
            wf.AddField("devId", myPage.myDeveloper.id);
            wf.AddField("catId", myPage.myPage.catId);
            wf.AddField("isPage", "1");
            wf.AddField("pageId", myPage.Id);
            wf.AddField("h", CryptoHelperClSln.CryptoHelper.Encrypt(myPage.myDeveloper.id + myPage.myPage.catId + myPage.Id));
        }
        else
        {
            wf.AddField("devId", myArPage.myDeveloper.id);
            wf.AddField("catId", myArPage.myData.catId);
            wf.AddField("isPage", "0");
            wf.AddField("pageId", "-1");
            wf.AddField("h", CryptoHelperClSln.CryptoHelper.Encrypt(myArPage.myDeveloper.id + myArPage.myData.catId + "-1"));
        }
        WWW w = new WWW(data.Domain + "/" + data.WebFolder + "/RegisterRate.php", wf);

        yield return w;

        Debug.Log(w.text);
        if (w.error != null)
        {
            menuMgr.ShowError(ErrorManager.Errors.ServerError);
        }
        else
        {
            // The server answers in plain text, which is compared with "1" without being
            // decrypted, unlike the GetRate reply.
            if (w.text.Trim() == "1")
            {
                if (IsPage)
                {
                    // Written under the key Load reads, so the next Load colours the filler with
                    // this star value.
                    data.adok.SetData("page_" + myPage.myDeveloper.id + "_" + myPage.myPage.catId + "_" + myPage.Id + "_Vf68gZxNMR6R", fill.ToString(), ADokManager.SyncType.Sync);
                }
                else
                {
                    data.adok.SetData("ar_" + myArPage.myDeveloper.id + "_" + myArPage.myData.catId + "_Vf68gZxNMR6R", fill.ToString(), ADokManager.SyncType.Sync);
                }
                // Fetches new counts and the average so the labels include the new vote. The
                // success message goes through ShowError.
                GetRate();
                menuMgr.ShowError(ErrorManager.Errors.rateSuc);
            }
            else
            {
                menuMgr.ShowError(ErrorManager.Errors.ServerError);
            }
        }
    }

}

/*
 * Holds one item's data and shows its name, developer, category, detect count, discount and rating
 * in the current language. Load sets the rating fill and icon and then fills in the text; OnEnable
 * and language changes refresh only the text. With isPage true the item's own name is shown, along
 * with its developer, first category and detect count. With isPage false, txtName shows dev's
 * name, txtDev shows the first category, and txtCat and the detect count are cleared. Farsi and
 * Arabic text goes through FarsiSaz.MakeMePersian; English text is used as stored.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Represents an individual Ar object or developer item in the UI.
/// Displays localized text based on the selected language.
/// </summary>
public class eachAr : MonoBehaviour
{
    /// <summary>
    /// Of these data fields, this class reads only the names, discount, rate, picAddress and
    /// detectCount; the rest are not read here.
    /// </summary>
    public string id;
    public string nameFa;
    public string nameEn;
    public string nameAr;
    public string descriptionFa;
    public string descriptionEn;
    public string descriptionAr;
    public string picAddress;
    public string devId;
    public string catId;
    public string projectId;
    /// <summary>
    /// Any value above zero shows DiscountPlace with text such as "15 %"; zero or a negative value
    /// hides it.
    /// </summary>
    public int discount;
    public int viewCount;
    public int detectCount;
    /// <summary>
    /// Divided by 5 for the fill, so a rate of 3.5 fills 0.7 of rateFiller.
    /// </summary>
    public float rate;
    public string assetAddress;

    public string manifestAddress;
    public int price;
    public float cap;
    public int version;
    public string targetAddress;
    public string status;

    /// <summary>
    /// Developer name fallbacks used in page mode only when dev is null.
    /// </summary>
    public string nameFaDev;
    public string nameEnDev;
    public string nameArDev;

    /// <summary>
    /// Picks the layout in OnLanguageChanged: true for the item's own page, false for the other
    /// layout that shows the developer name as the title.
    /// </summary>
    public bool isPage;

    public ImageLoader Icon;

    /// <summary>
    /// Reference to the language manager for dynamic translation.
    /// </summary>
    public LanguageManager lang;

    public GameObject DiscountPlace;
    public TextMeshProUGUI txtDiscount;
    public TextMeshProUGUI txtName;
    public TextMeshProUGUI txtDev;
    public TextMeshProUGUI txtCat;
    public TextMeshProUGUI txtDetectCount;

    /// <summary>
    /// In page mode it is checked for null before use; in the other layout its name is read without
    /// a check.
    /// </summary>
    public DevData dev;
    public List<ItemData.Cat> myCats;
    public Image rateFiller;

    public void Load()
    {
        // Example: a rate of 4 gives fillAmount 0.8.
        rateFiller.fillAmount = rate / 5;
        Icon.load(picAddress);
        OnLanguageChanged();
    }

    /// <summary>
    /// Initializes language handling when enabled.
    /// </summary>
    private void OnEnable()
    {
        // Re-enabling the object refreshes its text, so a language change made while it was
        // inactive is shown.
        OnLanguageChanged();
    }
    /// <summary>
    /// Updates the UI text elements based on the current app language setting.
    /// </summary>
    public void OnLanguageChanged()
    {
       
        // Looks up the scene's LanguageManager once and caches it for later calls.
        if (lang == null)
        {
            lang = FindObjectOfType<LanguageManager>();
        }
        // A language other than these three leaves all text as it was.
        switch (lang.curLanguage)
        {
            case LanguageManager.Languages.Farsi:

                // Farsi page mode shows the item name, the developer name, the first category and
                // the detect count.
                if (isPage)
                {
                    txtName.text = FarsiSaz.MakeMePersian(nameFa);
                    if (txtDev != null)
                    {
                        if (dev != null)
                        {
                            txtDev.text = FarsiSaz.MakeMePersian(dev.nameFa);
                        }
                        else
                        {
                            txtDev.text = FarsiSaz.MakeMePersian(nameFaDev);
                        }
                    }
                    // Only the first category is shown; with an empty list txtCat keeps whatever
                    // text it had before.
                    if (myCats.Count > 0)
                    {

                        txtCat.text = FarsiSaz.MakeMePersian(myCats[0].nameFa);
                    }
                    if (txtDetectCount != null)
                    {
                        // The count's digits are also passed through MakeMePersian.
                        txtDetectCount.text = FarsiSaz.MakeMePersian(detectCount.ToString());
                    }
                }
                else
                {
                    // The non-page layout titles the entry with the developer's name.
                    txtName.text = FarsiSaz.MakeMePersian(dev.nameFa);
if (myCats.Count > 0 && txtDev != null)
                    {
                        txtDev.text = FarsiSaz.MakeMePersian(myCats[0].nameFa);
                    }
                    // Cleared so that a reused object does not keep page-mode text.
                    txtCat.text = "";

                    if (txtDetectCount != null)
                    {
                        txtDetectCount.text = "";
                    }
                   
                }

                // The discount block is the same in every language branch.
                if (discount > 0)
                {
                    DiscountPlace.SetActive(true);
                    txtDiscount.text = discount.ToString() + " %";
                }
                else
                {
                    DiscountPlace.SetActive(false);
                }

                break;

            // English uses the raw strings, with no MakeMePersian pass.
            case LanguageManager.Languages.English:
                if (isPage)
                {
                    txtName.text = nameEn;
                    if (txtDev != null)
                    {
                        if (dev != null)
                        {
                            txtDev.text = dev.nameEn;
                        }
                        else
                        {
                            txtDev.text = nameEnDev;
                        }
                    }


                    if (myCats.Count > 0)
                    {
                        txtCat.text = myCats[0].nameEn;
                    }



                    if (txtDetectCount != null)
                    {
                        txtDetectCount.text = detectCount.ToString();
                    }
                }
                else
                {
                    txtName.text = dev.nameEn;
                    if (myCats.Count > 0 && txtDev != null)
                    {
                        txtDev.text = myCats[0].nameEn;
                    }

                    txtCat.text = "";

                    if (txtDetectCount != null)
                    {
                        txtDetectCount.text = "";
                    }
                }



                if (discount > 0)
                {
                    DiscountPlace.SetActive(true);
                    txtDiscount.text = discount.ToString() + " %";
                }
                else
                {
                    DiscountPlace.SetActive(false);
                }

                break;

            // Arabic follows the Farsi branch but uses the nameAr fields, which are also passed
            // through MakeMePersian.
            case LanguageManager.Languages.Arabic:
                {
                    if (isPage)
                    {
                        txtName.text = FarsiSaz.MakeMePersian(nameAr);
                        if (txtDev != null)
                        {
                            if (dev != null)
                            {
                                txtDev.text = FarsiSaz.MakeMePersian(dev.nameAr);
                            }
                            else
                            {
                                txtDev.text = FarsiSaz.MakeMePersian(nameArDev);
                            }
                        }
                        if (myCats.Count > 0)
                        {

                            txtCat.text = FarsiSaz.MakeMePersian(myCats[0].nameAr);
                        }
                        if (txtDetectCount != null)
                        {
                            txtDetectCount.text = FarsiSaz.MakeMePersian(detectCount.ToString());
                        }
                    }
                    else
                    {
                        txtName.text = FarsiSaz.MakeMePersian(dev.nameAr);
if (myCats.Count > 0 && txtDev != null)
                        {
                            txtDev.text = FarsiSaz.MakeMePersian(myCats[0].nameAr);
                        }
                        txtCat.text = "";

                        if (txtDetectCount != null)
                        {
                            txtDetectCount.text = "";
                        }

                    }

                    if (discount > 0)
                    {
                        DiscountPlace.SetActive(true);
                        txtDiscount.text = discount.ToString() + " %";
                    }
                    else
                    {
                        DiscountPlace.SetActive(false);
                    }

                    break;
                }


        }
    }
}

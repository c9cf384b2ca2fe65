using TMPro;
using UnityEngine;

/// <summary>
/// Represents a category button in the header.
/// Displays the category name in the currently selected language.
/// </summary>
public class headerCatBtn : MonoBehaviour
{
    /// <summary>
    /// Index of this category in the list.
    /// </summary>
    public int index;

    /// <summary>
    /// Reference to the category data (contains name in different languages).
    /// </summary>
    public EachCat mycat;

    /// <summary>
    /// Language manager instance for localization.
    /// </summary>
    public LanguageManager lang;
    public TextMeshProUGUI txtName;

    private void OnEnable()
    {
        // The lookup is repeated in OnLanguageChanged because that public method can be called
        // before OnEnable has run.
        if(lang==null)
            lang = FindObjectOfType<LanguageManager>();
        OnLanguageChanged();
    }

    /// <summary>
    /// Updates the category name based on the selected language.
    /// </summary>
    public void OnLanguageChanged()
    {
        if (lang == null)
            lang = FindObjectOfType<LanguageManager>();
        // mycat must be assigned before this runs. Farsi and Arabic pass through MakeMePersian,
        // while English is used as it is.
        switch (lang.curLanguage)
        {
            case LanguageManager.Languages.Farsi:
                txtName.text = FarsiSaz.MakeMePersian(mycat.nameFa);

                break;

            case LanguageManager.Languages.English:
                txtName.text = mycat.nameEn;

                break;

            case LanguageManager.Languages.Arabic:
                txtName.text = FarsiSaz.MakeMePersian(mycat.nameAr);

                break;
        }
    }

    void Update()
    {

    }
}

/*
 * Holds one category's names in three languages, puts the current language's name in txtName and
 * applies a default sprite to this object's Image when one is set.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class EachCat : MonoBehaviour {

	public string id;
	public string nameFa;
	public string nameEn;
	public string nameAr;

	public string parId;
	public string picAdd;


	public Transform parent;
	public Transform myCat;

	public TextMeshProUGUI txtName;

	public LanguageManager lang;
	public Sprite defSp;

	void Start () {
		if(txtName != null)
        {
			OnLanguageChanged();
		}
		if(defSp != null)
        {
			GetComponent<Image>().sprite = defSp;
        }
	}
	void Update () {
		
	}

	/// <summary>
	/// Finds LanguageManager when missing. Farsi and Arabic pass through FarsiSaz.MakeMePersian,
	/// and English is shown as is.
	/// </summary>
	public void OnLanguageChanged()
    {
		if(lang == null)
        {
			lang = FindObjectOfType<LanguageManager>();
        }
		if (txtName != null)
		{
			switch (lang.curLanguage)
			{
				case LanguageManager.Languages.Farsi:
					{
						txtName.text = FarsiSaz.MakeMePersian(nameFa);
						break;
					}
				case LanguageManager.Languages.English:
					{
						txtName.text = nameEn;
						break;
					}
				case LanguageManager.Languages.Arabic:
					{
						txtName.text = FarsiSaz.MakeMePersian(nameAr);
						break;
					}
			}
		}
	}

}

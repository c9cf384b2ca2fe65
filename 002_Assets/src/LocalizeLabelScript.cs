/*
 * Puts localized text on a UI label and can reorder and size its rendered lines. On enable, or
 * when OnLanguageChanged is called, the text for MyName comes from a LanguageManager and goes to
 * the Text on this object, or else to its TextMeshProUGUI. Lining reverses the order of the Text's
 * rendered lines, and it runs through a delayed coroutine so layout can update first. In input
 * mode, TextChanged passes the input field's text through FarsiSaz.MakeMePersian into FaText.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LocalizeLabelScript : MonoBehaviour {


	public LanguageManager LanguageMgr;
    public string MyName;
    public bool CorrectLining;
    public List<UILineInfo> MyLines;
    /// <summary>
    /// Set true once Lining has rewritten the text.
    /// </summary>
    bool IsCorrected;
    public bool IsInput;
    public Text OrgText;
    public TextMeshProUGUI FaText;
    public TMP_InputField OrgInput;
    public GameObject MyPanel;
    public GameObject MyRootPanel;
    public bool IsLining;
    public bool CorrectOnce;
    public bool OnStart = true;
    public int PlusOffset = 0;
    public bool SelectFromXML;
    public bool IsDebug;
    void Start()
    {
    }
    private void OnEnable()
    {
        // CorrectLining becomes true only after the line coroutine finishes, so with CorrectOnce
        // this reordering runs on the first enable that reaches it.
        if (IsLining && CorrectOnce && !CorrectLining)
        {
            MakeLinesCorrect();
        }
        if (LanguageMgr == null)
        {
            LanguageMgr = FindObjectOfType<LanguageManager>();
        }
        if (SelectFromXML)
        {
            string s = LanguageMgr.GetMyName(MyName);
            if (IsDebug)
            {
                Debug.Log("LocalizeLabelScript s: " + s);
            }
            // The coroutine waits 0.5 s, so Lining reads the layout of the text assigned just
            // below.
            if (IsLining)
            {
                MakeLinesCorrect();
            }
            // A Text component takes priority; TextMeshProUGUI is used only when no Text exists.
            if (GetComponent<Text>() != null)
            {
                GetComponent<Text>().text = s;
            }
            else if (GetComponent<TextMeshProUGUI>() != null)
            {
                GetComponent<TextMeshProUGUI>().text = s;
            }
        }
    }

    /// <summary>
    /// Meant to be called externally after a language switch; re-reads MyName without touching line
    /// order.
    /// </summary>
    public void OnLanguageChanged()
    {

        if (LanguageMgr == null)
        {
            LanguageMgr = FindObjectOfType<LanguageManager>();
        }
        if (SelectFromXML)
        {
            if (LanguageMgr != null)
            {
                LanguageMgr = FindObjectOfType<LanguageManager>();
            }
            if (GetComponent<Text>() != null)
            {
                GetComponent<Text>().text = LanguageMgr.GetMyName(MyName);
            }
            else if (GetComponent<TextMeshProUGUI>() != null)
            {
                GetComponent<TextMeshProUGUI>().text = LanguageMgr.GetMyName(MyName);
            }
        }
    }

    public void Load(string name)
    {
        MyName = name;
    }
    public void Lining()
    {

        MyLines = new List<UILineInfo>();
        Text text = GetComponent<Text>();
        // Reads the line breaks from the last layout pass, so the text must already have been laid
        // out.
        text.cachedTextGenerator.GetLines(MyLines);
        if (MyLines.Count > 0)
        {
            List<int> fromTo = new List<int>();
            for (int i = 0; i < MyLines.Count; i++)
            {
                fromTo.Add(MyLines[i].startCharIdx);
            }
            // The text length closes the last line's range, so every line i spans fromTo[i] to
            // fromTo[i+1].
            fromTo.Add(text.text.Length);
            string t = "";
            int most = 0;
            // Builds lines last-to-first: starts 0, 10, 25 with length 30 give [25,30), [10,25),
            // [0,10), each followed by a newline.
            for (int i = MyLines.Count; i > 0; i--)
            {
                if (most < ( fromTo[i]- fromTo[i-1]))
                {
                    most = (fromTo[i] - fromTo[i - 1]);
                }
                t += text.text.Substring(fromTo[i - 1], (fromTo[i] - fromTo[i - 1])) + "\n";
            }
            text.text = t;
            IsCorrected = true;
        }
        if (MyPanel != null)
        {
            // The height is set to 0 first and then to 80 per rendered line, so 3 lines give 240,
            // at this label's width.
            MyPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(GetComponent<RectTransform>().rect.width, 0);
            MyPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(GetComponent<RectTransform>().rect.width, text.cachedTextGenerator.lineCount * 80);
        }

    }
    public void TextChanged()
    {
        MyName=OrgInput.text;
        MyName=FarsiSaz.MakeMePersian(MyName);
        FaText.text=MyName;
        // Line reordering runs only for inputs that also have IsLining set.
        if(IsInput&&IsLining)
        StartCoroutine("line");
    }
    IEnumerator line()
    {
        yield return new WaitForSeconds(0.5f);
        Lining();
        CorrectLining = true;

    }
    public void MakeLinesCorrect()
    {
        
            StartCoroutine("line");
    }
    public void SetPanelSize()
    {
        StartCoroutine("_SetPanelSize");
    }
    IEnumerator _SetPanelSize()
    {
        // The 0.2 s wait lets the Text regenerate its lines before they are counted.
        yield return new WaitForSeconds(0.2f);
        MyLines = new List<UILineInfo>();
        Text text = GetComponent<Text>();
        text.cachedTextGenerator.GetLines(MyLines);
        if (MyPanel != null)
        {
            MyPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(GetComponent<RectTransform>().rect.width, 0);
            MyPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(GetComponent<RectTransform>().rect.width, text.cachedTextGenerator.lineCount * 80);
        }

    }
}

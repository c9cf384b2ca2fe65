using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Manages visual selection of footer navigation buttons.
/// Activates the matching indicator when a tab is selected.
/// </summary>
public class footerManager : MonoBehaviour
{
    /// <summary>
    /// List of footer button components.
    /// </summary>
    public List<DesignColor> btns;

    /// <summary>
    /// Corresponding indicator objects for each button.
    /// </summary>
    public List<GameObject> BtnsIndicator;

    /// <summary>
    /// Optional text components (currently unused).
    /// </summary>
    public List<DesignColor> texts;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Turns every indicator off, then turns on the object passed in. Pass one of the indicators so
    /// that exactly one stays lit.
    /// </summary>
    public void SelectBtn(GameObject btn)
    {
        // The loop is bounded by btns.Count but indexes BtnsIndicator, so BtnsIndicator must have
        // at least as many entries as btns.
        for (int i = 0; i < btns.Count; i++)
        {
            BtnsIndicator[i].SetActive(false);
        }
        btn.SetActive(true);
    }


    public void SelectNone()
    {
        for (int i = 0; i < btns.Count; i++)
        {
            BtnsIndicator[i].SetActive(false);
        }
    }

    public void GotHome()
    {
        for (int i = 0; i < btns.Count; i++)
        {
            BtnsIndicator[i].SetActive(false);
        }
        // The indices are fixed: 3 is home, 2 is game, 1 is categories and 0 is my apps. The
        // inspector order of BtnsIndicator must match, with at least four entries.
        BtnsIndicator[3].SetActive(true);
    }

    /// <summary>
    /// Activates Game indicator.
    /// </summary>
    public void GoGame()
    {
        for (int i = 0; i < btns.Count; i++)
        {
            BtnsIndicator[i].SetActive(false);
        }
        BtnsIndicator[2].SetActive(true);
    }
    public void GoCats()
    {
        for (int i = 0; i < btns.Count; i++)
        {
            BtnsIndicator[i].SetActive(false);
        }
        BtnsIndicator[1].SetActive(true);
    }
    public void GoMyApps()
    {
        for (int i = 0; i < btns.Count; i++)
        {
            BtnsIndicator[i].SetActive(false);
        }
        BtnsIndicator[0].SetActive(true);
    }
}

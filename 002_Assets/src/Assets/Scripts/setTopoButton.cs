using UnityEngine;

/// <summary>
/// Positions this button relative to the bottom of the given indicator element.
/// </summary>
public class setTopoButton : MonoBehaviour
{
    public RectTransform Ind;
    public float yOffset;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Puts this button yOffset below Ind's bottom edge, assuming Ind's pivot is at its top.
        // For example, height 100, y -20 and offset -10 give -130.
        float top = -1 * Ind.sizeDelta.y + Ind.anchoredPosition.y + yOffset;
        GetComponent<RectTransform>().anchoredPosition = new Vector2(GetComponent<RectTransform>().anchorMax.x, top);
    }
}

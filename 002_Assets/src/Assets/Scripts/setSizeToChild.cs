using UnityEngine;

/// <summary>
/// Adjusts the height of the parent RectTransform to match its child's height plus an optional offset.
/// Useful for dynamic resizing in UI containers.
/// </summary>
public class setSizeToChild : MonoBehaviour
{
    /// <summary>
    /// The RectTransform of the child element.
    /// </summary>
    public RectTransform child;

    /// <summary>
    /// Additional vertical offset to add.
    /// </summary>
    public float yOffset;    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Runs every frame so this object's height follows the child's height as it changes. Only
        // the height changes; the width is kept. For example, a child of 300 with an offset of 20
        // gives 320.
        Vector2 s = GetComponent<RectTransform>().sizeDelta;
        s.y = child.sizeDelta.y + yOffset;
        GetComponent<RectTransform>().sizeDelta = s;
    }
}

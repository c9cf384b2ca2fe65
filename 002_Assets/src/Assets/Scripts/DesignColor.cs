using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Colours its object's image or text with a design colour: DesignType01 normally, DesignType02 when selected.
/// </summary>
public class DesignColor : MonoBehaviour
{
    public ColorManager.DesignTypes DesignType01;
    public ColorManager.DesignTypes DesignType02;
    public ColorManager colorMgr;

    void Start()
    {
        ReDesign();
    }

    public void ReDesign()
    {
        Paint(DesignType01);
    }

    public void ChangeColorDesign(bool selected)
    {
        Paint(selected ? DesignType02 : DesignType01);
    }

    void Paint(ColorManager.DesignTypes type)
    {
        // Looked up on first paint, so the field may be left unset, but a ColorManager must exist
        // in the scene.
        if (colorMgr == null)
            colorMgr = FindObjectOfType<ColorManager>();
        GetComponent<Graphic>().color = colorMgr.colors[(int)type];
    }
}

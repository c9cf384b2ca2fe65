using UnityEngine;

/// <summary>
/// The app's design colours, one for each design type (set in the scene).
/// </summary>
public class ColorManager : MonoBehaviour
{
    public enum DesignTypes { color01, color02, color03, color04, color05, color06 }
    /// <summary>
    /// Indexed by (int)DesignTypes, so it needs at least six entries in enum order.
    /// </summary>
    public Color[] colors = new Color[6];
}

using UnityEngine;

/// <summary>
/// A developer as the store server sends it (DEV).
/// </summary>
public class DevData : MonoBehaviour
{
    public string id;
    public string nameFa;
    public string nameEn;
    public string nameAr;
    public string emailAddress;
    public string iconAddress;
}

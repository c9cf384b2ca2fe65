using System.IO;
using UnityEngine;

/// <summary>
/// The store app's shared data and settings. Domain (the store server) and WebFolder are set in the scene.
/// </summary>
public class DataManager : MonoBehaviour
{
    public ADokManager adok;
    public string Domain;
    public string WebFolder;
    public string rootFolder;
    public string FolderName = "ArStore";
    public string cacheImagesDir = "images";
    public string cacheVidsDir = "videos";
    public string cacheManifestDir = "manifests";
    public string cacheAsset = "assets";
    public GameObject PageRef, DeveloperRef, ArRef;

    void Awake()
    {
        if (string.IsNullOrEmpty(rootFolder))
            rootFolder = Application.persistentDataPath;
        // The scripts write into these folders without creating them.
        foreach (string dir in new[] { cacheImagesDir, cacheVidsDir, cacheManifestDir, cacheAsset })
            Directory.CreateDirectory(rootFolder + "/" + FolderName + "/" + dir);
    }
}

// The store's scene, built in code as Unity would load it from the scene file: MenuManagerAr's object with the
// scripts it reaches by GetComponent, every panel and the prefabs the scripts copy. Each part of the scene is
// built by one of the partial methods below (Scene.*.cs).
using UnityEngine;
using UnityEngine.UI;

public static partial class StoreScene
{
    public static string Domain, WebFolder;
    // The scene's root ("Menu", holding MenuManagerAr and its panels) and the inactive root holding the prefabs' templates.
    public static GameObject Root, Prefabs;

    // Builds the scene (and makes SceneManager.LoadScene(0) rebuild it); returns the scene's MenuManagerAr.
    public static MenuManagerAr Build(string domain, string webFolder)
    {
        Domain = domain; WebFolder = webFolder;
        MenuManagerAr menu = null;
        EngineHost.SceneBuilder = () => menu = BuildNow();
        EngineHost.BuildScene(EngineHost.SceneBuilder);
        return menu;
    }

    static MenuManagerAr BuildNow()
    {
        Root = new GameObject("Menu");
        Prefabs = new GameObject("Prefabs");
        Prefabs.SetActive(false);
        var menu = Root.AddComponent<MenuManagerAr>();
        var data = Root.AddComponent<DataManager>();
        data.Domain = Domain; data.WebFolder = WebFolder;
        BuildMain(menu);
        BuildBrowse(menu);
        BuildAccount(menu);
        BuildContent(menu);
        SceneFile.Fill(Root);
        SceneFile.Fill(Prefabs);
        EngineHost.MakeAsset(Prefabs);
        return menu;
    }

    // A panel (or any object) under parent, or under the scene's root.
    public static GameObject Panel(string name, GameObject parent = null)
    {
        var go = new GameObject(name);
        go.transform.SetParent((parent ?? Root).transform, false);
        return go;
    }

    // A prefab's template: active itself, kept under the inactive Prefabs root (an asset, not in scene searches), so only its copies run.
    public static GameObject Prefab(string name) => Panel(name, Prefabs);

    public static T Add<T>(GameObject go) where T : Component => go.AddComponent<T>();

    static partial void BuildMain(MenuManagerAr menu);
    static partial void BuildBrowse(MenuManagerAr menu);
    static partial void BuildAccount(MenuManagerAr menu);
    static partial void BuildContent(MenuManagerAr menu);
}

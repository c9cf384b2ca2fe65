// The scene's content part: my apps (MyAppsManager, its row template, the delete dialog), the AR view (ar, the image-target
// parent, the tracker, the refAr target template), the QR panel, settings (CacheScript, the language switch) and localized labels.
using easyar;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class StoreScene
{
    static partial void BuildContent(MenuManagerAr menu)
    {
        var data = menu.GetComponent<DataManager>();
        var lang = menu.lang ? menu.lang : (menu.lang = Add<LanguageManager>(Root));

        // My apps: always active (MenuManagerAr shows it by sibling order); rows are copied beside their inactive template.
        if (!menu.myApps) menu.myApps = Panel("pnlMyApps");
        var apps = menu.myApps.GetComponent<MyAppsManager>() ?? Add<MyAppsManager>(menu.myApps);
        apps.data = data;
        apps.refEachApp = Panel("EachMyApp", Panel("Content", menu.myApps));
        apps.refEachApp.SetActive(false);
        var row = Add<EachMyApp>(apps.refEachApp);
        row.lang = lang; row.data = data; row.menuMgr = menu;
        row.img = Add<ImageLoader>(Panel("img", apps.refEachApp));
        row.img.dataMgr = data;
        row.download = Hidden("download", apps.refEachApp);
        apps.nothingFound = Label("NoApps", Hidden("nothingFound", menu.myApps));
        apps.DeleteDoalog = Label("DeleteApp", Hidden("DeleteDialog", menu.myApps));
        // The item page and game card templates reach my apps (ArPage/EachArGame.pageMgr).
        foreach (var root in new[] { Root, Prefabs })
        {
            foreach (var p in root.GetComponentsInChildren<ArPage>(true)) p.pageMgr ??= apps;
            foreach (var g in root.GetComponentsInChildren<EachArGame>(true)) g.pageMgr ??= apps;
        }

        // The AR view: a found target of a refAr copy calls MenuManagerAr.Detect, as the scene's event on the template does.
        menu.ar = Hidden("ar", Root);
        menu.imgTargetPar = Panel("ImageTargets", menu.ar);
        menu.tracker = Add<ImageTrackerBehaviour>(Panel("ImageTracker", menu.ar));
        menu.refAr = Prefab("refAr");
        Add<ImageTargetController>(menu.refAr);
        Add<TargetFoundEvent>(menu.refAr).onFound.AddPersistentListener(menu, "Detect");

        // QR: the camera image; the panel's name is what BackManager checks.
        menu.Qr = Panel("Qr");
        menu.imgCam = Add<RawImage>(Panel("imgCam", menu.Qr));
        menu.imgCam.GetComponent<RectTransform>().sizeDelta = new Vector2(720, 720);
        Label("QrHint", menu.Qr);

        // Settings: the cache (its expiry dropdown has six options and a caption) and the language switch.
        menu.Setting = Panel("Setting");
        var cache = Add<CacheScript>(menu.Setting);
        cache.data = data; cache.lang = lang;
        cache.drTime = Add<TMP_Dropdown>(Panel("drTime", menu.Setting));
        for (int i = 0; i < 6; i++) cache.drTime.options.Add(new TMP_Dropdown.OptionData());
        cache.drTime.captionText = Add<TextMeshProUGUI>(Panel("Caption", cache.drTime.gameObject));
        foreach (string key in new[] { "CacheUsed", "CacheFree", "ClearCache", "Language" }) Label(key, menu.Setting);
        var langs = Panel("Languages", menu.Setting);
        foreach (var l in new[] { LanguageManager.Languages.Farsi, LanguageManager.Languages.English, LanguageManager.Languages.Arabic })
            Add<Button>(Panel(l.ToString(), langs)).onClick.AddPersistentListener(lang, "ChangeLanguage", (int)l);

        // The permission screen (its window and PermitionManager come from the main part).
        Label("Permissions", menu.Permittion);
    }

    static GameObject Hidden(string name, GameObject parent)
    {
        var go = Panel(name, parent);
        go.SetActive(false);
        return go;
    }

    // A text localized by key (strings.json) under parent; returns parent.
    static GameObject Label(string key, GameObject parent)
    {
        var go = Panel("lbl" + key, parent);
        Add<TextMeshProUGUI>(go);
        var l = Add<LocalizeLabelScript>(go);
        l.MyName = key; l.SelectFromXML = true;
        return parent;
    }
}

// The scene's "target found" event on the refAr template: a persistent listener, so each copy calls the same receiver.
public class TargetFoundEvent : MonoBehaviour
{
    public UnityEvent onFound = new UnityEvent();
    void Awake() => GetComponent<ImageTargetController>().TargetFound += onFound.Invoke;
}

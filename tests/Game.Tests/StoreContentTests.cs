/*
 * Exercises the store's content jobs through the scene: downloading items from item pages, game
 * cards and my-apps rows, updating, deleting, viewing in AR, scanning and sharing QR codes, and
 * the settings screen. Helpers open a page past the splash, download it, or bring the app back
 * with Restart (a scene reload) or Relaunch (a fresh host on the same data folder), so the state
 * written through adok, the asset-bundle cache and the files under ArStore must survive or be
 * rebuilt. Assertions read stored keys and cached versions as well as visible buttons, and Android
 * sharing is checked through the calls EngineHost records.
 */
using System.Linq;
using easyar;
using SimpleDiskUtils;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Store content jobs through the scene: download and update (S11), my apps (S12), AR view (S13), QR (S14), settings (S18).
public class StoreContentTests
{
    /// <summary>
    /// Storage keys the store writes through adok: ListKey holds the installed list, and HashKey
    /// and CrcKey take the item's digits as a suffix, as "151" for the entry 1_5_1.
    /// </summary>
    const string ListKey = "417EDE272069779B38R6RF9A6B2", HashKey = "417B9RF7ED2077622ERB699A638Hash", CrcKey = "417B97ED207762A9RF2ERB69638CRC";
    /// <summary>
    /// The bundle hash the server's manifest gives item 1, which the download is expected to store
    /// and cache.
    /// </summary>
    const string Hash1 = "16275b5fe164dca728d01a2ae0915dcb";

    // Past the splash, with item page id open and loaded.
    static ArPage OpenPage(MenuManagerAr menu, string id)
    {
        // The 4.1 seconds carry the new scene past the splash before the page is opened.
        EngineHost.Run(4.1f);
        menu.ShowPageById(id);
        ArPage page = menu.prePages.Last().GetComponent<ArPage>();
        // myPage being set and Loading hidden mark the page's data as loaded, so callers can read
        // myPage at once.
        Assert.True(EngineHost.RunUntil(() => page.myPage != null && !page.Loading.activeSelf, 10));
        return page;
    }

    static EachMyApp Download(ArPage page)
    {
        page.Download();
        // The download counts as finished once the page's row shows View, and that row is returned
        // for further checks.
        Assert.True(EngineHost.RunUntil(() => page.eachMyPage.ViewBtn.activeSelf, 10));
        return page.eachMyPage;
    }

    // The app started again on the same data folder, past the splash.
    static MenuManagerAr Restart()
    {
        // Reloading scene 0 destroys the old objects, so callers must switch to the returned menu
        // and drop earlier references.
        SceneManager.LoadScene(0);
        // One frame lets the reloaded scene's objects start before the splash time runs.
        EngineHost.Frame();
        EngineHost.Run(4.1f);
        return UnityEngine.Object.FindObjectOfType<MenuManagerAr>();
    }

    // The app started again in a new process on the same data folder: the engine's list of bundle caches starts anew
    // (the stand-in keeps one list per data folder, so passing through another folder drops it).
    static MenuManagerAr Relaunch()
    {
        // The data folder is read before Reset so the same folder can be put back afterwards.
        string dir = EngineHost.PersistentDataPath;
        EngineHost.Reset();
        EngineHost.PersistentDataPath = Path.GetTempPath();
        _ = Caching.defaultCache;
        // The folder is restored before Build so the new scene reads the data the earlier run
        // left.
        EngineHost.PersistentDataPath = dir;
        MenuManagerAr menu = StoreScene.Build(StoreScene.Domain, StoreScene.WebFolder);
        EngineHost.Run(4.1f);
        return menu;
    }

    /// <summary>
    /// Assert.Single both checks that my apps holds exactly one row and returns it.
    /// </summary>
    static EachMyApp OnlyRow(MenuManagerAr menu) => Assert.Single(menu.myApps.GetComponent<MyAppsManager>().myApps).GetComponent<EachMyApp>();

    /// <summary>
    /// Null when no error is shown, so a check can compare against null or against a localized
    /// message.
    /// </summary>
    static string ErrorText(MenuManagerAr menu) => menu.Error.activeSelf ? menu.Error.GetComponent<ErrorManager>().lblMatn.text : null;

    static ADokManager Adok(MenuManagerAr menu) => menu.GetComponent<DataManager>().adok;

    // The image target of the AR view once the bundle is shown.
    static ImageTargetController ShownTarget(MenuManagerAr menu)
    {
        // Polls until the AR object exists and carries an ImageTargetController, since the bundle
        // is loaded and placed over several frames.
        Assert.True(EngineHost.RunUntil(() => menu.CreatedAr && menu.CreatedAr.GetComponent<ImageTargetController>(), 5));
        return menu.CreatedAr.GetComponent<ImageTargetController>();
    }

    [Fact]
    public void S11_DownloadFromItemPage()
    {
        MenuManagerAr menu = StoreFixture.NewScene();
        DataManager data = menu.GetComponent<DataManager>();
        ArPage page = OpenPage(menu, "1");
        page.Download();
        // After one frame both the row's download indicator and the page's are on, showing the
        // download started before it ends.
        EngineHost.Frame();
        Assert.True(page.eachMyPage.download.activeSelf && page.DownloadInd.activeSelf);
        Assert.True(EngineHost.RunUntil(() => page.btnView.activeSelf, 10));
        string dir = data.rootFolder + "/ArStore/";
        Assert.Contains("Hash: " + Hash1, File.ReadAllText(dir + "manifests/1.manifest"));
        // The stored hash and CRC both carry a leading space before the value.
        Assert.Equal(" " + Hash1, data.adok.GetData(HashKey + "151"));
        Assert.Equal(" 3726544310", data.adok.GetData(CrcKey + "151"));
        Assert.True(Caching.IsVersionCached(page.myPage.assetAddress, Hash128.Parse(Hash1)));
        Assert.Equal("100 / 100", page.downloadingVal.text);
        Assert.True(File.Exists(dir + "images/1_3_blank"));
        // The installed list holds one entry, 1_5_1, ending with '#'.
        Assert.Equal("1_5_1#", data.adok.GetData(ListKey));
        Assert.Equal("1", data.adok.GetData("JQ8mv?WMUx151"));
        Assert.False(page.eachMyPage.download.activeSelf);
        // The row in my apps is the same object as the page's eachMyPage, not a copy.
        Assert.Same(page.eachMyPage.gameObject, Assert.Single(menu.myApps.GetComponent<MyAppsManager>().myApps));
    }

    [Fact]
    public void S11_GameCardDownloadsAndViews()
    {
        MenuManagerAr menu = StoreFixture.NewScene();
        EngineHost.Run(4.1f);
        menu.ShowGames();
        EachArGame game = null;
        // The card is caught inside the lambda, so game is set once the card with id 4 exists and
        // offers Download.
        Assert.True(EngineHost.RunUntil(() => (game = menu.Games.GetComponentsInChildren<EachArGame>().FirstOrDefault(g => g.id == "4")) != null && game.btnDownload.activeSelf, 10));
        game.Download();
        Assert.True(EngineHost.RunUntil(() => game.btnView.activeSelf, 10));
        Assert.Equal("1_3_4#", Adok(menu).GetData(ListKey));
        Assert.Equal("1", Adok(menu).GetData("JQ8mv?WMUx134"));
        game.ViewAr();
        Assert.Equal(game.TargetLocalAddress, ShownTarget(menu).TargetPath);
    }

    [Fact]
    public void S11_TooLittleSpaceShowsItsError()
    {
        MenuManagerAr menu = StoreFixture.NewScene();
        ArPage page = OpenPage(menu, "1");
        // Setting the cap one above the free space that CheckAvailableSpace reports makes the item
        // larger than the disk can hold.
        page.myPage.cap = DiskUtils.CheckAvailableSpace(true) + 1f;   // an item bigger than the free space
        page.Download();
        EngineHost.Run(0.5f);
        Assert.Equal(menu.lang.GetMyName("NotEnoughSpace"), ErrorText(menu));
        // The list still reads "none", so nothing was recorded as installed.
        Assert.Equal("none", Adok(menu).GetData(ListKey));
        Assert.False(page.eachMyPage.download.activeSelf);
    }

    [Fact]
    public void S11_AManifestThatCantBeHadShowsTheErrorAndDownloadAgain()
    {
        MenuManagerAr menu = StoreFixture.NewScene();
        ArPage page = OpenPage(menu, "1");
        string manifest = page.myPage.manifestAddress;
        // Appending "x" points the manifest at an address the server does not have.
        page.myPage.manifestAddress = manifest + "x";   // not on the server
        page.Download();
        Assert.True(EngineHost.RunUntil(() => ErrorText(menu) != null, 5));
        Assert.Equal(menu.lang.GetMyName("ServerError"), ErrorText(menu));
        // One frame lets the page restore its Download button and hide the indicator after the
        // error.
        EngineHost.Frame();
        Assert.True(page.btnDownload.activeSelf && !page.DownloadInd.activeSelf);
        menu.BackManager();
        // The address is restored on the row, whose Download then succeeds and returns the same
        // row.
        page.eachMyPage.manifestAddress = manifest;
        Assert.Same(page.eachMyPage, Download(page));
    }

    [Fact]
    public void S11_NewerVersionOnServerOffersUpdate()
    {
        // Installed before: the item at an older version (another hash) in the cache.
        MenuManagerAr menu = StoreFixture.NewScene();
        ADokManager adok = Adok(menu);
        string old = "0123456789abcdef0123456789abcdef", asset = menu.GetComponent<DataManager>().Domain + "/admin/media/page1.bundle";
        // Seeds the installed list, the item's record and an older hash, as an earlier install
        // would leave them.
        adok.SetData(ListKey, "1_5_1#", ADokManager.SyncType.Local);
        adok.SetData("4177209A6B229B6977EDER6RF38_1", "a_Lion_c_media/blank.png_d_e_f_g_h_i", ADokManager.SyncType.Local);
        adok.SetData(HashKey + "151", old, ADokManager.SyncType.Local);
        // Fetching the bundle with the old hash puts that version in the cache, so after restart
        // the row sees an older cached copy than the server's.
        UnityWebRequest request = UnityWebRequestAssetBundle.GetAssetBundle(asset, Hash128.Parse(old), 0);
        request.SendWebRequest();
        Assert.True(EngineHost.RunUntil(() => request.isDone, 5));

        menu = Restart();
        EachMyApp row = OnlyRow(menu);
        // The row built from the stored list offers only Update, since the cached hash differs
        // from the server's.
        Assert.True(EngineHost.RunUntil(() => row.UpdateBtn.activeSelf, 10));
        Assert.False(row.ViewBtn.activeSelf || row.DownloadBtn.activeSelf);
        row.Download();
        Assert.True(EngineHost.RunUntil(() => row.ViewBtn.activeSelf, 10));
        // The update replaces the stored hash with the server's and caches that version.
        Assert.Equal(" " + Hash1, adok.GetData(HashKey + "151"));
        Assert.True(Caching.IsVersionCached(asset, Hash128.Parse(Hash1)));
    }

    [Fact]
    public void S12_MyAppsAfterRestartAndDelete()
    {
        MenuManagerAr menu = StoreFixture.NewScene();
        Download(OpenPage(menu, "1"));
        // Relaunch drops the engine's bundle cache list, yet the row still finds its cached bundle
        // and shows View.
        menu = Relaunch();
        MyAppsManager apps = menu.myApps.GetComponent<MyAppsManager>();
        EachMyApp row = OnlyRow(menu);
        Assert.True(EngineHost.RunUntil(() => row.ViewBtn.activeSelf, 10));
        Assert.Equal(FarsiSaz.MakeMePersian("شیر"), row.lblName.text);
        menu.ShowmyApps();
        apps.SelectForDelete(row);
        Assert.True(apps.DeleteDoalog.activeSelf);
        apps.Delete();
        EngineHost.Frame();
        Assert.False(apps.DeleteDoalog.activeSelf);
        // Unity's == null is true for a destroyed object, so the deleted row no longer exists.
        Assert.True(row == null);
        // After a delete the list reads an empty string.
        Assert.Equal("", Adok(menu).GetData(ListKey));
        menu.BackManager();
        // The first back leaves my apps, and the second, from the main menu, opens the exit
        // dialog.
        menu.BackManager();
        Assert.Equal(ErrorManager.Errors.ExitDialog, menu.Error.GetComponent<ErrorManager>().SelectedError);
        // A restart after the delete builds no rows.
        Assert.Empty(Restart().myApps.GetComponent<MyAppsManager>().myApps);
    }

    [Fact]
    public void S12_DeleteFromCacheEmptiesTheItemsCacheAndOffersDownload()
    {
        MenuManagerAr menu = StoreFixture.NewScene();
        ArPage page = OpenPage(menu, "1");
        EachMyApp row = Download(page);
        string asset = row.assetAddress;
        // DeleteFromCache removes the cached version and every file under the item's assets
        // folder, and the row then offers Download.
        row.DeleteFromCache();
        Assert.True(EngineHost.RunUntil(() => row.DownloadBtn.activeSelf, 10));
        Assert.False(Caching.IsVersionCached(asset, Hash128.Parse(Hash1)));
        Assert.Empty(Directory.GetFiles(row.data.rootFolder + "/ArStore/assets/1", "*", SearchOption.AllDirectories));
        // One frame lets the open page follow the row and offer Download instead of View.
        EngineHost.Frame();
        Assert.True(page.btnDownload.activeSelf && !page.btnView.activeSelf);
        menu.ShowmyApps();
        row.ShowMe(); // the item opened from its row shows the row's Download, which runs to its end
        ArPage fromRow = menu.prePages.Last().GetComponent<ArPage>();
        Assert.True(EngineHost.RunUntil(() => fromRow.myPage != null && fromRow.btnDownload.activeSelf, 10));
        fromRow.Download();
        Assert.True(EngineHost.RunUntil(() => fromRow.btnView.activeSelf, 10));
    }

    [Fact]
    public void S12_MyAppsShowsAgainAfterBack()
    {
        MenuManagerAr menu = StoreFixture.NewScene();
        EngineHost.Run(4.1f);
        menu.ShowmyApps();
        // Escape acts as back and leaves the main menu on top.
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Frame();
        Assert.Same(menu.MainMenu, menu.prePages.Last());
        menu.ShowmyApps();
        // my apps shows again after being left with Escape.
        Assert.True(menu.myApps.activeInHierarchy);
    }

    [Fact]
    public void S13_ViewInArCountsOneDetection()
    {
        MenuManagerAr menu = StoreFixture.NewScene();
        ArPage page = OpenPage(menu, "1");
        Download(page);
        int before = page.myPage.detectCount;
        page.ViewAr();
        ImageTargetController target = ShownTarget(menu);
        Assert.True(menu.ar.activeSelf);
        Assert.Equal(page.myPage.TargetLocalAddress, target.TargetPath);
        Assert.True(File.Exists(target.TargetPath));
        Assert.Same(menu.tracker, target.ImageTracker);
        Assert.Same(menu.imgTargetPar.transform, menu.CreatedAr.transform.parent);
        Assert.Equal("model(Clone)", menu.CreatedAr.transform.GetChild(0).name);

        // Two Found calls a tenth of a second apart still leave "1" under detect_1, so one viewing
        // counts once.
        target.Found();
        EngineHost.Run(0.1f);
        target.Found();
        EngineHost.Run(0.1f);
        Assert.Equal("1", Adok(menu).GetData("detect_1"));
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Frame();
        Assert.False(menu.ar.activeSelf);
        // Leaving with Escape closes the AR view and clears the selected page.
        Assert.Null(menu.selectedPage);
        page.Load();
        Assert.True(EngineHost.RunUntil(() => !page.Loading.activeSelf, 10));
        // After a reload the server's count has grown by one from the value read before viewing.
        Assert.Equal(before + 1, page.myPage.detectCount);
    }

    [Fact]
    public void S13_ABundleThatCantBeLoadedShowsTheErrorAndLeavesTheArView()
    {
        MenuManagerAr menu = StoreFixture.NewScene();
        ArPage page = OpenPage(menu, "1");
        Download(page);
        // With the cache cleared and the address on port 1 of the loopback, the bundle cannot be
        // had from anywhere.
        Caching.ClearCache();   // the cached copy expired, and there is no network
        page.myPage.assetAddress = "http://127.0.0.1:1/admin/media/page1.bundle";
        page.ViewAr();
        EngineHost.Run(1.5f);
        // The failed load leaves the AR view closed and shows the server error.
        Assert.False(menu.ar.activeSelf);
        Assert.Equal(menu.lang.GetMyName("ServerError"), ErrorText(menu));
    }

    [Fact]
    public void S13_MyAppsRowViewsTheCachedBundle()
    {
        MenuManagerAr menu = StoreFixture.NewScene();
        Download(OpenPage(menu, "1"));
        menu = Restart();
        EachMyApp row = OnlyRow(menu);
        Assert.True(EngineHost.RunUntil(() => row.ViewBtn.activeSelf, 10));
        // ShowAr from a row loads the cached bundle with the row's own target file.
        menu.ShowAr(row);
        ImageTargetController target = ShownTarget(menu);
        Assert.Equal(row.TargetLocalAddress, target.TargetPath);
        target.Found();
        EngineHost.Run(0.1f);
        Assert.Equal("1", Adok(menu).GetData("detect_1"));
    }

    // Scans the image at path from the QR panel (a moment after the last tap); returns the page then on top.
    static GameObject Scan(MenuManagerAr menu, string path)
    {
        EngineHost.Frame();
        // The scanner reads its image from this variable, and finally clears it so later scans
        // start without one.
        Environment.SetEnvironmentVariable("BARCODE_SCANNER_IMAGE", path);
        try
        {
            menu.ShowQr();
            EngineHost.Run(0.5f);
            return menu.prePages.Last();
        }
        finally { Environment.SetEnvironmentVariable("BARCODE_SCANNER_IMAGE", null); }
    }

    static string QrImage(ArPage anyPage, string text)
    {
        // A new Guid gives each QR image its own file name in the data folder.
        string path = Path.Combine(EngineHost.PersistentDataPath, Guid.NewGuid() + ".jpg");
        File.WriteAllBytes(path, anyPage.generateQR(text).EncodeToJPG());
        return path;
    }

    static bool Shared(string file) => EngineHost.AndroidCalls.Any(c => c.Member == "parse" && c.Args[0].Equals("file://" + file))
        && EngineHost.AndroidCalls.Last().Member == "startActivity";

    [Fact]
    public void S14_SharedPageQrScansBackToThePage()
    {
        MenuManagerAr menu = StoreFixture.NewScene();
        ArPage page = OpenPage(menu, "1");
        page.ShareQr();
        EngineHost.Run(0.5f);
        // The shared QR file is named after the code it holds.
        string qr = EngineHost.PersistentDataPath + "/ArStore/qr/store_-1_5_1_1.jpg";
        Assert.True(File.Exists(qr));
        Assert.True(Shared(qr));
        Assert.Contains(EngineHost.AndroidCalls, c => c.Member == "putExtra" && "Scan this QR code in Ar Store to open this page.".Equals(c.Args[1]));
        // Back closes the page so the scan opens it anew from the code.
        menu.BackManager();
        GameObject opened = Scan(menu, qr);
        Assert.Equal("1", opened.GetComponent<ArPage>().Id);
        Assert.True(opened.activeSelf);
        Assert.Null(ErrorText(menu));
    }

    [Fact]
    public void S14_ProjectAndDeveloperCodesOpenTheirPagesAndShareBack()
    {
        MenuManagerAr menu = StoreFixture.NewScene();
        ArPage page = OpenPage(menu, "1");
        menu.BackManager();
        // The code store_1_5_1_-1 opens project 1, and its shared QR scans back to the same
        // project.
        ArPageMgr project = Scan(menu, QrImage(page, "store_1_5_1_-1")).GetComponent<ArPageMgr>();
        Assert.Equal(1, project.id);
        EngineHost.Run(1);
        project.ShareQr();
        EngineHost.Run(0.5f);
        string qr = EngineHost.PersistentDataPath + "/ArStore/qr/store_1_5_1_-1.jpg";
        Assert.True(Shared(qr));
        menu.BackManager();
        Assert.Equal(1, Scan(menu, qr).GetComponent<ArPageMgr>().id);

        // The code store_-1_-1_2_-1 opens developer 2, and its shared QR scans back to the same
        // developer.
        DeveloperPageScript dev = Scan(menu, QrImage(page, "store_-1_-1_2_-1")).GetComponent<DeveloperPageScript>();
        Assert.Equal("2", dev.Id);
        dev.ShareQr();
        EngineHost.Run(0.5f);
        qr = EngineHost.PersistentDataPath + "/ArStore/qr/store_-1_-1_2_-1.jpg";
        Assert.True(Shared(qr));
        menu.BackManager();
        Assert.Equal("2", Scan(menu, qr).GetComponent<DeveloperPageScript>().Id);
    }

    [Fact]
    public void S14_OtherCodesShowTheQrError()
    {
        MenuManagerAr menu = StoreFixture.NewScene();
        ArPage page = OpenPage(menu, "1");
        // A web link and a store code with too few parts both show the QR error.
        foreach (string text in new[] { "https://example.com/x", "store_a_b" })
        {
            menu.BackManager();
            Scan(menu, QrImage(page, text));
            Assert.Equal(menu.lang.GetMyName("QrCode"), ErrorText(menu));
            // The error is hidden by hand so the next scan starts without it.
            menu.Error.SetActive(false);
        }
    }

    [Fact]
    public void S14_ShareTarget()
    {
        MenuManagerAr menu = StoreFixture.NewScene();
        ArPage page = OpenPage(menu, "1");
        page.ShareTarget();
        EngineHost.Run(0.5f);
        // The target image is written beside the local target with ".jpg" and shared.
        Assert.True(Shared(page.myPage.TargetLocalAddress + ".jpg"));
        Assert.True(File.Exists(page.myPage.TargetLocalAddress + ".jpg"));
        EngineHost.SendFocus(true);
        // Regaining focus after the share deletes the copied image.
        Assert.False(File.Exists(page.myPage.TargetLocalAddress + ".jpg"));
    }

    [Fact]
    public void S18_CacheSpaceAndExpiryKeptAcrossRestarts()
    {
        MenuManagerAr menu = StoreFixture.NewScene();
        EngineHost.Run(4.1f);
        menu.ShowSettings();
        EngineHost.Frame();
        CacheScript cache = menu.Setting.GetComponent<CacheScript>();
        // A fresh cache uses "0 MB", and the free space is shown in MB or GB with digit grouping.
        Assert.Equal("0 MB", cache.lblUsed.text);
        Assert.Matches(@"^[\d,]+ [MG]B$", cache.lblavl.text);
        // The limit is compared with 1024 × 1024, one megabyte in bytes, so a value set in
        // megabytes would fail.
        Assert.True(Caching.currentCacheForWriting.maximumAvailableStorageSpace > 1024 * 1024);   // bytes, not megabytes
        // The expiry dropdown starts at index 5, captioned "5 Mounth" in English.
        Assert.Equal(5, cache.drTime.value);
        cache.drTime.value = 1;
        // Index 1 stores 604800 seconds, 7 × 24 × 3600, one week.
        Assert.Equal("604800", Adok(menu).GetData("Vf68R6RQ85B512"));

        menu = Restart();
        menu.ShowSettings();
        EngineHost.Frame();
        cache = menu.Setting.GetComponent<CacheScript>();
        Assert.Equal(1, cache.drTime.value);
        Assert.Equal("1 " + FarsiSaz.MakeMePersian("هفته"), cache.drTime.captionText.text);
        // After restart the dropdown keeps index 1 and the cache's expiry is set to the stored
        // 604800.
        Assert.Equal(604800, Caching.currentCacheForWriting.expirationDelay);
    }

    [Fact]
    public void S18_ClearCacheEmptiesIt()
    {
        MenuManagerAr menu = StoreFixture.NewScene();
        string asset = Download(OpenPage(menu, "1")).assetAddress;
        menu.ShowSettings();
        EngineHost.Frame();
        menu.Setting.GetComponent<CacheScript>().ClearCache();
        Assert.False(Caching.IsVersionCached(asset, Hash128.Parse(Hash1)));
        // Clearing removes the cached bundle and leaves the assets folder empty.
        Assert.Empty(Directory.GetFileSystemEntries(EngineHost.PersistentDataPath + "/ArStore/assets"));
    }

    [Fact]
    public void S18_LanguageSwitchRelabelsEveryScreen()
    {
        MenuManagerAr menu = StoreFixture.NewScene();
        Download(OpenPage(menu, "1"));
        menu = Restart();
        EachMyApp row = OnlyRow(menu);
        // The games and categories screens loaded, then hidden.
        menu.ShowGames();
        GameLoader games = menu.Games.GetComponent<GameLoader>();
        Assert.True(EngineHost.RunUntil(() => games.IsAppLoaded && games.Btns.All(b => !b.GetComponent<EachArGame>().Loading.activeSelf), 10));
        menu.ShowCats();
        CatManagerLayer apps = UnityEngine.Object.FindObjectOfType<catManager>().AppLayer;
        Assert.True(EngineHost.RunUntil(() => apps.AppBtns.Count == 7, 10));
        EachCat education = apps.Contents[0].GetComponent<catContent>().Btns[0].GetComponent<EachCat>();
        menu.ShowmyApps();
        menu.ShowSettings();
        // The games, categories, my apps and settings screens were all loaded first, so the switch
        // must relabel screens that are hidden.
        EngineHost.Run(1);
        Transform setting = menu.Setting.transform;
        CacheScript cache = menu.Setting.GetComponent<CacheScript>();
        Assert.Equal(FarsiSaz.MakeMePersian("تنظیمات"), menu.lblHeader.text);

        // The English button relabels the header, the my-apps row, the game card, the category and
        // the settings texts at once.
        setting.Find("Languages/English").GetComponent<Button>().onClick.Invoke();
        Assert.Equal("Settings", menu.lblHeader.text);
        Assert.Equal("Lion", row.lblName.text);
        Assert.Equal("Space Race", games.Btns[1].GetComponent<EachArGame>().lblName.text);
        Assert.Equal("Education", education.txtName.text);
        Assert.Equal("5 Mounth", cache.drTime.captionText.text);
        Assert.Equal("Clear cache", setting.Find("lblClearCache").GetComponent<TMPro.TextMeshProUGUI>().text);

        setting.Find("Languages/Arabic").GetComponent<Button>().onClick.Invoke();
        Assert.Equal(FarsiSaz.MakeMePersian("الإعدادات"), menu.lblHeader.text);
        Assert.Equal(FarsiSaz.MakeMePersian("أسد"), row.lblName.text);
        Assert.Equal(FarsiSaz.MakeMePersian("مسح ذاكرة التخزين المؤقت"), setting.Find("lblClearCache").GetComponent<TMPro.TextMeshProUGUI>().text);
        // The chosen language is kept across a restart.
        Assert.Equal(LanguageManager.Languages.Arabic, Restart().lang.curLanguage);
    }

    [Fact]
    public void S18_PermissionScreen()
    {
        MenuManagerAr menu = StoreFixture.NewScene();
        EngineHost.Run(4.1f);
        PermitionManager perm = menu.permittionScript;
        // The permissions are granted here, so the permission screen stays hidden, even after the
        // focus is lost and regained.
        Assert.True(perm.CheckAllPermition());
        Assert.True(perm.CameraAccessBtnPermited.activeSelf);
        Assert.False(perm.CameraAccessBtnDenied.activeSelf);
        Assert.False(menu.Permittion.activeSelf);
        EngineHost.SendFocus(false);
        EngineHost.SendFocus(true);
        Assert.False(menu.Permittion.activeSelf);
    }
}

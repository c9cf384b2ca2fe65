/*
 * Drives the store scene through xUnit facts, each starting from the fresh scene that
 * StoreFixture.NewScene builds and advancing simulated time with EngineHost.Run and RunUntil.
 * Assertions read the menu's page stack (prePages), header text, dialog state and the components
 * under pnlMain. The helpers share that flow: Started waits out the splash, Find and Top locate
 * components, and Back presses Escape and runs a frame. Network failures are forced by pointing
 * DataManager.Domain at a loopback port with no listener, then restoring it before retrying.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// S1, S2, S19: the store's start, its main page and the dialogs and back navigation, through the example's scene.
public class StoreStartTests
{
    /// <summary>
    /// Fails the test early if the main menu is not up within 5 simulated seconds; the splash alone
    /// takes about 4 s (S1).
    /// </summary>
    static MenuManagerAr Started()
    {
        MenuManagerAr menu = StoreFixture.NewScene();
        Assert.True(EngineHost.RunUntil(() => menu.MainMenu.activeSelf, 5));
        return menu;
    }

    static T Find<T>(MenuManagerAr menu, string path) => menu.transform.Find(path).GetComponent<T>();
    /// <summary>
    /// The newest page is last in prePages, so this reads the page a ShowX call just pushed.
    /// </summary>
    static T Top<T>(MenuManagerAr menu) => menu.prePages[menu.prePages.Count - 1].GetComponent<T>();

    static void Back()
    {
        EngineHost.PressKey(KeyCode.Escape);
        // The key press is handled in the next frame; without this frame the assertions would
        // still see the state before Escape.
        EngineHost.Frame();
    }

    [Fact]
    public void S1_SplashThenMainMenuAfterFourSeconds()
    {
        MenuManagerAr menu = StoreFixture.NewScene();
        Assert.True(menu.splashScreen.activeSelf);
        Back();
        Assert.False(menu.Error.activeSelf); // Escape is ignored while the splash shows
        // Together with the next wait this brackets the switch: not done by 3.9 s, done by 4.1 s.
        Assert.False(EngineHost.RunUntil(() => menu.MainMenu.activeSelf, 3.9f));
        Assert.True(EngineHost.RunUntil(() => menu.MainMenu.activeSelf, 0.2f));
        Assert.False(menu.splashScreen.activeSelf);
        Assert.Equal(menu.lang.GetMyName("Main"), menu.lblHeader.text);
        // GetMyName gives "" for an unknown key (S19), so this guards against the equality above
        // passing on two empty strings.
        Assert.NotEqual("", menu.lblHeader.text);
        Assert.Equal(new[] { false, false, false, true }, menu.footer.BtnsIndicator.Select(i => i.activeSelf));
        Assert.False(menu.Permittion.activeSelf);
        // Only the main menu is on the stack; Escape at this depth opens the exit dialog.
        Assert.Equal(new[] { menu.MainMenu }, menu.prePages);
    }

    [Fact]
    public void S2_MainPageSlidersRowsAndBannerOpenPagesProjectsAndDevelopers()
    {
        MenuManagerAr menu = Started();
        BannerSliderScript main = Find<BannerSliderScript>(menu, "pnlMain/MainSlider"), game = Find<BannerSliderScript>(menu, "pnlMain/GameSlider");
        LoadItemsFromWeb news = Find<LoadItemsFromWeb>(menu, "pnlMain/New"), most = Find<LoadItemsFromWeb>(menu, "pnlMain/MostView");
        GetAdvertiseBanner adv = Find<GetAdvertiseBanner>(menu, "pnlMain/Advertise");
        // Waits for both sliders, both rows and the advert image together, up to 10 s.
        Assert.True(EngineHost.RunUntil(() => main.IsLoaded && game.IsLoaded && news.IsAppLoaded && most.IsAppLoaded && adv.imgBanner.LoadedSp != null, 10));
        Assert.Equal(new[] { "1", "2" }, main.eachSlider.Select(s => s.name));
        Assert.Equal(new[] { "3", "4" }, game.eachSlider.Select(s => s.name));
        Assert.Equal(2, main.pageIndacators.Count(p => p.gameObject.activeSelf));
        Assert.Equal(new[] { "6", "5", "4", "2", "3", "1" }, news.Btns.Select(b => b.name));
        int[] views = most.Btns.Select(b => b.GetComponent<eachAr>().viewCount).ToArray();
        // Checks the row is in non-increasing view order without fixing the counts.
        Assert.Equal(views.OrderByDescending(v => v), views);
        Assert.Equal(1, adv.projectId);

        // Auto-slide: after ChangeRate the slider scrolls to the next banner and its page indicator is selected.
        Color[] colors = menu.GetComponent<ColorManager>().colors;
        // colors[1] marks the selected indicator and colors[0] an unselected one.
        Assert.Equal(colors[1], main.pageIndacators[0].GetComponent<Image>().color);
        Assert.True(EngineHost.RunUntil(() => main.pageIndacators[1].GetComponent<Image>().color == colors[1], 8));
        Assert.Equal(1, main.curIndex);
        Assert.Equal(colors[0], main.pageIndacators[0].GetComponent<Image>().color);

        // The first banner opens an item page (ArPage), the second a project page (ArPageMgr).
        menu.ShowApp(main.eachSlider[0].GetComponent<sliderImageScript>());
        ArPage page = Top<ArPage>(menu);
        Assert.True(EngineHost.RunUntil(() => page.myPage != null && page.myPage.nameEn == "Elephant", 5));
        Back();
        menu.ShowApp(main.eachSlider[1].GetComponent<sliderImageScript>());
        ArPageMgr project = Top<ArPageMgr>(menu);
        Assert.True(EngineHost.RunUntil(() => project.myData != null && project.myData.nameEn == "Art Gallery", 5));
        Back();
        menu.ShowPage(news.Btns[0].GetComponent<eachAr>());
        page = Top<ArPage>(menu);
        Assert.True(EngineHost.RunUntil(() => page.myPage != null && page.myPage.nameEn == "Dolphin", 5));
        Back();
        // With projectId 1 the advert opens project 1; with projectId 0 it opens a developer page
        // whose Id is "1".
        menu.ShowAppAdv(adv);
        Assert.Equal(1, Top<ArPageMgr>(menu).id);
        Back();
        adv.projectId = 0;
        menu.ShowAppAdv(adv);
        DeveloperPageScript dev = Top<DeveloperPageScript>(menu);
        Assert.Equal("1", dev.Id);
        Assert.True(EngineHost.RunUntil(() => dev.lists[0].Btns.Count > 0, 5));
        Back();
        // Each open followed by Back leaves only the main menu on the stack.
        Assert.Equal(new[] { menu.MainMenu }, menu.prePages);
    }

    [Fact]
    public void S2_UnreachableStoreGivesTryAgainAndTheServerErrorThenRetryLoads()
    {
        MenuManagerAr menu = Started(); // the main page's scripts start loading in the next frame
        DataManager data = menu.GetComponent<DataManager>();
        string domain = data.Domain;
        data.Domain = "http://127.0.0.1:1"; // nothing listens on port 1
        BannerSliderScript main = Find<BannerSliderScript>(menu, "pnlMain/MainSlider");
        LoadItemsFromWeb news = Find<LoadItemsFromWeb>(menu, "pnlMain/New");
        Assert.True(EngineHost.RunUntil(() => menu.Error.activeSelf, 5));
        EngineHost.Run(1.5f); // the rows load 1 s after the main page shows
        Assert.True(main.tryAgain.activeSelf && news.tryAgain.activeSelf);
        Assert.Equal(ErrorManager.Errors.ServerError, menu.Error.GetComponent<ErrorManager>().SelectedError);
        Assert.False(main.IsLoaded || news.IsAppLoaded);

        // The domain is restored before retrying, since the retries read Domain again.
        data.Domain = domain;
        main.TryAgain();
        news.Load();
        Assert.True(EngineHost.RunUntil(() => main.IsLoaded && news.IsAppLoaded, 5));
        Assert.False(main.tryAgain.activeSelf || news.tryAgain.activeSelf);
        Assert.Equal(2, main.eachSlider.Count);
        main.TryAgain(); // loaded again: the new banners replace the old
        Assert.True(EngineHost.RunUntil(() => !main.Loading.activeSelf, 5));
        Assert.Equal(new[] { "1", "2" }, main.eachSlider.Select(s => s.name));
        // Reloading keeps two indicators, so a retry does not append to the old ones.
        Assert.Equal(2, main.pageIndacators.Count);
    }

    [Fact]
    public void S2_ABannerImageThatCannotLoadShowsTryAgain()
    {
        MenuManagerAr menu = Started();
        BannerSliderScript main = Find<BannerSliderScript>(menu, "pnlMain/MainSlider");
        // Banners arrive one at a time; waiting for the first lets the domain change land before
        // the second one's image is requested.
        Assert.True(EngineHost.RunUntil(() => main.eachSlider.Count == 1, 5));
        menu.GetComponent<DataManager>().Domain = "http://127.0.0.1:1"; // offline before the second banner's image is asked for
        Assert.True(EngineHost.RunUntil(() => main.eachSlider.Count == 2, 5));
        ImageLoader image = main.eachSlider[1].GetComponent<sliderImageScript>().imgLoad;
        Assert.True(EngineHost.RunUntil(() => image.tryAgain.activeSelf, 5));
    }

    [Fact]
    public void S2_RowsReadDotDecimalsOnACommaDecimalDevice()
    {
        StoreFixture.OnCommaDecimalDevice(() =>
        {
            LoadItemsFromWeb news = Find<LoadItemsFromWeb>(Started(), "pnlMain/New");
            Assert.True(EngineHost.RunUntil(() => news.IsAppLoaded, 5));
            // Exact values show the server's dot decimals were read independently of the de-DE
            // comma culture.
            Assert.Equal(4.7f, news.Btns.Single(b => b.name == "3").GetComponent<eachAr>().rate);
            Assert.Equal(1.5f, news.Btns.Single(b => b.name == "1").GetComponent<eachAr>().cap);
        });
    }

    [Fact]
    public void S19_ErrorDialogExitDialogAndBackThroughThePageStack()
    {
        MenuManagerAr menu = Started();
        ErrorManager error = menu.Error.GetComponent<ErrorManager>();
        menu.ShowError(ErrorManager.Errors.NotEnoughMoney);
        Assert.Equal(menu.lang.GetMyName("NotEnoughMoneyH"), error.lblHeader.text);
        Assert.Equal(menu.lang.GetMyName("NotEnoughMoney"), error.lblMatn.text);
        Assert.Equal("", menu.lang.GetMyName("NoSuchKey"));
        // A plain error shows the single OK button, not the OK/Cancel pair.
        Assert.True(error.okBtn.activeSelf);
        Assert.False(error.ocbtnOk.activeSelf);
        Back();
        Assert.False(menu.Error.activeSelf);

        // Back walks the stack: developer -> page -> main menu.
        menu.ShowPageById("1");
        // ShowPageById pushes onto prePages, so index 1 is the page just opened.
        GameObject page = menu.prePages[1];
        menu.ShowDeveloperById("2");
        Assert.Equal(3, menu.prePages.Count);
        Back();
        Assert.Equal(new[] { menu.MainMenu, page }, menu.prePages);
        Assert.True(page.activeSelf);
        Back();
        Assert.Equal(new[] { menu.MainMenu }, menu.prePages);
        Assert.True(menu.MainMenu.activeSelf);
        Assert.Equal(menu.lang.GetMyName("Main"), menu.lblHeader.text);

        // The same page opened twice in a row: back shows it again.
        menu.ShowPageById("1");
        // Opening the same page again still pushes, so one Back must leave the page showing.
        menu.ShowPageById("1");
        Back();
        // The Unity object's bool conversion checks that the entry exists and is not destroyed
        // before activeSelf is read.
        Assert.True(menu.prePages[1] && menu.prePages[1].activeSelf);
        Back();

        // At the root Escape asks to exit; OK quits.
        Back();
        Assert.Equal(ErrorManager.Errors.ExitDialog, error.SelectedError);
        Assert.True(error.ocbtnOk.activeSelf && error.ocbtnCancel.activeSelf && !error.okBtn.activeSelf);
        Assert.Equal(menu.lang.GetMyName("ExitDialog"), error.lblMatn.text);
        // Escape on the exit dialog closes it instead of quitting.
        Back();
        Assert.False(menu.Error.activeSelf);

        // While a download runs the exit dialog warns about it.
        menu.ShowPageById("1");
        ArPage item = Top<ArPage>(menu);
        Assert.True(EngineHost.RunUntil(() => item.myPage != null, 5));
        item.Download();
        EachMyApp app = item.eachMyPage;
        // Waits until the download indicator hides, so the first download is no longer shown as
        // running.
        Assert.True(EngineHost.RunUntil(() => !app.download.activeSelf, 10));
        Back();
        // Starting again on the row entry keeps its download indicator active, so the Escape at
        // the root gets the cache variant of the exit dialog.
        app.Download();
        Assert.True(app.download.activeSelf);
        Back();
        Assert.Equal(ErrorManager.Errors.ExitDialogWhileCache, error.SelectedError);
        // OK on the exit dialog requests a quit, which EngineHost records in QuitRequested.
        error.OkPressed();
        Assert.True(EngineHost.QuitRequested);
    }
}

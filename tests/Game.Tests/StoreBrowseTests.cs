/*
 * Drives the store scene from the main menu through category browsing, the games tab, search,
 * item, developer and project pages, and rating, checking the UI objects each screen builds from
 * the server's data. Each test starts a fresh scene with Started, then alternates calls on the
 * scene's managers with EngineHost.Run or Until so coroutines and web replies can land before the
 * checks. Pages opened through the menu are read from menu.prePages, whose last entry is the one
 * on top. Several checks run inside StoreFixture.OnCommaDecimalDevice to show that dot-decimal
 * numbers from the server still parse when the device culture uses commas.
 */
using UnityEngine;
using Xunit;

// Store browsing jobs S3-S9 through the example's scene and the store server stand-in's data.
public class StoreBrowseTests
{
    // The scene after the splash (main menu shown).
    static MenuManagerAr Started()
    {
        // NewScene builds the scene, and the 4.5 seconds of engine time carry it past the splash
        // so the main menu is showing when the caller begins.
        MenuManagerAr menu = StoreFixture.NewScene();
        EngineHost.Run(4.5f);
        return menu;
    }

    /// <summary>
    /// Passing true makes FindObjectsOfType include inactive objects, and Single throws unless
    /// exactly one component of T exists, so a duplicate or missing manager fails the test here.
    /// </summary>
    static T One<T>() where T : Component => UnityEngine.Object.FindObjectsOfType<T>(true).Single();
    /// <summary>
    /// RunUntil advances engine time until cond holds or the seconds run out, and a false result on
    /// timeout becomes an assertion failure, so every Until is also a check.
    /// </summary>
    static void Until(System.Func<bool> cond, float seconds = 5f) => Assert.True(EngineHost.RunUntil(cond, seconds));
    /// <summary>
    /// Expected Farsi strings go through the same shaping as the labels, so comparisons match the
    /// displayed form rather than the raw text.
    /// </summary>
    static string Fa(string s) => FarsiSaz.MakeMePersian(s);

    [Fact]
    public void S3_CategoryTreeHeadersContentsAndSwitch()
    {
        MenuManagerAr menu = Started();
        catManager cats = One<catManager>();
        Transform app = cats.App.transform, game = cats.Game.transform;
        // In Unity UI a higher sibling index draws later, so the tab with the larger index is the
        // one in front.
        Assert.True(app.GetSiblingIndex() > game.GetSiblingIndex()); // the App tab starts on top
        Assert.Equal("2", cats.AppLayer.rootCat.name);
        Assert.Equal("1", cats.GameLayer.rootCat.name);
        // The tree nests category 5 under 4 under root 2, and 3 under root 1, matching the two
        // layers' roots above.
        Assert.NotNull(EngineHost.Find("Menu/catTree/2/4/5"));
        Assert.NotNull(EngineHost.Find("Menu/catTree/1/3"));

        menu.ShowCats();
        CatManagerLayer apps = cats.AppLayer;
        // Seven item buttons is the root App category's full list, and later checks compare
        // against this count to tell which level is showing.
        Until(() => apps.AppBtns.Count == 7);
        // Spacing is the canvas width minus 485.6, split three ways: (1080 - 485.6) / 3 ≈ 198.133,
        // compared to three decimals.
        Assert.Equal((1080 - 485.6f) / 3, apps.grid.spacing.x, 3); // from the menu canvas's width
        catContent level0 = apps.Contents[0].GetComponent<catContent>();
        Assert.Equal(new[] { "4", "6" }, level0.Btns.Select(b => b.GetComponent<EachCat>().id));
        level0.Btns[0].GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        // Clicking the root header right after Education, before its reply lands, checks that the
        // late reply does not replace the root list: a second later the count is still 7.
        apps.ShowCat(apps.Headers[0].GetComponent<headerCatBtn>()); // back before Education's items arrive
        EngineHost.Run(1);
        Assert.Equal(7, apps.AppBtns.Count);
        level0.Btns[0].GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        // Education's own list holds five items, and opening its first subcategory keeps five
        // items while adding a third header.
        Until(() => apps.AppBtns.Count == 5);
        apps.ShowSubCat(apps.Contents[1].GetComponent<catContent>().Btns[0].GetComponent<EachCat>());
        Until(() => apps.AppBtns.Count == 5 && apps.Headers.Count == 3);
        Assert.Equal("Animals", apps.Headers[2].GetComponent<headerCatBtn>().mycat.nameEn);

        // Header 1 is Education, so going back to it drops the subcategory header and selects id 4
        // again.
        apps.ShowCat(apps.Headers[1].GetComponent<headerCatBtn>());
        Until(() => apps.AppBtns.Count == 5 && apps.Headers.Count == 2);
        Assert.Equal("4", apps.selectedCat.id);
        apps.ShowCat(apps.Headers[0].GetComponent<headerCatBtn>());
        Until(() => apps.AppBtns.Count == 7);
        Assert.Single(apps.Headers);

        // The games layer's root list is read at once after GoGame, and it holds the items named
        // 14 and 15.
        cats.GoGame();
        Assert.True(game.GetSiblingIndex() > app.GetSiblingIndex());
        Assert.Equal(new[] { "14", "15" }, cats.GameLayer.AppBtns.Select(b => b.name));
        cats.GoApp();
        Assert.True(app.GetSiblingIndex() > game.GetSiblingIndex());
    }

    [Fact]
    public void S3_S5_DotDecimalRatesOnACommaDecimalDevice()
    {
        StoreFixture.OnCommaDecimalDevice(() =>
        {
            MenuManagerAr menu = Started();
            menu.ShowCats();
            CatManagerLayer apps = One<catManager>().AppLayer;
            Until(() => apps.AppBtns.Count == 7);
            // Exact equality for 4.7 and 1.5 shows the dot-decimal values were parsed without the
            // comma culture changing them.
            Assert.Equal(4.7f, apps.AppBtns.Single(b => b.name == "13").GetComponent<eachAr>().rate);
            Assert.Equal(1.5f, apps.AppBtns.Single(b => b.name == "11").GetComponent<eachAr>().cap);

            menu.ShowSearch();
            // One frame lets the search panel start before its component and input are used.
            EngineHost.Frame();
            SearchScript search = menu.GetComponent<SearchScript>();
            menu.inpSearch.text = "Lion";
            search.SearchByBtn();
            // Waiting for the input to turn interactable again, as well as for the single result,
            // shows the search has finished before the cap is read.
            Until(() => search.AppBtns.Count == 1 && menu.inpSearch.interactable);
            Assert.Equal(1.5f, search.AppBtns[0].GetComponent<eachAr>().cap);
        });
    }

    [Fact]
    public void S4_GamesTabCardsAndButtonsByStatusAndVersion()
    {
        MenuManagerAr menu = Started();
        menu.ShowGames();
        GameLoader games = menu.Games.GetComponent<GameLoader>();
        // Every card's Loading indicator going inactive means each card's status check is done, so
        // the button states below are final.
        Until(() => games.IsAppLoaded && games.Btns.All(b => !b.GetComponent<EachArGame>().Loading.activeSelf));
        EachArGame cube = games.Btns[0].GetComponent<EachArGame>(), race = games.Btns[1].GetComponent<EachArGame>();
        Assert.Equal(Fa("مسابقه فضایی"), race.lblName.text);
        Assert.Equal(Fa("پازل"), race.lblCatName.text);
        Assert.Equal("3", race.lblRate.text);
        Assert.Equal("10%", race.lblTakhfif.text);
        // The labels hold the card's plain values: rating "3", a "10%" discount and the price "9
        // T", while the cube card has no discount and keeps its discount area hidden.
        Assert.Equal("9 T", race.lblPrice.text);
        Assert.True(race.btnBuy.activeSelf);
        Assert.True(cube.btnDownload.activeSelf);
        Assert.False(cube.takhfifPlace.activeSelf);

        DataManager data = menu.GetComponent<DataManager>();
        // Writing "0" to this local key and calling CheckStatus shows Update, and "1" brings back
        // Download, so the card's buttons follow the stored value.
        data.adok.SetData("JQ8mv?WMUx134", "0", ADokManager.SyncType.Local);
        cube.CheckStatus();
        Assert.True(cube.btnUpdate.activeSelf);
        data.adok.SetData("JQ8mv?WMUx134", "1", ADokManager.SyncType.Local);
        cube.CheckStatus();
        Assert.True(cube.btnDownload.activeSelf);
        cube.Download();
        // The download is over once the item's key reads "1" and View shows, and 10 seconds allow
        // for the bundle transfer.
        Until(() => data.adok.GetData("page_1_3_4_Vf68") == "1" && cube.btnView.activeSelf, 10);
        // After a finished download none of Download, Update or Buy is left visible.
        Assert.False(cube.btnDownload.activeSelf || cube.btnUpdate.activeSelf || cube.btnBuy.activeSelf);
    }

    [Fact]
    public void S5_SearchByButtonOrPauseWithFilterAndOrder()
    {
        MenuManagerAr menu = Started();
        menu.ShowSearch();
        EngineHost.Frame();
        SearchScript search = menu.GetComponent<SearchScript>();
        // Null entries are skipped because result buttons from an earlier search may already be
        // destroyed.
        string[] Found() => search.AppBtns.Where(b => b != null).Select(b => b.name).ToArray();

        // A partial word finds nothing: a second after the search the list is still empty.
        menu.inpSearch.text = "Lio";
        search.SearchByBtn();
        EngineHost.Run(1);
        Assert.Empty(Found());
        menu.inpSearch.text = "Lion";
        search.SearchByBtn();
        Until(() => Found().SequenceEqual(new[] { "11" }));
        Assert.Equal("Lion", search.AppBtns[0].GetComponent<eachAr>().nameEn);

        // TextChange searches after a pause in typing: after 4 s the previous Lion result is still
        // shown, and within 3 s more the Animal result replaces it.
        menu.inpSearch.text = "Animal";
        search.TextChange();
        EngineHost.Run(4);
        Assert.Equal(new[] { "11" }, Found());
        Until(() => Found().SequenceEqual(new[] { "01" }), 3);
        Assert.Equal("Adok Studio", search.AppBtns[0].GetComponent<eachAr>().dev.nameEn);

        menu.inpSearch.text = "Adok";
        search.SearchByBtn();
        // Searching "Adok" returns one entry named 11 whose English name is the developer's, Adok
        // Studio.
        Until(() => Found().SequenceEqual(new[] { "11" }) && search.AppBtns[0].GetComponent<eachAr>().nameEn == "Adok Studio");

        SearchCatHandler filter = search.searchCat;
        // The filter's first level holds the two roots 1 and 2, and selecting the second opens a
        // panel with App's subcategories 4 and 6.
        Assert.Equal(new[] { "1", "2" }, filter.FirstBtns.Select(b => b.GetComponent<EachCat>().id));
        filter.SelectCat(filter.FirstBtns[1].GetComponent<EachCat>());
        SearchSubCatHandler apps = filter.createdCats[0].GetComponent<SearchSubCatHandler>();
        Assert.Equal(new[] { "4", "6" }, apps.Btns.Select(b => b.GetComponent<EachCat>().id));
        apps.Btns[1].GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        // ChangeOrder keeps the order as text and gives the chosen button the second selected
        // sprite.
        search.ChangeOrder(2);
        Assert.Equal("2", search.order);
        Assert.Same(search.SelectSp[1], search.imgBtns[2].sprite);
        menu.inpSearch.text = "Mona";
        search.SearchByBtn();
        // With category 6 and order 2 applied, Mona matches only item 13.
        Until(() => Found().SequenceEqual(new[] { "13" }));
        // After switching the filter to category 4, the same Mona search finds no items and shows
        // the nothing-found panel.
        filter.DeselectCat();
        filter.SelectCat(apps.Btns[0].GetComponent<EachCat>());
        search.SearchByBtn();
        Until(() => search.nothingFound.activeSelf);
        Assert.Empty(Found());
    }

    [Fact]
    public void S6_ItemPageDetailsIconSlidesExpanderRowsAndServerError()
    {
        MenuManagerAr menu = Started();
        menu.ShowPageById("1");
        ArPage page = menu.prePages.Last().GetComponent<ArPage>();
        // The page counts as loaded once both slides exist and both item lists have loaded, and 10
        // seconds cover the several replies.
        Until(() => page.CreatedSlider.Count == 2 && page.releatedApps.IsAppLoaded && page.otherApps.IsAppLoaded, 10);
        Assert.Equal(Fa("شیر"), page.txtPageName.text);
        // The menu header shows the item's developer name.
        Assert.Equal(Fa("استودیو ادوک"), menu.lblHeader.text);
        DataManager data = menu.GetComponent<DataManager>();
        Assert.True(File.Exists(data.rootFolder + "/ArStore/images/pg15_1_1_1_blank"));
        Assert.True(page.btnDownload.activeSelf);
        // Changing the language relabels the open page at once, with no reload.
        menu.lang.ChangeLanguage((int)LanguageManager.Languages.English);
        Assert.Equal("Lion", page.txtPageName.text);
        Assert.Equal("A 3D lion.\nIt roars.", page.txtDescription.text);

        sliderImageScript image = page.CreatedSlider[0].GetComponent<sliderImageScript>(), video = page.CreatedSlider[1].GetComponent<sliderImageScript>();
        // The video slide's texture arrives after the image slide's sprite, so it is waited for
        // before the slide checks.
        Until(() => video.vidimg.texture != null);
        Assert.False(image.IsVideo);
        Assert.NotNull(image.img.sprite);
        Assert.True(video.IsVideo && video.VideoInd.activeSelf);
        Assert.Equal(new[] { "2", "6" }, page.releatedApps.Btns.Select(b => b.name));
        Assert.Equal(new[] { "2", "4", "6" }, page.otherApps.Btns.Select(b => b.name));
        image.img.sprite = null;
        image.picAddress = image.sliderItem.address;   // a web address: downloaded to the cache, then shown
        image.LoadLocalImage();
        Until(() => image.img.sprite != null);

        // The 1.1 seconds let the description's layout settle before the page is expected to show
        // its expander button.
        EngineHost.Run(1.1f);
        Assert.True(page.ExpandBtn.activeSelf);
        page.ToggleTextExpand();
        // Expanding grows the text box to at least 900 high, and a second toggle shrinks it back
        // to defY or less.
        Until(() => page.textPlace.sizeDelta.y >= 900, 30);
        page.ToggleTextExpand();
        Until(() => page.textPlace.sizeDelta.y <= page.defY, 30);

        menu.ShowDeveloperById("1");
        menu.BackManager();   // the page shown again reloads in place of its first data
        Until(() => !page.Loading.activeSelf, 10);
        // After the reload only one PageData object exists, so the fresh data does not sit beside
        // the old one.
        Assert.Single(UnityEngine.Object.FindObjectsOfType<PageData>(true));

        StoreFixture.OnCommaDecimalDevice(() =>   // the server sends 4.7
        {
            menu.ShowPageById("3");
            ArPage decimals = menu.prePages.Last().GetComponent<ArPage>();
            Until(() => decimals.myPage != null && !decimals.Loading.activeSelf, 10);
            // The rating fill is the rate over five: 4.7 / 5 = 0.94, which only holds if the
            // dot-decimal 4.7 parsed under the comma culture.
            Assert.Equal(0.94f, decimals.RateFiller.fillAmount, 3);
        });

        // Id 99 is not on the server, so the load fails and the page offers TryAgain.
        menu.ShowPageById("99");
        ArPage missing = menu.prePages.Last().GetComponent<ArPage>();
        Until(() => missing.TryAgain.activeSelf);
        Assert.True(menu.Error.activeSelf);
        // With no page data, no action button or download indicator is shown.
        Assert.False(missing.btnDownload.activeSelf || missing.btnUpdate.activeSelf || missing.btnBuy.activeSelf || missing.btnView.activeSelf || missing.DownloadInd.activeSelf);
    }

    [Fact]
    public void S7_S8_DeveloperPageItemsOpenTheProjectPageWithItsGrid()
    {
        MenuManagerAr menu = Started();
        menu.ShowDeveloperById("1");
        DeveloperPageScript dev = menu.prePages.Last().GetComponent<DeveloperPageScript>();
        // The developer page's first list holds its items and the second its projects.
        Until(() => dev.lists.All(l => l.IsAppLoaded));
        Assert.Equal(new[] { "1", "2", "4", "6" }, dev.lists[0].Btns.Select(b => b.name));
        Assert.Equal(new[] { "1", "3" }, dev.lists[1].Btns.Select(b => b.name));

        menu.ShowApp(dev.lists[1].Btns[1].GetComponent<eachAr>());
        ArPageMgr sea = menu.prePages.Last().GetComponent<ArPageMgr>();
        Until(() => sea.myData != null && !sea.Loading.activeSelf);
        // The second project has no pages, so its grid uses one column and a 380-high area.
        Assert.Empty(sea.CreatedPages);
        Assert.Equal(1, sea.pagesGrid.constraintCount);
        Assert.Equal(380, sea.pagesPlace.sizeDelta.y);
        menu.BackManager();
        // Going back reloads the developer page, and its project list returns to two entries.
        Until(() => dev.lists[1].Btns.Count == 2);

        ArPageMgr project = null;
        StoreFixture.OnCommaDecimalDevice(() =>   // the server sends the caps with dots
        {
            menu.ShowApp(dev.lists[1].Btns[0].GetComponent<eachAr>());
            project = menu.prePages.Last().GetComponent<ArPageMgr>();
            Until(() => project.myData != null && !project.Loading.activeSelf && project.CreatedSlider.Count == 2, 10);
        });
        Assert.Equal(Fa("دنیای حیوانات"), project.txtAppName.text);
        Assert.Equal(FarsiSaz.ChangeNOEngToNoFA("15"), project.txtCap.text);
        // Project 1 has five pages, laid out in two columns with a 770-high area, against 380 for
        // a project with none.
        Assert.Equal(new[] { "1", "2", "4", "5", "6" }, project.CreatedPages.Select(p => p.name));
        Assert.Equal(2, project.pagesGrid.constraintCount);
        Assert.Equal(770, project.pagesPlace.sizeDelta.y);

        menu.ShowPage(project.CreatedPages[1].GetComponent<eachAr>());
        Assert.Equal("2", menu.prePages.Last().GetComponent<ArPage>().Id);
        menu.BackManager();   // back on the project: it reloads in place of its first data
        Until(() => !project.Loading.activeSelf && project.CreatedSlider.Count == 2, 10);
        menu.ShowApp(dev.lists[1].Btns[0].GetComponent<eachAr>());
        // Opening the same project again brings back the existing page object from prePages rather
        // than building another.
        Assert.Same(project.gameObject, menu.prePages.Last());
        Assert.False(project.Loading.activeSelf);   // shown again as loaded
        Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<ItemData>(true).Length);   // the sea's data and this project's, once each
    }

    [Fact]
    public void S9_RatingNeedsADownloadThenUpdatesTheSummary()
    {
        MenuManagerAr menu = Started();
        DataManager data = menu.GetComponent<DataManager>();
        bool registered = false;
        // The |= keeps the flag true once any success arrives, so later events cannot clear it.
        data.adok.OnRegisterChange += r => registered |= r == ADokManager.RegisterResult.success;
        data.adok.getSecurityQuestion();
        // Eight hex characters of a new Guid give a user name not used by an earlier run.
        data.adok.RegisterPlayer("r" + System.Guid.NewGuid().ToString("N")[..8], "pw", "pw", "blue");
        Until(() => registered);

        menu.ShowPageById("1");
        ArPage page = menu.prePages.Last().GetComponent<ArPage>();
        SetRateScript rate = page.GetComponent<SetRateScript>();
        // The summary labels start empty, so a non-empty comment count means the rating summary
        // has loaded.
        Until(() => rate.lbltotalComments.text != "");
        // The starting summary is an average of 4.5 over 2 ratings.
        Assert.Equal(FarsiSaz.ChangeNOEngToNoFA("4.5"), rate.lbltotalRate.text);
        Assert.Equal(FarsiSaz.ChangeNOEngToNoFA("2"), rate.lbltotalComments.text);

        page.showRateWin();
        rate.ChangeRate("3");
        rate.RegisterRate();
        // Rating an item that has not been downloaded shows the rateFailDownload error, which
        // BackManager then closes.
        Assert.True(menu.Error.activeSelf);
        Assert.Equal(ErrorManager.Errors.rateFailDownload, menu.Error.GetComponent<ErrorManager>().SelectedError);
        menu.BackManager();

        page.Download();
        Until(() => data.adok.GetData("page_1_5_1_Vf68") == "1", 10);
        rate.RegisterRate();
        // After adding a 3 there are three ratings: (4.5 × 2 + 3) / 3 = 4, which the total label
        // then shows.
        Until(() => rate.lbltotalComments.text == FarsiSaz.ChangeNOEngToNoFA("3"));
        Assert.Equal(FarsiSaz.ChangeNOEngToNoFA("4"), rate.lbltotalRate.text);
        Assert.Equal(ErrorManager.Errors.rateSuc, menu.Error.GetComponent<ErrorManager>().SelectedError);
        // The chosen rate is kept locally under the item's rating key.
        Assert.Equal("3", data.adok.GetData("page_1_5_1_Vf68gZxNMR6R"));
    }
}

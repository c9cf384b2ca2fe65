// The browsing part of the store's scene: the games tab, the search panel, the categories panel, the item (ArPage),
// project (ArPageMgr) and developer page templates MenuManagerAr copies, and the data templates of DataManager.
// Every template is an inactive child of the place its copies go (the scripts parent each copy to its template's parent).
// The item page's and game cards' MyAppsManager (pageMgr) is set by the content part.
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static partial class StoreScene
{
    static partial void BuildBrowse(MenuManagerAr menu)
    {
        DataManager data = Root.GetComponent<DataManager>();

        // An inactive template under parent: a prefab, so scene searches don't find it.
        GameObject Template(string name, GameObject parent)
        {
            GameObject go = Hidden(name, parent);
            EngineHost.MakeAsset(go);
            return go;
        }
        ImageLoader Icon(GameObject parent)
        {
            ImageLoader img = Panel("icon", parent).AddComponent<ImageLoader>();
            img.gameObject.AddComponent<Image>();
            img.dataMgr = data;
            return img;
        }
        // A card (eachAr) as the lists, the category pages, the search results and the project's pages grid show it.
        GameObject Card(string name, GameObject parent)
        {
            GameObject go = Template(name, parent);
            eachAr card = go.AddComponent<eachAr>();
            card.dev = go.AddComponent<DevData>();
            card.Icon = Icon(go);
            return go;
        }
        LoadItemsFromWeb Row(string name, GameObject parent, LoadItemsFromWeb.LoadType type)
        {
            LoadItemsFromWeb row = Panel(name, parent).AddComponent<LoadItemsFromWeb>();
            row.data = data;
            row.menuMgr = menu;
            row.myModel = type;
            row.refBtn = Card("card", row.gameObject);
            return row;
        }
        GameObject WithButton(GameObject go)
        {
            go.AddComponent<Button>();
            return go;
        }
        SliderScript Slider(GameObject parent)
        {
            SliderScript slider = Panel("slider", parent).AddComponent<SliderScript>();
            slider.refSlide = Template("slide", slider.gameObject).AddComponent<sliderImageScript>();
            return slider;
        }
        GameObject SlideRef(GameObject parent)
        {
            GameObject go = Template("slide", parent);
            go.AddComponent<sliderItem>();
            return go;
        }
        Sprite Sp() => Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
        SetRateScript Rate(GameObject page)
        {
            SetRateScript rate = page.AddComponent<SetRateScript>();
            rate.lang = menu.lang;
            rate.menuMgr = menu;
            rate.color = new[] { Color.green, new Color(0.5f, 1f, 0f), new Color(1f, 1f, 0f), new Color(1f, 0.5f, 0f), Color.red };
            rate.lblStar = new List<TextMeshProUGUI>();
            for (int i = 5; i > 0; i--)
                rate.lblStar.Add(Panel("star" + i, page).AddComponent<TextMeshProUGUI>());
            return rate;
        }

        // Data templates: a page, a developer and a project (with its page and slide templates).
        GameObject store = Panel("data");
        data.PageRef = Template("PageRef", store);
        data.PageRef.AddComponent<PageData>().refSliderItem = SlideRef(data.PageRef);
        data.DeveloperRef = Template("DeveloperRef", store);
        data.DeveloperRef.AddComponent<DevData>();
        data.ArRef = Template("ArRef", store);
        ItemData project = data.ArRef.AddComponent<ItemData>();
        project.refSliderItem = SlideRef(data.ArRef);
        project.refPage = Template("page", data.ArRef);
        project.refPage.AddComponent<PageData>().refSliderItem = SlideRef(project.refPage);

        // Games tab.
        menu.Games = Panel("pnlGames");
        menu.Games.SetActive(false);
        GameLoader games = menu.Games.AddComponent<GameLoader>();
        games.data = data;
        games.menuMgr = menu;
        games.IsLoadOnStart = true;
        games.refBtn = Template("game", Panel("content", menu.Games));
        EachArGame game = games.refBtn.AddComponent<EachArGame>();
        game.data = data;
        game.menuMgr = menu;
        game.img = Icon(games.refBtn);
        game.tryAgain = Hidden("tryAgain", games.refBtn);
        game.takhfifPlace = Panel("discount", games.refBtn);
        game.lblTakhfif = Panel("lblDiscount", game.takhfifPlace).AddComponent<TextMeshProUGUI>();

        // Categories: the tree (catManager) loads at start into an always-active holder whose first child is the template.
        GameObject tree = Panel("catTree");
        catManager cats = Panel("catManager").AddComponent<catManager>();
        cats.data = data;
        cats.menuMgr = menu;
        cats.refcats = Template("refcat", tree);
        cats.refcats.AddComponent<EachCat>();
        menu.cat = Panel("pnlCats");
        menu.cat.SetActive(false);
        cats.lblApp = WithButton(Panel("lblApp", menu.cat)).AddComponent<TextMeshProUGUI>();
        cats.lblGame = WithButton(Panel("lblGame", menu.cat)).AddComponent<TextMeshProUGUI>();
        CatManagerLayer Layer(string name)
        {
            CatManagerLayer layer = Panel(name, menu.cat).AddComponent<CatManagerLayer>();
            layer.data = data;
            layer.cat = cats;
            layer.refHeader = Template("header", Panel("headers", layer.gameObject));
            layer.refHeader.AddComponent<headerCatBtn>();
            layer.refContent = Template("content", layer.gameObject);
            catContent content = layer.refContent.AddComponent<catContent>();
            content.layer = layer;
            content.refBtn = WithButton(Template("cat", content.gameObject));
            content.refBtn.AddComponent<EachCat>();
            GameObject items = Panel("items", layer.gameObject);
            layer.refAppBtn = Card("page", items);
            layer.refCatBtn = Card("project", items);
            return layer;
        }
        // Game first, so the App layer (the tab that starts selected) is drawn on top.
        cats.Game = (cats.GameLayer = Layer("Game")).gameObject;
        cats.App = (cats.AppLayer = Layer("App")).gameObject;

        // Search: SearchScript sits on the root (MenuManagerAr.ShowSearch reaches it by GetComponent).
        menu.Search = Panel("pnlSearch");
        menu.Search.SetActive(false);
        menu.SearchPlaceForSearch = Panel("searchPlace", menu.Search).transform;
        SearchScript search = Root.AddComponent<SearchScript>();
        search.data = data;
        search.menuMgr = menu;
        search.menuCanvasRectTransform = menu.menuCanvasRectTransform;
        menu.inpSearch = search.inpSearch = Panel("inpSearch", menu.SearchPlace).AddComponent<TMP_InputField>();
        search.nothingFound = Hidden("nothingFound", menu.Search);
        GameObject results = Panel("results", menu.Search);
        search.refAppBtn = Card("page", results);
        search.refProjectBtn = Card("project", results);
        search.refDevBtn = Card("developer", results);
        search.SelectSp = new[] { Sp(), Sp() };
        search.btnTextColors = new[] { new Color(0.5f, 0.5f, 0.5f), Color.white };
        search.imgBtns = new Image[3];
        search.txtBtns = new TextMeshProUGUI[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject order = WithButton(Panel("order" + i, menu.Search));
            search.imgBtns[i] = order.AddComponent<Image>();
            search.txtBtns[i] = Panel("label", order).AddComponent<TextMeshProUGUI>();
        }
        SearchCatHandler filter = Panel("filter", menu.Search).AddComponent<SearchCatHandler>();
        search.searchCat = filter;
        filter.catRoot = tree.transform;
        filter.refCatBtnFirst = WithButton(Template("cat", filter.gameObject));
        filter.refCatBtnFirst.AddComponent<EachCat>();
        filter.OtherCat = Template("sub", filter.gameObject);
        SearchSubCatHandler sub = filter.OtherCat.AddComponent<SearchSubCatHandler>();
        sub.handler = filter;
        sub.refBtn = WithButton(Template("cat", filter.OtherCat));
        sub.refBtn.AddComponent<EachCat>();

        // Item page: ArPage with its rating (GetComponent<SetRateScript>), slides and the related and other-items rows.
        menu.ViewArPage = Template("ViewArPage", Root);
        ArPage page = menu.ViewArPage.AddComponent<ArPage>();
        page.menuMgr = menu;
        page.data = data;
        page.mySlider = Slider(menu.ViewArPage);
        page.appIcon = Icon(menu.ViewArPage);
        page.releatedApps = Row("related", menu.ViewArPage, LoadItemsFromWeb.LoadType.Related);
        page.otherApps = Row("other", menu.ViewArPage, LoadItemsFromWeb.LoadType.OtherFromDev);
        page.descPlace = Panel("descPlace", menu.ViewArPage).AddComponent<setSizeToChild>();
        page.afterDescPlace = Panel("afterDesc", menu.ViewArPage).AddComponent<setTopoButton>();
        page.btnDownloadTarget = WithButton(Panel("btnDownloadTarget", menu.ViewArPage));
        page.btnShare = WithButton(Panel("btnShare", menu.ViewArPage));
        page.rateWin = Hidden("viewRate", menu.ViewArPage);
        // The description's laid-out height (a long text) against the place it is shown in.
        page.textTransform = Panel("description", menu.ViewArPage).GetComponent<RectTransform>();
        page.textTransform.sizeDelta = new Vector2(0, 900);
        Rate(menu.ViewArPage);
        // The status buttons start hidden: CheckStatus shows the one that fits.
        foreach (string name in new[] { "btnDownload", "btnUpdate", "btnBuy", "btnView", "DownloadInd" })
            typeof(ArPage).GetField(name).SetValue(page, Hidden(name, menu.ViewArPage));

        // Project page (copied from MenuManagerAr.ViewAr): ArPageMgr with its pages grid, rating and project rows.
        menu.ViewAr = Template("ViewAr", Root);
        ArPageMgr mgr = menu.ViewAr.AddComponent<ArPageMgr>();
        mgr.menuMgr = menu;
        mgr.data = data;
        mgr.mySlider = Slider(menu.ViewAr);
        mgr.appIcon = Icon(menu.ViewAr);
        GameObject grid = Panel("pages", menu.ViewAr);
        mgr.pagesPlace = grid.GetComponent<RectTransform>();
        mgr.pagesGrid = grid.AddComponent<GridLayoutGroup>();
        mgr.refPage = Card("page", grid);
        mgr.releatedApps = Row("related", menu.ViewAr, LoadItemsFromWeb.LoadType.RelatedProject).gameObject;
        mgr.otherApps = Row("other", menu.ViewAr, LoadItemsFromWeb.LoadType.OtherProjectFromDev).gameObject;
        mgr.descPlace = Panel("descPlace", menu.ViewAr).AddComponent<setSizeToChild>();
        mgr.afterDescPlace = Panel("afterDesc", menu.ViewAr).AddComponent<setTopoButton>();
        mgr.rateWin = Hidden("viewRate", menu.ViewAr);
        Rate(menu.ViewAr).myArPage = mgr;

        // Developer page: the developer's pages and projects.
        menu.ViewDeveloperPage = Template("ViewDeveloperPage", Root);
        DeveloperPageScript dev = menu.ViewDeveloperPage.AddComponent<DeveloperPageScript>();
        dev.data = data;
        dev.lists = new List<LoadItemsFromWeb> { Row("pages", menu.ViewDeveloperPage, LoadItemsFromWeb.LoadType.OtherFromDev),
            Row("projects", menu.ViewDeveloperPage, LoadItemsFromWeb.LoadType.OtherProjectFromDev) };
    }
}

// The Main part of the store's scene: the managers on the root (ADOK, language, colours), splash, the main page (banner
// sliders, item rows, advertise banner), header, footer, loading, the error/exit dialog, the permission window, about us.
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public static partial class StoreScene
{
    static partial void BuildMain(MenuManagerAr menu)
    {
        // BuildNow adds the DataManager to Root and sets its Domain and WebFolder before BuildMain
        // runs, so this lookup finds that configured instance.
        DataManager data = Root.GetComponent<DataManager>();
        data.adok = Add<ADokManager>(Root);
        data.adok.ApiKey = "ar-store";
        // This LanguageManager is the shared one: BuildContent adds its own only when menu.lang is
        // still empty, and the cards and error dialog below read it from menu.lang, so BuildMain
        // has to run before the other parts, as BuildNow calls it.
        menu.lang = Add<LanguageManager>(Root);
        Add<ColorManager>(Root).colors = new[] { new Color(0.5f, 0.5f, 0.5f), Color.blue, Color.white, Color.black, Color.red, Color.green };
        menu.menuCanvasRectTransform = Root.GetComponent<RectTransform>();
        // BannerSlider reads menu.menuCanvasRectTransform for each slider, so it has to be
        // assigned before the two BannerSlider calls below or the sliders would get null.
        menu.menuCanvasRectTransform.sizeDelta = new Vector2(1080, 1920);

        GameObject header = Panel("Header");
        menu.lblHeader = Add<TextMeshProUGUI>(Panel("lblHeader", header));
        menu.ShareBtn = Panel("ShareBtn", header);
        Add<Button>(menu.ShareBtn);
        menu.splashScreen = Panel("pnlSplash");

        GameObject main = menu.MainMenu = Panel("pnlMain");
        // SearchPlace sits inside SearchHolder, and SearchHolder's transform is kept as
        // MainPlaceForSearch.
        menu.MainPlaceForSearch = Panel("SearchHolder", main).transform;
        menu.SearchPlace = Panel("SearchPlace", menu.MainPlaceForSearch.gameObject);
        BannerSlider(main, "MainSlider", BannerSliderScript.SliderType.Main, data, menu);
        BannerSlider(main, "GameSlider", BannerSliderScript.SliderType.Game, data, menu);
        // Two item rows, New then MostView, each in a panel named after its enum value and each
        // with its own Card template under Content.
        foreach (LoadItemsFromWeb.LoadType type in new[] { LoadItemsFromWeb.LoadType.New, LoadItemsFromWeb.LoadType.MostView })
        {
            LoadItemsFromWeb row = Add<LoadItemsFromWeb>(Panel(type.ToString(), main));
            row.myModel = type; row.data = data; row.menuMgr = menu; row.IsLoadOnStart = true;
            GameObject card = row.refBtn = Panel("Card", Panel("Content", row.gameObject));
            // If a card is copied with Instantiate, the references inside it (dev, Icon) are
            // remapped to the copy's own components, while lang still points at the one shared
            // LanguageManager outside the card.
            eachAr ea = Add<eachAr>(card);
            ea.lang = menu.lang;
            ea.dev = Add<DevData>(card);
            ea.Icon = Loader(Panel("Icon", card), data, ImageLoader.ImageCat.icon);
            // The card is deactivated only after its components are set, so the template stays
            // hidden but keeps every reference its copies carry.
            card.SetActive(false);
        }
        GetAdvertiseBanner adv = Add<GetAdvertiseBanner>(Panel("Advertise", main));
        adv.data = data; adv.menuMgr = menu; adv.myplace = GetAdvertiseBanner.AdverPlace.Main01;
        // The banner's Image and ImageLoader go on the Advertise object itself, beside
        // GetAdvertiseBanner.
        adv.imgBanner = Loader(adv.gameObject, data, ImageLoader.ImageCat.advertiseBanner);

        menu.AboutUs = Panel("pnlAboutUs");
        menu.Loading = Panel("pnlLoading");
        menu.Error = Panel("pnlError");
        // The error dialog gets the shared LanguageManager and starts hidden, unlike Loading and
        // AboutUs, which are left active as created.
        Add<ErrorManager>(menu.Error).LanguageMgr = menu.lang;
        menu.Error.SetActive(false);
        menu.Permittion = Panel("pnlPermission");
        menu.permittionScript = Add<PermitionManager>(menu.Permittion);
        menu.permittionScript.data = data;
        // The permission window refers to itself through permittionWin; BuildContent later puts
        // the Permissions label inside it.
        menu.permittionScript.permittionWin = menu.Permittion;

        // Footer tabs in footerManager's order: my apps, categories, games, home.
        footerManager footer = menu.footer = Add<footerManager>(Panel("pnlFooter"));
        // Both lists start empty so they line up by index: for example, btns[0] is btnMyApps's
        // DesignColor and BtnsIndicator[0] is that button's Selected child.
        footer.btns = new List<DesignColor>();
        footer.BtnsIndicator = new List<GameObject>();
        foreach (string tab in new[] { "MyApps", "Cats", "Games", "Home" })
        {
            GameObject btn = Panel("btn" + tab, footer.gameObject);
            Add<Image>(btn);
            Add<Button>(btn);
            footer.btns.Add(Add<DesignColor>(btn));
            footer.BtnsIndicator.Add(Panel("Selected", btn));
        }
    }

    // A banner slider: ScrollRect + ScrollSnap over a content row holding the (inactive) slide template, and the page indicators.
    static void BannerSlider(GameObject parent, string name, BannerSliderScript.SliderType type, DataManager data, MenuManagerAr menu)
    {
        BannerSliderScript s = Add<BannerSliderScript>(Panel(name, parent));
        s.myType = type; s.data = data; s.menuMgr = menu; s.menuCanvasRectTransform = menu.menuCanvasRectTransform;
        s.IsSlideAutomaticly = true; s.ChangeRate = 4; s.speed = 1;
        GameObject view = Panel("Scroll", s.gameObject);
        s.scrollRect = Add<ScrollRect>(view);
        // One ScrollSnap is stored in both scroller and scroSnap.
        s.scroller = s.scroSnap = Add<ScrollSnap>(view);
        // The same RectTransform is the ScrollRect's content and the slider's Content, so the
        // HorizontalLayoutGroup lays out exactly the slides that the ScrollRect scrolls.
        s.Content = s.scrollRect.content = Panel("Content", view).GetComponent<RectTransform>();
        s.hGroup = Add<HorizontalLayoutGroup>(s.Content.gameObject);
        GameObject slide = s.refSlider = Panel("Slide", s.Content.gameObject);
        Add<LayoutElement>(slide);
        sliderImageScript sc = Add<sliderImageScript>(slide);
        sc.imgLoad = Loader(slide, data, ImageLoader.ImageCat.slider);
        // This reads the Image that Loader added one line above, so Loader has to come first or
        // img would be null.
        sc.img = slide.GetComponent<Image>();
        slide.SetActive(false);
        // The page indicator template sits under Indicators, is kept inactive like the slide, and
        // is coloured by design type color02.
        GameObject dot = s.refPageIndicator = Panel("Indicator", Panel("Indicators", s.gameObject));
        Add<Image>(dot);
        Add<DesignColor>(dot).DesignType02 = ColorManager.DesignTypes.color02;
        dot.SetActive(false);
    }

    // An ImageLoader showing its picture on an Image of the same object.
    static ImageLoader Loader(GameObject go, DataManager data, ImageLoader.ImageCat cat)
    {
        // A new Image is always added, so each caller passes an object that has none yet: Icon,
        // Advertise or Slide.
        Add<Image>(go);
        ImageLoader loader = Add<ImageLoader>(go);
        loader.dataMgr = data; loader.myCat = cat;
        return loader;
    }
}

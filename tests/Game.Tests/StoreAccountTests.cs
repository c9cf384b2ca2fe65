/*
 * Drives the store's example scene the way a user would: it sets input field text and calls the
 * handlers on MenuManagerAr and its sibling components (DataManager, RegisterManager,
 * EditProfileManager), then pumps engine frames until a panel or error shows. Errors are read from
 * the ErrorManager on the active Error panel. Registration and login end by typing the SMS code
 * from the server's Outbox; the scene is then destroyed and rebuilt, so the helpers return the
 * MenuManagerAr found after the restart. The wallet is only filled through referral rewards, so
 * Earned builds a referrer with money / 5 referrals before a purchase.
 */
using UnityEngine;
using Xunit;
using Errors = ErrorManager.Errors;
using Object = UnityEngine.Object;

// The store's account jobs (S15 register/log in/sign out/change name, S16 edit profile, S17 side menu, S10 buying with
// the wallet) through the example's scene; money is only earned through the referral reward (5 per referral).
public class StoreAccountTests
{
    /// <summary>
    /// A randomly seeded counter shared by every test in the run, so each call to NewPhone gets a
    /// different number.
    /// </summary>
    static int next = System.Random.Shared.Next(100000000, 900000000);
    /// <summary>
    /// Post-increment keeps the suffix at nine digits for this range, giving an eleven-digit number
    /// starting with 09.
    /// </summary>
    static string NewPhone() => "09" + next++;
    // The code the ADOK server stand-in "sent" by SMS.
    static string Code(string phone) => AdokServer.Server.Outbox[phone].Split(' ').Last();
    static ADokManager Adok(MenuManagerAr m) => m.GetComponent<DataManager>().adok;
    static RegisterManager Reg(MenuManagerAr m) => m.GetComponent<RegisterManager>();
    static EditProfileManager Edit(MenuManagerAr m) => m.GetComponent<EditProfileManager>();
    /// <summary>
    /// Returns null while the error panel is hidden, so a test can tell that no error is showing.
    /// </summary>
    static Errors? Shown(MenuManagerAr m) => m.Error.activeSelf ? m.Error.GetComponent<ErrorManager>().SelectedError : null;
    static string Money(MenuManagerAr m) => Adok(m).GetData("money");

    // A fresh device past the splash screen.
    static MenuManagerAr Start()
    {
        var menu = StoreFixture.NewScene();
        // 4.5 seconds of engine time carries a new scene past its splash screen.
        EngineHost.Run(4.5f);
        return menu;
    }

    /// <summary>
    /// Every wait here allows up to 20 seconds of engine time before failing.
    /// </summary>
    static void Until(Func<bool> cond) => Assert.True(EngineHost.RunUntil(cond, 20));

    static MenuManagerAr Restarted(MenuManagerAr old)
    {
        // Unity's overloaded bool on Object becomes false once the old menu is destroyed. One more
        // frame runs before the new menu is searched for.
        Until(() => !old);
        EngineHost.Frame();
        return Object.FindObjectOfType<MenuManagerAr>();
    }

    // Types the SMS code into the boxes, checks it, then gives the referral code or skips it; returns the restarted scene.
    static MenuManagerAr EnterCode(MenuManagerAr menu, string phone, string referral = null)
    {
        var reg = Reg(menu);
        Until(() => reg.CodeTaied.activeSelf);
        string code = Code(phone);
        for (int i = 0; i < code.Length; i++)
        {
            // Each digit goes into its own box, and TextChanged(i) is called by hand as an edit of
            // box i would be. This is what moves focus and marks the box done.
            reg.inpCodeTaied[i].text = code[i].ToString();
            reg.TextChanged(i);
        }
        reg.CheckCodeTaied();
        Until(() => reg.CodeMoaref.activeSelf);
        if (referral == null)
            reg.NoNeedCodeMoaref();
        else
        {
            reg.inpCodeMoaref.text = referral;
            reg.SetCodeMoaref();
            EngineHost.Frame();
            // One frame after a referral code is sent, the loading indicator must be showing; the
            // restart comes only after the answer.
            Assert.True(reg.loading.activeSelf);
        }
        return Restarted(menu);
    }

    static MenuManagerAr Register(string phone, string referral = null)
    {
        var menu = Start();
        menu.ShowRegister();
        Reg(menu).inpRegPhoneNo.text = phone;
        Reg(menu).RegisterUser();
        return EnterCode(menu, phone, referral);
    }

    static MenuManagerAr Login(string phone)
    {
        var menu = Start();
        menu.ShowRegister();
        Reg(menu).ShowLogin();
        Reg(menu).inpLoginPhoneNo.text = phone;
        Reg(menu).LoginUser();
        return EnterCode(menu, phone);
    }

    // A user whom `referrals` others registered with; logged in again on a fresh device with the profile screen open.
    static MenuManagerAr Referrer(int referrals)
    {
        string phone = NewPhone();
        // Each Register call below builds its own new scene. The later registrations enter this
        // account's referral code.
        string code = Adok(Register(phone)).GetCodeMoaref();
        for (int i = 0; i < referrals; i++)
            Register(NewPhone(), code);
        // The referrer logs in again on a fresh scene. Reload refreshes the profile, which must
        // then show the referral count.
        var menu = Login(phone);
        menu.ShowEditProfile();
        Edit(menu).Reload();
        Until(() => Edit(menu).lblMoarefiCount.text == referrals.ToString());
        return menu;
    }

    static MenuManagerAr Earned(int money)
    {
        // At 5 per referral, Earned(10) creates 2 referrals and then claims their reward.
        var menu = Referrer(money / 5);
        Edit(menu).GetReward();
        Until(() => Money(menu) == money.ToString());
        return menu;
    }

    static ArPage Page(MenuManagerAr menu, string id)
    {
        menu.ShowPageById(id);
        var page = menu.ars[^1].GetComponentInChildren<ArPage>();
        // A page is ready once its data has loaded and exactly one of Buy and Download is visible.
        Until(() => page.myPage != null && page.btnBuy.activeSelf != page.btnDownload.activeSelf);
        return page;
    }

    static EachArGame Game(MenuManagerAr menu, string id)
    {
        menu.ShowGames();
        EachArGame game = null;
        // Waits for the card with this id whose status has been filled in.
        Until(() => (game = Object.FindObjectsOfType<EachArGame>().FirstOrDefault(g => g.id == id && g.status != "")) != null);
        return game;
    }

    [Fact]
    public void RegisterByPhoneWithTheSmsCodeThenSkipRestartsLoggedIn()
    {
        string phone = NewPhone();
        var menu = Register(phone);
        Assert.True(Adok(menu).CheckLogin());
        Assert.Equal(phone, Adok(menu).GetPhoneNo());
        // The side menu shows Sign Out after the restart.
        Assert.True(menu.menuSlider.SignOutBtn.activeSelf);
    }

    [Fact]
    public void APhoneNumberNotOfElevenDigitsShowsThePhoneError()
    {
        var menu = Start();
        menu.ShowRegister();
        var reg = Reg(menu);
        reg.inpRegPhoneNo.text = "19351112233"; // eleven digits, but ADOK wants a leading 0
        reg.RegisterUser();
        EngineHost.Run(1);
        Assert.Equal(Errors.PhoneError, Shown(menu));
        // The phone error must not leave the loading overlay up.
        Assert.False(menu.Loading.activeSelf);
        menu.BackManager();
        reg.inpRegPhoneNo.text = "0912345678";
        reg.RegisterUser();
        // This ten-digit number is refused with no frames run.
        Assert.Equal(Errors.PhoneError, Shown(menu));
        reg.ShowLogin();
        reg.inpLoginPhoneNo.text = "091234567890";
        reg.LoginUser();
        EngineHost.Run(1);
        Assert.Equal(Errors.PhoneError, Shown(menu));
        // A bad login number never opens the code boxes.
        Assert.False(reg.CodeTaied.activeSelf);
    }

    [Fact]
    public void CodeBoxesMoveFocusAndTheTimerHoldsBackTheResendForAMinute()
    {
        var menu = Start();
        menu.ShowRegister();
        var reg = Reg(menu);
        reg.inpRegPhoneNo.text = NewPhone();
        reg.RegisterUser();
        Until(() => reg.CodeTaied.activeSelf);
        // The code panel opens with the EnterCodeTaied prompt already showing.
        Assert.Equal(Errors.EnterCodeTaied, Shown(menu));
        reg.inpCodeTaied[0].text = "4";
        reg.TextChanged(0);
        Assert.True(reg.inpCodeTaied[1].isFocused);
        // Box 0 is marked done and box 1 becomes active and focused but not done.
        Assert.True(reg.doneCt[0].activeSelf && reg.activeCt[1].activeSelf && !reg.doneCt[1].activeSelf);
        reg.CheckCodeTaied();
        Until(() => Shown(menu) == Errors.CodeTaiedIncorrect);
        menu.BackManager();

        EngineHost.Run(10);
        // After 10 seconds the countdown reads 50, counting down from 60.
        Assert.Equal("50", reg.lblTimer.text);
        reg.ResendCodeTaied();
        // Resending before the countdown ends shows CodeTaiedTimerError.
        Assert.Equal(Errors.CodeTaiedTimerError, Shown(menu));
        menu.BackManager();
        EngineHost.Run(51);
        // After 61 seconds in all the timer label is hidden.
        Assert.False(reg.lblTimer.gameObject.activeSelf);

        // The network drops while the code is checked: the server error, and the code's loading ends.
        string server = Environment.GetEnvironmentVariable("ADOK_SERVER");
        // Nothing listens on port 1, so the check fails as a network error. The finally block
        // restores the real address for later steps and tests.
        Environment.SetEnvironmentVariable("ADOK_SERVER", "http://127.0.0.1:1");
        try
        {
            reg.CheckCodeTaied();
            Until(() => Shown(menu) == Errors.ServerError);
        }
        finally { Environment.SetEnvironmentVariable("ADOK_SERVER", server); }
        Assert.False(reg.loading.activeSelf);
    }

    [Fact]
    public void LogInByPhoneWithItsCodeAndAKnownOrUnknownNumberIsTold()
    {
        string phone = NewPhone();
        Register(phone);
        var menu = Start();
        menu.ShowRegister();
        Reg(menu).inpRegPhoneNo.text = phone;
        Reg(menu).RegisterUser();
        // Registering a number that already has an account shows UserExsist.
        Until(() => Shown(menu) == Errors.UserExsist);
        Reg(menu).ShowLogin();
        Reg(menu).inpLoginPhoneNo.text = NewPhone();
        Reg(menu).LoginUser();
        // Logging in with an unknown number shows UserNotExsist.
        Until(() => Shown(menu) == Errors.UserNotExsist);
        menu = Login(phone);
        Assert.True(Adok(menu).CheckLogin());
        Assert.Equal(phone, Adok(menu).GetPhoneNo());
    }

    [Fact]
    public void SignOutClearsSavedDataAndTheBundleCacheThenRestarts()
    {
        var menu = Register(NewPhone());
        var data = menu.GetComponent<DataManager>();
        string assets = data.rootFolder + "/" + data.FolderName + "/" + data.cacheAsset;
        // A file in the store's asset folder and an entry in Unity's cache are created so the
        // sign-out can be seen removing both.
        File.WriteAllText(assets + "/page.bundle", "x");
        Directory.CreateDirectory(Caching.currentCacheForWriting.path + "/page.bundle");
        File.WriteAllText(Caching.currentCacheForWriting.path + "/page.bundle/data", "x");
        Adok(menu).SetData("money", "5", ADokManager.SyncType.Local);
        Reg(menu).SignOut();
        menu = Restarted(menu);
        Assert.False(Adok(menu).CheckLogin());
        // Locally saved money is gone after the sign-out; reading it gives "none".
        Assert.Equal("none", Money(menu));
        Assert.Empty(Directory.GetFiles(assets));
        Assert.Equal(0, Caching.currentCacheForWriting.spaceOccupied);
        Assert.True(menu.menuSlider.RegisterBtn.activeSelf);
    }

    [Fact]
    public void ChangeNameEndsItsLoadingAndRenamesEverywhere()
    {
        var menu = Register(NewPhone());
        var reg = Reg(menu);
        menu.ShowRegister();
        // The change-name box is prefilled with the current nickname.
        Assert.Equal(Adok(menu).GetNickName(), reg.txtChangeName.text);
        reg.ChangeNameUser();
        Assert.Equal(Errors.NameError, Shown(menu));
        reg.inpChangeNameLname.text = "Sara";
        reg.ChangeNameUser();
        // Loading shows right after the request is made and must go away when the answer comes.
        Assert.True(menu.Loading.activeSelf);
        Until(() => !menu.Loading.activeSelf);
        Assert.Equal(Errors.ChangeNameSuc, Shown(menu));
        Assert.Equal("Sara", Adok(menu).GetNickName());
        // The side menu shows the new name in its FarsiSaz-shaped form.
        Assert.Equal(FarsiSaz.MakeMePersian("Sara"), menu.menuSlider.txtNamelName.text);
    }

    [Fact]
    public void EditProfileShowsDashesForAGuestAndTheAccountsDataWhenRegistered()
    {
        var edit = Edit(Start());
        // A guest sees the shaped "---" in the name, phone and referral code labels.
        Assert.All(new[] { edit.lblName, edit.lblPhoneno, edit.lblCodeMoaref }, l => Assert.Equal(FarsiSaz.MakeMePersian("---"), l.text));
        string phone = NewPhone();
        var menu = Register(phone);
        edit = Edit(menu);
        Assert.Equal(FarsiSaz.MakeMePersian(Adok(menu).GetNickName()), edit.lblName.text);
        Assert.Equal(FarsiSaz.MakeMePersian(phone), edit.lblPhoneno.text);
        Assert.Equal(FarsiSaz.MakeMePersian(Adok(menu).GetCodeMoaref()), edit.lblCodeMoaref.text);
    }

    [Fact]
    public void EditProfileChangesTheNicknameButNotToAnEmptyOne()
    {
        var menu = Register(NewPhone());
        menu.ShowEditProfile();
        var edit = Edit(menu);
        edit.ShowSetNickname();
        edit.OkChangeNickName();
        Assert.Equal(Errors.NameError, Shown(menu));
        edit.ChInpNickName.text = "Ali";
        edit.OkChangeNickName();
        Until(() => Shown(menu) == Errors.ChangeNameSuc);
        Assert.Equal(FarsiSaz.MakeMePersian("Ali"), edit.lblName.text);
        Assert.Equal(FarsiSaz.MakeMePersian("Ali"), edit.SliderNickName.text);
        // A successful change closes the nickname dialog and leaves the profile screen open.
        Assert.False(edit.ChangeNickName.activeSelf);
        Assert.True(menu.editProfile.activeSelf);
    }

    [Fact]
    public void EditProfileSetsANewPhoneNumberWithItsCode()
    {
        var menu = Register(NewPhone());
        menu.ShowEditProfile();
        var edit = Edit(menu);
        Assert.False(edit.CodeTaied.activeSelf);
        edit.ShowSetPhoneNo();
        edit.ChInpPhone.text = "0912";
        edit.OkSetPhoneNo();
        // "0912" is too short and gives PhoneError.
        Until(() => Shown(menu) == Errors.PhoneError);
        string phone = NewPhone();
        edit.ChInpPhone.text = phone;
        edit.OkSetPhoneNo();
        Until(() => edit.CodeTaied.activeSelf);
        edit.ChInpCodeTaied.text = Code(phone);
        edit.OkSetPhoneNoCodeTaied();
        Until(() => Shown(menu) == Errors.ChangePhoneSuc);
        Assert.Equal(phone, Adok(menu).GetPhoneNo());
        Assert.Equal(FarsiSaz.MakeMePersian(phone), edit.lblPhoneno.text);
    }

    [Fact]
    public void TheReferralRewardAddsFivePerReferralToTheWallet()
    {
        var menu = Referrer(2);
        var wallet = Object.FindObjectOfType<WalletScript>();
        // Labels show money in Persian digits, so the expected text goes through
        // ChangeNOEngToNoFA.
        Assert.Equal(FarsiSaz.ChangeNOEngToNoFA("0"), wallet.lblMoney.text);
        Edit(menu).GetReward();
        Until(() => Money(menu) == "10");
        // Claiming resets the shown referral count to 0.
        Until(() => Edit(menu).lblMoarefiCount.text == "0");
        Assert.Equal(FarsiSaz.ChangeNOEngToNoFA("10"), wallet.lblMoney.text);
        Edit(menu).GetReward();
        EngineHost.Run(1);
        // A second claim adds nothing, and money stays "10".
        Assert.Equal("10", Money(menu));
    }

    [Fact]
    public void SideMenuShowsGuestOrRegisteredStateAndVersionAndOpensAndCloses()
    {
        var menu = Start();
        var slider = menu.menuSlider;
        Assert.True(slider.RegisterBtn.activeSelf);
        Assert.False(slider.SignOutBtn.activeSelf || slider.kifpul.activeSelf || slider.txtNamelName.gameObject.activeSelf);
        Assert.Equal(Application.version, slider.lblVersion.text);
        slider.ToggleMenu();
        Assert.True(slider.IsOut);
        menu.ShowMainMenu();
        Assert.False(slider.IsOut);
        // Opening and then closing the menu fires the open and close animator triggers in that
        // order.
        Assert.Equal(new[] { "open", "close" }, slider.SliderAnim.Triggers);

        menu = Register(NewPhone());
        slider = menu.menuSlider;
        Assert.False(slider.RegisterBtn.activeSelf);
        Assert.True(slider.SignOutBtn.activeSelf && slider.kifpul.activeSelf && slider.EditProfileBtn.activeSelf);
        Assert.Equal(FarsiSaz.MakeMePersian(Adok(menu).GetNickName()), slider.txtNamelName.text);
    }

    [Fact]
    public void BuyingNeedsALoginAndEnoughMoney()
    {
        var menu = Start();
        var page = Page(menu, "5");
        page.Buy();
        // A guest is refused with MustLogin before anything is sent, both from the page and from
        // the game card.
        Assert.Equal(Errors.MustLogin, Shown(menu));
        Game(menu, "5").Buy();
        Assert.Equal(Errors.MustLogin, Shown(menu));

        menu = Register(NewPhone());
        page = Page(menu, "5");
        page.Buy();
        Until(() => Shown(menu) == Errors.NotEnoughMoney);
        menu.BackManager();
        Game(menu, "5").Buy();
        Until(() => Shown(menu) == Errors.NotEnoughMoney);
        // The refused purchases leave money at "0".
        Assert.Equal("0", Money(menu));
    }

    [Fact]
    public void BuyTakesThePriceLessTheDiscountOrGivesItBackWhenTheServerRefuses()
    {
        var menu = Earned(10);
        var page = Page(menu, "5");
        Assert.True(page.btnBuy.activeSelf);
        page.Id = "99"; // the page is gone from the store: BuyAr refuses
        page.Buy();
        // Money drops from 10 to 1 as soon as Buy is pressed, before any answer. When the server
        // refuses id 99 the 9 comes back and money reads 10 again.
        Assert.Equal("1", Money(menu));
        EngineHost.Run(1);
        Assert.Equal("10", Money(menu));
        page.Id = "5";
        page.Buy();
        Until(() => page.btnDownload.activeSelf);
        // A successful purchase leaves 1 of the 10, so the page's price less its discount comes to
        // 9.
        Assert.Equal("1", Money(menu));
        Assert.Equal(FarsiSaz.ChangeNOEngToNoFA("1"), Object.FindObjectOfType<WalletScript>().lblMoney.text);
        menu = Login(Adok(menu).GetPhoneNo()); // the wallet comes back with the account on a new device
        // Logging in on a new device shows 1, so the spent balance was saved with the account.
        Assert.Equal("1", Money(menu));
    }

    [Fact]
    public void BuyFromAGameCard()
    {
        var menu = Earned(10);
        var game = Game(menu, "5");
        game.Buy();
        Until(() => game.btnDownload.activeSelf);
        Assert.Equal("1", Money(menu));
    }
}

// The scene's account part: the register screen and the edit-profile screen (their scripts sit on the root, where
// MenuManagerAr.ShowRegister/BackManager get them), the side menu (MenuSliderScript) and the wallet it shows (WalletScript).
using TMPro;
using UnityEngine;

public static partial class StoreScene
{
    static partial void BuildAccount(MenuManagerAr menu)
    {
        var data = menu.GetComponent<DataManager>();

        var reg = Add<RegisterManager>(Root);
        reg.adok = data.adok; reg.data = data; reg.menuMgr = menu;
        var pnl = menu.Register = Panel("pnlRegister");
        Place(reg, pnl, "Register", "Login", "CodeTaied", "CodeMoaref", "loading", "txtChangeName", "inpChangeNameLname");
        Place(reg, reg.Register, "inpRegPhoneNo", "CheckOkPhoneNoReg");
        reg.inpRegPhoneNo.onValueChanged.AddListener(_ => reg.RegisterPhoneNoChange());
        Place(reg, reg.Login, "inpLoginPhoneNo");
        Place(reg, reg.CodeMoaref, "inpCodeMoaref");
        Place(reg, reg.CodeTaied, "lblTimer");
        // The code's boxes, each with its "typing here" and "filled" marks; typing in a box calls TextChanged(its index).
        reg.inpCodeTaied = new TMP_InputField[5]; reg.activeCt = new GameObject[5]; reg.doneCt = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            var box = Panel("inpCodeTaied" + i, reg.CodeTaied);
            int index = i;
            reg.inpCodeTaied[i] = Add<TMP_InputField>(box);
            reg.inpCodeTaied[i].onValueChanged.AddListener(_ => reg.TextChanged(index));
            reg.activeCt[i] = Panel("active", box);
            reg.doneCt[i] = Panel("done", box);
        }

        var edit = Add<EditProfileManager>(Root);
        edit.menuMgr = menu; edit.data = data;
        menu.editProfile = Panel("pnlEditProfile");
        Place(edit, menu.editProfile, "lblName", "lblPhoneno", "lblCodeMoaref", "lblMoarefiCount", "LoadingMoaref", "imgProfile", "imgAvatar",
            "ChangeNickName", "ChangePhoneNo", "CodeTaied", "ChooseAvatarSelectKind");
        Place(edit, edit.ChangeNickName, "ChInpNickName", "ChNickNameLoading");
        Place(edit, edit.ChangePhoneNo, "ChInpPhone", "ChSetPhoneLoading");
        Place(edit, edit.CodeTaied, "ChInpCodeTaied", "ChSetCodeTaiedLoading", "lblResendCodeTaied");

        var slider = menu.menuSlider = Add<MenuSliderScript>(Panel("menuSlider"));
        slider.data = data;
        Place(slider, slider.gameObject, "AvatarPlace", "txtNamelName", "SignOutBtn", "kifpul");
        Place(slider, menu.splashScreen, "lblVersionSplash");
        Place(edit, slider.AvatarPlace, "imgProfile2", "imgAvatar2");
        edit.SliderNickName = slider.txtNamelName;
        Place(reg, slider.SignOutBtn, "loadingSignOut", "tryAgainSignOut");
        var wallet = Add<WalletScript>(slider.kifpul);
        wallet.data = data; wallet.lang = menu.lang;
        // Marks and loading indicators start hidden.
        foreach (var go in reg.activeCt.Concat(reg.doneCt).Concat(new[] { reg.loading, reg.CheckOkPhoneNoReg, reg.loadingSignOut, reg.tryAgainSignOut,
            edit.CodeTaied, edit.LoadingMoaref, edit.ChNickNameLoading, edit.ChSetPhoneLoading, edit.ChSetCodeTaiedLoading }))
            go.SetActive(false);
    }

    // Gives each named field of script a new child of parent (holding the field's component), where the scene file puts it.
    static void Place(Component script, GameObject parent, params string[] fields)
    {
        foreach (string name in fields)
        {
            var field = script.GetType().GetField(name);
            var go = Panel(name, parent);
            field.SetValue(script, field.FieldType == typeof(GameObject) ? go : go.AddComponent(field.FieldType));
        }
    }
}

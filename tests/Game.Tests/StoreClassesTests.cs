using CryptoHelperClSln;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Rules of the store's own classes that the jobs rest on (S18, S19 and the encrypted store requests).
public class StoreClassesTests
{
    static LanguageManager NewLanguageManager()
    {
        return new GameObject("lang").AddComponent<LanguageManager>();
    }

    [Fact]
    public void LanguageLookupShapesTextAndFeedsTheErrorDialog()
    {
        EngineHost.Reset();
        EngineHost.PersistentDataPath = Path.Combine(Path.GetTempPath(), "lang-" + Guid.NewGuid());
        LanguageManager lang = NewLanguageManager();
        Assert.Equal(LanguageManager.Languages.Farsi, lang.curLanguage);
        Assert.Equal(FarsiSaz.MakeMePersian("خطا"), lang.GetMyName("Error"));
        Assert.Equal("", lang.GetMyName("NoSuchKey"));

        lang.ChangeLanguage((int)LanguageManager.Languages.English);
        GameObject go = new GameObject("error");
        ErrorManager err = go.AddComponent<ErrorManager>();
        err.lblHeader = go.AddComponent<TextMeshProUGUI>();
        err.lblMatn = new GameObject("matn").AddComponent<TextMeshProUGUI>();
        err.okBtn = new GameObject("ok");
        err.ocbtnOk = new GameObject("ocOk");
        err.ocbtnCancel = new GameObject("ocCancel");
        err.Load(ErrorManager.Errors.NotEnoughMoney);
        Assert.Equal("Error", err.lblHeader.text);
        Assert.Equal("There is not enough money in your wallet.", err.lblMatn.text);
    }

    [Fact]
    public void ChangingLanguageRelabelsOpenScreensAndIsKeptAcrossRuns()
    {
        EngineHost.Reset();
        EngineHost.PersistentDataPath = Path.Combine(Path.GetTempPath(), "lang-" + Guid.NewGuid());
        LanguageManager lang = NewLanguageManager();
        Text[] labels = new Text[2];
        for (int i = 0; i < 2; i++)
        {
            GameObject go = new GameObject("label" + i);
            labels[i] = go.AddComponent<Text>();
            LocalizeLabelScript l = go.AddComponent<LocalizeLabelScript>();
            l.SelectFromXML = true;
            l.MyName = "Games";
        }
        labels[1].gameObject.SetActive(false);

        lang.ChangeLanguage((int)LanguageManager.Languages.English);
        Assert.Equal("Games", labels[0].text);
        Assert.NotEqual("Games", labels[1].text);
        labels[1].gameObject.SetActive(true);
        Assert.Equal("Games", labels[1].text);
        lang.ChangeLanguage((int)LanguageManager.Languages.Arabic);
        Assert.All(labels, t => Assert.Equal(FarsiSaz.MakeMePersian("الألعاب"), t.text));

        EngineHost.Reset();
        Assert.Equal(LanguageManager.Languages.Arabic, NewLanguageManager().curLanguage);
    }

    [Fact]
    public void CryptoRoundTripsAndRejectsTamperedText()
    {
        string enc = CryptoHelper.Encrypt("[{\"id\":\"7\",\"nameFa\":\"سلام\"}]");
        Assert.Equal("[{\"id\":\"7\",\"nameFa\":\"سلام\"}]", CryptoHelper.Decrypt(enc));
        Assert.NotEqual(enc, CryptoHelper.Encrypt("[{\"id\":\"7\",\"nameFa\":\"سلام\"}]"));
        char[] c = enc.ToCharArray();
        c[20] = c[20] == 'A' ? 'B' : 'A';
        Assert.ThrowsAny<Exception>(() => CryptoHelper.Decrypt(new string(c)));
    }
}

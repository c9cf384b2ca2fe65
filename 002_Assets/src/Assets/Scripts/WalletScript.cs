using TMPro;
using UnityEngine;

/// <summary>
/// The wallet: shows the balance kept in the player data "money" and takes in referral rewards.
/// </summary>
public class WalletScript : MonoBehaviour
{
    public DataManager data;
    public LanguageManager lang;
    public TextMeshProUGUI lblMoney;

    void OnEnable()
    {
        reloadOffline();
    }

    public void OnLanguageChanged()
    {
        reloadOffline();
    }

    public void reloadOffline()
    {
        string money = Money().ToString();
        if (lang == null)
            lang = FindObjectOfType<LanguageManager>();
        lblMoney.text = lang.curLanguage == LanguageManager.Languages.English ? money : FarsiSaz.ChangeNOEngToNoFA(money);
    }

    /// <summary>Adds a referral reward to the balance and syncs it to the server.</summary>
    public void AddMoneyMoaref(int count)
    {
        data.adok.SetData("money", (Money() + count).ToString(), ADokManager.SyncType.Sync);
        data.adok.SyncNow();
        reloadOffline();
    }

    int Money()
    {
        if (data == null)
            data = FindObjectOfType<DataManager>();
        string money = data.adok.GetData("money");
        return money == "none" ? 0 : int.Parse(money);
    }
}

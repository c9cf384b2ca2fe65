/*
 * One clone of the reward template, filled in by EachLeaguePlace with a reward's fields. SetReward
 * claims the reward through myLeague.adok, and Adok_OnSetRewardChange reacts to each result,
 * adding myCount to a locally stored value when the claim succeeds.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class EachRewardBtn : MonoBehaviour
{
    public EachLeaguePlace myLeague;
    public Text txtName;
    public string RewardId;
    public string rewName;
    public string des;
    public string logoAdd;
    public string rewardName;
    public string myCount;
    public string kind;
    public string flname;
    public string leagueCount;
    // Start is called before the first frame update
    void Start()
    {

    }
    public void SetReward()
    {
        // myLeague.settingReward is a one-at-a-time guard shared by all buttons of the league:
        // while any button's request is pending, further clicks do nothing.
        if (myLeague.settingReward != null)
            return;
        myLeague.settingReward = this;
        myLeague.adok.OnSetRewardChange += Adok_OnSetRewardChange;
        myLeague.adok.SetReward(RewardId, myLeague.leagueId,leagueCount);
    }
    void Adok_OnSetRewardChange(ADokManager.SetRewardResults SetRewardResults)
    {
        myLeague.txtResult.text = "SetRewardResults: " + SetRewardResults.ToString();
        // Loading is an interim state, so the guard stays set until a later result arrives; every
        // other value releases it.
        if (SetRewardResults != ADokManager.SetRewardResults.Loading)
            myLeague.settingReward = null;

        switch (SetRewardResults)
        {
            case ADokManager.SetRewardResults.Loading:
                break;
            case ADokManager.SetRewardResults.success:
                myLeague.adok.OnSetRewardChange -= Adok_OnSetRewardChange;
                // int.Parse throws if kind is not an integer string. When kind is zero or more,
                // the value stored under flname is read, taken as 0 when GetData returns "none",
                // raised by myCount and written back with Sync: stored "12" plus a myCount of "5"
                // writes "17".
                if (int.Parse(kind) >= 0)
                {

                    string OldScore = myLeague.adok.GetData(flname);
                    float _OldScore = 0;
                    if (OldScore != "none")
                        _OldScore = float.Parse(OldScore);
                    _OldScore = _OldScore + float.Parse(myCount);
                    myLeague.adok.SetData(flname, _OldScore.ToString(), ADokManager.SyncType.Sync);
                }

                break;
            case ADokManager.SetRewardResults.Fail:
                myLeague.adok.OnSetRewardChange -= Adok_OnSetRewardChange;

                break;
            case ADokManager.SetRewardResults.GetBefore:
                myLeague.adok.OnSetRewardChange -= Adok_OnSetRewardChange;
                break;
            case ADokManager.SetRewardResults.none:
                break;
            case ADokManager.SetRewardResults.NotInitialized:
                myLeague.adok.OnSetRewardChange -= Adok_OnSetRewardChange;
                break;
            default:
                break;
        }
    }

}

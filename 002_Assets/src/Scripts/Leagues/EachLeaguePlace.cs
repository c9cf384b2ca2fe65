/*
 * Drives one league entry in the UI. Each button method sends a request for leagueId to the shared
 * ADokManager and subscribes a handler that writes the reply into txtResult, so the text changes
 * only when adok raises the matching event. GetReward's handler also rebuilds a set of
 * EachRewardBtn clones from adok.rewardsJson. Each clone points back here to reach adok, leagueId,
 * txtResult and settingReward.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class EachLeaguePlace : MonoBehaviour
{
    public string leagueId = "";
    public Text txtData;
    public ADokManager adok;
    public int myCount;
    public Text txtResult;
    public List<GameObject> RewardBtns;
    public GameObject refRewardBtn;
    /// <summary>
    /// Set by an EachRewardBtn while its SetReward request waits for a result, and cleared when a
    /// result other than Loading arrives; while it is non-null, every button's SetReward returns at
    /// once.
    /// </summary>
    public EachRewardBtn settingReward;
    // Start is called before the first frame update
    void Start()
    {
        // Replaces any list assigned in the Inspector, so the list holds only the buttons created
        // by the reward handler, which are the ones destroyed on the next rebuild.
        RewardBtns = new List<GameObject>();
    }
    public void Join()
    {
        // Removing before adding keeps a single subscription from this object however often the
        // button is pressed, so one reply updates the text once; every request method below
        // repeats this pattern.
        adok.OnGetJoinLeagues -= Adok_OnGetJoinLeagues;
        adok.OnGetJoinLeagues += Adok_OnGetJoinLeagues;
        adok.JoinLeagues(leagueId);
    }
    void Adok_OnGetJoinLeagues(ADokManager.GetJoinLeagueResult GetJoinLeagueResultResult)
    {
        txtResult.text = GetJoinLeagueResultResult.ToString();
    }
    public void GetData()
    {
        adok.OnGetSavedLeagueDatas -= Adok_OnGetSavedLeagueDatas;
        adok.OnGetSavedLeagueDatas += Adok_OnGetSavedLeagueDatas;
        adok.GetLeagueDatas(leagueId,myCount.ToString());
    }
    void Adok_OnGetSavedLeagueDatas(ADokManager.GetSavedLeagueDataResult GetSavedLeagueDataResultResult)
    {
        txtResult.text = adok.LeagueDatasResultJsonString.ToString();
    }
    public void SetData()
    {
        // Random.Range with int arguments excludes the upper bound, so the test score sent is 1 to
        // 49.
        int r = UnityEngine.Random.Range(1, 50);
        Debug.Log(r);
        adok.OnSyncLeagueChange -= Adok_OnSyncLeagueChange;
        adok.OnSyncLeagueChange += Adok_OnSyncLeagueChange;
        adok.SetDataLeague("score", r.ToString(), leagueId, true);
    }
    void Adok_OnSyncLeagueChange(ADokManager.SyncLeagueResults result)
    {
        txtResult.text = "SyncLeagueResults: " + result.ToString();
    }
    public void GetLeader()
    {
        adok.OnLeaderLeagueChange -= Adok_OnLeaderLeagueChange;
        adok.OnLeaderLeagueChange += Adok_OnLeaderLeagueChange;
        adok.GetLeagueLeaderBoard(leagueId, myCount.ToString());
    }
    void Adok_OnLeaderLeagueChange(ADokManager.LeaderResults leaderLeagueResults)
    {
        txtResult.text = "LeaderResults: " + leaderLeagueResults.ToString();
        txtResult.text += "\n" + adok.LeaderLeagueJsonText;
    }
    public void GetReward()
    {
        adok.OnRewardChange -= Adok_OnRewardChange;
        adok.OnRewardChange += Adok_OnRewardChange;
        adok.GetMyRewards(leagueId);

    }
    void Adok_OnRewardChange(ADokManager.RewardResults rewardResults)
    {
        txtResult.text = "RewardResults: " + rewardResults.ToString();
        txtResult.text += "\n" + adok.RewardJsonText;

        // Old buttons are destroyed only on success, so a failed refresh leaves the previous set
        // on screen.
        if (rewardResults == ADokManager.RewardResults.success)
        {
            for (int i = 0; i < RewardBtns.Count; i++)
            {
                Destroy(RewardBtns[i].gameObject);
            }
            RewardBtns.Clear();

            if (adok.rewardsJson != null)
            {
                for (int i = 0; i < adok.rewardsJson.result.Length; i++)
                {
                    Debug.Log(adok.rewardsJson.result.Length);
                    GameObject rewardButtons = Instantiate(refRewardBtn);
                    // Each clone goes under the template's parent so it appears beside it; the
                    // template itself is never added to RewardBtns and so survives every rebuild.
                    rewardButtons.transform.parent = refRewardBtn.transform.parent;
                    EachRewardBtn EachRewardBtn = rewardButtons.GetComponent<EachRewardBtn>();
                    EachRewardBtn.RewardId = adok.rewardsJson.result[i].id;
                    EachRewardBtn.txtName.text = EachRewardBtn.rewName = adok.rewardsJson.result[i].name;
                    EachRewardBtn.des = adok.rewardsJson.result[i].des;
                    EachRewardBtn.logoAdd = adok.rewardsJson.result[i].logoAdd;
                    EachRewardBtn.rewardName = adok.rewardsJson.result[i].rewardName;
                    EachRewardBtn.myCount = adok.rewardsJson.result[i].myCount;
                    EachRewardBtn.kind= adok.rewardsJson.result[i].kind;
                    EachRewardBtn.flname= adok.rewardsJson.result[i].flname;
                    EachRewardBtn.leagueCount= adok.rewardsJson.result[i].leagueCount;
                    EachRewardBtn.myLeague = this;
                    rewardButtons.SetActive(true);
                    RewardBtns.Add(rewardButtons);
                }
            }

        }
    }

}

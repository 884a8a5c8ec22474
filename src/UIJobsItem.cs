/*
 * Renders one task row and forwards its button clicks to the owner. Awake resolves every child by
 * fixed path, so the prefab's hierarchy must match these names. The owner assigns the two
 * callbacks and calls RefresUI with an entry, which sets the description, shows the buttons that
 * match the task state, and fills up to two reward slots. Click handlers are attached in OnEnable
 * and detached in OnDisable.
 */
using UnityEngine;


public class UIJobsItem : MonoBehaviour
{
    public UILabel lblDes;
    public UISprite sprRewardOne;
	public UISprite sprRewardTwo;
    public UITexture txtRewardOne;
    public UITexture txtRewardTwo;
    public UILabel lblRewardOne;
    public UILabel lblRewardTwo;   

    public GameObject btnGet;
    public GameObject btnUnfinish;
    public UILabel lblUnfinish;
    public GameObject btnFinish;

    public GameObject dotask;
    public UILabel active;


    /// <summary>
    /// Holds the entry last passed to RefresUI; while it is null, clicks are ignored.
    /// </summary>
    public TaskEntry curEntry;

    void Awake()
    {
        lblDes = transform.Find("lblDes").GetComponent<UILabel>();
        sprRewardOne = transform.Find("JobsRewadItem1/sprIcon").GetComponent<UISprite>();
        lblRewardOne = transform.Find("JobsRewadItem1/lblNum").GetComponent<UILabel>();
        txtRewardOne = transform.Find("JobsRewadItem1/txtIcon").GetComponent<UITexture>();

		sprRewardTwo = transform.Find("JobsRewadItem2/sprIcon").GetComponent<UISprite>();
		lblRewardTwo = transform.Find("JobsRewadItem2/lblNum").GetComponent<UILabel>();
		txtRewardTwo = transform.Find("JobsRewadItem2/txtIcon").GetComponent<UITexture>();
		
        btnGet = transform.Find("btnGet").gameObject;
        btnUnfinish = transform.Find("btnUnfinish").gameObject;
        lblUnfinish = transform.Find("btnUnfinish/Label").GetComponent<UILabel>();
        btnFinish = transform.Find("btnFinish").gameObject;
        dotask = transform.Find("dotask").gameObject;
        active = transform.Find("activeValue").GetComponent<UILabel>();
    }

    void OnEnable()
    {
        // Paired with the removal in OnDisable, so each enable leaves exactly one handler per
        // button even when the row is reused.
        UIEventListener.Get(btnGet).onClick += GetReward;
        UIEventListener.Get(dotask).onClick += DoTask;
    }

    void OnDisable()
    {
        UIEventListener.Get(btnGet).onClick -= GetReward;
        UIEventListener.Get(dotask).onClick -= DoTask;
    }

    void GetReward(GameObject go)
    {
        if (curEntry != null && GetRewardCall != null)
        {
            GetRewardCall(curEntry);          
        }
    }
    void DoTask(GameObject go)
    {
        if (curEntry != null && GetRewardCall != null)
        {
            doTaskCall(curEntry);
        }
    }
    /// <summary>
    /// Assigned by the owner; invoked with the row's current entry when the get button is clicked.
    /// </summary>
    public delegate void DelegateGetReward(TaskEntry entry);
    public DelegateGetReward GetRewardCall;

    public delegate void DelegateDotask(TaskEntry entry);
    public DelegateDotask doTaskCall;

    public void RefresUI(TaskEntry entry)
    {
        this.curEntry = entry;

        lblDes.text = curEntry.missionConfig.missionDescribe;
        // Finish shows the get button, Doing shows the unfinished button and the do-task button,
        // and Receive shows the finished marker; any other state shows none of them.
        btnGet.SetActive(curEntry.state == TaskState.Finish);
        btnUnfinish.SetActive(curEntry.state == TaskState.Doing);
        btnFinish.SetActive(curEntry.state == TaskState.Receive);
        dotask.SetActive(curEntry.state == TaskState.Doing);

        // The activity value is shown only for daily tasks.
        active.gameObject.SetActive(curEntry.taskType == TaskType.Daily);

        Reward reward = ConfigDataHelper.GetConfigDataById<Reward>(Reward.tableName, curEntry.missionConfig.rewardId);

        GoodsFactory.GoodsStandard[] reds = GoodsFactory.RewardConvertGoods(reward);

        // Only the first two rewards get a slot; any further entries in reds are skipped.
        for (int i = 0; i < reds.Length; i++)
        {
            if (i == 0)
            {
                // Non-item goods use a sprite, the gold sprite for gold and the other sprite for
                // any other type, while items use a texture loaded by icon name.
                if (reds[i].GoodsType != GoodsFactory.Types.TFire_Item)
                {
                    txtRewardOne.gameObject.SetActive(false);
                    sprRewardOne.gameObject.SetActive(true);
                    sprRewardOne.spriteName = reds[i].GoodsType == GoodsFactory.Types.TFire_Gold ? "jinbi" : "zuanshi";
                }
                else
                {
                    txtRewardOne.gameObject.SetActive(true);
                    sprRewardOne.gameObject.SetActive(false);
                    UIHelper.SetTexture(txtRewardOne, GoodsFactory.GetIconName(reds[i]));
                }
                lblRewardOne.text = reds[i].Number.ToString();
            } else if (i == 1) {
                if (reds[i].GoodsType != GoodsFactory.Types.TFire_Item)
                {
                    txtRewardTwo.gameObject.SetActive(false);
                    sprRewardTwo.gameObject.SetActive(true);
                    sprRewardTwo.spriteName = reds[i].GoodsType == GoodsFactory.Types.TFire_Gold ? "jinbi" : "zuanshi";
                }
                else
                {
					txtRewardTwo.gameObject.SetActive(true);
					sprRewardTwo.gameObject.SetActive(false);
					UIHelper.SetTexture(txtRewardTwo, GoodsFactory.GetIconName(reds[i]));
                }
                lblRewardTwo.text = reds[i].Number.ToString();
            }
        }
        //只有一个奖励的时候清空第二个

        sprRewardOne.spriteName = reds.Length <= 0 ? string.Empty : sprRewardOne.spriteName;
        // With no rewards at all, the first slot's sprite and count are blanked.
        lblRewardOne.text = reds.Length <= 0 ? string.Empty : lblRewardOne.text;
		 
		// With one reward or none, slot two is blanked and its texture hidden, because rows are
		// reused and would otherwise keep a previous entry's second reward.
		sprRewardTwo.spriteName = reds.Length <= 1 ? string.Empty : sprRewardTwo.spriteName;
        lblRewardTwo.text = reds.Length <= 1 ? string.Empty : lblRewardTwo.text;
        if (reds.Length <= 1) txtRewardTwo.gameObject.SetActive(false);

        // Progress text appears only while the unfinished button is visible, for example "3/5" for
        // three of five completions.
        if (btnUnfinish.activeSelf)
        {
            lblUnfinish.text = entry.GetMissionCompeleteValue() + "/" + curEntry.missionConfig.missionCompleteNum;
        }
        active.text = "活跃度+" + entry.missionConfig.inactive;
    }

}

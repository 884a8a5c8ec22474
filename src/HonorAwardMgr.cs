/*
 * Shows the PVP honor reward panel from two server responses. It also serves rows from the
 * PVPGradReward and Reward SQLite tables, which are opened when the shared instance is first
 * created. LoadUI keeps the latest responses, then either refreshes an open panel or starts one
 * asynchronous load whose callback applies them. Close drops the panel, the tables and the
 * instance.
 */
using rallario;
using UnityEngine;

public class HonorAwardMgr
{
    private static HonorAwardMgr instance;
    private UIHonorAward award;
    private bool isExist;

    private SqliteTable<PVPGradReward> myTable1;
    private rallario.CSQueryRankRes PVPAward;

    private SqliteTable<Reward> myTable2;
    private CSQueryRewardStateRes PVPBtnState;

    public static HonorAwardMgr Instance {
        get {
            if(instance == null)
            {
                instance = new HonorAwardMgr();
                instance.Init();
            }

            return instance;
        }
    }

    void Init()
    {
        if(myTable1==null)
        {
            myTable1 = SqliteMgr.Instance.GetTable<PVPGradReward>(PVPGradReward.tableName);
        }
        if(myTable2==null)
        {
            myTable2 = SqliteMgr.Instance.GetTable<Reward>(Reward.tableName);
        }
    }

    public void LoadUI(rallario.CSQueryRankRes res,rallario.CSQueryRewardStateRes resAnother)
    {
        PVPAward = res;
        PVPBtnState = resAnother;

        // While the first load is still pending, award is null and the call just returns.
        // LoadHonorAward then reads the responses stored above, so the newest data is what gets
        // shown.
        if (isExist)
        {
            if (award == null)
            {
                return;
            }
            award.gameObject.SetActive(true);
            // RefreshGetButton runs only when is_receive is true. SetAwardItem and SetBtnState run
            // on every call.
            if(PVPBtnState.is_receive == true)
            {
                award.RefreshGetButton();
            }
            award.SetAwardItem(PVPAward);
            award.SetBtnState();
            return;
        }
        isExist = true;
        UIManager.Instance.LoadUI("UI/Prefab/HonorAward", LoadHonorAward);
    }

    private void LoadHonorAward(UIBase obj)
    {
        award = obj as UIHonorAward;

        if (PVPBtnState.is_receive == true)
        {
            award.RefreshGetButton();
        }
        award.SetAwardItem(PVPAward);
        award.SetBtnState();

    }

    /// <summary>
    /// Clearing instance means the next Instance access builds a new manager and reopens both
    /// tables. If no panel was loaded, only isExist is reset.
    /// </summary>
    public void Close()
    {
        if (award != null)
        {
            award.Close(0f);
            award = null;
            PVPAward = null;

            myTable1 = null;
            myTable2 = null;
            instance = null;
        }
        isExist = false;
    }

    /// <summary>
    /// Both lookups need the tables opened by Init, which the Instance getter calls on creation.
    /// </summary>
    public PVPGradReward GetGradData(int id)
    {
        return myTable1.Query(id);
    }
    public Reward GetRewardData(int id)
    {
        return myTable2.Query(id);
    }
}

/*
 * Seeds a first-run save from row 1 of the account table and lets the F3 key wipe saved
 * preferences. Initialize runs LocalDataInit, whose seeding branch runs only while the stored UID
 * is empty and writes that UID first, so later starts skip it; Update calls ClealLocalData when F3
 * is released.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class GameInit : IInitializeable, IUpdateable
{
    StorageModel UIDModel;
    public GameInit() { }

    /// <summary>
    /// 装载LocalData
    /// </summary>
    public void LocalDataInit()
    {
        UIDModel = LocalStorageMgr.Instance.GetLocalData<StorageModel>(GoodsFactory.Types.TFire_UID);

        // An empty UID means no save exists yet; any stored value skips the whole first-run grant
        // below.
        if (string.IsNullOrEmpty(UIDModel.SaveValue))
        {
            //从初始化表中读取数据
            AccountInfo localDatas = SqliteMgr.Instance.GetTable<AccountInfo>(AccountInfo.tableName).Query(1);

            UIDModel.SaveValue = localDatas.id.ToString();
            UIDModel.Save();
            DataStatistics.changeType = ChangeType.Init;

            RoleMgr.Instance.AddRole(localDatas.heroId);
            RoleMgr.Instance.UseRole(localDatas.heroId);

            ExpLevelMgr.Instance.GameInitHerpLevel();//通知UI人物等级的显示

            //表中的枪，暂时只有一把
            CurrencyMgr.Instance.AddDiamond(localDatas.diamond);//钻石
            CurrencyMgr.Instance.AddGold(localDatas.gold);//金币

            //rifle1
            GunData weaponData = null;
            if (localDatas.weapon1 != -1)
            {
                // weapon1 packs three numbers: 2305 gives 2 from the thousands, then 3 and 5 from
                // the remainder's hundreds digit and last two digits; -1 means no starting gun.
                weaponData = GunMgr.Instance.AddGun(localDatas.weapon1 / 1000, 1, (localDatas.weapon1 % 1000) / 100, (localDatas.weapon1 % 1000) % 100);
                GunMgr.Instance.ReplaceGun((int)weaponData.UniqueID);
            }
            
            ItemMgr.Instance.AddItem(1001, 1);//新手补给

            CVar autoState = CVar.GetSafeCvar(GameSet.EnableAutoFire, false);
            // Any aim value other than -1 turns auto fire on.
            int pros = localDatas.aim == -1 ? 0 : 1;
            autoState.Boolean = pros == 0 ? false : true;
            LevelPatternMgr.Instance.UnLockLevel(localDatas.unlockLevel);
        }

    }


    /// <summary>
    /// 清理游戏数据信息
    /// </summary>
    public void ClealLocalData()
    {
        ObscuredPrefs.DeleteAll();
        CVarTable.RemoveWatchVar("SetSensitivity");
        
    }




    #region ---------- 接口实现 ------------ 

    public void Initialize()
    {
        LocalDataInit();

    }

    public void UnInitialize()
    {
    }

    public void Update()
    {
        if (Input.GetKeyUp(KeyCode.F3))
        {
            ClealLocalData();
        }
    }
    #endregion

}

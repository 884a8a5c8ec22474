/*
 * Keeps a lazily created singleton that tracks a weapon-push step, saved in local storage as a
 * string and held as an ObscuredInt. PushGunStep only moves the step forward, and only to a step
 * that has PushGunConfig rows. It saves the new step and then loads the PushGun popup. LoadFinish
 * fills the popup from the config and hooks its background click. That click gives the hero the
 * configured gun and closes the popup. Exit drops the singleton, so the next access reads the step
 * from storage again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WeaponPushMgr
{
    private static WeaponPushMgr instance;

    private StorageModel PushGunStepModel;
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt PushGunStepValue;

    private UIWeaponPush uiWeaponPush;

    private int pushStep;
    private PushGunConfig pushGunConfig;

    public WeaponPushMgr()
    {
        PushGunStepModel = LocalStorageMgr.Instance.GetLocalData<StorageModel>(GoodsFactory.Types.TFire_PushGunStep);
        // An empty saved value starts at step 0; any other value is given to int.Parse.
        PushGunStepValue = !string.IsNullOrEmpty(PushGunStepModel.SaveValue) ? int.Parse(PushGunStepModel.SaveValue) : 0;
    }

    public static WeaponPushMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new WeaponPushMgr();
            }
            return instance;
        }
    }

    public void init(int levelid)
    {
        // Step 2 is the hero being hurt: once step 1 is taken, the hero of each story level watches
        // for it.
        if (PushGunStepValue == 1 && LevelSys.Instance.GetLevelType() == LevelType.Level_Normal_Type)
        {
            LevelSys.Instance.GetHero().gameObject.AddComponent<AgentInjurePushWeapon>();
        }
    }

    public void LoadUI()
    {
        UIManager.Instance.LoadUI("UI/Prefab/PushGun", LoadFinish);
    }

    public void LoadFinish(UIBase uibase)
    {
        uiWeaponPush = uibase as UIWeaponPush;
        // The popup's config is fetched by an id equal to pushStep, while QueryPushGunConfigCount
        // checks the step column.
        pushGunConfig = ConfigDataHelper.GetConfigDataById<PushGunConfig>(PushGunConfig.tableName, pushStep);
        uiWeaponPush.RefreshData(pushGunConfig);
        UIEventListener.Get(uiWeaponPush.bgObject).onClick += ClickWeaponPush;
    }

    public void ClickWeaponPush(GameObject go)
    {
        GiveGunData(pushGunConfig.gunid);
        CloseSelf();
    }

    private void CloseSelf()
    {
        if (uiWeaponPush != null)
        {
            uiWeaponPush.Close(0);
            uiWeaponPush = null;
        }
    }

    /// <summary>
    /// 给予战斗武器数据
    /// </summary>
    /// <param name="id"></param>
    public void GiveGunData(int id)
    {
        // The gun id 12345 splits into 12 (id / 1000), 3 (id % 1000 / 100) and 45 (id % 100);
        // these three values go to both GunData.Init and AddWeapon.
        int weaponID = id / 1000;
        WeaponConfig wc = ConfigDataHelper.GetConfigDataById<WeaponConfig>(WeaponConfig.tableName, weaponID);

        GunData gunData = new GunData();
        gunData.Init(id / 1000, 1, id % 1000 / 100, id % 1000 % 100);
        BattleMgr.Ins.AddItemToWeaponList(gunData);

        Agent hero = LevelSys.Instance.GetHero();
        // The weapon is added only if the hero lacks it, but the WeaponChange action below is
        // queued in either case.
        if (!hero.WeaponComponent.Weapons.ContainsKey(wc.id))
        {
            hero.WeaponComponent.AddWeapon(id / 1000, 1, id % 1000 / 100, id % 1000 % 100);
        }
        AgentActionWeaponChange action = AgentActionFactory.Create(AgentActionFactory.Type.WeaponChange) as AgentActionWeaponChange;
        action.weaponID = gunData.WeaponConfig.id;
        hero.BlackBoard.GunData = gunData;
        hero.BlackBoard.TempGunData = gunData;
        hero.BlackBoard.ActionAdd(action);
    }

    public void Exit()
    {
        // Clearing the instance means the next call to Instance builds a new manager, which
        // reloads the step from storage.
        instance = null;
        if (uiWeaponPush != null)
        {
            uiWeaponPush.Close(20);
        }
    }

    /// <summary>
    /// 武器弹窗往后走几步
    /// </summary>
    /// <param name="step"></param>
    public void PushGunStep(int step)
    {
        // With step 1 stored, PushGunStep(2) goes ahead, while PushGunStep(1) or a stored 2 does
        // nothing.
        if (PushGunStepValue < step)
        {
            if (QueryPushGunConfigCount(step) > 0)
            {
                pushStep = step;
                PushGunStepModel.SaveValue = step.ToString();
                // The step is saved before the popup loads, so it counts even if the popup is
                // never clicked.
                PushGunStepModel.Save();
                PushGunStepValue = step;

                LoadUI();
            }
        }
    }

    /// <summary>
    /// 往后走一步
    /// </summary>
    public void PushGunNextStep()
    {
        PushGunStep(PushGunStepValue + 1);
    }

    public int QueryPushGunConfigCount(int step)
    {
        // The step number is put into the query text, and the method returns 1 if any row matches,
        // 0 otherwise.
        string sql = string.Format("select * from {0} where step = {1} ", PushGunConfig.tableName, step);
        System.Collections.Generic.List<PushGunConfig> pushGunDataList = ConfigDataHelper.Query<PushGunConfig>(sql);
        if (pushGunDataList != null && pushGunDataList.Count > 0)
        {
            return 1;
        }
        return 0;
    }
}

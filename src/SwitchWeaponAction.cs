/*
 * Guide action that shows the guide backdrop, equips the weapon named by the parameter, and waits
 * for a click on the backdrop to finish its substep.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class SwitchWeaponAction : GuideBaseAction
{
    private GameObject clickObject;
    public SwitchWeaponAction()
    {
    }
    /// <summary>
    /// 初始化动作属性
    /// </summary>
    /// <param name="attr"></param>
    public override void InitGuideAttr(GuideAttr attr)
    {
        guideAttr = attr;
    }
    /// <summary>
    /// 执行动作
    /// </summary>
    /// <param name="param"></param>
    public override void PerformAction(string param)
    {
        base.PerformAction(param);
        //点击 生成的武器
        string uiName = "Guide/bg";
        string path = GuideDefine.GUIDEUI_ROOT_PATH + uiName;
        // The backdrop is looked up under the UI root path; if it is not found, SetActive throws.
        clickObject = GameObject.Find(path);
        clickObject.SetActive(true);
        UIEventListener.Get(clickObject).onClick += ClickListener;

        // Double quotes in the name are doubled inside the quoted literal, so a"b becomes a""b; a
        // null param matches an empty name.
        string sql = "select * from " + WeaponConfig.tableName + " where weaponName = \"" + (param ?? string.Empty).Replace("\"", "\"\"") + "\" ";
        List<WeaponConfig> m_GunInfors = ConfigDataHelper.Query<WeaponConfig>(sql);
        if (m_GunInfors.Count > 0)
        {
            GunData tempGun = new GunData();
            // Only the first matching weapon is used; with no match, the weapon stays unchanged.
            tempGun.Init(m_GunInfors[0].id, 1, 1, 1);
            PlayerControlsMobile.OnChangeWeapon(tempGun);
        }
    }
    public override void FreeAction()
    {
        base.FreeAction();
        if (clickObject != null)
            UIEventListener.Get(clickObject).onClick -= ClickListener;
    }
    public void ClickListener(GameObject go)
    {
        clickObject.SetActive(false);
        UIEventListener.Get(go).onClick -= ClickListener;
        // The post action runs before the substep advances, because advancing may start the next
        // action.
        GuideActionMgr.Instance.DealPostAction(guideAttr) ;
        GuideMgr.Instance.on_Trigger_SubStep_Finish(guideAttr.guideStep, guideAttr.guideSubStep);
    }
}

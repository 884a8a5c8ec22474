/*
 * Role selection screen. InitComp finds the widgets under fixed child paths, spawns a 3D player
 * model and selects the first type tab, which fills the list. Each tab parses its own object name
 * as a role type, fetches that type's roles and reuses pooled list toggles for them. Each toggle
 * is renamed to its role id so that click handlers can parse the id back. Clicking an entry shows
 * its details and swaps the model only when the id changes. Dressing equips the role and rebuilds
 * the list for the active tab.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIRole : UIBase
{
    /// <summary>
    /// Object name, which is the role id as text, of the entry whose model is shown. OnClickShow
    /// compares against it so that clicking the same entry again skips reloading the model.
    /// </summary>
    private string playerName = string.Empty;

    private UITop uitop;

    private UIToggle[] subType;
    private UIGrid itemGrid;
    private UITexture showTxt;

    private UILabel showDescribe;
    private UILabel curHP;
    private UILabel maxHP;

    private UISprite equipSprite;

    private UIToggle itemToggle;
    /// <summary>
    /// Roles of the active type tab; while the list is being filled, roles[i] belongs to
    /// itemList[i].
    /// </summary>
    private List<PlayerDataComp> roles;
    /// <summary>
    /// Pool of spawned list toggles. It only grows; surplus entries are hidden rather than
    /// destroyed.
    /// </summary>
    private List<UIToggle> itemList;

    private UIPlayer curPlayer;
    private GameObject heroParent;
    private void Awake()
    {
        base.Awake();
        InitComp();
    }

    private void Start()
    {
        base.Start();
        uitop.RefreshGold(CurrencyMgr.Instance.Gold);
        uitop.RefreshDiamond(CurrencyMgr.Instance.Diamond);
        uitop.SetReturn(Return);
    }

    private void Return()
    {
        UIRoleMgr.Instance.CloseRole();
    }

    private void InitComp()
    {
        itemList = new List<UIToggle>();
        uitop = transform.Find("Top").GetComponent<UITop>();
        subType = transform.Find("up_grid").GetComponentsInChildren<UIToggle>();
        itemGrid = transform.Find("down_scrollview/down_grid").GetComponent<UIGrid>();
        itemToggle = transform.Find("down_scrollview/down_grid/type_item").GetComponent<UIToggle>();
        showTxt = transform.Find("role_info/showbg/txt_player").GetComponent<UITexture>();
        showDescribe = transform.Find("role_info/infobg/describe").GetComponent<UILabel>();
        curHP = transform.Find("role_info/infobg/lbl_info1").GetComponent<UILabel>();
        maxHP = transform.Find("role_info/infobg/lbl_info2").GetComponent<UILabel>();
        equipSprite = transform.Find("role_info/showbg/equipped").GetComponent<UISprite>();
        heroParent = UIHelper.Child(transform, "panel_charactor").gameObject;

        curPlayer = new UIPlayer();
        var curData = DataCenter.Instance.GetPlayerDataComp();
        
        curPlayer.Initialize(curData.GetConfigID(), heroParent, curData, 350);
        curPlayer.ChangeGun(GunMgr.Instance.GetEquipGunByType(GunMgr.GunType.Regula).WeaponConfig.weaponModel);

        for (int i = 0; i < subType.Length; i++)
        {
            UIHelper.AddClickCallbackSelf(subType[i].transform, OnToggleType);
        }
        // The toggle is switched on and OnToggleType is called directly, so the list is filled at
        // load without a click.
        subType[0].Set(true, true);
        OnToggleType(subType[0].gameObject);
    }

    private void OnToggleType(GameObject obj)
    {
        // Tab objects must be named with an integer matching a RoleMgr.RoleType value; int.Parse
        // throws on any other name.
        int type = int.Parse(obj.name);

        roles = RoleMgr.Instance.GetRoleByType((RoleMgr.RoleType)type);

        CreateDownItems(roles.Count);
    }

    private void CreateDownItems(int count)
    {
        // Only the shortfall is cloned from the template. With 3 pooled and 5 roles, 2 are
        // spawned; with 5 pooled and 3 roles, none are spawned and the loop below hides the last
        // 2.
        int add = count - itemList.Count;
        for (int i = 0; i < add; i++)
        {
            UIToggle toggle = NGUITools.AddChild(itemGrid.gameObject, itemToggle.gameObject).GetComponent<UIToggle>();
            itemList.Add(toggle);
            UIHelper.AddClickCallbackSelf(toggle.transform, OnClickShow);
            UIHelper.AddClickCallbackSelf(toggle.transform.Find("btn_dress"), OnClickDress);
        }
        for (int i = 0; i < count; i++)
        {
            // The dress button starts hidden and appears only for owned roles that are not
            // equipped, while undress follows the equipped state alone.
            itemList[i].transform.Find("btn_dress").gameObject.SetActive(false);
            // Renaming the entry to the role id lets OnClickShow and OnClickDress recover the id
            // from the clicked object.
            itemList[i].gameObject.name = roles[i].GetPlayerConfigAttr().id.ToString();
            itemList[i].transform.Find("lbl_name").GetComponent<UILabel>().text = roles[i].GetPlayerConfigAttr().heroName;
            bool haveRole = RoleMgr.Instance.HaveRole(roles[i].GetPlayerConfigAttr().id);
            bool equipRole = RoleMgr.Instance.isEquipRole(roles[i].GetPlayerConfigAttr().id);
            itemList[i].transform.Find("btn_undress").gameObject.SetActive(equipRole);
            if (haveRole)
            {
                itemList[i].transform.Find("btn_dress").gameObject.SetActive(!equipRole);
            }
            UIHelper.SetTexture(itemList[i].transform.Find("txt_icon").GetComponent<UITexture>(), roles[i].GetPlayerConfigAttr().pic, true);
            itemList[i].transform.Find("lbl_fight").GetComponent<UILabel>().text = roles[i].GetCombat().ToString();
            itemList[i].gameObject.SetActive(true);
            // Every entry is deselected here; OnClickShow then marks the first one as selected.
            itemList[i].Set(false, true);
        }

        for (int i = count; i < itemList.Count; i++)
        {
            itemList[i].gameObject.SetActive(false);
        }
        itemGrid.transform.parent.GetComponent<UIScrollView>().ResetPosition();

        // Every rebuild, including the one after dressing, selects and previews the first entry.
        OnClickShow(itemList[0].gameObject);
    }

    private void OnClickShow(GameObject obj)
    {
        int id = int.Parse(obj.name);
        var role = RoleMgr.Instance.GetRole(id);
        
        // The model is rebuilt only when a different role is picked; the texts and the equipped
        // marker refresh on every click.
        if (playerName != obj.name)
        {
            playerName = obj.name;
            ChangeModel(role);
        }
        obj.GetComponent<UIToggle>().Set(true, true);
        equipSprite.gameObject.SetActive(RoleMgr.Instance.isEquipRole(id));

        showDescribe.text = role.GetPlayerConfigAttr().heroDescribe;
        curHP.text = role.GetPlayerConfigAttr().heroHp.ToString();
        maxHP.text = role.GetMaxHP().ToString();
        UIHelper.SetTexture(showTxt, role.GetPlayerConfigAttr().pic, true);
    }

    private void OnClickDress(GameObject obj)
    {
        // The dress button is a child of the entry, so the parent's name holds the role id.
        int id = int.Parse(obj.transform.parent.name);
        RoleMgr.Instance.UseRole(id);
        // Rebuilds the list for whichever tab is on so the buttons reflect the new equipped role.
        // That rebuild previews the first entry, so the lines after switch the model back to the
        // dressed role.
        for (int i = 0; i < subType.Length; i++)
        {
            if (subType[i].value)
            {
                OnToggleType(subType[i].gameObject);
                break;
            }
        }
        playerName = obj.transform.parent.name;
        ChangeModel(RoleMgr.Instance.GetRole(id));
    }

    private void ChangeModel(PlayerDataComp playerData)
    {
        curPlayer.ChangePlayer(playerData.GetConfigID(), heroParent.transform, playerData,350);
    }
}

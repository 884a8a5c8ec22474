/*
 * Fills one bag slot from a bag entry whose runtime type picks one of three layouts: a hero
 * (PlayerDataComp), a gun (GunData) or a stackable item (ItemData). Awake caches the child widgets
 * by fixed path, so SetData and the other setters can only run after Awake. Each branch sets the
 * name, asks its manager (RoleMgr, GunMgr or ItemMgr) whether the entry is equipped to choose
 * which dress button shows, and starts an icon load. The icon arrives later through
 * UIHelper.LoadTexture's callback and is sized there. Only the gun branch stores a weapon type for
 * GetCurWeaponType to return.
 */
using UnityEngine;

public class UIBagItem : MonoBehaviour {

    public ActorDataComp Data;

    private UIToggle tglSelf;
    private UITexture txtSelf;
    private UISprite sprLevel;
    private UISprite sprType;
    private UIButton btnDress;
    private UISprite btnUndress;
    private UILabel lblName;
    private UILabel lblFight;
    private UILabel fight;
    private UITexture txtIcon;

    /// <summary>
    /// Weapon type from the last gun passed to SetData; it stays 0 until a gun is set and is not
    /// cleared by hero or item data.
    /// </summary>
    private int curType; 

    void Awake()
    {
        tglSelf = GetComponent<UIToggle>();
        txtSelf = GetComponent<UITexture>();
        sprLevel = transform.Find("spr_level").GetComponent<UISprite>();
        sprType = transform.Find("spr_type").GetComponent<UISprite>();
        btnDress = transform.Find("btn_dress").GetComponent<UIButton>();
        btnUndress = transform.Find("btn_undress").GetComponent<UISprite>();
        lblName = transform.Find("lbl_name").GetComponent<UILabel>();
        lblFight = transform.Find("lbl_fight").GetComponent<UILabel>();
        fight = transform.Find("fight").GetComponent<UILabel>();
        txtIcon = transform.Find("txt_icon").GetComponent<UITexture>();
    }

    public void SetData(ActorDataComp data)
    {
        Data = data; 
        // If data is null or matches none of the three types, only Data is replaced and every
        // widget keeps what the previous call showed.
        if (Data is PlayerDataComp)
        {
            PlayerDataComp tmp = Data as PlayerDataComp;

            SetName(tmp.GetPlayerConfigAttr().heroName);
            // The hero counts as dressed when it is the same object as RoleMgr.Instance.EquipRole.
            bool dress = (RoleMgr.Instance.EquipRole == tmp);
            SetDressState(dress);
            SetIcon(tmp.GetPlayerConfigAttr().pic);
            sprLevel.gameObject.SetActive(false);
            sprType.gameObject.SetActive(false);
        }
        else if (Data is GunData)
        {
            GunData tmp = Data as GunData;

            SetName(tmp.WeaponConfig.weaponName);
            curType = tmp.WeaponConfig.weaponType; 
            bool dress = GunMgr.Instance.IsEquipGun(tmp);
            SetDressState(dress);
            SetIcon(tmp.WeaponConfig.weaponPic);
            sprLevel.gameObject.SetActive(true);

            // weaponOrder 1 to 4 each pick a fixed badge sprite; any other value hides the badge.
            // For example, weaponOrder 0 or 5 shows no badge.
            if (tmp.WeaponConfig.weaponOrder == 1)
            {
                sprLevel.spriteName = "c";
            }
            else if (tmp.WeaponConfig.weaponOrder == 2)
            {
                sprLevel.spriteName = "B";
            }
            else if (tmp.WeaponConfig.weaponOrder == 3)
            {
                sprLevel.spriteName = "a";
            }
            else if (tmp.WeaponConfig.weaponOrder == 4)
            {
                sprLevel.spriteName = "s";
            }
            else
            {
                sprLevel.gameObject.SetActive(false);
            }

            // Quality grades 1 to 5 each pick a frame texture; grade 4 loads "dikuang4" and grade
            // 5 loads "dikuang3". Any other grade leaves the slot's texture as it was.
            if ((int)tmp.WeaponQualityGrade == 1)
            {
                UIHelper.SetTexture(txtSelf, "UI/Texture/dikuang", false);
            }
            else if ((int)tmp.WeaponQualityGrade == 2)
            {
                UIHelper.SetTexture(txtSelf, "UI/Texture/dikuang1", false);
            }
            else if ((int)tmp.WeaponQualityGrade == 3)
            {
                UIHelper.SetTexture(txtSelf, "UI/Texture/dikuang2", false);
            }
            else if ((int)tmp.WeaponQualityGrade == 4)
            {
                UIHelper.SetTexture(txtSelf, "UI/Texture/dikuang4", false);
            }
            else if ((int)tmp.WeaponQualityGrade == 5)
            {
                UIHelper.SetTexture(txtSelf, "UI/Texture/dikuang3", false);
            }

            sprType.gameObject.SetActive(true);
            // weaponType 1 to 4 each pick a type sprite; any other value hides it, although
            // curType still holds the raw value.
            if (tmp.WeaponConfig.weaponType == 1)
            {
                sprType.spriteName = "tu";
            }
            else if (tmp.WeaponConfig.weaponType == 2)
            {
                sprType.spriteName = "zhong";
            }
            else if (tmp.WeaponConfig.weaponType == 3)
            {
                sprType.spriteName = "ke";
            }
            else if (tmp.WeaponConfig.weaponType == 4)
            {
                sprType.spriteName = "ju";
            }
            else
            {
                sprType.gameObject.SetActive(false); 
            }

            // Both fight labels are re-enabled here because the item branch hides them when a slot
            // is reused.
            lblFight.gameObject.SetActive(true);
            fight.gameObject.SetActive(true);
            lblFight.text = tmp.curCombatPower.ToString();

        }
        else if (Data is ItemData)
        {
            ItemData tmp = Data as ItemData;
            // The stack count is appended to the name; a config name "Potion" with Number 3 shows
            // "Potion * 3".
            SetName(tmp.DataConfig.name + " * " + tmp.Number);
            bool dress = ItemMgr.Instance.IsEquipItem(tmp);
            SetDressState(dress);
            SetIcon(tmp.DataConfig.pic);
            sprLevel.gameObject.SetActive(false);
            sprType.gameObject.SetActive(false);
            lblFight.gameObject.SetActive(false);
            fight.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Gives callers the dress button's GameObject so they can attach their own handlers.
    /// </summary>
    public GameObject GetBtnDress()
    {
        return btnDress.gameObject;
    }

    public int GetCurWeaponType()
    {
        return curType; 
    }

    public void SetDressState(bool dress)
    {
        // Exactly one of the two buttons is visible: dress while unequipped, undress while
        // equipped.
        btnDress.gameObject.SetActive(!dress);
        btnUndress.gameObject.SetActive(dress);
    }

    public void SetDressClick(UIEventListener.VoidDelegate callback)
    {
        UIHelper.AddClickCallbackSelf(btnDress.transform, callback);
    }

    private void SetName(string name)
    {
        lblName.text = name;
    }

    private void SetIcon(string iconName)
    {
        // Runs when the load finishes. A texture narrower than 410 or shorter than 150 keeps its
        // native pixel size; for example 300x200 is drawn pixel-perfect because 300 < 410. A
        // larger texture, or a null one, is forced to 280x102.
        System.Action<Texture> txtCallBack = (Texture txt) =>
        {
            txtIcon.mainTexture = txt;
            if (txt != null)
            {
                if (txt.width < 410 || txt.height < 150)
                {
                    txtIcon.MakePixelPerfect();
                    return; 
                }
            }
            txtIcon.SetDimensions(280, 102); 
        };
        UIHelper.LoadTexture(iconName, txtCallBack);
    }

    public void SetShowClick(UIEventListener.VoidDelegate callback)
    {
        // Registers the click on the slot's own toggle, separately from the dress button's
        // handler.
        UIHelper.AddClickCallbackSelf(tglSelf.transform, callback);
    }
}

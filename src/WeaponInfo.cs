/*
 * Weapon detail popup. Awake caches its parts, wires the return and equip buttons and starts
 * hidden. SetGunData stores the gun, shows either the equipped badge or the equip button, and
 * fills five current and five max attribute rows plus the name, picture, grade sprite and
 * description. Equipping goes through the backpack's current bag item, and returning re-enables
 * part of the backpack UI.
 */
using DG.Tweening;
using UnityEngine;

public class WeaponInfo : MonoBehaviour
{
    UILabel weaponName;
    UITexture weaponTxt;
    UISprite weaponOrder;
    UILabel describe;
    UILabel[] nowAttrs;
    UILabel[] maxAttrs;
    UIButton btnReturn;
    UIButton btnEquip;
    UISprite equipped;
    GunData curGun;

    void Awake()
    {
        weaponName = transform.Find("title/Label").GetComponent<UILabel>();
        weaponTxt = transform.Find("showbg/txt_weapon").GetComponent<UITexture>();
        weaponOrder = transform.Find("showbg/level").GetComponent<UISprite>();
        describe = transform.Find("infobg/describe").GetComponent<UILabel>();

        nowAttrs = new UILabel[5];
        maxAttrs = new UILabel[5];
        // Each of the first five children of attr supplies a lbl_level and a lbl_max label, in the
        // order RefreshUI fills them: fire power, penetrate, crit, fire rate, magazine size.
        for (int i = 0; i < 5; i++)
        {
            nowAttrs[i] = transform.Find("attr").GetChild(i).Find("lbl_level").GetComponent<UILabel>();
            maxAttrs[i] = transform.Find("attr").GetChild(i).Find("lbl_max").GetComponent<UILabel>();
        }

        equipped = transform.Find("spr_equip").GetComponent<UISprite>();
        btnReturn = transform.Find("btn_return").GetComponent<UIButton>();
        btnEquip = transform.Find("btn_equip").GetComponent<UIButton>();

        UIHelper.AddClickCallbackSelf(btnReturn.transform, ReturnMain);
        UIHelper.AddClickCallbackSelf(btnEquip.transform, EquipWeapon);
        gameObject.SetActive(false);
    }

    void EquipWeapon(GameObject go)
    {
        // 装备武器
        BackpackMgr.Instance.bp.Dress(BackpackMgr.Instance.bp.GetCurBagItem().GetBtnDress());
        // Equip dresses the backpack's current bag item rather than curGun itself, then switches
        // the popup to the equipped state.
        equipped.gameObject.SetActive(true);
        btnEquip.gameObject.SetActive(false);
    }

    void ReturnMain(GameObject go)
    {
        gameObject.SetActive(false);
        BackpackMgr.Instance.bp.SetSomeUIState(true);
    }

    public void SetGunData(GunData gundata)
    {
        curGun = gundata;
        if (GunMgr.Instance.IsEquipGun(curGun))
        {
            equipped.gameObject.SetActive(true);
            btnEquip.gameObject.SetActive(false);
        }
        else
        {
            equipped.gameObject.SetActive(false);
            btnEquip.gameObject.SetActive(true);
        }

        RefreshUI();
    }

    void RefreshUI()
    {
        nowAttrs[0].text = curGun.curAttr.firePower.ToString();
        // Penetrate and crit are shown as percentages with one decimal, so 0.125 displays as
        // 12.5%.
        nowAttrs[1].text = curGun.curAttr.penetrate.ToString("0.0%");
        nowAttrs[2].text = curGun.curAttr.crit.ToString("0.0%");
        nowAttrs[3].text = curGun.curAttr.fireRate.ToString();
        nowAttrs[4].text = curGun.curAttr.magazineSize.ToString();

        maxAttrs[0].text = curGun.maxAttr.firePower.ToString();
        maxAttrs[1].text = curGun.maxAttr.penetrate.ToString("0.0%");
        maxAttrs[2].text = curGun.maxAttr.crit.ToString("0.0%");
        maxAttrs[3].text = curGun.maxAttr.fireRate.ToString();
        maxAttrs[4].text = curGun.maxAttr.magazineSize.ToString();

        weaponName.text = curGun.WeaponConfig.weaponName;
        UIHelper.SetTexture(weaponTxt, curGun.WeaponConfig.weaponPic, true);
        // The grade sprite is re-enabled on each refresh because an unmapped order hides it below.
        weaponOrder.gameObject.SetActive(true);
        
        // Orders 1 to 4 map to sprites "c", "B", "a" and "s"; any other order hides the grade
        // sprite.
        if (curGun.WeaponConfig.weaponOrder == 1)
        {
            weaponOrder.spriteName = "c";
        } else if (curGun.WeaponConfig.weaponOrder == 2)
        {
            weaponOrder.spriteName = "B";
        }else if (curGun.WeaponConfig.weaponOrder == 3)
        {
            weaponOrder.spriteName = "a";
        }else if (curGun.WeaponConfig.weaponOrder == 4)
        {
            weaponOrder.spriteName = "s";
        }else{
            weaponOrder.gameObject.SetActive(false);
        }

        describe.text = curGun.WeaponConfig.weaponIntroduce;
    }
}

/*
 * Fills the three equipped-weapon slots of a bag panel from GunMgr. Awake caches the slot
 * transforms by child name. RefreshUI then reads the equipped gun for one or all gun types and
 * writes its name, combat power and icon into that slot's sub_item children, hiding the sub_item
 * when nothing of that type is equipped. Slot one shows the Regula type, slot two Gravity and slot
 * three Experiment.
 */
using UnityEngine;
using rallario;

public class BagWeapons : MonoBehaviour
{
    /// <summary>
    /// Slot roots found under this object in Awake. RefreshUI uses them without null checks, so it
    /// must not run before Awake.
    /// </summary>
    private Transform weaponType1;
    private Transform weaponType2;
    private Transform weaponType3;

    void Awake()
    {
        weaponType1 = transform.Find("type_one");
        weaponType2 = transform.Find("type_two");
        weaponType3 = transform.Find("type_three");
    }

    /// <summary>
    /// type chooses what to redraw: 0 redraws all three slots, 1, 2 and 3 redraw only the Regula,
    /// Gravity or Experiment slot, and 4 or any other value changes nothing. Each slot needs
    /// children at sub_item/lbl_name, sub_item/lbl_fight and sub_item/weapon_icon carrying the
    /// matching UI components.
    /// </summary>
    public void RefreshUI(int type)
    {

        switch (type)
        {
            case 0:
                GunData gun_reg = GunMgr.Instance.GetEquipGunByType(GunMgr.GunType.Regula);
                GunData gun_grav = GunMgr.Instance.GetEquipGunByType(GunMgr.GunType.Gravity);
                GunData gun_exper = GunMgr.Instance.GetEquipGunByType(GunMgr.GunType.Experiment);

                // A slot is shown only for a non-null gun. Otherwise the whole sub_item is hidden
                // and its old labels and icon are left as they were.
                if (gun_reg != null)
                {
                    weaponType1.Find("sub_item/lbl_name").GetComponent<UILabel>().text = gun_reg.WeaponConfig.weaponName;
                    weaponType1.Find("sub_item/lbl_fight").GetComponent<UILabel>().text = gun_reg.curCombatPower.ToString();
                    UIHelper.SetTexture(weaponType1.Find("sub_item/weapon_icon").GetComponent<UITexture>(), gun_reg.WeaponConfig.weaponPic);
                    weaponType1.Find("sub_item").gameObject.SetActive(true);
                }
                else
                {
                    // Hiding sub_item is the only change made for an empty slot, so when a gun is
                    // shown there later, all three fields are written again before it turns
                    // visible.
                    weaponType1.Find("sub_item").gameObject.SetActive(false);
                }

                if (gun_grav != null)
                {
                    weaponType2.Find("sub_item/lbl_name").GetComponent<UILabel>().text = gun_grav.WeaponConfig.weaponName;
                    weaponType2.Find("sub_item/lbl_fight").GetComponent<UILabel>().text = gun_grav.curCombatPower.ToString();
                    UIHelper.SetTexture(weaponType2.Find("sub_item/weapon_icon").GetComponent<UITexture>(), gun_grav.WeaponConfig.weaponPic);
                    weaponType2.Find("sub_item").gameObject.SetActive(true);
                }
                else
                {
                    weaponType2.Find("sub_item").gameObject.SetActive(false);
                }

                if (gun_exper != null)
                {
                    weaponType3.Find("sub_item/lbl_name").GetComponent<UILabel>().text = gun_exper.WeaponConfig.weaponName;
                    weaponType3.Find("sub_item/lbl_fight").GetComponent<UILabel>().text = gun_exper.curCombatPower.ToString();
                    UIHelper.SetTexture(weaponType3.Find("sub_item/weapon_icon").GetComponent<UITexture>(), gun_exper.WeaponConfig.weaponPic);
                    weaponType3.Find("sub_item").gameObject.SetActive(true);
                }
                else
                {
                    weaponType3.Find("sub_item").gameObject.SetActive(false);
                }
                break;
            // Cases 1 to 3 each repeat one slot of case 0, so a single slot can be redrawn without
            // looking up the other two gun types.
            case 1:
                GunData gun_regu = GunMgr.Instance.GetEquipGunByType(GunMgr.GunType.Regula);
                if (gun_regu != null)
                {
                    weaponType1.Find("sub_item/lbl_name").GetComponent<UILabel>().text = gun_regu.WeaponConfig.weaponName;
                    weaponType1.Find("sub_item/lbl_fight").GetComponent<UILabel>().text = gun_regu.curCombatPower.ToString();
                    UIHelper.SetTexture(weaponType1.Find("sub_item/weapon_icon").GetComponent<UITexture>(), gun_regu.WeaponConfig.weaponPic);
                    weaponType1.Find("sub_item").gameObject.SetActive(true);
                }
                else
                {
                    weaponType1.Find("sub_item").gameObject.SetActive(false);
                }
                break;
            case 2:
                GunData gun_grav2 = GunMgr.Instance.GetEquipGunByType(GunMgr.GunType.Gravity);
                if (gun_grav2 != null)
                {
                    weaponType2.Find("sub_item/lbl_name").GetComponent<UILabel>().text = gun_grav2.WeaponConfig.weaponName;
                    weaponType2.Find("sub_item/lbl_fight").GetComponent<UILabel>().text = gun_grav2.curCombatPower.ToString();
                    UIHelper.SetTexture(weaponType2.Find("sub_item/weapon_icon").GetComponent<UITexture>(), gun_grav2.WeaponConfig.weaponPic);
                    weaponType2.Find("sub_item").gameObject.SetActive(true);
                }
                else
                {
                    weaponType2.Find("sub_item").gameObject.SetActive(false);
                }
                break;
            case 3:
                GunData gun_exper2 = GunMgr.Instance.GetEquipGunByType(GunMgr.GunType.Experiment);
                if (gun_exper2 != null)
                {
                    weaponType3.Find("sub_item/lbl_name").GetComponent<UILabel>().text = gun_exper2.WeaponConfig.weaponName;
                    weaponType3.Find("sub_item/lbl_fight").GetComponent<UILabel>().text = gun_exper2.curCombatPower.ToString();
                    UIHelper.SetTexture(weaponType3.Find("sub_item/weapon_icon").GetComponent<UITexture>(), gun_exper2.WeaponConfig.weaponPic);
                    weaponType3.Find("sub_item").gameObject.SetActive(true);
                }
                else
                {
                    weaponType3.Find("sub_item").gameObject.SetActive(false);
                }
                break;
            // Type 4 is accepted but leaves every slot untouched.
            case 4:
                break;
        }
    }
}

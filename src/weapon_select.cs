/*
 * Shows the current weapon's name, icon and ammo in battle. The player can pick another weapon
 * from a pop-up list or step to the next one. SetState fills the list slots and restores the last
 * used weapon type from local storage. Choosing a weapon saves its type back and raises
 * OnChangeGun. Clicking the panel toggles the list, and clicking a slot or the list background
 * closes it. RefershRealTimeGunData follows the equipped gun's ammo and reloads the icon only when
 * the weapon ID changes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class weapon_select : MonoBehaviour
{

    public delegate void OnChangeGunCall(GunData data);
    public OnChangeGunCall OnChangeGun;

    bool isPressd = false;

    GameObject weapons;
    GameObject weaponNow;
    public bool CanChange;

    UILabel lblBullet;
    public UILabel lblGunName;
    UITexture txtIcon;
    /// <summary>
    /// -1 means nothing shown yet, so the first RefershBullet always writes the label.
    /// </summary>
    int _curBullets = -1;
    int _maxbullets = -1;
    UIBattleSelectGun[] selectGun;
    List<GunData> gunDatas;
    int currWeaponIndex;

    /// <summary>
    /// 本地最后选择枪械
    /// </summary>
    StorageModel lastUseGunModel = null;
    /// <summary>
    /// -1 makes the first RefershRealTimeGunData call load the icon and name.
    /// </summary>
    int lastWeaponID = -1;

    GameObject boxCollider;
    void Awake()
    {
        boxCollider = transform.Find("weaponBG/collider").gameObject;
        weaponNow = transform.Find("weaponBG").gameObject;
        lblBullet = weaponNow.transform.Find("lbl_bullet").GetComponent<UILabel>();
        lblGunName = weaponNow.transform.Find("lbl_gun_name").GetComponent<UILabel>();
        weapons = transform.Find("container").gameObject;
        txtIcon = weaponNow.transform.Find("weaponSprite").GetComponent<UITexture>();

        selectGun = weapons.GetComponentsInChildren<UIBattleSelectGun>(true);

        for (int i = 0; i < selectGun.Length; i++)
		{
            UIHelper.AddClickCallbackSelf(selectGun[i].transform, OnClickClose); 
		}

        UIHelper.AddClickCallbackSelf(weapons.transform, FullScreenClose);
        weapons.SetActive(true);
        weapons.SetActive(isPressd);

        lastUseGunModel = LocalStorageMgr.Instance.GetLocalData<StorageModel>(GoodsFactory.Types.TFire_LastBattleUseGun);
    }

    /// <summary>
    /// Needs at least as many selectGun slots as guns. Each slot's Index is how OnClickClose finds
    /// its gun. With no saved type, the first gun is chosen and its type is stored. If the saved
    /// type matches no gun, currWeaponIndex keeps its previous value, which is 0 on first use.
    /// </summary>
    public void SetState(List<GunData> gunDatas)
    {
        for (int i = 0; i < gunDatas.Count; i++)
        {
            selectGun[i].Index = i;
            selectGun[i].SetGunName(gunDatas[i].WeaponConfig.weaponName);
            selectGun[i].SetIcon(gunDatas[i].WeaponConfig.weaponPic);
        }

        if (string.IsNullOrEmpty(lastUseGunModel.SaveValue))
        {
            currWeaponIndex = 0;
            lastUseGunModel.SaveValue = gunDatas[currWeaponIndex].WeaponConfig.weaponType.ToString();
            lastUseGunModel.Save();
        }
        else
        {
            int tId = int.Parse(lastUseGunModel.SaveValue);
            for (int i = 0; i < gunDatas.Count; i++)
            {
                if (gunDatas[i].WeaponConfig.weaponType == tId)
                {
                    currWeaponIndex = i;
                    break;
                }
            }
        }

        this.gunDatas = gunDatas;
        lblGunName.text = gunDatas[currWeaponIndex].WeaponConfig.weaponName;
        SetMainIcon(gunDatas[currWeaponIndex].WeaponConfig.weaponPic);
    }

    /// <summary>
    /// 点击子节点，关闭
    /// </summary>
    /// <param name="go"></param>
    void OnClickClose(GameObject go) 
    {
        weaponNow.SetActive(true);
        weapons.SetActive(false);
        UIBattleSelectGun tUIBattleSelectGun = go.GetComponent<UIBattleSelectGun>();
        int index = tUIBattleSelectGun.Index;
        // The list closes even when the change is refused. With CanChange false, the pick is
        // ignored. The guide counter grows only when a listener is attached.
        if (gunDatas[index] != null && CanChange)
        {
            currWeaponIndex = index;

            lblGunName.text = gunDatas[currWeaponIndex].WeaponConfig.weaponName;
            SetMainIcon(gunDatas[currWeaponIndex].WeaponConfig.weaponPic);
            lastUseGunModel.SaveValue = gunDatas[currWeaponIndex].WeaponConfig.weaponType.ToString();
            lastUseGunModel.Save();
            if (OnChangeGun != null)
            {
                OnChangeGun(gunDatas[currWeaponIndex]);
                GuideRecordMgr.Instance.AddChangeGunTimes(1);
            }
        }

    }

    /// <summary>
    /// 切枪
    /// </summary>
    public void ChangeNext() 
    {
        weaponNow.SetActive(true);
        weapons.SetActive(false);
        // Wraps around: with 3 guns at index 2, the next index is (2 + 1) % 3 = 0.
        int index = (currWeaponIndex + 1) % gunDatas.Count;
        if (gunDatas[index] != null && CanChange)
        {
            currWeaponIndex = index;

            lblGunName.text = gunDatas[currWeaponIndex].WeaponConfig.weaponName;
            SetMainIcon(gunDatas[currWeaponIndex].WeaponConfig.weaponPic);
            lastUseGunModel.SaveValue = gunDatas[currWeaponIndex].WeaponConfig.weaponType.ToString();
            lastUseGunModel.Save();
            if (OnChangeGun != null)
            {
                OnChangeGun(gunDatas[currWeaponIndex]);
                GuideRecordMgr.Instance.AddChangeGunTimes(1);
            }
        }
    }

    private void FullScreenClose(GameObject go)
    {
        weaponNow.SetActive(true);
        weapons.SetActive(false);
    }

    void OnClick()
    {
        weaponNow.SetActive(false);
        weapons.SetActive(!weapons.activeSelf);
    }

    /// <summary>
    /// 设置主显示图标（点击后展开的小方框按钮）
    /// </summary>
    /// <param name="name"></param>
    private void SetMainIcon(string name)
    {
        System.Action<Texture> callback = (txt) =>
        {
            txtIcon.mainTexture = txt;

            //说明加载的贴图本身就很小，设置为原始大小
            if (txt != null && (txt.width < 410 || txt.height < 150))
            {
                txtIcon.MakePixelPerfect();
            }
            else
            {
                txtIcon.SetDimensions(178, 60);
            }
        };
        UIHelper.LoadTexture(name, callback);
    }

    void RefershBullet(int curBullets, int maxbullets)
    {
        // Builds a new label string only when either count changes.
        if (_curBullets != curBullets || _maxbullets != maxbullets)
        {
            lblBullet.text = ConstStringTable.GetNumIntern(curBullets) + "/" + ConstStringTable.GetNumIntern(maxbullets);
            _curBullets = curBullets;
            _maxbullets = maxbullets;
        }
    }

    public void ForBidClick(bool isTrue)
    {
        boxCollider.gameObject.SetActive(isTrue);
    }

    public void RefershRealTimeGunData(GunData data)
    {
        if (data == null)
        {
            return;
        }

        //近身武器
        if ((int)data.WeaponID > 9900)
        {
            // While the label is hidden, RefershBullet is skipped, so the cached counts keep their
            // last values.
            lblBullet.gameObject.SetActive(false);
        }
        else
        {
            lblBullet.gameObject.SetActive(true);
            RefershBullet(data.AmmoInClip, data.MaxAmmoInClip);
        }

        // Only the ID is compared, so the icon and name follow the equipped weapon even without
        // SetState or a menu pick.
        if ((int)data.WeaponID != lastWeaponID)
        {
            this.SetMainIcon(data.WeaponConfig.weaponPic);
            lblGunName.text = data.WeaponConfig.weaponName;
            lastWeaponID = (int)data.WeaponID;
        }
    }

}

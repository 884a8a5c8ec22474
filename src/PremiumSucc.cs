/*
 * Drives a weapon result popup with a current-stats column and a next-stats column of five labels
 * each: combat power, fire power, magazine size, fire rate and crit. It listens for
 * MSG_STRENGTHEN_WEAPON, which fills the next column, and MSG_CREATE_WEAPON, which fills the
 * current column and switches to a one-column layout. Both listeners exist only while the object
 * is enabled. Clicking the mask hides the popup and restores the two-column layout, while
 * SetCurGunData fills the current column without changing the layout.
 */
using UnityEngine;

public class PremiumSucc : MonoBehaviour
{
    private UISprite title;
    private UILabel weaponName;
    private UITexture weaponTxt;
    private GameObject AttrLeft;
    private GameObject AttrRight;

    private UILabel[] nowAttrs;
    private UILabel[] nextAttrs;

    void Awake()
    {
        title = transform.Find("title_icon").GetComponent<UISprite>();
        weaponName = transform.Find("title/Label").GetComponent<UILabel>();
        weaponTxt = transform.Find("weapon").GetComponent<UITexture>();
        AttrLeft = transform.Find("attrBG/attrFore").gameObject;
        AttrRight = transform.Find("attrBG/attrAfter").gameObject;
        // Both columns need at least five children, each with a num child holding a UILabel. The
        // index order matches the order in which the stats are written below.
        nowAttrs = new UILabel[5];
        nextAttrs = new UILabel[5];
        for (int i = 0; i < 5; i++)
        {
            nowAttrs[i] = AttrLeft.transform.GetChild(i).Find("num").GetComponent<UILabel>();
            nextAttrs[i] = AttrRight.transform.GetChild(i).Find("num").GetComponent<UILabel>();
        }
        UIHelper.AddClickCallback(transform, "mask", RevertUI);
    }

    void OnEnable()
    {
        Messenger.AddListener<int, GunData, int>("MSG_STRENGTHEN_WEAPON", ShowThis);
        Messenger.AddListener<GunData>("MSG_CREATE_WEAPON", RefreshUI);
    }

    void OnDisable()
    {
        Messenger.RemoveListener<int, GunData, int>("MSG_STRENGTHEN_WEAPON", ShowThis);
        Messenger.RemoveListener<GunData>("MSG_CREATE_WEAPON", RefreshUI);
    }

    void ShowThis(int type, GunData gun,int times)
    {
        nextAttrs[0].text = gun.curCombatPower.ToString();
        nextAttrs[1].text = gun.curAttr.firePower.ToString();
        nextAttrs[2].text = gun.curAttr.magazineSize.ToString();
        nextAttrs[3].text = gun.curAttr.fireRate.ToString();
        // Crit is formatted as a percentage with one decimal, so 0.125 becomes 12.5%.
        nextAttrs[4].text = gun.curAttr.crit.ToString("0.0%");
    }

    void RefreshUI(GunData gun)
    {
        nowAttrs[0].text = gun.curCombatPower.ToString();
        nowAttrs[1].text = gun.curAttr.firePower.ToString();
        nowAttrs[2].text = gun.curAttr.magazineSize.ToString();
        nowAttrs[3].text = gun.curAttr.fireRate.ToString();
        nowAttrs[4].text = gun.curAttr.crit.ToString("0.0%");
        weaponName.text = gun.WeaponConfig.weaponName;
        UIHelper.SetTexture(weaponTxt, gun.WeaponConfig.weaponPic);
        // This path sets its own title sprite, hides the arrow and the right column, and moves the
        // left column to the origin. RevertUI undoes each of these changes.
        title.spriteName = "jiesuochenggong";
        AttrLeft.transform.parent.Find("arrow").gameObject.SetActive(false);
        AttrRight.SetActive(false);
        AttrLeft.transform.localPosition = Vector3.zero;
        gameObject.SetActive(true);
    }

    void RevertUI(GameObject go)
    {
        gameObject.SetActive(false);
        title.spriteName = "jinjiechenggong";
        AttrLeft.transform.parent.Find("arrow").gameObject.SetActive(true);
        AttrRight.SetActive(true);
        // Moves the left column from the origin set by RefreshUI back to x = -145.
        AttrLeft.transform.localPosition = new Vector3(-145, 0, 0);
    }

    public void SetCurGunData(GunData gun)
    {
        nowAttrs[0].text = gun.curCombatPower.ToString();
        nowAttrs[1].text = gun.curAttr.firePower.ToString();
        nowAttrs[2].text = gun.curAttr.magazineSize.ToString();
        nowAttrs[3].text = gun.curAttr.fireRate.ToString();
        nowAttrs[4].text = gun.curAttr.crit.ToString("0.0%");
        weaponName.text = gun.WeaponConfig.weaponName;
        UIHelper.SetTexture(weaponTxt, gun.WeaponConfig.weaponPic);
    }
}

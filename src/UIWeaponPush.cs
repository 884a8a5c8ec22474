/*
 * Shows a weapon popup with the weapon's name, description and picture, and freezes game time for
 * as long as it exists. Awake saves the current time scale and sets it to 0, and OnDestroy puts
 * the saved value back. RefreshData looks up the weapon from the push config's gun id.
 */
using System;
using UnityEngine;

public class UIWeaponPush : UIBase
{
    public UILabel worldLabel;//描述文本
    private UILabel nameLabel;//名字文本
    public UITexture gunTexture;//图片
    public GameObject bgObject;//背景图片

    private float timeScale;

    private void InitComp()
    {
        worldLabel = transform.Find("blackbg/bg/discriptBg/discript").GetComponent<UILabel>();
        nameLabel = transform.Find("blackbg/bg/gunNameBg/gunName").GetComponent<UILabel>();
        gunTexture = transform.Find("blackbg/bg/Texture").GetComponent<UITexture>();
        bgObject = transform.Find("blackbg").gameObject;
    }

    private void Awake()
    {
        base.Awake();
        InitComp();
        timeScale = Time.timeScale;
        Time.timeScale = 0;
    }

    private void OnDestroy()
    {
        base.OnDestroy();
        // The saved scale is restored only when it was not 0, so a popup opened during a pause
        // leaves the game paused.
        if (timeScale != 0)
        {
            Time.timeScale = timeScale;
        }
    }

    /// <summary>
    /// 刷新数据
    /// </summary>
    /// <param name="config"></param>
    public void RefreshData(PushGunConfig config)
    {
        // The weapon id is the gun id without its last three digits, so 12345 gives weapon 12.
        WeaponConfig weaponConfig = ConfigDataHelper.GetConfigDataById<WeaponConfig>(WeaponConfig.tableName, config.gunid / 1000);
        worldLabel.text = config.describe;
        nameLabel.text = weaponConfig.weaponName;
        SetMainIcon(weaponConfig.weaponPic);
    }

    public void SetMainIcon(string name)
    {
        System.Action<UnityEngine.Texture> texUpdateOver = (texture) =>
        {
            gunTexture.mainTexture = texture;
            if (texture != null)
            {
                // This uses the same sizing rule as the sign-in slots, but the fallback size here
                // is 344x97.
                if (texture.width < 410 || texture.height < 150)//填充率不足
                {
                    gunTexture.MakePixelPerfect();
                    return;
                }
            }
            gunTexture.SetDimensions(344, 97);//否则压缩尺寸（纹理实在是太难看了
        };
        UIHelper.LoadTexture(name, texUpdateOver);
    }
}

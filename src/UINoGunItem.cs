/*
 * Reward cell that shows a goods icon and count: Awake finds its sprite and label, and UpdateItem
 * picks the icon from the goods type.
 */
using UnityEngine;

public class UINoGunItem : MonoBehaviour {

    public UISprite sprIcon;
    public UILabel lblNum;

	void Awake () {
        sprIcon = transform.Find("sprIcon").GetComponent<UISprite>();
        lblNum = transform.Find("lblNum").GetComponent<UILabel>();
	}

    public void UpdateItem(GoodsFactory.GoodsStandard good)
    {
        string icon = null;
        // Only the gold and diamond types get an icon name here; any other type sets the sprite
        // name to null.
        switch (good.GoodsType)
        {
            case GoodsFactory.Types.TFire_Gold:
                icon = "jinbi";
                break;
            case GoodsFactory.Types.TFire_Diamond:
                icon = "zuanshi";
                break;
        }
        sprIcon.spriteName = icon;
        lblNum.text = good.Number.ToString();
    }
}

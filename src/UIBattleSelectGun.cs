/*
 * Shows one gun choice in battle with its name and an icon loaded asynchronously; the bullet label
 * starts hidden, and SetBullet only changes its text.
 */
using UnityEngine;

public class UIBattleSelectGun : MonoBehaviour 
{
    public int Index { get; set; }

    private UITexture txtIcon;
    private UILabel lblGunName;
    private UILabel lblGunBullet;

	void Awake()
    {
        txtIcon = transform.Find("Texture").GetComponent<UITexture>();
        lblGunName = transform.Find("lbl_gun_name").GetComponent<UILabel>();
        lblGunBullet = transform.Find("lbl_bullet").GetComponent<UILabel>();
        // Hidden once at Awake; SetBullet does not turn the label back on.
        lblGunBullet.gameObject.SetActive(false); 
    }

    public void SetGunName(string name)
    {
        lblGunName.text = name; 
    }

    public void SetIcon(string name)
    {
        // Same sizing rule as the bag slot: textures below 410 wide or 150 high stay
        // pixel-perfect, others become 178x60.
        System.Action<Texture> iconCallBack = (Texture txt) =>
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
            txtIcon.SetDimensions(178, 60);
        };
        UIHelper.LoadTexture(name, iconCallBack);
    }

    public void SetBullet(float curBullet, int maxBullet)
    {
        // Formats as current/max, e.g. 12 and 30 give "12/30".
        lblGunBullet.text = curBullet + "/" + maxBullet;
    }
}

/*
 * Respawn countdown panel. StartCountDown stores the total, shows the whole seconds and arms the
 * timer. Update then subtracts the frame time each frame, drains the sprite fill as remaining over
 * total, refreshes the label, and stops once time reaches zero. The player info labels are only
 * cached here.
 */
using UnityEngine;

public class UIPVPReborn : UIBase 
{

    private Transform caechTr;

    public UILabel lblLevel;
    public UILabel lblName;

    public UILabel lblGunName;
    public UILabel lblKillNumber;

    public UILabel lblTime;
    public UISprite sprTime;

    public UITexture txtGun;

    private bool CanStart;
    override protected void Awake()
    {
        base.Awake();

        caechTr = transform;

        lblLevel = caechTr.Find("lblLevel").GetComponent<UILabel>();
        lblName = caechTr.Find("lblName").GetComponent<UILabel>();
        lblGunName = caechTr.Find("lblGunName").GetComponent<UILabel>();
        lblKillNumber = caechTr.Find("lblKillNumber").GetComponent<UILabel>();
        lblTime = caechTr.Find("lblTime").GetComponent<UILabel>();
        sprTime = caechTr.Find("TimePanel/sprTime").GetComponent<UISprite>();

        txtGun = caechTr.Find("txtGun").GetComponent<UITexture>();

        CanStart = false;
    }

    private float tempTime;
    private float needTime;

    /// <summary>
    /// With t = 5, the fill is 1.0 at the start and 0.5 after 2.5 seconds, and the label shows 2
    /// because the cast truncates. t should be positive, since it divides the fill.
    /// </summary>
    public void StartCountDown(float t)
    {
        needTime = t;
        tempTime = t;
        lblTime.text = ConstStringTable.GetNumIntern((int)t);
        CanStart = true;
    }

    void Update()
    {
        if(CanStart)
        {
            tempTime -= Time.deltaTime;
            sprTime.fillAmount = tempTime / needTime;

            lblTime.text = ConstStringTable.GetNumIntern((int)tempTime);

            // The last frame can leave tempTime slightly below zero; the truncating cast still
            // shows 0.
            if (tempTime <= 0f)
            {
                CanStart = false;
            }
        }
    }
}

/*
 * Draws a boss health display made of stacked colored slider bars, each worth an equal share of
 * max HP. SetBossBlood must run first: it looks up the child bars and labels, resets every slider
 * to full and sets the starting sprite depths from the bar count. Refresh then works out from the
 * current HP how many bars remain and updates the "X" count label. It also picks which slider
 * takes the fractional part of the current bar, rotating three colored sprites' depths as bars are
 * lost.
 */
using UnityEngine;

public class BloodBoss : MonoBehaviour {

    /// <summary>
    /// Filled by InitComp with indices 0 purple to 4 red; index 0 starts hidden, and indices 1 to 3
    /// are the three sprites whose depths rotate in Refresh.
    /// </summary>
    Transform[] sliderColorful;
    /// <summary>
    /// All UISlider components on this same GameObject, in GetComponents order; Refresh indexes 0
    /// to 3, so at least four are expected.
    /// </summary>
    UISlider[] bossBlood;

    UILabel bossName;
    UILabel bossBloodNum;
    /// <summary>
    /// Used only as the size of sliderColorful.
    /// </summary>
    int CurrentColor = 5;

    int bloodNum;
    /// <summary>
    /// HP held by one bar: MaxHP divided by the bar count.
    /// </summary>
    float perSliderValue;
    float bossMaxHP;
    /// <summary>
    /// (num - 1) reduced into 0..2 by SetBossBlood; it selects which rotating sprite starts on top
    /// and which slider Refresh drives.
    /// </summary>
    int handleType;
    /// <summary>
    /// Bar count last written to the count label; 0 after SetBossBlood, so the first Refresh
    /// rewrites it whenever at least one whole bar remains.
    /// </summary>
    int bloodLeftNum;
    /// <summary>
    /// Cleared once the count reaches zero, after which the count label is no longer updated.
    /// </summary>
    bool first = true;

    void InitComp()
    {
        bossName = transform.Find("name").GetComponent<UILabel>();
        bossBloodNum = transform.Find("num").GetComponent<UILabel>();
        sliderColorful = new Transform[CurrentColor];
        sliderColorful[0] = transform.Find("sliderblood_purple");
        sliderColorful[1] = transform.Find("sliderblood_blue");
        sliderColorful[2] = transform.Find("sliderblood_green");
        sliderColorful[3] = transform.Find("sliderblood_orange");
        sliderColorful[4] = transform.Find("sliderblood_red");

        bossBlood = GetComponents<UISlider>();
        for (int i=0;i<bossBlood.Length;i++)
        {
            bossBlood[i].value = 1;
        }
        for (int i=0;i<sliderColorful.Length;i++)
        {
            sliderColorful[i].gameObject.SetActive(true);
        }
        bossBloodNum.gameObject.SetActive(true);
        bossName.gameObject.SetActive(true);
        sliderColorful[0].gameObject.SetActive(false);
    }
    public void SetBossBlood(string name, int num, float MaxHP)
    {
        // InitComp runs on every call, so a new boss also resets the slider values and visibility
        // left by the previous one.
        InitComp();
        bossName.text = name;
        bossBloodNum.text = "X" + num.ToString();
        // Example: MaxHP 1000 over 5 bars gives 200 HP per bar. With num 0 this is float division
        // and gives infinity rather than throwing.
        perSliderValue = (float)MaxHP / num;
        bloodNum = num;
        bossMaxHP = MaxHP;
        handleType = num - 1;
        bloodLeftNum = 0;
        first = true;
        // Subtracting 3 until below 3 gives (num - 1) mod 3 for num of 1 or more: num 5 gives 4,
        // then 1. For num 0 it stays -1, no branch below matches and the depths are left as they
        // were.
        while (handleType >= 3)
        {
            handleType -= 3;
        }
        // The sprite given depth 8 draws on top: index 1 when handleType is 0, index 2 when it is
        // 2, index 3 when it is 1.
        if (handleType % 3 == 0)
        {
            sliderColorful[1].GetComponent<UISprite>().depth = 8;
            sliderColorful[2].GetComponent<UISprite>().depth = 7;
            sliderColorful[3].GetComponent<UISprite>().depth = 6;
        }
        else if (handleType % 3 == 2)
        {
            sliderColorful[1].GetComponent<UISprite>().depth = 6;
            sliderColorful[2].GetComponent<UISprite>().depth = 8;
            sliderColorful[3].GetComponent<UISprite>().depth = 7;
        }
        else if (handleType % 3 == 1)
        {
            sliderColorful[1].GetComponent<UISprite>().depth = 7;
            sliderColorful[2].GetComponent<UISprite>().depth = 6;
            sliderColorful[3].GetComponent<UISprite>().depth = 8;
        }
    }

	public void Refresh (float CurHP)
	{
        // Set only by InitComp, so Refresh does nothing until SetBossBlood has been called.
        if (bossBloodNum == null)
        {
            return;
        }
        // Whole bars left: 650 HP at 200 per bar gives 3.
        int handNumber = (int)(Mathf.Floor(CurHP / perSliderValue));
        // At exactly 0 bars the label is hidden and first is cleared, so later calls leave it
        // hidden even if HP rises again.
        if (bloodLeftNum != handNumber && first)
        {
            if (handNumber == 0)
            {
                bossBloodNum.gameObject.SetActive(false);
                first = false;
            }
            else
            {
                bossBloodNum.text = "X" + handNumber.ToString();
            }
            bloodLeftNum = handNumber;
        }
        float sliderOrder = 0;
        // Bars lost so far, reduced into 0..3 below. With 1000 max and 200 per bar, 650 HP gives
        // 1.75 and sliderOrder 2, while 350 HP gives 3.25, then 0.25 and sliderOrder 1.
        float curHP = (bossMaxHP - CurHP) / perSliderValue;
        while (curHP >= 3)
        {
            curHP -= 3;
        }
        if (curHP < 1)
        {
            sliderOrder = 1;
        }
        else if (curHP < 2)
        {
            sliderOrder = 2;
        }
        else if (curHP < 3)
        {
            sliderOrder = 3;
        }
        // With fewer than four bars, the unused rotating sprites are hidden from index 1 upward: 3
        // bars hides index 1, and 2 bars hides 1 and 2.
        if (bloodNum < 4)
        {
            for (int i = 0; i < 4 - bloodNum; i++)
            {
                sliderColorful[i+1].gameObject.SetActive(false);
            }
        }
        // The last bar and the second-last use sliders 0 and 1 with the rotating sprites hidden;
        // the three-way rotation only applies while more than two bars remain.
        if (CurHP <= perSliderValue)
        {
            sliderColorful[1].gameObject.SetActive(false);
            sliderColorful[2].gameObject.SetActive(false);
            sliderColorful[3].gameObject.SetActive(false);
            bossBlood[0].value = TakeDecimals((float)(CurHP / perSliderValue));
        }
        else if (CurHP <= 2 * perSliderValue)
        {
            sliderColorful[1].gameObject.SetActive(false);
            sliderColorful[2].gameObject.SetActive(false);
            bossBlood[1].value = TakeDecimals((float)(CurHP / perSliderValue));
        }
        else
        {
            // In the first bar of each cycle of three, no depths change. The order left by
            // SetBossBlood, or by the previous cycle, stays, and only the slider chosen by
            // handleType is drained.
            if (sliderOrder == 1)
            {
                if (handleType % 3 == 0)
                {
                    if (CurHP / perSliderValue <= 2)
                    {
                        sliderColorful[2].gameObject.SetActive(false);
                        sliderColorful[3].gameObject.SetActive(false);
                    }
                    bossBlood[3].value = TakeDecimals((float)(CurHP / perSliderValue));
                }
                else if (handleType % 3 == 2)
                {
                    if (CurHP / perSliderValue <= 2)
                    {
                        sliderColorful[1].gameObject.SetActive(false);
                        sliderColorful[3].gameObject.SetActive(false);
                    }
                    bossBlood[2].value = TakeDecimals((float)(CurHP / perSliderValue));
                }
                else if (handleType % 3 == 1)
                {
                    if (CurHP / perSliderValue <= 2)
                    {
                        sliderColorful[1].gameObject.SetActive(false);
                        sliderColorful[2].gameObject.SetActive(false);
                    }
                    bossBlood[1].value = TakeDecimals((float)(CurHP / perSliderValue));
                }
            }
            else if (sliderOrder == 2)
            {
                // From the second bar of a cycle on, one rotating sprite is moved one depth below
                // another and the slider just drained is refilled to 1. The next slider then takes
                // the fractional value, so the colors cycle as bars are lost.
                if (handleType % 3 == 0)
                {
                    sliderColorful[1].GetComponent<UISprite>().depth = sliderColorful[3].GetComponent<UISprite>().depth - 1;
                    bossBlood[3].value = 1;

                    if (CurHP / perSliderValue <= 2)
                    {
                        sliderColorful[1].gameObject.SetActive(false);
                        sliderColorful[3].gameObject.SetActive(false);
                    }
                    bossBlood[2].value = TakeDecimals((float)(CurHP / perSliderValue));
                }
                else if (handleType % 3 == 2)
                {
                    sliderColorful[2].GetComponent<UISprite>().depth = sliderColorful[1].GetComponent<UISprite>().depth - 1;
                    bossBlood[2].value = 1;

                    if (CurHP / perSliderValue <= 2)
                    {
                        sliderColorful[1].gameObject.SetActive(false);
                        sliderColorful[2].gameObject.SetActive(false);
                    }
                    bossBlood[1].value = TakeDecimals((float)(CurHP / perSliderValue));
                }
                else if (handleType % 3 == 1)
                {
                    sliderColorful[3].GetComponent<UISprite>().depth = sliderColorful[2].GetComponent<UISprite>().depth - 1;
                    bossBlood[1].value = 1;

                    if (CurHP / perSliderValue <= 2)
                    {
                        sliderColorful[2].gameObject.SetActive(false);
                        sliderColorful[3].gameObject.SetActive(false);
                    }
                    bossBlood[3].value = TakeDecimals((float)(CurHP / perSliderValue));
                }
            }
            else if (sliderOrder == 3)
            {
                // Third bar of the cycle: the same step, moved one sprite further along.
                if (handleType % 3 == 0)
                {
                    sliderColorful[2].GetComponent<UISprite>().depth = sliderColorful[1].GetComponent<UISprite>().depth - 1;
                    bossBlood[2].value = 1;

                    if (CurHP / perSliderValue <= 2)
                    {
                        sliderColorful[1].gameObject.SetActive(false);
                        sliderColorful[2].gameObject.SetActive(false);
                    }
                    bossBlood[1].value = TakeDecimals((float)(CurHP / perSliderValue));
                }
                else if (handleType % 3 == 2)
                {
                    sliderColorful[3].GetComponent<UISprite>().depth = sliderColorful[2].GetComponent<UISprite>().depth - 1;
                    bossBlood[1].value = 1;

                    if (CurHP / perSliderValue <= 2)
                    {
                        sliderColorful[2].gameObject.SetActive(false);
                        sliderColorful[3].gameObject.SetActive(false);
                    }
                    bossBlood[3].value = TakeDecimals((float)(CurHP / perSliderValue));
                }
                else if (handleType % 3 == 1)
                {
                    sliderColorful[1].GetComponent<UISprite>().depth = sliderColorful[3].GetComponent<UISprite>().depth - 1;
                    bossBlood[3].value = 1;

                    if (CurHP / perSliderValue <= 2)
                    {
                        sliderColorful[1].gameObject.SetActive(false);
                        sliderColorful[3].gameObject.SetActive(false);
                    }
                    bossBlood[2].value = TakeDecimals((float)(CurHP / perSliderValue));
                }
            }
        }
    }

    /// <summary>
    /// Turns bars-left into the current bar's fill. Above 1 it keeps the fractional part, but an
    /// exact whole number gives 1 so a just-full bar is not shown empty: 2.4 gives 0.4, 3.0 gives
    /// 1, and 0.7 and 1.0 come back unchanged.
    /// </summary>
    float TakeDecimals(float num)
    {
        if (num>1)
        {
            if (num == Mathf.Floor(num))
            {
                return 1.0f;
            }
            return num - Mathf.Floor(num);
        }
        return num;
    }
}

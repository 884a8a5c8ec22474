/*
 * A countdown with one-second steps, used by battle timers and dialogs. Begin registers OnTimer
 * with the Timer service, and each call takes one second off leftTime and refreshes an optional
 * label as plain seconds or minutes:seconds. At zero it calls the callback, and End unregisters
 * and clears all state. OnTimer also drives BattleMgr's count display during the last ten seconds
 * of guard levels and the last six of endless levels.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TimeElapse
{
    object timer = null;
    UILabel lblCountDown = null;
    Action callBack = null;
    int leftTime = 0;
    /// <summary>
    /// True for minutes:seconds text, false for plain seconds.
    /// </summary>
    bool bClockType = false;
	

    /// <summary>
    /// A running timer is ended first, so one instance never holds two registrations.
    /// </summary>
    public void Begin(int lTime, UILabel lblTime, System.Action cb, bool bType = false, bool bScale = true)
    {
        if (timer != null)
        {
            End();
        }
        timer = Timer.Instance.Add(1.0f, -1, OnTimer, bScale);
        lblCountDown = lblTime;
        callBack = cb;

        bClockType = bType;

        leftTime = lTime;
        UpdateUI();
    }

	/// <summary>
	/// Same as the labelled overload but sets no label. lblCountDown is null here, because End
	/// clears it and only the labelled Begin sets it.
	/// </summary>
	public void Begin(int lTime, System.Action cb, bool bType = false, bool bScale = true)
	{
		if (timer != null)
		{
			End();
		}
		timer = Timer.Instance.Add(1.0f, -1, OnTimer, bScale);
		callBack = cb;
		
		bClockType = bType;
		
		leftTime = lTime;
		UpdateUI();
	}

    /// <summary>
    /// Also resets leftTime to 0, so callers that need the remaining time must read GetLeftTime
    /// first.
    /// </summary>
    public void End()
    {       
        lblCountDown = null;
        callBack = null;
        leftTime = 0;

        if (timer != null)
        {
            Timer.Instance.Remove(timer);
            timer = null;
        }
    }

    public int GetLeftTime()
    {
        return leftTime;
    }

    /// <summary>
    /// At zero the final value is shown before the callback runs. End then clears the label, so the
    /// closing UpdateUI changes nothing.
    /// </summary>
    public void OnTimer()
    {
        leftTime -= 1;

        if (leftTime <= 10 && LevelSys.Instance.GetLevelType() == LevelType.Level_Guard_Type)
        {
            OnDefendTimerStart(leftTime);
        }

        if (leftTime <= 6 && LevelSys.Instance.GetLevelType() == LevelType.Level_Endless_Type)
        {
            OnEndlessTimerStart(leftTime);
        }

        if (leftTime <= 0)
        {
            UpdateUI();

            if (callBack != null)
            {
                callBack();
            }
            End();
        }

        UpdateUI();
    }

    /// <summary>
    /// Shows t on the count label and replays its animation on each tick, hiding the label at 0.
    /// </summary>
    public void OnDefendTimerStart(int t)
    {       
        if (!BattleMgr.Ins.GetDenfendCount().gameObject.activeSelf)
        {
            BattleMgr.Ins.GetDenfendCount().gameObject.SetActive(true);
        }

        BattleMgr.Ins.GetDenfendCount().text = t.ToString();
        BattleMgr.Ins.GetDenfendCount().transform.GetComponent<Animation>().Play();

        if (t == 0)
        {
            BattleMgr.Ins.GetDenfendCount().gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Moves the count to where the sight sits and hides the sight, showing the sight again when t
    /// reaches 0.
    /// </summary>
    public void OnEndlessTimerStart(int t)
    {
        BattleMgr.Ins.GetDenfendCount().text = t.ToString();
        BattleMgr.Ins.GetDenfendCount().transform.localPosition = BattleMgr.Ins.uiBattle.Sight.transform.localPosition;
        BattleMgr.Ins.uiBattle.Sight.Hide();
        if (!BattleMgr.Ins.GetDenfendCount().gameObject.activeSelf)
        {
            BattleMgr.Ins.GetDenfendCount().gameObject.SetActive(true);
        }

        BattleMgr.Ins.GetDenfendCount().transform.GetComponent<Animation>().Play();

        if (t == 0)
        {
            BattleMgr.Ins.GetDenfendCount().gameObject.SetActive(false);
            BattleMgr.Ins.uiBattle.Sight.Show();
        }
    }

    void UpdateUI()
    {
        if (lblCountDown != null)
        {
            if (bClockType)
            {
                lblCountDown.text = TimeSecToString();
            }
            else
            {
                lblCountDown.text = leftTime.ToString();
            }
        }
    }

    /// <summary>
    /// Example: 125 seconds gives 125 / 60 = 2 and 125 % 60 = 5, joined as GetTimeIntern(2) + ":" +
    /// GetTimeIntern(5).
    /// </summary>
    string TimeSecToString()
    {
        string strMin = ConstStringTable.GetTimeIntern(leftTime / 60);
        string strSec = ConstStringTable.GetTimeIntern(leftTime % 60);

        string str = strMin + ":" + strSec;
        return str;
    }
}

/*
 * Shows short floating tips through one lazily created UITip. The first setTipInfo loads the
 * prefab, and OnloadTip shows the stored text; later calls reuse the loaded tip. On both paths a
 * TweenAlpha fades the tip out and then deactivates it.
 */
using UnityEngine;

public class TipMgr
{
	public UITip tip;
	static TipMgr instance;
	
	public static TipMgr Instance
	{
		get 
		{
			if(instance == null)
			{
				instance = new TipMgr();
			}

			return instance;
		}
	}
	/// <summary>
	/// Latest tip text, kept so that the load callback can show text set before the prefab arrived.
	/// </summary>
	string tipInfo;

	public void LoadUI()
	{
        UIManager.Instance.LoadUI("UI/Prefab/Tip", OnloadTip);
	}

	public void Close()
	{
		if(tip != null)
		{
			tip.Close(20f);
			tip = null;
		}
	}
	    
	public void setTipInfo(string info)
	{
		tipInfo = info;
        if(tip == null)
		    LoadUI();
        else
        {
            tip.InitTip(tipInfo);
            TweenAlpha ta = tip.GetComponent<TweenAlpha>();
            // Restarts the fade from its beginning, so a repeated tip gets its full display time.
            ta.ResetToBeginning();
            ta.PlayForward();

            ta.SetOnFinished(delegate()
                {
                    tip.gameObject.SetActive(false);
                });

            tip.ReStart();
            tip.gameObject.SetActive(true);
        }
	}
	
	void OnloadTip(UIBase obj)
	{
		tip = obj as UITip;
		tip.InitTip(tipInfo);

		// Fades to alpha 0 over one second, after the 1.25 second delay set below.
		TweenAlpha ta = TweenAlpha.Begin(tip.gameObject, 1, 0);
		ta.SetOnFinished(delegate()
		                 {
			tip.gameObject.SetActive(false);
		});

        ta.delay = 1.25f;
	}
}

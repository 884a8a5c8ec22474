/*
 * Scales a UI indicator to the blackboard's radiusDistant. On the hit message it shows the panel
 * and tweens the scale up over 0.2 s; after that, Update sets the scale every frame until the
 * ratio becomes zero and then hides it. SetAgentBlackBoard must be called before the message
 * arrives, because both paths read BlackBoard.
 */
using UnityEngine;

public class HitSpreadSlice : MonoBehaviour {
    AgentBlackBoard BlackBoard;

	public Transform leftup;
	public Transform leftdown;
	public Transform rightdown;
	public Transform rightup;
    public UIPanel panel;
    TweenScale tweenScale;

    /// <summary>
    /// Set once the opening tween finishes; Update only follows the distance while it is true.
    /// </summary>
    bool isShow = false;

	void Awake ()
	{
        Messenger.AddListener("MSG_HITSPLIDE_DAMAGE", SpreadSlicp);
        tweenScale = GetComponent<TweenScale>();
        ShowUIState(false);
	}

	 void Update()
	{
        if (isShow)
        {
            float distant = BlackBoard.radiusDistant;
            // Scale is 1 plus the distance relative to leftup's local y: radiusDistant 20 with y
            // 40 gives 1.5.
            float temp = Mathf.Abs(distant/leftup.transform.localPosition.y);
            float scale = 1;
            if (temp > 0)
            {
                scale += temp;
                transform.localScale = new Vector3(scale, scale, scale);
            }
            else
            {
                ShowUIState(false);
                isShow = false;
            }
        }
	}

    void SpreadSlicp()
    {
        ShowUIState(true);
        float distant = BlackBoard.radiusDistant;
        float temp = Mathf.Abs(distant / leftup.transform.localPosition.y);

        tweenScale.from = transform.localScale;
        tweenScale.to = new Vector3(1 + temp, 1 + temp, 1 + temp);
        tweenScale.duration = 0.2f;
        tweenScale.SetOnFinished(TweenFinish);
        tweenScale.enabled = true;
        tweenScale.PlayForward();
    }

    void TweenFinish()
    {
        isShow = true;
        tweenScale.enabled = false;
    }

    void ShowUIState(bool state)
    {
        // Both showing and hiding reset the scale to 1, so each opening tween starts from 1.
        transform.localScale = Vector3.one;
        if (state)
            panel.Show();
        else
            panel.Hide();
    }

    public void SetAgentBlackBoard(AgentBlackBoard BlackBoard)
    {
        this.BlackBoard = BlackBoard;
    }

    void OnDestroy()
    {
        Messenger.RemoveListener("MSG_HITSPLIDE_DAMAGE", SpreadSlicp);
    }
}

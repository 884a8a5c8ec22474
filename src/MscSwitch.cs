/*
 * Drives an on/off slider for music or sound. The GameObject's name picks the setting, switch1 for
 * EnableMusic and switch2 for EnableSound, and clicks on the thumb or the switch play a 0.2 s
 * TweenPosition. finish swaps the tween's endpoints, writes the setting, and starts or stops
 * background music for switch1. judge shows label_on or label_off from the thumb position.
 */
using UnityEngine;

public class MscSwitch : MonoBehaviour
{
    GameObject thumb;
    TweenPosition tweenPosition;
    Vector3 transition;
    Vector3 transition2;
    private bool isOn;
    private CVar enableMix;

	void Awake ()
	{
        this.thumb = transform.Find("sprite_thumb").gameObject;
        this.tweenPosition = transform.Find("sprite_thumb").GetComponent<TweenPosition>();

        UIHelper.AddClickCallbackSelf(this.thumb.transform, this.OnClickSwitch);
        UIHelper.AddClickCallbackSelf(this.transform, this.OnClickSwitch);

        // Thumb end positions at x 30 and -30; judge compares against exactly these values.
        this.transition = new Vector3(30,0,0);
        this.transition2 = new Vector3(-30,0,0);
	}

    void Start()
    {
        // A GameObject named neither switch1 nor switch2 leaves enableMix null.
        if (gameObject.name.Equals("switch1"))
        {
            this.enableMix = CVar.GetSafeCvar("EnableMusic", true);
        }
        if (gameObject.name.Equals("switch2"))
        {
            this.enableMix = CVar.GetSafeCvar("EnableSound", true);
        }

        this.isOn = this.enableMix.Boolean;
        // Duration is 0 here and 0.2 on click, so only clicks animate the thumb.
        this.tweenPosition.duration = 0;
        this.tweenPosition.enabled = isOn;
        this.judge();
    }

    
    void OnClickSwitch(GameObject go)
    {
        this.tweenPosition.duration = 0.2f;
        this.tweenPosition.enabled = true;

        this.judge();
    }

    public void finish()
    {
        tweenPosition.enabled = false;

        // The next play starts where this one ended. If the tween began at positive x, it is
        // pointed back toward +30 and the setting is cleared; otherwise it is pointed toward -30
        // and the setting is set.
        if (this.tweenPosition.from.x > 0)
        {
            this.tweenPosition.from.x = this.tweenPosition.to.x;
            this.tweenPosition.to.x = this.transition.x;
            enableMix.Boolean = false;
            if (gameObject.name.Equals("switch1"))
            {
              SoundMgr.Instance.Stop();
            }

        }
        else
        {
            this.tweenPosition.from.x = this.tweenPosition.to.x;
            this.tweenPosition.to.x = this.transition2.x;
            enableMix.Boolean = true;
            if (gameObject.name.Equals("switch1"))
            {
                SoundMgr.Instance.Play("Audio/Music/BG_out_music",true);
            }
        }
        this.tweenPosition.ResetToBeginning();

        this.judge();
    }

    void judge()
    {
        Vector3 temp = this.thumb.transform.localPosition;

        if (temp.x == -30)
        {
            transform.Find("label_on").gameObject.SetActive(true);
            transform.Find("label_off").gameObject.SetActive(false);
        }
        else if (this.thumb.transform.localPosition.x == 30)
        {
            transform.Find("label_on").gameObject.SetActive(false);
            transform.Find("label_off").gameObject.SetActive(true);
        }
    }
}

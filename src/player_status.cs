/*
 * Drives the player's battle HUD: health bar, value and name labels, a low-health warning border
 * with a heartbeat sound, and directional hit markers. Init sets the starting values. Afterwards
 * health is copied from the player's blackboard whenever a damage or battle-item message arrives,
 * and death forces it to zero. Each of these paths ends in RefreshUI, which also toggles the
 * warning. Listeners are added in Awake and removed in OnDestroy, so hiding the HUD with Show does
 * not stop them.
 */
using UnityEngine;

public class player_status : MonoBehaviour
{
    Plane[] planes;
	private UISlider sliderHP;
	private UILabel labelHP;
	private UILabel labelPlayerName;

	private TweenAlpha tween;
	private TweenAlpha tweenHint;
    public GameObject hitEffect;
	public GameObject hint;

    float heroMaxHP = 0.0f;
    float heroCurHP = 0.0f;
    string heroName;

    GameObject objHPWarring = null;//hp小于20，红色屏闪
    private object warningObj;
    /// <summary>
    /// This is the next Time.time at which the heartbeat may play. It starts at 0, so the first
    /// warning frame plays it at once.
    /// </summary>
    private float warTime;
    /// <summary>
    /// This is the fraction of max health at or below which the warning shows: with 100 max, 20 HP
    /// triggers it and 21 does not.
    /// </summary>
    private float warringRate = 0.2f;

    public void Show(bool bShow)
    {
        gameObject.SetActive(bShow);
    }
    
    
    void Awake()
    {
        sliderHP = transform.Find("slider_HP").GetComponent<UISlider>();
        labelHP = transform.Find("slider_HP/label_HP").GetComponent<UILabel>();
        labelPlayerName = transform.Find("label_playername").GetComponent<UILabel>();

        objHPWarring = UIHelper.Child(transform, "hpwarrning").gameObject;
        tween = hitEffect.GetComponent<TweenAlpha>();
        tweenHint = hint.GetComponent<TweenAlpha>();
        Messenger.AddListener<Agent, AgentActionInjury>("MSG_PLAYER_DAMAGE", onMSG_PLAYER_DAMAGE);
        Messenger.AddListener<Agent, AgentActionDeath>("MSG_PLAYER_DEATH", onMSG_PLAYER_DEATH);
        Messenger.AddListener<Agent>("MSG_BATTLEITEM_USE", OnBattleItemUse);
    }
   
    void OnDestroy()
    {
        Messenger.RemoveListener<Agent, AgentActionInjury>("MSG_PLAYER_DAMAGE", onMSG_PLAYER_DAMAGE);
        Messenger.RemoveListener<Agent, AgentActionDeath>("MSG_PLAYER_DEATH", onMSG_PLAYER_DEATH);
        Messenger.RemoveListener<Agent>("MSG_BATTLEITEM_USE", OnBattleItemUse);
       
       
    }
    public void Init(float curHp, int maxHp, string name)
    {
        this.heroCurHP = curHp;
        this.heroMaxHP = maxHp;
        this.heroName = name;

        this.RefreshUI();
    }
    /// <summary>
    /// Clamps health to the range 0 to max. At 90 of 100, adding 30 gives 100. At 10, adding -25
    /// gives 0.
    /// </summary>
    public void AddHeroHP(int addHP)
    {
        if ((heroCurHP + addHP) > heroMaxHP)
        {
            this.heroCurHP = heroMaxHP;
        }
        else if ((heroCurHP + addHP) > 0)
        {
            this.heroCurHP = heroCurHP + addHP;
        }
        else
        {
            this.heroCurHP = 0;
        }

        this.RefreshUI();
    }

    public void RefreshUI()
    {
        labelPlayerName.text = heroName;
        labelHP.text = heroCurHP.ToString();
        sliderHP.value = heroCurHP / heroMaxHP;
       
        //hp< 20% 显示红色闪烁边框
        float fValue = heroCurHP/heroMaxHP;
        if ((fValue <= warringRate) && (!objHPWarring.activeSelf))
        {
            objHPWarring.SetActive(true);
        }
        else if ((fValue > warringRate) && objHPWarring.activeSelf)
        {
            objHPWarring.SetActive(false);
        }
    }
    void OnBattleItemUse(Agent player)
    {
        // The int cast drops any fraction of the blackboard health, so 12.7 becomes 12.
        this.heroCurHP = (int)player.BlackBoard.Health;
        RefreshUI();
    }
    public void onMSG_PLAYER_DEATH(Agent player, AgentActionDeath info)
    {
       this.heroCurHP = 0;
       RefreshUI();
       // This must come after RefreshUI, because zero health makes RefreshUI switch the warning
       // on.
       objHPWarring.SetActive(false);
    }
    public void onMSG_PLAYER_DAMAGE(Agent player, AgentActionInjury info)
    {
        this.heroCurHP = (int)player.BlackBoard.Health;
        RefreshUI();

        EffectShow(player, info);
    }
    /// <summary>
    /// Finds the attacker's direction on the ground plane and turns the hit marker around the sight
    /// to point at them. The extra hint shows only outside PVP levels when the attacker's renderer
    /// is outside the main camera's view. An attacker with neither AgentHuman nor AgentOther, or
    /// with no renderer, gets no effect.
    /// </summary>
    public void EffectShow(Agent player, AgentActionInjury info)
    {
        Agent shotBy = info.Attacker;
        Vector3 sourcePosition = shotBy.Position - player.Position;
        // Zeroing y keeps the angle horizontal, so the attacker's height does not skew it.
        sourcePosition.y = 0;
        Quaternion lookRotation = Quaternion.LookRotation(sourcePosition);
        if(shotBy.GetComponent<AgentHuman>() != null)
        {
        if(shotBy.GetComponent<AgentHuman>().Renderer != null)
        {
        if(LevelSys.Instance.GetLevelType() != LevelType.Level_PVP_Type && !IsVisibleFrom(shotBy.GetComponent<AgentHuman>().Renderer, GameCamera.Instance.MainCamera))
        {
        hint.SetActive(true);
        // Subtracting the marker's current z angle aims the turn at the target angle, so it does
        // not add to the last hit's rotation. The hint is turned 90 degrees further than the hit
        // marker.
        hint.transform.RotateAround(BattleMgr.Ins.uiBattle.Sight.transform.localPosition, BattleMgr.Ins.uiBattle.Sight.transform.forward, player.Transform.rotation.eulerAngles.y - lookRotation.eulerAngles.y - hint.transform.rotation.eulerAngles.z + 90);
        tweenHint.ResetToBeginning();
        tweenHint.PlayForward();
        }

        hitEffect.SetActive(true);
        hitEffect.transform.RotateAround(BattleMgr.Ins.uiBattle.Sight.transform.localPosition, BattleMgr.Ins.uiBattle.Sight.transform.forward, player.Transform.rotation.eulerAngles.y - lookRotation.eulerAngles.y - hitEffect.transform.rotation.eulerAngles.z);
        tween.ResetToBeginning();
        tween.PlayForward();
        }
        }else if(shotBy.GetComponent<AgentOther>() != null)
        {
        if(shotBy.GetComponent<AgentOther>().Renderer != null)
        {
        if(LevelSys.Instance.GetLevelType() != LevelType.Level_PVP_Type && !IsVisibleFrom(shotBy.GetComponent<AgentOther>().Renderer, GameCamera.Instance.MainCamera))
        {
        hint.SetActive(true);
        hint.transform.RotateAround(BattleMgr.Ins.uiBattle.Sight.transform.localPosition, BattleMgr.Ins.uiBattle.Sight.transform.forward, player.Transform.rotation.eulerAngles.y - lookRotation.eulerAngles.y - hint.transform.rotation.eulerAngles.z + 90);
        tweenHint.ResetToBeginning();
        tweenHint.PlayForward();
        }

        hitEffect.SetActive(true);
        hitEffect.transform.RotateAround(BattleMgr.Ins.uiBattle.Sight.transform.localPosition, BattleMgr.Ins.uiBattle.Sight.transform.forward, player.Transform.rotation.eulerAngles.y - lookRotation.eulerAngles.y - hitEffect.transform.rotation.eulerAngles.z);
        tween.ResetToBeginning();
        tween.PlayForward();
        }
        }
    }

    /// <summary>
    /// Tests only the renderer's bounds against the camera frustum. A partly visible or hidden box
    /// still counts as visible.
    /// </summary>
    public bool IsVisibleFrom(Renderer renderer, Camera camera)
    {
        if (renderer == null)
        {
            return false;
        }
        planes = GeometryUtility.CalculateFrustumPlanes(camera);
        return GeometryUtility.TestPlanesAABB(planes, renderer.bounds);
    }

    void Update()
    {
        if (objHPWarring && objHPWarring.activeSelf)
        {
            // Plays the heartbeat at most once per second while the warning is active.
            if (warTime <= Time.time)
            {
                warTime = Time.time + 1;
                SoundMgr.Instance.PlayClip("fight_heart");
            }
        }
    }
}

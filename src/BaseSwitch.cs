/*
 * Provides the shared behaviour of level switches: a configuration record set through SetData, a
 * finish flag, an audio source created on demand, and one linked switch to activate. When a
 * subclass calls BeginToNotify or EndToNotify, the linked switch is activated and its BeNotify
 * runs. This happens only if the record has a nonzero notifyId and its notifyManner matches that
 * moment, which is how switches form chains. While the component is enabled, player death and
 * revival messages set or clear isStop and pause or resume its audio. SetData must run before
 * Initilize and the notify calls, since they read Attr.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using LuaInterface;

/// <summary>
/// 开关基类
/// </summary>
public class BaseSwitch : MonoBehaviour
{
    /// <summary>
    /// Enum.Parse accepts either a member name or its numeric value, so notifyManner may hold the
    /// name or the matching number.
    /// </summary>
    enum NotifyType
    {
        SwitchEndToNotify = 0,
        SwitchBeginToNotify = 1,
    }

    private NotifyType notifyType;

    private BaseSwitch NotifySwitch; //通知开关

    private SwitchAttr attr;
    private bool isFinish = false;

    protected bool isStop = false;

    private AudioSource audioSource;

    public List<AudioClip> clips = new List<AudioClip>();

    public SwitchAttr Attr
    {
        get { return attr; }
        set { attr = value; }
    }

    public AudioSource Audio
    {
        get
        {
            // The source is looked up once and cached. If the object has none, one is added, so
            // Audio never returns null.
            if(audioSource == null)
            {
                audioSource = GetComponent<AudioSource>();
                if (audioSource == null)
                {
                    audioSource = gameObject.AddComponent<AudioSource>();                   
                }
            }

            return audioSource;
        }    
    }

    private void Awake()
    {
        Audio.playOnAwake = false;
        isStop = false;
    }

    /// <summary>
    /// Because subscription happens here and removal in OnDisable, inactive switches, including
    /// hidden ones not yet reached in a chain, ignore death and revival.
    /// </summary>
    private void OnEnable()
    {
        Messenger.AddListener<Agent, AgentActionDeath>("MSG_PLAYER_DEATH", onMSG_PLAYER_DEATH);
        Messenger.AddListener<Agent>("MSG_PLAYER_REALIVE", onMSG_PLAYER_REALVE);
    }

    private void OnDisable()
    {
        Messenger.RemoveListener<Agent, AgentActionDeath>("MSG_PLAYER_DEATH", onMSG_PLAYER_DEATH);
        Messenger.RemoveListener<Agent>("MSG_PLAYER_REALIVE", onMSG_PLAYER_REALVE);
    }

    void onMSG_PLAYER_REALVE(Agent arg1)
    {
        Audio.UnPause();
        isStop = false;
    }

    void onMSG_PLAYER_DEATH(Agent agent, AgentActionDeath actionDeath)
    {
        isStop = true;
        Audio.Pause();
    }

    public void SoundPlay(AudioClip clip, bool isLoop)
    {
        // When the EnableSound setting is false, nothing plays and the current clip and loop
        // settings are left as they were.
        if (CVar.GetSafeCvar("EnableSound", false).Boolean)
        {
            if (!clip)
            {
                return;
            }

            Audio.clip = clip;
            Audio.loop = isLoop;
            Audio.Play();
        }
    }

    public void SoundPlayOneShot(AudioClip clip, bool isGlobal)
    {
        // With isGlobal set, the clip goes through the shared SoundMgr rather than this object's
        // AudioSource.
        if (isGlobal)
        {
           SoundMgr.Instance.PlayClip(clip);
        }else{
            Audio.PlayOneShot(clip);   
        }  
    }

    public void SoundPlayOneShot(string name)
    {
        SoundMgr.Instance.PlayClip(name);
    }

    public void SoundReset()
    {
        Audio.loop = false;
        Audio.Stop();
    }

    //设置开关参数(xml表格)
    public void SetData(SwitchAttr switchAttr)
    {
        Attr = switchAttr;
        // notifyType is parsed only when a target exists; otherwise it keeps its default. Parse
        // throws if notifyManner matches no member name or value.
        if(attr.notifyId != 0)
        {
            this.notifyType = (NotifyType)System.Enum.Parse(typeof(NotifyType), attr.notifyManner);
        }
    }

    //设置通知开关
    public void SetNotifySwitch(BaseSwitch notify)
    {
        NotifySwitch = notify;
    }

    //初始化
    public virtual void Initilize()
    {
        // A configured active value of 1 shows the switch at start. Any other value hides it until
        // a preceding switch activates it through a notify call.
        gameObject.SetActive(Attr.active == 1);
    }

    //被通知
    public virtual void BeNotify()
    {
    }

    public virtual bool IsFinish()
    {
        return isFinish;
    }

    public virtual void SetFinish(bool finished)
    {
        isFinish = finished;
    }

    public virtual void OnTriggerEnter(Collider other)
    {

    }

    public virtual void OnTriggerExit(Collider other)
    {

    }

    public virtual void Update()
    {
        // Returning here cannot stop an override's own code, so a subclass that must halt while
        // isStop is set checks the flag again itself.
        if (isStop)
        {
            return;
        }
    }

    //开始通知下个开关
    public void BeginToNotify()
    {
        //开关开始通知开关
        if (Attr.notifyId != 0 && notifyType == NotifyType.SwitchBeginToNotify)
        {
            // NotifySwitch stays null until LevelSwitchMgr.SetNotifySwitch finds the target id,
            // and a missing target is skipped. Activating the target before BeNotify lets a hidden
            // switch begin running Update.
            if(NotifySwitch != null)
            {
                NotifySwitch.gameObject.SetActive(true);
                NotifySwitch.BeNotify();               
            }
        }
    }

    //结束通知下个开关
    public void EndToNotify()
    {
        //开关结束后通知开关
        if (Attr.notifyId != 0 && notifyType == NotifyType.SwitchEndToNotify)
        {
            if (NotifySwitch != null)
            {
                NotifySwitch.gameObject.SetActive(true);
                NotifySwitch.BeNotify();
            }
        } 
    }
}

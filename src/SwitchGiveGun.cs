/*
 * Shows a spinning model of the gun named by param1. When the owning player's agent enters its
 * trigger, the switch gives that weapon and queues a change to it. It then plays the pickup sound
 * through the global sound manager, runs both notify calls and deactivates.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.IO;
using LuaInterface;


/// <summary>
/// 给枪开关
/// </summary>
public class SwitchGiveGun : BaseSwitch
{
    Agent agent;
    int weaponID;
    GunData gun;

    Transform gunTransform;

    public override void Initilize()
    {
        base.Initilize();
        try
        {
            int.TryParse(Attr.param1, out this.weaponID); 
        }
        catch
        {
            Debugger.Log("SwitchGiveGun---参数没有配置:" + Attr.param1 + "_" + Attr.param2);
        }

        // The gun is looked up by weaponID / 1000, so 12345 looks up key 12. Without a match, no
        // model is created.
        GunMgr.Instance.AllPlayerGun.TryGetValue(weaponID / 1000, out gun);

        //设置枪模型
        if (gun != null)
        {
            GameObject go = Instantiate(Resources.Load(gun.WeaponConfig.weaponModel)) as GameObject;
            gunTransform = go.transform;

            gunTransform.parent = transform;
            // The model is reset to the switch's origin, tilted -90 degrees on X, and given the
            // switch's layer.
            UnGfx.Identity(gunTransform);
            gunTransform.localEulerAngles = new Vector3(-90, 0, 0);
            UnGfx.SetLayerRecursively(gunTransform, gunTransform.parent.gameObject.layer);
        }
        
        SetFinish(false);     
    }

    public override void OnTriggerEnter(Collider other)
    {
        agent = other.gameObject.GetComponent<Agent>();

        if (agent != null && agent.IsOwner)
        {
            //存储武器攻击力，用于大厅显示.(保存本地之前进行数据处理.)
            BattleMgr.Ins.AddItemToWeaponList(gun);
           
            if (!agent.WeaponComponent.Weapons.ContainsKey(weaponID))
            {
                // The weapon is added only if the agent lacks this exact id. For 12345 the call is
                // AddWeapon(12, 1, 3, 45): 12345 % 1000 = 345, 345 / 100 = 3 and 345 % 100 = 45.
                agent.WeaponComponent.AddWeapon(weaponID / 1000, 1, weaponID % 1000 / 100, weaponID % 1000 % 100);
            }

            AgentActionWeaponChange changeWeapon = AgentActionFactory.Create(AgentActionFactory.Type.WeaponChange) as AgentActionWeaponChange;
            changeWeapon.weaponID = gun.WeaponConfig.id;
            agent.BlackBoard.GunData = gun;
            agent.BlackBoard.TempGunData = gun;
            agent.BlackBoard.ActionAdd(changeWeapon);
            if (clips.Count > 0)
            {
                SoundPlayOneShot(clips[0], true);
            }

            // Both notify calls run, so the target is activated whichever notifyManner is
            // configured.
            BeginToNotify();
            EndToNotify();
            
            SetFinish(true);
            gameObject.SetActive(false);
        }
    }

    public override void Update()
    {
        base.Update();
        // Rotates 0.7 degrees per frame around the vertical axis through the switch, so the spin
        // speed follows the frame rate.
        gunTransform.RotateAround(transform.position, Vector3.up, 0.7f);
    }
}

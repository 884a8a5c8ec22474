/*
 * Handles the player's weapons on top of ComponentWeapons. LateUpdate turns a held trigger into
 * attack actions on the blackboard once the current weapon has ammo in the clip and is prepared.
 * HandleAction receives those actions and fires the weapon, or handles reloads. Update watches the
 * last attack and flags the weapon for an automatic switch when it has run out of ammo. The camera
 * FOV returns to default while the weapon is busy and not firing, or while the trigger is released
 * and the agent is alive.
 */
using UnityEngine;

/// <summary>
///  主角角色武器控制
/// </summary>
public class ComponentWeaponsOwner : ComponentWeapons
{
    /// <summary>
    /// Weapon index waiting for an automatic switch, or −1 for none.
    /// </summary>
    private int autoSwitchWeapon = -1;
    private AgentActionAttack attackAction;
    private ComponentPlayer player;

    protected override void Awake()
    {
        base.Awake();
        Owner.BlackBoard.ActionHandler += HandleAction;
    }

    protected void Start()
    {
        player = Owner.PlayerComponent;
    }

    void Update()
    {
        if (attackAction != null)
        {
            if (attackAction.IsSuccess() || attackAction.IsFailed())
            {
                // After a finished attack, a weapon with no ammo left is flagged.
                WeaponBase wp = Weapons[CurrentWeapon];
                if (!wp.HasAnyAmmo)
                    autoSwitchWeapon = CurrentWeapon;
            }
        }

        // 自动切换武器逻辑
        if (autoSwitchWeapon != -1)
        {
            // Switches only if the flagged weapon is still current, waiting while changing is not
            // allowed; any other case clears the flag.
            if (CurrentWeapon == autoSwitchWeapon && player != null)
            {
                if (Owner.WeaponComponent.CanChangeWeapon())
                {
                    WeaponAutoSwitch();
                    autoSwitchWeapon = -1;
                }
            }else
                autoSwitchWeapon = -1;
        }
    }


    private void LateUpdate()
    {
        // Nothing happens without a valid current weapon.
        if (CurrentWeapon == -1 || !Weapons.ContainsKey(CurrentWeapon))
            return;

        WeaponBase wp = Weapons[CurrentWeapon];
        AgentBlackBoard bd = Owner.BlackBoard;

        // 检查武器是否处于换弹动作中
        if (wp.IsBusy())
        {
            // While busy, for example reloading, the weapon is kept unprepared.
            wp.PrepareForFire(false);

            if (!wp.IsFiring())
            {
                float fDefaultFOV = GameCamera.Instance.DefaultFOV;
                if (!Mathf.Approximately(GameCamera.Instance.DesiredCameraFov, fDefaultFOV))
                {
                    GameCamera.Instance.SetFov(fDefaultFOV, 60);
                }
            }
            
            return;
        }

        // 检查是否可以开枪
        if (bd.Desires.WeaponTriggerOn)
        {
            // 开枪
            if (wp.ClipAmmo > 0 && wp.PreparedForFire)
            {
                AgentActionAttack a = AgentActionFactory.Create(AgentActionFactory.Type.Attack) as AgentActionAttack;
                a.FromPos = Owner.BlackBoard.Desires.FireShotPos;		// from pos
                a.TargetPos = Owner.BlackBoard.Desires.FireTargetPlace;	// target pos
                a.AttackDir = Owner.BlackBoard.FireDir;
                Owner.BlackBoard.ActionAdd(a);
            }
            else
            {
                wp.PrepareForFire(true);
                return;
            }

            // 半自动武器
            if (!wp.IsFullAuto)
                Owner.BlackBoard.Desires.WeaponTriggerOn = false;
        }
        else
        {
            wp.PrepareForFire(false);

            if (Owner.IsAlive)
            {
                float fDefaultFOV = GameCamera.Instance.DefaultFOV;
                if (!Mathf.Approximately(GameCamera.Instance.DesiredCameraFov, fDefaultFOV))
                {
                    GameCamera.Instance.SetFov(fDefaultFOV, 60);
                }
            }
        }
    }

    public void HandleAction(AgentAction action)
    {
        if (action.IsFailed())
            return;

        // 武器
        if (action.Type == AgentActionFactory.Type.Attack)
        {
            // With the throw launcher current, an attack sets the UseGadget world-state flag
            // instead of firing.
            if(throwLauncher == null || CurrentWeapon != throwLauncher.WeaponID)
            {
                attackAction = action as AgentActionAttack;

                WeaponBase wp = Weapons[CurrentWeapon];
                wp.Fire(attackAction.FromPos, attackAction.AttackDir, attackAction.TargetPos);

                // An empty clip after the shot marks the weapon unloaded.
                if (wp.ClipAmmo == 0)
                    Owner.WorldState.SetProperty(PropertyKey.WeaponLoaded, false);
            }
            else
            {
                Owner.WorldState.SetProperty(PropertyKey.UseGadget, true);
            }
        }
        else if (action.Type == AgentActionFactory.Type.Reload)
        {
            // Reload releases the trigger first, and WeaponLoaded is set true as soon as Reload is
            // called.
            Owner.BlackBoard.Desires.WeaponTriggerOn = false;

            WeaponBase wp = Weapons[CurrentWeapon];

            wp.Reload();
            Owner.WorldState.SetProperty(PropertyKey.WeaponLoaded, true);
			
			// 如果不是玩家角色，标记消息完成（考虑状态机优先级，换弹可能中断）
			if (Owner.AgentType != Agent.AgentTypes.Player)
				action.SetSuccess();
        }
    }

    protected void WeaponAutoSwitch()
    {
    }
}

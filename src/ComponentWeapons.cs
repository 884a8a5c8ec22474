using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The weapons an agent carries, keyed by WeaponConfig.id, each a WeaponBase instantiated from
/// WeaponConfig.weaponModel and linked under hand. Only the current weapon is shown, and the
/// blackboard's GunData is always the current weapon's data. A weapon with an id of 9900 or more
/// is thrown (a grenade) and becomes throwLauncher.
/// For the AI this base turns a held trigger (Desires.WeaponTriggerOn) into Attack actions aimed
/// from FireShotPos at FireTargetPlace, whenever the weapon in hand is loaded and not busy, and
/// fires and reloads on the Attack and Reload actions; the player's ComponentWeaponsOwner does
/// that itself. Both end WeaponChange and UseItem actions.
/// </summary>
public class ComponentWeapons : MonoBehaviour
{
    private const int ThrownWeaponID = 9900;

    public Transform hand;

    public Dictionary<int, WeaponBase> Weapons = new Dictionary<int, WeaponBase>();

    public int CurrentWeapon { get; protected set; }

    public WeaponBase throwLauncher { get; protected set; }

    protected Agent Owner { get; private set; }

    private bool handlesFire;

    protected virtual void Awake()
    {
        CurrentWeapon = -1;
        Owner = GetComponent<Agent>();
        if (hand == null)
        {
            hand = transform;
        }
        handlesFire = !(this is ComponentWeaponsOwner);
        Owner.BlackBoard.ActionHandler += HandleWeaponAction;
    }

    /// <summary>
    /// Sent when the agent is spawned or revived: an agent without weapons gets those of its model
    /// data (RoleAttr.defaultWeapons), the last one in hand; of two guns of one id the later one
    /// counts (an arena robot's own, appended after its model's shared gun).
    /// </summary>
    void Activate()
    {
        RoleAttr model = Owner.BlackBoard.ModelData;
        if (Weapons.Count == 0 && model != null)
        {
            for (int i = model.defaultWeapons.Count - 1; i >= 0; i--)
            {
                AddWeapon(model.defaultWeapons[i]);
            }
        }

        if (CurrentWeapon == -1 && Weapons.Count > 0)
        {
            foreach (int id in Weapons.Keys)
            {
                SetCurrentWeapon(id);
                break;
            }
        }
    }

    public WeaponBase GetCurrentWeapon()
    {
        WeaponBase weapon;
        if (Weapons.TryGetValue(CurrentWeapon, out weapon))
        {
            return weapon;
        }
        return null;
    }

    /// <summary>
    /// Builds the gun's data (GunData.Init with these four values) and adds it.
    /// </summary>
    public void AddWeapon(int weaponID, int lv, int quality, int qualityGrade)
    {
        GunData gun = new GunData();
        gun.Init(weaponID, lv, quality, qualityGrade);
        AddWeapon(gun);
    }

    /// <summary>
    /// Instantiates the gun's model and links it under hand, hidden unless it is the first weapon
    /// the agent holds. A gun whose id is already carried is ignored.
    /// </summary>
    public void AddWeapon(GunData gun)
    {
        int id = gun.WeaponConfig.id;
        if (Weapons.ContainsKey(id))
        {
            return;
        }

        GameObject go = Instantiate(Resources.Load(gun.WeaponConfig.weaponModel)) as GameObject;
        WeaponBase weapon = go.GetComponent<WeaponBase>();
        weapon.Initialize(Owner, gun);
        weapon.LinkToOwner(Owner, hand);
        Weapons.Add(id, weapon);

        if (id >= ThrownWeaponID)
        {
            throwLauncher = weapon;
        }

        if (CurrentWeapon == -1 && id < ThrownWeaponID)
        {
            SetCurrentWeapon(id);
        }
        else
        {
            weapon.ShowWeapon(false);
        }
    }

    /// <summary>
    /// Puts the weapon in hand at once: the others are hidden, GunData follows, and for the local
    /// player the sight is told (WEAPON_SIGHT_CHANGE).
    /// </summary>
    public void SetCurrentWeapon(int weaponID)
    {
        WeaponBase weapon = Weapons[weaponID];
        foreach (KeyValuePair<int, WeaponBase> pair in Weapons)
        {
            if (pair.Key != weaponID && pair.Value.gameObject.activeSelf)
            {
                pair.Value.ShowWeapon(false);
            }
        }
        weapon.ShowWeapon(true);
        CurrentWeapon = weaponID;

        Owner.BlackBoard.GunData = weapon.WeaponData;
        Owner.WorldState.SetProperty(PropertyKey.WeaponLoaded, weapon.ClipAmmo > 0);
        if (Owner.IsOwner)
        {
            Messenger.Broadcast<GunData>("WEAPON_SIGHT_CHANGE", weapon.WeaponData);
        }
    }

    /// <summary>
    /// Switches to a carried weapon; an id the agent does not carry is ignored.
    /// </summary>
    public void SwitchWeapons(int weaponID)
    {
        if (weaponID != CurrentWeapon && Weapons.ContainsKey(weaponID))
        {
            SetCurrentWeapon(weaponID);
        }
    }

    /// <summary>
    /// Takes up a carried weapon, e.g. the AI's grenade before a throw.
    /// </summary>
    public void ActiveWeapon(int weaponID)
    {
        SwitchWeapons(weaponID);
    }

    /// <summary>
    /// No change while dead, during a busy action (roll) or while reloading.
    /// </summary>
    public bool CanChangeWeapon()
    {
        if (!Owner.IsAlive || Owner.BlackBoard.BusyAction)
        {
            return false;
        }
        return Time.timeSinceLevelLoad >= Owner.BlackBoard.ReloadEndTime;
    }

    /// <summary>
    /// The animation states may already have ended an attack or reload they play; only a failed
    /// action is ignored.
    /// </summary>
    private void HandleWeaponAction(AgentAction action)
    {
        if (action.IsFailed())
            return;

        switch (action.Type)
        {
            case AgentActionFactory.Type.WeaponChange:
                ChangeWeapon(action as AgentActionWeaponChange);
                break;

            case AgentActionFactory.Type.UseItem:
                UseItem(action as AgentActionUseItem);
                break;

            case AgentActionFactory.Type.Attack:
                if (handlesFire && GetCurrentWeapon() != null)
                {
                    AgentActionAttack attack = action as AgentActionAttack;
                    WeaponBase wp = GetCurrentWeapon();
                    wp.Fire(attack.FromPos, attack.AttackDir, attack.TargetPos);
                    if (wp.ClipAmmo == 0)
                        Owner.WorldState.SetProperty(PropertyKey.WeaponLoaded, false);
                }
                break;

            case AgentActionFactory.Type.Reload:
                if (handlesFire && GetCurrentWeapon() != null)
                {
                    Owner.BlackBoard.Desires.WeaponTriggerOn = false;
                    GetCurrentWeapon().Reload();
                    Owner.WorldState.SetProperty(PropertyKey.WeaponLoaded, true);
                    action.SetSuccess();
                }
                break;
        }
    }

    /// <summary>
    /// A change to a carried weapon succeeds when CanChangeWeapon allows it; otherwise it fails
    /// and GunData goes back to the weapon still in hand.
    /// </summary>
    private void ChangeWeapon(AgentActionWeaponChange action)
    {
        if (Weapons.ContainsKey(action.weaponID) && CanChangeWeapon())
        {
            if (action.weaponID != CurrentWeapon)
            {
                SetCurrentWeapon(action.weaponID);
            }
            action.SetSuccess();
        }
        else
        {
            if (GetCurrentWeapon() != null)
            {
                Owner.BlackBoard.GunData = GetCurrentWeapon().WeaponData;
            }
            action.SetFailed();
        }
    }

    /// <summary>
    /// A throw leaves from the grenade launcher ActionCallTime seconds after the action starts
    /// (it fails without one, or when the agent dies first); an action without a throw ends at
    /// once.
    /// </summary>
    private void UseItem(AgentActionUseItem action)
    {
        if (!action.Throw)
        {
            action.SetSuccess();
            return;
        }

        if (throwLauncher == null)
        {
            action.SetFailed();
            return;
        }

        StartCoroutine(Throw(action));
    }

    private IEnumerator Throw(AgentActionUseItem action)
    {
        yield return new WaitForSeconds(action.ActionCallTime);

        if (!action.IsActive())
            yield break;

        if (!Owner.IsAlive)
        {
            action.SetFailed();
            yield break;
        }

        // One item is one throw: the launcher's clip is set to that single round.
        throwLauncher.SetAmmo(1, throwLauncher.WeaponAmmo);
        throwLauncher.Fire(action.ThrowFromPos, action.ThrowDir, action.ThrowTarPos);
        Owner.BlackBoard.KeepMotion = false;
        action.SetSuccess();
    }

    /// <summary>
    /// The AI's trigger (ComponentWeaponsOwner has its own LateUpdate).
    /// </summary>
    void LateUpdate()
    {
        if (!handlesFire || !Owner.IsAlive || !Owner.BlackBoard.Desires.WeaponTriggerOn)
            return;

        WeaponBase wp = GetCurrentWeapon();
        if (wp == null || wp.ClipAmmo == 0 || wp.IsBusy())
            return;

        AgentActionAttack a = AgentActionFactory.Create(AgentActionFactory.Type.Attack) as AgentActionAttack;
        a.FromPos = Owner.BlackBoard.Desires.FireShotPos;
        a.TargetPos = Owner.BlackBoard.Desires.FireTargetPlace;
        Vector3 dir = a.TargetPos - a.FromPos;
        a.AttackDir = dir == Vector3.zero ? Owner.Forward : dir.normalized;
        Owner.BlackBoard.ActionAdd(a);
    }
}

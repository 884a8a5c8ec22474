/*
 * Holds one agent's AI state: emotions (rage, fear, dodge), sensing and weapon tuning, desired
 * inputs, buffs, and the actions currently running. ActionAdd registers an action and raises
 * ActionHandler. PostUpdate and Reset hand finished or leftover actions back to
 * AgentActionFactory.Collect. Update picks DangerousEnemy from the visible target or from the
 * Owner's memory facts. The UpdateCombatSetting overloads shift the emotions through the clamping
 * setters. Owner must be assigned before Reset, Update, UpdateCombatSetting or the Real speed
 * properties, because all of them dereference it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class AgentBlackBoard
{
	/// <summary>
	/// Not serialized, so it has to be set at runtime; Reset, Update and the speed properties read
	/// its transform, world state, memory and speed modifier.
	/// </summary>
	[NonSerialized] public Agent  Owner;

	//Action
	private List<AgentAction> activeActions = new List<AgentAction>();
	public delegate void AgentActionHandler(AgentAction a);
	/// <summary>
	/// ActionAdd calls this delegate with no null check, so a handler must be attached before the
	/// first action is added.
	/// </summary>
	public AgentActionHandler ActionHandler;

	[NonSerialized] public bool ActionPointOn;

	/// <summary>
	/// Rage, Fear and Dodge stay inside the CombatSetup min/max ranges only when they are written
	/// through SetRage, SetFear and SetDodge; Reset puts each back at its minimum.
	/// </summary>
	[NonSerialized] public float Rage;
	[NonSerialized] public float Fear;
	[NonSerialized] public float Dodge;

	[NonSerialized] public GameObject GameObject;
	[NonSerialized] public bool       IsPlayer;

	public AiRecon AiRecon;
	public AiDefData AiDefData = new AiDefData();
	public bool bRealiving;

	/// <summary>
	/// Set by the first UpdateCombatSetting(Fact) call; Reset does not clear it, so the alert is
	/// sent once per agent.
	/// </summary>
	[NonSerialized] public bool  Alarmed;
	[NonSerialized] public float JumpSpeed;
	[NonSerialized] public bool  IsJump;

	[NonSerialized] public float DistanceToTarget;
	[NonSerialized] public bool  KeepMotion;

	[NonSerialized] public MotionEnumType MotionType;

	[NonSerialized] public Vector3 MoveDir;
	[NonSerialized] public Vector3 FireDir;
	[NonSerialized] public Vector3 Velocity;

	/// <summary>
	/// Recomputed on every Update: the visible target if there is one, otherwise an agent taken
	/// from memory.
	/// </summary>
	[NonSerialized] public Agent DangerousEnemy;
	[NonSerialized] public Agent VisibleTarget;
	[NonSerialized] public Vector3 VisibleTargetPosition;

	public float  defense;
	[NonSerialized] public float ReloadEndTime;
	[NonSerialized] public GunData GunData;
	[NonSerialized] public GunData TempGunData;
	[SerializeField] public RoleAttr ModelData;
	[NonSerialized] public float     SightFov;
	[NonSerialized] public float     SightRange;
	[NonSerialized] public bool      BusyAction;
	[NonSerialized] public float     rotateShootRate;
	[NonSerialized] public float     rotateRadius;
	[NonSerialized] public float     rotateShootTime;
	[NonSerialized] public float     hitRate;
	[NonSerialized] public float     maxDevAngle;
	[NonSerialized] public float     MoveHitRate;
	[NonSerialized] public float     MoveMaxDevAngle;
	[NonSerialized] public float     fightBackRate;
	[NonSerialized] public float     fightBackMaxAngle;
	[NonSerialized] public float     fightBackDis;
	[NonSerialized] public float     fightBackCD;
	[NonSerialized] public float     pvpSightFov;
	[NonSerialized] public float     pvpSightDis;
	[NonSerialized] public int       findVisibleEnemy;
	[NonSerialized] public float     RobotCDTime;
	[NonSerialized] public float     LastInjuryTime;
	public float     InjureStagnantTime;      //受击浑身僵直时间
	[NonSerialized] public BodyPart  LastHitPart;
	[NonSerialized] public bool AimAnimationsEnabled;
	public Vector3[] PatrolPoint;
	public List<int>   StayPoints;     //停留点位置的下标
	public List<float> StayTimes; //在停留点下标对应的每个位置停留时间
	public float     PatrolRadius;

	[NonSerialized] public bool isFirstFps;

	[NonSerialized] public float radiusDistant;

    public bool Stop { get; set; }

	[Serializable]
	public class AttackSettings
	{
		public int MaxShortBurst = 5;
		public int MinShortBurst = 3;
	}

	[Serializable]
	public class BaseSettings
	{
		/// <summary>
		/// Static, so one flag is shared by every agent.
		/// </summary>
		public static bool StopAI;
		public float disappearTime;
		public bool UseMoveSpeedModifier;

		
		/// 在战斗场景AI 视野角度
		public float SightFovInCombat = 360;
		/// 在战斗场景AI 视野范围
		public float SightRangeInCombat = 60;
		/// 平滑值
		public float SpeedSmooth = 100;
		/// 翻滚距离
		public float RollDistance = 3;
		/// 最大生命值
		public float MaxHealth = 100;
		/// 跑动速度
		public float MaxRunSpeed = 4;
		/// 正常走路速度
		public float MaxWalkSpeed = 2;
		/// 冲刺速度
		public float MaxSprintSpeed = 20;

		public uint Cipher1 { get; set; }
	}

	[Serializable]
	public class CombatSettings
	{
		// 闪避
		public float DodgeAttackModificator;
		public float DodgeInjuryModificator;
		public bool DontFireWhenRunning;
		/// <summary>
		/// DodgeMin and DodgeMax bound SetDodge, and DodgeMin is also the value Reset restores.
		/// </summary>
		public float DodgeMax = 30;
		public float DodgeMin = 10;
		public float DodgeModificator = 3.0f;
		// 恐惧
		public float FearAttackModificator = 10.0f;
		public float FearFriendDeathModificator;
		public float FearFriendInjuryModificator;
		public float FearInjuryModificator = 4.0f;
		/// <summary>
		/// FearMin is left at 0, so a reset agent starts with no fear and attacks can't push fear
		/// below zero.
		/// </summary>
		public float FearMin;
		public float FearMax = 100.0f;
		public float FearModificator = 1.0f;
		//狂暴
		public float RageAttackModificator;
		public float RageFriendDeathModificator;
		public float RageFriendInjuryModificator;
		public float RageInjuryModificator;
		public float RageMax = 100.0f;
		/// <summary>
		/// RageMin is both the clamp floor for SetRage and the starting rage after Reset.
		/// </summary>
		public float RageMin = 10;
		public float RageModificator = 5.0f;

		
	}

	[Serializable]
	public class GoapSettings
	{
		public float DodgeRelevancy = 0.9f;
		public float MoveRelevancy = 0.5f;
		public float GoToRelevancy = 0.5f;
		public float KillTargetRelevancy = 0.85f;
		public float PlayAnimRelevancy = 0.95f;
		public float UseWorlObjectRelevancy = 0.9f;
		public float CoverRelevancy = 0.8f;
		public float ReloadRelevancy = 0.8f;
		public float TeleportRelevancy = 0.9f;
		public float WeaponChangeRelevancy = 0.8f;
		public float MeleeRelevancy = 0.8f;
		public float FallbackRelevancy = 0.6f;
		public float LookAtTargetRelevancy = 0.7f;
		public float CheckEventRelevancy = 0.7f;
		public float PatrolRelevancy = 0.1f;
		public float ToNearPointRelevancy = 0.4f;
		public float AwaysFightRelevancy = 0.86f;
		public float LossTargetRelevancy = 0.81f;
		public float RotateShootRelevancy = 0.87f;
		public float FightBackRelevancy = 0.88f;
		public float waitRelevancy =  2f;	//所有行为结束等待时间
		public float PatrolDelay = 2.0f;
		public float ToNearPointDelay = 1.5f;
		public float DodgeDelay = 0.2f;
		public float MoveDelay = 0.01f;
		public float GoToDelay = 0.01f;
		public float UseWorlObjectDelay = 5.0f;
		public float CoverDelay = 1.0f;
		public float ReloadDelay = 1.0f;
		public float TeleportDelay = 4.0f;
		public float WeaponChangeDelay = 0.1f;
		public float PlayAnimDelay = 0.1f;
		public float MeleeDelay = 0.8f;
		public float KillTargetDelay = 2.8f;
		public float FallbackDelay = 0.5f;
		public float LookAtTargetDelay = 0.4f;
		public float CheckEventDelay = 0.8f;
		public float ChangeTargetDelay = 0.8f;
		public float AwaysFightDelay = 0.2f;
		public float LossTargetDelay = 0.2f;
		public float RotateShootDelay = 10f;
		public float FightBackDelay =  5f;
		public float WaitDelay = 0.2f;
	}

	[Serializable]
	public class StepsSettings
	{
		public float RunMaxDelay = 0.38f;
		public float RunMinDelay = 0.35f;
		public float WalkMaxDelay = 0.73f;
		public float WalkMinDelay = 0.64f;

		public float AnimMaxDelay = 0.73f;
		public float AnimMinDelay = 0.64f;
	}

	/// <summary>
	/// Reset clears only the movement, animation, trigger and roll fields; Rotation, LookAtTarget,
	/// Gadget, FireShotPos and RockerSpeedModifier keep their values unless set elsewhere.
	/// </summary>
	public class DesiredData
	{
		public bool              IsControlView;
		public Quaternion        Rotation;
		public Vector3           MoveDirection;
		public Vector3           FireShotPos;
		public Vector3           FireTargetPlace;
		public int               Gadget;
		public string            AnimName;
		public bool              WeaponTriggerOn;
		public bool              WeaponTriggerUpDisabled;
		public bool              MeleeTriggerOn;
		public DirectionType     RollDirection;
		public float             MoveSpeedModifier { get; set; }

		public bool LookAtTarget = true;

		/// <summary>
		/// Backed by rockerSpeedModifier, which starts at 1; Reset does not touch it.
		/// </summary>
		public float RockerSpeedModifier
		{
			get { return rockerSpeedModifier; }
			set { rockerSpeedModifier = value; }
		}

		public void Reset()
		{
			MoveDirection = Vector3.zero;
			AnimName = null;
			MoveSpeedModifier = 1;
			WeaponTriggerOn = false;
			RollDirection = DirectionType.None;
		}
		private float rockerSpeedModifier     = 1;

	}

	public AttackSettings AttackSetup = new AttackSettings();
	public BaseSettings   BaseSetup   = new BaseSettings();
	public CombatSettings CombatSetup = new CombatSettings();
	public GoapSettings   GoapSetup   = new GoapSettings();
	public StepsSettings  StepsSetup  = new StepsSettings();

	[NonSerialized] public DesiredData Desires = new DesiredData();

	[NonSerialized] public MoveType MoveType = MoveType.None;

	[NonSerialized] public float               Speed = 4f;
	public float Health = 100;
	[NonSerialized] public List<DamageData>    AttackersDamageData = new List<DamageData>();
	/// <summary>
	/// The Frozen entry scales all three Real speed properties; Reset clears the whole dictionary.
	/// </summary>
	public Dictionary<Skill.ESkillImpactType, float>  BuffDatas          = new Dictionary<Skill.ESkillImpactType, float>();

	[NonSerialized] public bool DontUpdate    = true;
	[NonSerialized] public bool ReactOnHits   = true;

	/// <summary>
	/// 射程范围
	/// </summary>
	public float               WeaponRange        = 10;
	/// <summary>
	/// Squared range, e.g. WeaponRange 10 gives 100, so it can be compared with squared distances.
	/// </summary>
	public float               sqrWeaponRange    => WeaponRange * WeaponRange;
	/// <summary>
	/// 近战范围
	/// </summary>
	public float               MeleeRange         = 1;
	public float               sqrMeleeRange    => MeleeRange * MeleeRange;

	/// <summary>
	/// Base speed × Owner.RunSpeedModifier × (1 + Frozen buff). If there is no Frozen entry,
	/// TryGetValue leaves add at 0 and the factor is 1. Example: MaxRunSpeed 4, modifier 1, Frozen
	/// −0.5 gives 4 × 1 × 0.5 = 2.
	/// </summary>
	public float RealMaxRunSpeed {
		get
		{
			float add = 0;
			BuffDatas.TryGetValue(Skill.ESkillImpactType.Frozen, out add); //冻结技能影响速度
			return BaseSetup.MaxRunSpeed * Owner.RunSpeedModifier * (1+add);
		}
	}

	/// <summary>
	/// Uses the run speed modifier as well, so walking scales the same way running does.
	/// </summary>
	public float RealMaxWalkSpeed{
		get
		{
			float add = 0;
			BuffDatas.TryGetValue(Skill.ESkillImpactType.Frozen, out add); //冻结技能影响速度
			return BaseSetup.MaxWalkSpeed * Owner.RunSpeedModifier * (1+add);
		}
	}

	public float RealMaxSprintSpeed {
		get
		{
			float add = 0;
			BuffDatas.TryGetValue(Skill.ESkillImpactType.Frozen, out add); //冻结技能影响速度
			return BaseSetup.MaxSprintSpeed * Owner.RunSpeedModifier * (1+add);
		}
	}

    /// <summary>
    /// Each active action is collected before activeActions.Clear, so none are dropped without
    /// being returned to the factory. The emotions are assigned directly rather than through the
    /// setters, and fire direction and desired rotation are reseeded from the Owner's current
    /// transform.
    /// </summary>
    public void Reset()
    {
	    Desires.Reset();

	    for (int i = 0; i < activeActions.Count; i++)
			ActionDone(activeActions[i]);

		// AiRecon is optional, so it is reset only when present.
		if (AiRecon != null)
		{
			AiRecon.Reset();
		}

	    Health = BaseSetup.MaxHealth;
	    Rage = CombatSetup.RageMin;
	    Dodge = CombatSetup.DodgeMin;
	    Fear = CombatSetup.FearMin;
	    activeActions.Clear();
	    Stop = false;
	    MoveType = MoveType.None;
	    MoveDir = Vector3.zero;
	    FireDir = Owner.Transform.forward;
	    Desires.Rotation = Owner.Transform.rotation;
 	    DangerousEnemy = null;
	    Desires.Gadget = 0;
	    BuffDatas.Clear();
    }

	public void ActionAdd(AgentAction action)
	{
		activeActions.Add(action);
		// Raised after the add, so the handler already sees the action in the active list.
		ActionHandler(action);
	}

	public void SetDodge(float value)
	{
		// Example: with DodgeMin 10 and DodgeMax 30, SetDodge(35) stores 30 and SetDodge(5) stores
		// 10.
		Dodge = Mathf.Clamp(value, CombatSetup.DodgeMin, CombatSetup.DodgeMax);
	}

	public void SetFear(float value)
	{
		Fear = Mathf.Clamp(value, CombatSetup.FearMin, CombatSetup.FearMax);
	}

	public void SetRage(float value)
	{
		Rage = Mathf.Clamp(value, CombatSetup.RageMin, CombatSetup.RageMax);
	}

	public void Update()
	{
		// A dead target is dropped first, so DangerousEnemy never starts from a dead visible
		// target.
		if (VisibleTarget != null && !VisibleTarget.IsAlive)
			VisibleTarget = null;

		Owner.WorldState.SetProperty(PropertyKey.TargetNode, Owner.Position);

		DangerousEnemy = VisibleTarget;

		Fact fact;
		// When nothing is visible, memory is checked in fixed priority: EnemyInjuredMe, then
		// FriendDeath, FriendInjured and EnemyFire. The first valid fact wins and the method
		// returns.
		if (DangerousEnemy == null)
			if ((fact = Owner.Memory.GetValidFact(EventTypes.EnemyInjuredMe)) != null)
			{
				DangerousEnemy = fact.Agent;
				return;
			}
		if (DangerousEnemy == null)
			if ((fact = Owner.Memory.GetValidFact(EventTypes.FriendDeath)) != null)
			{
				DangerousEnemy = fact.Agent;
				return;
			}
		if (DangerousEnemy == null)
			if ((fact = Owner.Memory.GetValidFact(EventTypes.FriendInjured)) != null)
			{
				DangerousEnemy = fact.Agent;
				return;
			}
		if (DangerousEnemy == null)
			if ((fact = Owner.Memory.GetValidFact(EventTypes.EnemyFire)) != null)
			{
				DangerousEnemy = fact.Agent;
				return;
			}
	}

	public void UpdateCombatSetting(AgentAction a)
	{
		// Injury raises fear, rage and dodge. Attack lowers fear and rage but raises dodge. Other
		// action types change nothing. Example: Fear 4 after an attack with FearAttackModificator
		// 10 becomes −6, which is clamped to FearMin 0.
		if (a.Type == AgentActionFactory.Type.Injury)
		{
			SetFear(Fear + CombatSetup.FearInjuryModificator);
			SetRage(Rage + CombatSetup.RageInjuryModificator);
			SetDodge(Dodge + CombatSetup.DodgeInjuryModificator);
		}
		else if (a.Type == AgentActionFactory.Type.Attack)
		{
			SetFear(Fear - CombatSetup.FearAttackModificator);
			SetRage(Rage - CombatSetup.RageAttackModificator);
			SetDodge(Dodge + CombatSetup.DodgeAttackModificator);
		}
	}

	public void UpdateCombatSetting(Fact fact)
	{
		// Only the first fact switches the agent to combat sight values and broadcasts an Alert to
		// enemies through GameZone; after that Alarmed blocks it.
		if (!Alarmed)
		{
			SightRange = BaseSetup.SightRangeInCombat;
			SightFov = BaseSetup.SightFovInCombat;
			Alarmed = true;

			GameZone.Instance.SendFactToEnemies(Owner, null, EventTypes.Alert, 100.0f, 0.2f);
		}

		// Fact types other than these three only trigger the alarm step above.
		switch (fact.Type)
		{
			case EventTypes.FriendInjured:
				SetFear(Fear + CombatSetup.FearFriendInjuryModificator);
				SetRage(Rage + CombatSetup.RageFriendInjuryModificator);
				break;

			case EventTypes.FriendDeath:
				SetFear(Fear + CombatSetup.FearFriendDeathModificator);
				SetRage(Rage + CombatSetup.RageFriendDeathModificator);
				break;

			case EventTypes.EnemyFire:
				// When the enemy is looking at this agent, fear gets half the injury modifier and
				// rage a quarter; otherwise the shares swap. Example: FearInjuryModificator 4 adds
				// 2 when looked at and 1 when not.
				if (Owner.WorldState.GetProperty(PropertyKey.EnemyLookingAtMe).GetBool())
				{
					SetFear(Fear + CombatSetup.FearInjuryModificator * 0.5f);
					SetRage(Rage + CombatSetup.RageInjuryModificator * 0.25f);
				}
				else
				{
					SetFear(Fear + CombatSetup.FearInjuryModificator * 0.25f);
					SetRage(Rage + CombatSetup.RageInjuryModificator * 0.5f);
				}
				break;
		}
	}


	public void PostUpdate()
	{
		// At most one finished action is removed per call. The break stops the loop right after
		// RemoveAt shifts the indices, and any other finished actions are handled on later calls.
		for (int i = 0; i < activeActions.Count; i++)
		{
			if (!activeActions[i].IsActive())
			{
				ActionDone(activeActions[i]);
				activeActions.RemoveAt(i);
				break;
			}
		}
	}

	/// <summary>
	/// Returns the action to the factory; removing it from activeActions is left to the caller.
	/// </summary>
	private void ActionDone(AgentAction action)
	{
		AgentActionFactory.Collect(action);
	}

	/// <summary>
	/// One attacker and the damage it dealt, kept in AttackersDamageData.
	/// </summary>
	public class DamageData
	{
		public Agent Attacker;
		public float Damage;
	}
}

/*
 * Runs a stationary-or-chasing shooter on the same object's Agent, always aiming at the level's
 * current owner from LevelSys. Awake finds the Agent. Activate must run before anything happens,
 * because it loads the attack time and interval ranges from the EnemyAi config row named by the
 * enemy attributes and finds the NavMeshAgent. LateUpdate then works each frame. Out of shoot
 * range but in guard range, or while LevelSys has an enemies target, it may chase with the
 * NavMeshAgent. In shoot range it stops and fires in timed bursts, and Fire queues an attack
 * action on the blackboard.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ComponentBattery : MonoBehaviour 
{
    /// <summary>
    /// Refreshed from LevelSys.Instance.GetCurOwner() by each method that uses it.
    /// </summary>
    private Agent agentTarget;
    private Agent Owner;
    private EnemyAttr enemyAttr;
    private EnemyAi enemyAI;
    private bool bActive = false;
    private NavMeshAgent navMesh = null;
    /// <summary>
    /// Set when StopMove switches off a running NavMeshAgent, so that LateUpdate still allows a
    /// chase later while the NavMeshAgent is disabled.
    /// </summary>
    private bool bNavStopped = false;
    /// <summary>
    /// Timing for burst fire. All times are compared with Time.realtimeSinceStartup, so they ignore
    /// timeScale. beginFireTime opens a window of fireTime seconds.
    /// </summary>
    private class FireData
    {
        public float minTime;
        public float maxTime;
        public float minIntervalTime;
        public float maxIntervalTime;
        public float lastFireTime = 0;
        public float beginFireTime = 0;
        public float fireTime = 3f;
        public float fireInterval = 0.5f;
        public float fireIdleTime = 3f;
    }
    private FireData fireData = new FireData();
	
	public void Activate() 
	{
        bActive = true;

        enemyAttr = Owner.BlackBoard.ModelData.EAttr;
        enemyAI = ConfigDataHelper.GetConfigDataById<EnemyAi>(EnemyAi.tableName, enemyAttr.aiId);

        // Parsed config strings must yield at least two numbers, read as min then max.
        List<float> timePair = Utility.Str2FloatList(enemyAI.attackTime);
        fireData.minTime = timePair[0];
        fireData.maxTime = timePair[1];

        List<float> IntervalTimePair = Utility.Str2FloatList(enemyAI.attackInterval);
        fireData.minIntervalTime = IntervalTimePair[0];
        fireData.maxIntervalTime = IntervalTimePair[1];
        navMesh = Owner.Transform.GetComponent<NavMeshAgent>();

        // Lets the blackboard update again, undoing Deactivate.
        Owner.BlackBoard.DontUpdate = false;
    }

    public void Deactivate()
    {
        bActive = false;

        Owner.BlackBoard.DontUpdate = true;
    }

    protected void Awake()
    {
        Owner = GetComponent<Agent>();
    }

    public bool CanFire()
    {
        // An empty clip marks the weapon unloaded in the world state, even when the method returns
        // false.
        if (Owner.WeaponComponent.GetCurrentWeapon().ClipAmmo == 0)
        {
            Owner.WorldState.SetProperty(PropertyKey.WeaponLoaded, false);
        }
        float currentTime = Time.realtimeSinceStartup;
        // True only when the shot interval has passed, the burst window has ended, the weapon is
        // not busy and the agent can fire.
        if (currentTime - fireData.lastFireTime > fireData.fireInterval 
            && currentTime - fireData.beginFireTime > fireData.fireTime 
            && !Owner.WeaponComponent.GetCurrentWeapon().IsBusy()
            && Owner.CanFire())
            return true;
        return false;
    }

	public bool IsInFireTime()
	{
		// True while fewer than fireTime seconds have passed since beginFireTime.
		float kTotalTime = Time.realtimeSinceStartup - fireData.beginFireTime;
        if (kTotalTime <= fireData.fireTime)
        {
            return true;
        }
		return false;
	}

	public bool IsInGuardDist()
	{
		agentTarget = LevelSys.Instance.GetCurOwner();
		float distance = Math.Abs(Vector3.Distance(Owner.Transform.position, agentTarget.Transform.position));
		// Always false before Activate has loaded enemyAI.
		if (enemyAI!=null && distance<= enemyAI.guardRange)
		{
			return true;
		}
		return false;
	}

    public bool IsInShootDist()
    {
        agentTarget = LevelSys.Instance.GetCurOwner();
        float distance = Math.Abs(Vector3.Distance(Owner.Transform.position, agentTarget.Transform.position));
        if (enemyAI!=null && distance<= enemyAI.attackRange)
        {
            return true;
        }
        return false;
    }

    private void LookAtPos(Vector3 pos)
    {
        Owner.BlackBoard.Desires.FireShotPos = Owner.WeaponComponent.GetCurrentWeapon().ShotTransform.position;
        Owner.BlackBoard.Desires.FireTargetPlace = pos;
    }

    private void LookAtTarget()
    {
        agentTarget = LevelSys.Instance.GetCurOwner();

        Vector3 vecLookDir = agentTarget.Position - Owner.Position;

        Owner.BlackBoard.Desires.FireShotPos = Owner.WeaponComponent.GetCurrentWeapon().ShotTransform.position;
        Owner.BlackBoard.Desires.FireTargetPlace = agentTarget.Position;

        vecLookDir.Normalize();
        // Desired rotation faces the target in full 3D, including any height difference.
        Owner.BlackBoard.Desires.Rotation = Quaternion.LookRotation(vecLookDir);
    }

    private void MoveToPos(Vector3 vecPos, float speed)
    {
        agentTarget = LevelSys.Instance.GetCurOwner();
        // Movement desire copies the target's forward, while the NavMeshAgent does the actual
        // pathing to vecPos.
        Owner.BlackBoard.Desires.MoveDirection = agentTarget.Forward;
        navMesh.speed = speed;
        navMesh.enabled = true;
        navMesh.destination = vecPos;
    }

    private void StopMove()
    {
        if (navMesh != null)
        {
            // Records that this call stopped a running NavMeshAgent.
            if (navMesh.enabled)
                bNavStopped = true;
            navMesh.enabled = false;
            Owner.BlackBoard.Desires.MoveDirection = Vector3.zero;
        }
    }

    protected void LateUpdate()
    {
        // Inactive, dead, or globally stopped AI halts movement each frame.
        if (!bActive || !Owner.IsAlive || AgentBlackBoard.BaseSettings.StopAI)
        {
            StopMove();
            return;
        }
        agentTarget = LevelSys.Instance.GetCurOwner();

        if (!agentTarget.IsAlive)
        {
            Owner.BlackBoard.Desires.WeaponTriggerOn = false;
            return;
        }

        if (!IsInShootDist())
        {
            if (IsInGuardDist() || LevelSys.Instance.GetEnemysTarget() != null)
            {
                // Chase only when a NavMeshAgent exists, is running or was stopped by StopMove,
                // and has a stopping distance under 0.1.
                if (navMesh != null && (navMesh.enabled || bNavStopped) && navMesh.stoppingDistance < 0.1f)
                {
                    LookAtTarget();
                    Vector3 vecTragetPos = Utility_GameObject.AdjustPosition(agentTarget.Transform.position);
                    MoveToPos(vecTragetPos, Owner.BlackBoard.RealMaxRunSpeed);
                }
            }
            Owner.BlackBoard.Desires.WeaponTriggerOn = false;
            return;
        }

        // Inside shoot range, the shooter stands still.
        StopMove();

        float currentTime = Time.realtimeSinceStartup;
        float kTotalTime = currentTime - fireData.beginFireTime;
		Vector3 vecPos = agentTarget.transform.position;
        // Example with fireIdleTime 3 and fireInterval 0.5: a window opened at 100 with fireTime 3
        // fires every frame that Owner.CanFire allows until 103. A new window opens once more than
        // 3.5 seconds have passed since 100. The idle time is counted from the window's start, not
        // its end.
        if (IsInFireTime())
        {
            if (Owner.CanFire())
            {
                Owner.BlackBoard.Desires.FireShotPos = Owner.WeaponComponent.GetCurrentWeapon().ShotTransform.position;
                Owner.BlackBoard.Desires.FireTargetPlace = vecPos;
                Fire();
            }
        }
        else
        {
            if (kTotalTime > fireData.fireIdleTime + fireData.fireInterval)
            {
                fireData.beginFireTime = Time.realtimeSinceStartup;
                // New burst length is drawn from the configured attack time range.
                fireData.fireTime = UnityEngine.Random.Range(fireData.minTime, fireData.maxTime);
                Owner.BlackBoard.Desires.FireShotPos = Owner.WeaponComponent.GetCurrentWeapon().ShotTransform.position;
                Owner.BlackBoard.Desires.FireTargetPlace = vecPos;
                Fire();
            }
            else
            {
                // Between bursts, the aim points still track the target.
                Owner.BlackBoard.Desires.FireShotPos = Owner.WeaponComponent.GetCurrentWeapon().ShotTransform.position;
                Owner.BlackBoard.Desires.FireTargetPlace = vecPos;
            }
        }
    }

    private void Fire()
    {
        fireData.lastFireTime = Time.realtimeSinceStartup;

        AgentActionAttack attackAction = AgentActionFactory.Create(AgentActionFactory.Type.Attack)
            as AgentActionAttack;
        attackAction.FromPos = Owner.BlackBoard.Desires.FireShotPos;
        attackAction.TargetPos = Owner.BlackBoard.Desires.FireTargetPlace;
        // Attack direction is not normalised; it runs from shot position to target.
        attackAction.AttackDir = attackAction.TargetPos - attackAction.FromPos;
        Owner.BlackBoard.ActionAdd(attackAction);
    }
}

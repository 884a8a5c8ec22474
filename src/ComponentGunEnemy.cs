/*
 * Sets up an enemy's AI. Start adds a range-based eye sensor and GOAP actions and goals, then
 * initializes the planner. Activate turns blackboard updates on and copies sight range, weapon
 * range, field of view and patrol stops from the EnemyAi config row named by the model's aiId.
 * Deactivate turns updates off again.
 */
using UnityEngine;

public class ComponentGunEnemy : ComponentEnemy
{
	
	protected override void Start()
	{
		Owner.SensorsComponent.AddSensor( SensorType.EyesAiRange, true);
		Owner.AddGOAPAction(GOAPActionType.WeaponReload);
		Owner.AddGOAPAction(GOAPActionType.LookAtTarget);
		Owner.AddGOAPAction(GOAPActionType.CheckLostEnemy);
		Owner.AddGOAPAction(GOAPActionType.CheckEvent);
		Owner.AddGOAPAction(GOAPActionType.Warning_FireAI);
		Owner.AddGOAPGoal(GOAPGoalType.WeaponReload);
		Owner.AddGOAPGoal(GOAPGoalType.KillTarget);
		Owner.AddGOAPGoal(GOAPGoalType.CheckEvent);
		Owner.AddGOAPGoal(GOAPGoalType.LookAtTarget);
		Owner.BlackBoard.GoapSetup.LookAtTargetDelay = 0.01f;
		Owner.InitializeGOAP();
	}
	
	void OnEnable()
	{
		Owner.BlackBoard.Desires.Rotation = transform.rotation;
	}
	
	protected override void Activate()
	{
		base.Activate();
		Owner.BlackBoard.DontUpdate = false;
		GenAIData();
	}

	void GenAIData()
	{
		EnemyAttr enemyAttr = Owner.BlackBoard.ModelData.EAttr;
		// An aiId of 0 or a missing config row returns early, so the blackboard keeps its existing
		// sight, range and patrol values and InPatrolRange is not set.
		if (enemyAttr.aiId == 0)
		{
			return;
		}
		
		EnemyAi enemyAi = ConfigDataHelper.GetConfigDataById<EnemyAi>(EnemyAi.tableName, enemyAttr.aiId);
		if (enemyAi == null)
		{
			return;
		}
		
		Owner.BlackBoard.SightRange = enemyAi.guardRange;
		Owner.BlackBoard.WeaponRange = enemyAi.attackRange;
		Owner.BlackBoard.SightFov = enemyAi.viewFOV;
		
		//patrol point
		Owner.BlackBoard.StayPoints = Utility.Str2IntList(enemyAi.patrolStayPoint);
		Owner.BlackBoard.StayTimes = Utility.Str2FloatList(enemyAi.patrolStayTime);
		
		Owner.BlackBoard.GoapSetup.PatrolDelay = 0.1f;
		
		Owner.WorldState.SetProperty(PropertyKey.InPatrolRange, true);
	}
	
	protected override void Deactivate()
	{
		base.Deactivate();
		Owner.BlackBoard.DontUpdate = true;
	}
}

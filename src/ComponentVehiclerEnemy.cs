/// <summary>
/// Configures a vehicle enemy's AI. Start adds a sight sensor, GOAP actions including firing and
/// closing to weapon range, and matching goals, then initializes the planner. Activate reloads
/// sight, weapon range, field of view and patrol stops from the EnemyAi config row for the model's
/// aiId. OnEnable seeds the desired rotation from the current transform.
/// </summary>
public class ComponentVehiclerEnemy : ComponentEnemy {

	protected override void Start()
	{
		Owner.SensorsComponent.AddSensor( SensorType.EyesAi, true);
		Owner.AddGOAPAction(GOAPActionType.WeaponReload);
		Owner.AddGOAPAction(GOAPActionType.FireAI);
		Owner.AddGOAPAction(GOAPActionType.LookAtTarget);
		Owner.AddGOAPAction(GOAPActionType.CheckLostEnemy);
		Owner.AddGOAPAction(GOAPActionType.CheckEvent);
		Owner.AddGOAPAction(GOAPActionType.GotoWeaponRange);
		Owner.AddGOAPGoal(GOAPGoalType.WeaponReload);
		Owner.AddGOAPGoal(GOAPGoalType.KillTarget);
		Owner.AddGOAPGoal(GOAPGoalType.CheckEvent);
		Owner.AddGOAPGoal(GOAPGoalType.LookAtTarget);
		Owner.InitializeGOAP();
	}
	
	void OnEnable()
	{
		Owner.BlackBoard.Desires.Rotation = transform.rotation;
	}
	
	protected override void Activate()
	{
		base.Activate();
		GenAIData();
	}
	
	void GenAIData()
	{		
		EnemyAttr enemyAttr = Owner.BlackBoard.ModelData.EAttr;
		// An aiId of 0 or a missing config row returns early and leaves the blackboard's values as
		// they were.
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
	}
}

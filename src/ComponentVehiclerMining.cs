/// <summary>
/// Runs a vehicle that follows path points and acts as the enemies' target. Start gives it only a
/// path-point action and a patrol goal. Activate loads AI config, enables blackboard updates and
/// registers it with LevelSys as the enemies' target; Deactivate undoes both. Update clears that
/// target when the world state holds a Died event, and UpdateCombatSetting is overridden to do
/// nothing.
/// </summary>
public class ComponentVehiclerMining : ComponentEnemy {
	protected override void Start()
	{
		Owner.AddGOAPAction(GOAPActionType.GotoPathPoint);
		Owner.AddGOAPGoal(GOAPGoalType.Patrol);
		Owner.InitializeGOAP();
	}

	void OnEnable()
	{
		Owner.BlackBoard.Desires.Rotation = transform.rotation;
	}
	
	protected override void Update()
	{
		var eventProperty = Owner.WorldState.GetProperty(PropertyKey.Event);
		if (eventProperty != null)
		{
			var eventValue = eventProperty.GetEvent();
			// This is checked every frame, and the target is cleared only if LevelSys still has
			// one.
			if (eventValue == EventTypes.Died)
			{
				if (LevelSys.Instance.GetEnemysTarget() != null)
				{
					LevelSys.Instance.SetEnemysTarget(null);
				}
			}
		}
	}

	void GenAIData()
	{
		EnemyAttr enemyAttr = Owner.BlackBoard.ModelData.EAttr;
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
	
	protected override void Activate()
	{
		base.Activate();
		GenAIData();
		Owner.BlackBoard.DontUpdate = false;
		LevelSys.Instance.SetEnemysTarget(Owner);
	}

	protected override void Deactivate()
	{
		base.Deactivate();
		Owner.BlackBoard.DontUpdate = true;
		LevelSys.Instance.SetEnemysTarget(null);
	}

	protected override void UpdateCombatSetting(){}
}

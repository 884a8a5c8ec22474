/// <summary>
/// The AI of a player-like opponent in PvP: it looks for the nearest rival (EyesAiRobot), always
/// fights, strafes while shooting and fights back. Its aim, strafing and fight-back figures come
/// from its PvpEnemyAi row (the model's aiId).
/// </summary>
public class ComponentRobot : ComponentEnemy
{
    protected override void Start()
    {
        Owner.SensorsComponent.AddSensor(SensorType.EyesAiRobot, true);
        Owner.AddGOAPAction(GOAPActionType.WeaponReload);
        Owner.AddGOAPAction(GOAPActionType.FindTarget);
        Owner.AddGOAPAction(GOAPActionType.AwaysFight);
        Owner.AddGOAPAction(GOAPActionType.RotateShoot);
        Owner.AddGOAPAction(GOAPActionType.FightBack);
        Owner.AddGOAPGoal(GOAPGoalType.WeaponReloadAI);
        Owner.AddGOAPGoal(GOAPGoalType.FindTarget);
        Owner.AddGOAPGoal(GOAPGoalType.AwaysFight);
        Owner.AddGOAPGoal(GOAPGoalType.RotateShoot);
        Owner.AddGOAPGoal(GOAPGoalType.FightBack);
        Owner.InitializeGOAP();

        // The robot replaces an enemy's AI after the enemy was activated.
        Owner.GameObject.SendMessage("Activate");
    }

    protected override void Activate()
    {
        Owner.WorldState.SetProperty(PropertyKey.FightBack, false);
        Owner.WorldState.SetProperty(PropertyKey.BeAttacked, false);
        RoleAttr model = Owner.BlackBoard.ModelData;
        if (model == null || model.EAttr == null || model.EAttr.aiId == 0)
        {
            return;
        }

        PvpEnemyAi ai = ConfigDataHelper.GetConfigDataById<PvpEnemyAi>(PvpEnemyAi.tableName, model.EAttr.aiId);
        if (ai == null)
        {
            return;
        }

        AgentBlackBoard bb = Owner.BlackBoard;
        bb.WeaponRange = ai.attackRange;
        bb.rotateShootRate = ai.rotateShootRate;
        bb.rotateRadius = ai.rotateRadius;
        bb.rotateShootTime = ai.rotateShootTime;
        bb.hitRate = ai.hitRate;
        bb.maxDevAngle = ai.maxDevAngle;
        bb.MoveHitRate = ai.MoveHitRate;
        bb.MoveMaxDevAngle = ai.MoveMaxDevAngle;
        bb.fightBackRate = ai.fightBackRate;
        bb.fightBackMaxAngle = ai.fightBackMaxangle;
        bb.fightBackDis = ai.fightBackDis;
        bb.fightBackCD = ai.fightBackCD;
        bb.pvpSightFov = ai.pvpSightFov;
        bb.pvpSightDis = ai.pvpSightDis;
        bb.findVisibleEnemy = ai.findVisibleEnemy;
        bb.RobotCDTime = ai.RobotCDTime;
    }
}

using UnityEngine;

/// <summary>
/// The AI of a shooting enemy. Start registers its senses and its GOAP actions and goals (the
/// enemy kinds override it with their own); Activate, sent when it is spawned, takes the combat
/// settings (UpdateCombatSetting); each frame it aims at the target it sees.
/// </summary>
public class ComponentEnemy : MonoBehaviour
{
    protected Agent Owner { get; private set; }

    protected virtual void Awake()
    {
        Owner = GetComponent<Agent>();
    }

    protected virtual void Start()
    {
        Owner.SensorsComponent.AddSensor(SensorType.EyesAi, true);
        Owner.AddGOAPAction(GOAPActionType.WeaponReload);
        // A fighter with skills (a SkillLauncher, as a boss has) casts them where the others fire.
        Owner.AddGOAPAction(GetComponent<SkillLauncher>() != null ? GOAPActionType.ReleaseSkill : GOAPActionType.FireAI);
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

    protected virtual void Activate()
    {
        UpdateCombatSetting();
    }

    /// <summary>
    /// Sight range and angle and weapon range from the model's EnemyAi row; a model without an
    /// aiId, or a missing row, keeps the blackboard's values.
    /// </summary>
    protected virtual void UpdateCombatSetting()
    {
        RoleAttr model = Owner.BlackBoard.ModelData;
        if (model == null || model.EAttr == null || model.EAttr.aiId == 0)
        {
            return;
        }

        EnemyAi enemyAi = ConfigDataHelper.GetConfigDataById<EnemyAi>(EnemyAi.tableName, model.EAttr.aiId);
        if (enemyAi == null)
        {
            return;
        }

        Owner.BlackBoard.SightRange = enemyAi.guardRange;
        Owner.BlackBoard.SightFov = enemyAi.viewFOV;
        Owner.BlackBoard.WeaponRange = enemyAi.attackRange;
    }

    protected virtual void Deactivate()
    {
        Owner.BlackBoard.Desires.WeaponTriggerOn = false;
    }

    protected virtual void Update()
    {
        if (!Owner.IsAlive || Owner.BlackBoard.DontUpdate)
            return;

        Agent target = Owner.BlackBoard.VisibleTarget;
        if (target != null)
        {
            Owner.BlackBoard.Desires.FireTargetPlace = target.ChestPosition;
        }

        WeaponBase weapon = Owner.WeaponComponent != null ? Owner.WeaponComponent.GetCurrentWeapon() : null;
        if (weapon != null && weapon.ShotTransform != null)
        {
            Owner.BlackBoard.Desires.FireShotPos = weapon.ShotTransform.position;
            Vector3 dir = Owner.BlackBoard.Desires.FireTargetPlace - weapon.ShotTransform.position;
            Owner.BlackBoard.FireDir = dir == Vector3.zero ? weapon.ShotTransform.forward : dir.normalized;
        }
    }
}

/// <summary>
/// Counts enemy kills and head-shot kills by listening for the messenger's enemy-death message.
/// Initialize zeroes both counters and subscribes the handlers, and Uninitialize removes the same
/// handlers, so the two calls are meant to pair. A death counts as a head shot only when the death
/// action's body part is Head. The clearance handler leaves the counters unchanged.
/// </summary>
public class BattleStatisComp : ModeCompBase 
{
    private int KillEnemyCount = 0;
    private int HeadShotCount = 0;

	public BattleStatisComp() 
	{
	}

	public override void Initialize() 
	{
		base.Initialize();
		m_type = ModeComponentType.COMP_STATISTICS;
        KillEnemyCount = 0;
        HeadShotCount = 0;
        Messenger.AddListener<Agent, AgentActionDeath>("MSG_ENEMY_DEATH", OnEnemyDeath);
        Messenger.AddListener<bool>("MSG_LEVEL_CLEARANCE", OnEndClearance);
	}

	public override void Uninitialize() 
	{
        Messenger.RemoveListener<Agent, AgentActionDeath>("MSG_ENEMY_DEATH", OnEnemyDeath);
        Messenger.RemoveListener<bool>("MSG_LEVEL_CLEARANCE", OnEndClearance);
	}

    private void OnEndClearance(bool win)
    {
    }

    private void OnEnemyDeath(Agent dead, AgentActionDeath actionDeath)
    {
        KillEnemyCount++;
        HeadShotCount += (actionDeath.BodyPart == BodyPart.Head) ? 1 : 0;
    }
}

// The first commit names the one agent-type enum three ways: the field type EAgentType (Agent,
// UIBattle, UIHUDRoot), AgentType (WeaponLauncher) and Agent.AgentTypes (ComponentWeaponsOwner).
// All three are this enum.
global using EAgentType = Agent.AgentTypes;
global using AgentType = Agent.AgentTypes;

public abstract partial class Agent
{
    /// <summary>
    /// Set on the prefab. The locally played human is Player; Human is the same value.
    /// </summary>
    public enum AgentTypes
    {
        Player = 0,
        Human = Player,
        Enemies = 1,
        Objects = 2,
        Tank = 3,
    }
}

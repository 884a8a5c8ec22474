/*
 * Builds a player and an enemy that has fire and turn actions and a kill goal, then sets the
 * world-state facts by hand instead of sensing them. Each test steps frames and checks which goal
 * becomes active, when the trigger comes on, how long a failed goal waits before it can be picked
 * again, and when a remembered fact takes effect and is forgotten. FramesUntilFiring stops at a
 * cap, so a plan that never fires cannot hang a test.
 */
using System.IO;
using UnityEngine;
using Xunit;

// The enemies' planner as Agent runs it each frame (AgentHuman.LateUpdate -> UpdateAgent).
public class GOAPTests
{
    /// <summary>
    /// Shared by all tests; Setup overwrites both each time.
    /// </summary>
    static AgentHuman player, enemy;

    static AgentHuman Spawn(string name, Agent.AgentTypes type, Vector3 position)
    {
        GameObject go = new GameObject(name);
        go.transform.position = position;
        AgentHuman agent = go.AddComponent<AgentHuman>();
        agent.AgentType = type;
        agent.Activate();
        return agent;
    }

    // An enemy that shoots (FireAI) after turning to its target (LookAtTarget), with the player
    // behind it, in sight, in range and the weapon loaded.
    static void Setup(bool facingTarget)
    {
        Headless.Init(Path.GetTempPath(), Path.GetTempPath());
        // The player is at z = -10 behind the enemy, which faces +z, so turning toward it means
        // aiming along Vector3.back.
        player = Spawn("player", Agent.AgentTypes.Human, new Vector3(0, 0, -10));
        enemy = Spawn("enemy", Agent.AgentTypes.Enemies, Vector3.zero);
        enemy.AddGOAPAction(GOAPActionType.FireAI);
        enemy.AddGOAPAction(GOAPActionType.LookAtTarget);
        enemy.AddGOAPGoal(GOAPGoalType.KillTarget);
        // Called after the actions and goal are added, so the planner can use them.
        enemy.InitializeGOAP();
        enemy.WorldState.SetProperty(PropertyKey.SeeEnemy, true);
        enemy.WorldState.SetProperty(PropertyKey.InWeaponRange, true);
        // LookingAtTarget alone decides whether LookAtTarget has to run before FireAI.
        enemy.WorldState.SetProperty(PropertyKey.LookingAtTarget, facingTarget);
        enemy.BlackBoard.VisibleTarget = player;
    }

    // Runs frames until the enemy pulls the trigger; FireAI aims with a weapon from the next frame
    // on, which these agents do not carry.
    static int FramesUntilFiring(int max)
    {
        int n = 0;
        // Returns max if the trigger never comes on, so callers check the trigger separately.
        while (!enemy.BlackBoard.Desires.WeaponTriggerOn && n < max)
        {
            Headless.Step();
            n++;
        }
        return n;
    }

    [Fact]
    public void WithATargetInSightTheEnemyPlansToTurnThenFire()
    {
        Setup(facingTarget: false);
        // One step picks the goal and starts the turn; the trigger stays off until LookAtTarget is
        // done.
        Headless.Step();
        GOAPGoal kill = enemy.GetGOAPGoal(GOAPGoalType.KillTarget);
        Assert.True(kill.Active);
        Assert.False(enemy.BlackBoard.Desires.WeaponTriggerOn);
        Vector3 aim = enemy.BlackBoard.Desires.Rotation * Vector3.forward;
        // The desired facing is within 1 degree of back, toward the player.
        Assert.True(Vector3.Angle(aim, Vector3.back) < 1f);

        int frames = FramesUntilFiring(120);
        Assert.True(enemy.BlackBoard.Desires.WeaponTriggerOn);
        Assert.True(frames <= 70);              // turned, or gave up turning after 1 s
        Assert.True(kill.Active);
    }

    [Fact]
    public void OutOfRangeWithNoWayToCloseInTheFightGoalIsNotPicked()
    {
        Setup(facingTarget: true);
        // No action can make InWeaponRange true, so no plan reaches the kill goal.
        enemy.WorldState.SetProperty(PropertyKey.InWeaponRange, false);
        Headless.RunFrames(10);
        Assert.False(enemy.GetGOAPGoal(GOAPGoalType.KillTarget).Active);
        Assert.False(enemy.BlackBoard.Desires.WeaponTriggerOn);
    }

    [Fact]
    public void AFailedGoalIsNotPickedAgainBeforeItsDisableTime()
    {
        Setup(facingTarget: true);
        // Already facing the target, FireAI pulls the trigger on the first step.
        Assert.Equal(1, FramesUntilFiring(5));
        GOAPGoal kill = enemy.GetGOAPGoal(GOAPGoalType.KillTarget);

        enemy.BlackBoard.VisibleTarget = null;      // FireAI is no longer valid: the plan fails
        Headless.Step();
        Assert.False(kill.Active);
        Assert.False(enemy.BlackBoard.Desires.WeaponTriggerOn);

        enemy.BlackBoard.VisibleTarget = player;
        float failed = Time.timeSinceLevelLoad;
        FramesUntilFiring(400);
        Assert.True(kill.Active);
        float delay = enemy.BlackBoard.GoapSetup.KillTargetDelay;
        // The time from the failure to firing again must be KillTargetDelay, within 0.01 s under
        // and 0.05 s over.
        Assert.InRange(Time.timeSinceLevelLoad - failed, delay - 0.01f, delay + 0.05f);
    }

    [Fact]
    public void AFactCountsAfterItsDelayAndIsForgottenAfterItsLifetime()
    {
        Setup(facingTarget: true);
        enemy.BlackBoard.VisibleTarget = null;
        enemy.BlackBoard.Alarmed = true;            // no level around to alarm
        enemy.AddFactToMemory(EventTypes.EnemyInjuredMe, player, 1f, 0.5f);
        // The event shows in the world state at once, before the delay has passed.
        Assert.Equal(EventTypes.EnemyInjuredMe, enemy.WorldState.GetProperty(PropertyKey.Event).GetEvent());

        // The three waits land before the delay, after it, and past the lifetime.
        Headless.RunFrames(20);
        Assert.NotNull(enemy.Memory.GetFact(EventTypes.EnemyInjuredMe));
        Assert.Null(enemy.BlackBoard.DangerousEnemy);
        Headless.RunFrames(20);
        Assert.Same(player, enemy.BlackBoard.DangerousEnemy);
        Headless.RunFrames(25);
        Assert.Null(enemy.Memory.GetFact(EventTypes.EnemyInjuredMe));
    }
}

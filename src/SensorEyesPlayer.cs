/*
 * Proximity sensor for the player's agent. While the owner is visible, SeeEnemy becomes true if
 * any living, non-friendly agent in GameZone's enemy list is closer than EyeRange, and false
 * otherwise.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 看到敌人，根据包围范围计算是否看到敌人
/// 输出参数：看到敌人
/// </summary>
public class SensorEyesPlayer : SensorBase
{
    // 敌人盯住玩家的范围
    private float eyeRange = 6.0f;
    /// <summary>
    /// The setter keeps this equal to eyeRange squared so Update can compare squared distances; 36
    /// matches the default range of 6.
    /// </summary>
    private float sqrEyeRange = 36;
    public float EyeRange
    {
        get { return eyeRange; }
        set
        {
            eyeRange = value;
            sqrEyeRange = eyeRange * eyeRange;
        }
    }
    
    public SensorEyesPlayer(Agent agent) : base(agent)
    {
    }

    public override void Reset()
    {
    }

    public override void Update()
    {
        // An invisible owner skips the update entirely, leaving SeeEnemy at its last value.
        if (!Owner.IsVisible)
        {
            return;
        }

        if (GameZone.Instance == null)
        {
            Owner.WorldState.SetProperty(PropertyKey.SeeEnemy, false);
            return;
        }

        List<Agent> enemies = GameZone.Instance.Enemies;
        for (int i = 0, len = enemies.Count; i < len; i++)
        {
            Agent enemy = enemies[i];
            if (enemy.IsAlive && !enemy.IsFriend(Owner))
            {
                // The comparison is strict: an enemy at 5 (25 < 36) is seen, while one at exactly
                // 6 (36) is not.
                if ((Owner.Position - enemy.Position).sqrMagnitude < sqrEyeRange)
                {
                    Owner.WorldState.SetProperty(PropertyKey.SeeEnemy, true);
                    return;
                }
            }
        }
        Owner.WorldState.SetProperty(PropertyKey.SeeEnemy, false);
    }
}

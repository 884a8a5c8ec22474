/*
 * Incrementally surveys positions around the agent while a dangerous enemy is known. Each Update
 * samples one of MaxPosition evenly spaced directions and traces a NavMesh ray Distance along it.
 * It stores the reported point, its distance, whether the enemy is visible from it, and its
 * distance to the nearest enemy in AiRecon.Positions. posIndex advances by one per update and
 * wraps, so a full circle takes MaxPosition updates.
 */
using UnityEngine;

public class SensorPosition : SensorBase
{
    private NavMeshHit navMeshHit;
    /// <summary>
    /// Slot sampled this update; Reset restarts the sweep at slot 0.
    /// </summary>
    private int posIndex;
    public SensorPosition(Agent agent) : base(agent)
    {
        navMeshHit = new NavMeshHit();
    }
    public override void Reset()
    {
        posIndex = 0;
    }
    public override void Update()
    {
        if (!Owner.BlackBoard.Stop)
        {
            if (Owner.BlackBoard.DangerousEnemy != null)
            {
                // Example: MaxPosition 8 and posIndex 2 give an angle of π/2, so the offset is (0,
                // 0, 1), straight along +Z.
                float angle = 2f * Mathf.PI / Owner.BlackBoard.AiRecon.MaxPosition * posIndex;      //算算每一份的弧度值
                var offset = new Vector3(Mathf.Cos(angle), 0, Mathf.Sin(angle));
                NavMesh.Raycast(Owner.Position, Owner.Position + Owner.BlackBoard.AiRecon.Distance * offset, out navMeshHit, Owner.NavMeshAgent.areaMask);
                Vector3 t = Owner.BlackBoard.AiRecon.Positions[posIndex].Position - navMeshHit.position;
                // A slot is refreshed only when its point moves by more than 1, so smaller shifts
                // keep the old visibility and distance data.
                if (t.magnitude > 1f)
                {
                    Owner.BlackBoard.AiRecon.Positions[posIndex].Position = navMeshHit.position;
                    Owner.BlackBoard.AiRecon.Positions[posIndex].Distance = navMeshHit.distance;
                    // A zero NavMesh distance leaves the slot marked as not seeing the enemy.
                    if (Owner.BlackBoard.DangerousEnemy != null && Owner.BlackBoard.AiRecon.Positions[posIndex].Distance > 0)
                    {
                        bool visible = true;
                        // Line of sight is traced from 1.5 above the point to the enemy's target
                        // transform. Any non-trigger hit other than the owner's own collider
                        // blocks it.
                        Vector3 temp = Owner.BlackBoard.DangerousEnemy.TransformTarget.position - (navMeshHit.position + 1.5f * Vector3.up);
                        Ray ray = new Ray(navMeshHit.position + 1.5f * Vector3.up, temp.normalized);
                        RaycastHit[] hits = Physics.RaycastAll(ray, temp.magnitude, ObjectLayerMask.SensorMask);
                        for (int i = 0; i < hits.Length; i++) 
                        {
                            if (!hits[i].collider.isTrigger && hits[i].collider != Owner.Transform.GetComponent<Collider>()) 
                            {
                                visible = false;
                                break;
                            }
                        }
                        Owner.BlackBoard.AiRecon.Positions[posIndex].SeeEnemy = visible;
                    }
                    else
                    {
                        Owner.BlackBoard.AiRecon.Positions[posIndex].SeeEnemy = false;
                    }
                    Owner.BlackBoard.AiRecon.Positions[posIndex].DistanceToNearestEnemy = GameZone.Instance.GetDistanceToNearestEnemy(Owner.BlackBoard.AiRecon.Positions[posIndex].Position, Owner);
                }
                posIndex++;
                if (posIndex == Owner.BlackBoard.AiRecon.MaxPosition)
                {
                    posIndex = 0;
                }
            }
        }
    }
}

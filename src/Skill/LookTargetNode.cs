/*
 * Turns either the owner or a stored Transform to face a target point on the horizontal plane,
 * then ends on the next Update.
 */
using UnityEngine;

namespace Skill
{
    public class LookTargetNode : SkillNode
    {
        //输入参数key，根节点
        public string inputTeleportNodeSDKey;
        //输入参数key，瞄准点
        public string inputTargetPosRTKey;
        
        /// <summary>
        /// 瞬移位置；原始位置
        /// </summary>
        Transform Node;

        protected override void Begin()
        {
            base.Begin();
            //瞬移节点或角色自身Transform
            if (string.IsNullOrEmpty(inputTeleportNodeSDKey))
            {
                // For the owner the turn goes through the blackboard's rotation desire instead of
                // setting the transform directly.
                Node = Owner.Transform;
            
                //瞄准方向
                Vector3 targetPos = (Vector3)RuntimeAttr[inputTargetPosRTKey];
                Vector3 targetForward = targetPos - Node.position;
                // Projecting onto the ground plane drops the height difference, so a target above
                // or below changes only the heading.
                targetForward = Vector3.ProjectOnPlane(targetForward, Vector3.up);
                Owner.BlackBoard.Desires.Rotation.SetLookRotation(targetForward.normalized);
            }
            else
            {
                // This Transform comes from Attr rather than RuntimeAttr and is rotated
                // immediately by setting its forward.
                Node = Attr[inputTeleportNodeSDKey] as Transform;

                //瞄准方向
                Vector3 targetPos = (Vector3)RuntimeAttr[inputTargetPosRTKey];
                Vector3 targetForward = targetPos - Node.position;
                targetForward = Vector3.ProjectOnPlane(targetForward, Vector3.up);
                Node.forward = targetForward.normalized;
            }
        }

        public override void Update()
        {
            End();
        }

        protected override void End()
        {
            base.End();
        }
    }
}

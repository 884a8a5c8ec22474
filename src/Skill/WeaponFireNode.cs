/*
 * Fires the owner's weapon from a muzzle transform in the shared attributes toward a position in
 * the runtime attributes. It does this by queuing an attack action on the owner's blackboard
 * instead of attacking directly. The node ends on its first Update.
 */
using UnityEngine;

namespace Skill
{

    public class WeaponFireNode : SkillNode
    {
        public string inputMuzzleTransSDKey;
        public string inputMuzzleTarPosRTKey;
        public int weaponId;
        private Transform muzzle;
        private Vector3 targetPos;

        protected override void Begin()
        {
            base.Begin();
            muzzle = Attr[inputMuzzleTransSDKey] as Transform;
            targetPos = (Vector3) RuntimeAttr[inputMuzzleTarPosRTKey];
            // weaponId 0 keeps whichever weapon is currently active.
            if (weaponId != 0)
            {
                Owner.WeaponComponent.ActiveWeapon(weaponId);
            }

            //不能直接攻击，这里只是因为技能释放是由角色发出的，会出现与角色AI冲突的computer的问题
            var action = AgentActionFactory.Create(AgentActionFactory.Type.Attack) as AgentActionAttack;
            action.FromPos = muzzle.position;
            // AttackDir is not normalized, so its length is the distance from the muzzle to the
            // target.
            action.AttackDir = targetPos - muzzle.position;
            action.TargetPos = targetPos;

            Owner.BlackBoard.ActionAdd(action);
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

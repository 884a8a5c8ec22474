/*
 * Applies a skill's effect to the agent stored under targetAgentSTKey. For HP impacts, it calls
 * TakeDamage with the negated impact value when the target passes the team filter. When the target
 * is the locally owned agent, it can also broadcast a full-screen UI effect. The node ends on its
 * first Update.
 */
namespace Skill
{
    public class SkillImpactNode : SkillNode
    {
        public enum EAffectType
        {
            Bad = 0,
            Good,
            Self,
            All
        }

        public string targetAgentSTKey;

        public ESkillImpactType skillImpact;
        public SkillImpactNode.EAffectType affectType;

        /// <summary>
        ///     全屏UI特效类型
        /// </summary>
        public UIEfxType uiEfxType = UIEfxType.None;

        public float uiEfxShowTime;

        public float impactValue;

        private Agent target;

        protected override void Begin()
        {
            base.Begin();

            target = RuntimeAttr[targetAgentSTKey] as Agent;

            // A skill config on the graph overrides the impact type and value set on the node.
            if (skill.SkillConfig != null)
            {
                var info = skill.SkillConfig;
                skillImpact = (ESkillImpactType)info.impactType;
                impactValue = info.impactValue;
            }

            if (skillImpact == ESkillImpactType.HP)
            {
                if (CheckAffect())
                {
                    // The value is negated, so a positive impactValue gives negative damage. For
                    // example, impactValue 20 passes -20.
                    target.TakeDamage(Owner, -impactValue, DamageType.Normal, DamageWayType.Normal, target.Position,
                        UnityEngine.Vector3.zero,0,0, BodyPart.Body, false);
                }
            }

            // The UI effect does not depend on the team filter or on the impact type.
            if (uiEfxType != UIEfxType.None && target.IsOwner)
            {
                Messenger.Broadcast("MSG_PLAY_UI_FULLSCREEN_EFX", uiEfxType, this.uiEfxShowTime);
            }
        }

        /// <summary>
        ///     判断是否影响
        /// </summary>
        private bool CheckAffect()
        {
            // Bad affects only other teams, Good only the same team, and Self only the owner; All,
            // and any other value, passes.
            if (affectType == EAffectType.Bad)
            {
                return Owner.Team != target.Team;
            }
            else if (affectType == EAffectType.Good)
            {
                return Owner.Team == target.Team;
            }
            else if (affectType == EAffectType.Self)
            {
                return Owner == target;
            }

            return true;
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

/*
 * Builds an early-warning action from runtime attributes and the configured shape, queues it on
 * the owner's blackboard and broadcasts it as "MSG_EARLYWARNING", then ends on the next Update.
 */
using UnityEngine;

namespace Skill
{
    public class EarlyWarningSkillNode : SkillNode
    {
        //输入参数key，预警开始的位置
        public string inputKey;
        //输入参数key，预警方向
        public string inputDirKey;

        //预警半径长
        public float EarlyWarningRadiusX;
        //预警半径宽
        public float EarlyWarningRadiusZ;
        //预警类型
        public EarlyWarningType EarlyWarningType;
        //预警的时长
        public float EarlyWarningTime;

        protected override void Begin()
        {
            base.Begin();
            // An earlier node must already have stored a Vector3 under inputKey; the cast takes
            // that value as it is.
            Vector3 warningPos = (Vector3)RuntimeAttr[inputKey];
            // With no inputDirKey the warning faces the owner's forward direction.
            Vector3 warningDir = Owner.Forward;
            if(!string.IsNullOrEmpty(inputDirKey))
            {
                warningDir = (Vector3)RuntimeAttr[inputDirKey];
            }
            AgentActionEarlyWarning action = AgentActionFactory.Create(AgentActionFactory.Type.EarlyWarning) as AgentActionEarlyWarning;
            action.EarlyWarningPoint = warningPos;
            action.EarlyWarningRadiusX = EarlyWarningRadiusX;
            action.EarlyWarningRadiusZ = EarlyWarningRadiusZ;
            action.EarlyWarningDir = warningDir;
            action.EarlyWarningType = EarlyWarningType;
            action.EarlyWarningTime = EarlyWarningTime;
            Owner.BlackBoard.ActionAdd(action);
            // The same action object is queued on the blackboard and sent to listeners, so both
            // see identical settings.
            Messenger.Broadcast<AgentActionEarlyWarning>("MSG_EARLYWARNING", action);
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

/*
 * Reads a transform from the shared attributes and writes its position into the runtime
 * attributes, along with its forward when outputForwardKey is set. It then ends at once, so the
 * next nodes receive these values.
 */
using UnityEngine;

namespace Skill
{
    /// <summary>
    ///     从Transform取出位置和朝向，供其他技能节点使用
    /// </summary>
    public class TransformToPosNode : SkillNode
    {
        public string inputTransfomKey;
        public string outputPosKey;
        public string outputForwardKey;

        protected override void Begin()
        {
            base.Begin();
            Transform trans = (Transform)Attr[inputTransfomKey];
            RuntimeAttr[outputPosKey] = trans.position;
            // Forward is optional; leaving the key empty writes only the position.
            if (!string.IsNullOrEmpty(outputForwardKey))
            {
                RuntimeAttr[outputForwardKey] = trans.forward;
            }

            End();
        }

        public override void Update()
        {
        }

        protected override void End()
        {
            base.End();
        }
    }
}

/*
 * Moves a transform to the position stored under inputPosRTKey. It uses the owner's own transform
 * when no key is set, and otherwise a transform from the shared attributes. The node ends on the
 * next Update.
 */
using UnityEngine;

namespace Skill
{
    public class TeleportNode : SkillNode
    {
        public string inputTeleportNodeSDKey;
        public string inputPosRTKey;
        Transform Node;

        protected override void Begin()
        {
            base.Begin();
            if (string.IsNullOrEmpty(inputTeleportNodeSDKey))
            {
                Node = Owner.Transform;
            }
            else
            {
                Node = Attr[inputTeleportNodeSDKey] as Transform;
            }

            Node.position = (Vector3)RuntimeAttr[inputPosRTKey];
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

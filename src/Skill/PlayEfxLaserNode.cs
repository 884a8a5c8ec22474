/*
 * Grows a laser effect from a start point toward a target over launchTotalTime, and moves a hit
 * effect along with the beam's end. Each Update re-anchors the beam on a live Transform and
 * interpolates the end point. When SynergyNode is set, the end point goes under outKey, this
 * node's runtime attributes are copied into that node, and it is executed, so it runs once per
 * frame. End hides both instances and parks them far below the scene for reuse.
 */
using UnityEngine;
using NodeInspector;

namespace Skill
{
    public class PlayEfxLaserNode : SkillNode
    {
        //输入参数key，起始位置
        public string inputInitTransSDKey;
        //输入参数key，初始位置
        public string inputInitPosRTKey;
        //输入参数key，发射位置
        public string inputTargetPosRTKey;
        //输入参数key
        public string outKey;
        //弹道发射的耗时
        public float launchTotalTime;
        public GameObject runEfx;
        public GameObject hitEfx;

        [OneWay]
        public SkillNode SynergyNode;

        [System.NonSerialized]
        private LaserBeam Laser;
        private Transform initTrans;
        private Vector3 initPos;
        private Vector3 targetPos;
        private Vector3 currEndPos;
        private float delayTime;

        private GameObject runEfxInstance;
        private GameObject hitEfxInstance;

        protected override void Begin()
        {
            base.Begin();
            // Both instances are created once and reused across later casts.
            if (Laser == null || runEfxInstance == null)
            {
                runEfxInstance = GameObject.Instantiate(runEfx);
                Laser = runEfxInstance.GetComponentInChildren<LaserBeam>();
                hitEfxInstance = GameObject.Instantiate(hitEfx);
            }
            initTrans = Attr[inputInitTransSDKey] as Transform;
            initPos = (Vector3)RuntimeAttr[inputInitPosRTKey];
            targetPos = (Vector3)RuntimeAttr[inputTargetPosRTKey];
            runEfxInstance.transform.position = initTrans.position;
            currEndPos = initPos;
            delayTime = launchTotalTime;
            runEfxInstance.SetActive(true);
            hitEfxInstance.SetActive(true);
        }

        public override void Update()
        {
            //弹道处理
            runEfxInstance.transform.position = initTrans.position;
            // Example: launchTotalTime 2 with 0.5 s left gives t 0.75, three quarters of the way
            // from initPos to targetPos.
            currEndPos = Vector3.Lerp(initPos, targetPos, (launchTotalTime - delayTime) / launchTotalTime);
            hitEfxInstance.transform.forward = (currEndPos - initPos).normalized;
            runEfxInstance.transform.LookAt(currEndPos);
            // Beam length is measured from the moving origin Transform, while the hit effect faces
            // along the fixed initPos-to-end line.
            Laser.MaxBeamLength = (currEndPos - initTrans.position).magnitude;
            hitEfxInstance.transform.position = currEndPos;
            //设置协同节点额外参数
            if (SynergyNode != null)
            {
                SynergyNode.UKEY = UKEY;
                RuntimeAttr[outKey] = currEndPos;
                RuntimeAttr.CopyTo(SynergyNode.RuntimeAttr);
                SynergyNode.Execute(skill);
            }
            // The countdown comes after the synergy call, so the synergy node also runs on the
            // final frame.
            delayTime -= Time.deltaTime;
            if(delayTime <= 0f)
            {
                End();
            }
        }

        protected override void End()
        {
            base.End();
            runEfxInstance.SetActive(false);
            runEfxInstance.transform.position = Vector3.down * 1000f;
            hitEfxInstance.SetActive(false);
            hitEfxInstance.transform.position = Vector3.down * 1000f;
        }
    }
}

/*
 * A timed skill node that derives a facing from the start and target positions in its runtime
 * attributes. On a fixed interval, until its total time runs out, it sweeps a sphere or an
 * oriented box at the start position; Check can also run once at Begin. Each agent found is
 * written to outAgentRTKey, and the synergy node is run once per agent with a copy of these
 * attributes. The graph's per-frame Update drives the timing, and End resets the remaining time so
 * the next use starts again from totalTime.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Skill
{
    /// <summary>
    ///     1.进入范围的Agent的近Agent队列
    ///     2.接收初始坐标，目标坐标，根据初始坐标到目标坐标的朝向
    ///     3.全范围隔段时间检测一次还是只执行一遍
    /// </summary>
    public class SkillCheckAreaNode : SkillNode
    {
        public enum ChcekType
        {
            SPHERE,
            BOX,
        }

        public string inputInitPosRTKey;
        public string inputTargetPosRTKey;
        public string outAgentRTKey;

        public float totalTime;

        public float deltaTime;


        public ChcekType checkType;

        public float raidus;
        public Vector3 halfExtents;
        public LayerMask mask;
        public bool IsExecImmediately;

        /// <summary>
        /// Fixed buffer of 128 hits for the non-allocating casts; the physics query returns at most
        /// this many results.
        /// </summary>
        private RaycastHit[] hits = new RaycastHit[128];

        private Vector3 initPosition;
        private Vector3 position;
        private Vector3 dir;
        private Quaternion rotation;

        [NonSerialized]
        private float lastTime;

        private int length;

        public bool IsFullArea = true;

        /// <summary>
        /// -1 means no run is in progress. Begin loads totalTime only when the value is negative,
        /// and End sets it back to -1.
        /// </summary>
        [NonSerialized]
        private float restTime = -1;

        /// <summary>
        ///     协同节点，当检测到agen是会调用这个节点
        /// </summary>
        [NodeInspector.OneWay]
        public SkillNode SynergyNode;

        private List<Agent> agents = new List<Agent>();

        protected override void Begin()
        {
            base.Begin();
            agents.Clear();

            position = (Vector3)RuntimeAttr[inputTargetPosRTKey];
            initPosition = (Vector3)RuntimeAttr[inputInitPosRTKey];
            dir = (position - initPosition).normalized;
            // Equal start and target positions give a zero vector, which LookRotation cannot use,
            // so forward is taken instead.
            if (dir == Vector3.zero) dir = Vector3.forward;
            rotation = Quaternion.LookRotation(dir);

            if (restTime < 0) restTime = totalTime;

            // Moving lastTime to now when more than one interval has passed makes the first timed
            // check come one interval after Begin; otherwise the earlier schedule is kept.
            if (Time.timeSinceLevelLoad - lastTime > deltaTime)
            {
                lastTime = Time.timeSinceLevelLoad;
            }

            length = 0;
            if (IsExecImmediately)
            {
                Check();
            }
        }

        protected override void End()
        {
            base.End();

            restTime = -1;
        }

        public override void Update()
        {
            restTime -= Time.deltaTime;
            if (restTime < 0)
            {
                End();
                return;
            }

            if (Time.timeSinceLevelLoad - lastTime >= deltaTime)
            {
                Check();
                lastTime += deltaTime;
            }
        }

        private void Check()
        {
            if (checkType == SkillCheckAreaNode.ChcekType.SPHERE)
            {
                // The sphere is centred on the start position and swept 0.1 units upward; trigger
                // colliders are ignored.
                length = Physics.SphereCastNonAlloc(initPosition, raidus, Vector3.up, hits,
                    0.1f, mask, QueryTriggerInteraction.Ignore);
            }
            else if (checkType == SkillCheckAreaNode.ChcekType.BOX)
            {
                // The box centre is pushed halfExtents.z along the facing, so the box starts at
                // the start position and reaches toward the target. For example, halfExtents.z 2
                // puts the centre 2 units ahead and the far face 4 units ahead.
                length = Physics.BoxCastNonAlloc(initPosition + rotation * Vector3.forward * halfExtents.z,
                    halfExtents,
                    Vector3.up, hits, rotation,
                    0.1f, mask, QueryTriggerInteraction.Ignore);
            }

            if (length > 0 && SynergyNode != null)
            {
                SynergyExec();
            }
        }

        private void SynergyExec()
        {
            // Copying the key means the keys the synergy node builds for its own next nodes are
            // prefixed by this chain.
            SynergyNode.UKEY = UKEY;
            /// 获取碰到的Agent，在检测范围内
            for (int i = 0; i < Mathf.Min(hits.Length, length); i++)
            {
                Collider c = hits[i].collider;
                // A hit collider may sit on a child object, so the agent is searched upward from
                // it. An agent hit through several colliders is added only once.
                var agent = UnGfx.GetFirstComponentUpward<Agent>(c.gameObject);
                if (agent == null)
                {
                    continue;
                }

                if (!agents.Contains(agent))
                {
                    agents.Add(agent);
                }
            }

            for (int i = 0; i < agents.Count; i++)
            {
                ///这里会有协同节点有问题，因为这种节点是数量不固定的
                RuntimeAttr[outAgentRTKey] = agents[i];
                // The same synergy node instance is used for every agent, and its attributes are
                // overwritten key by key, so each Execute sees the current agent.
                RuntimeAttr.CopyTo(SynergyNode.RuntimeAttr);
                SynergyNode.Execute(skill);
            }
            // Clearing here makes each check report only the agents found in its own sweep.
            agents.Clear();
        }
    }
}

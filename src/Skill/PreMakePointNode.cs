/*
 * Makes one point per next node at Begin, around a target position and oriented by the flattened
 * direction from a base position to it. DoSomethingBeforeCallNext then hands point i to next node
 * i under OutKey. Directional ways chain steps of Range. The random-circle way scatters distinct
 * grid cells over a randomly rotated square. The list ways pick from prePoints, in world space or
 * in the owner's local space.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Skill
{
    public class PreMakePointNode : SkillNode
    {
        public enum MakeWay
        {
            Left,
            Right,
            Forward,
            Back,
            Up,
            Down,
            RandomCircleIncludeTarget,
            RandomFromList,
            RandomFromListLocal,
        }
        public struct VectorInt2
        {
            public int x;
            public int y;
        }
        public float Range = 100f;
        public string intPutStdTargetRTKey;
        public string intPutStdPosRTKey;
        public string OutKey;
        public MakeWay way = MakeWay.RandomCircleIncludeTarget;
        public float MinDistfForCircle;
        public List<Vector3> prePoints;
        public bool IsSameTargetStand;
        [NonSerialized]
        private int outPointNum;
        [NonSerialized]
        private Vector3 targetPos;
        [NonSerialized]
        private List<Vector3> points = new List<Vector3>();
        [NonSerialized]
        private List<VectorInt2> vecStd = new List<VectorInt2>();
        protected override void Begin()
        {
            base.Begin();
            // Cleared every Begin so list indexes match this run's NextNodes.
            points.Clear();
            vecStd.Clear();
            // The point count equals NextNodes.Count; with no next nodes, no points are made.
            outPointNum = NextNodes.Count;
            Vector3 pos = Owner.Position;
            Vector3 target = Owner.Position;
            if(!string.IsNullOrEmpty(intPutStdPosRTKey))
            {
                pos = (Vector3)RuntimeAttr[intPutStdPosRTKey];
            }
            if (!string.IsNullOrEmpty(intPutStdTargetRTKey))
            {
                target = (Vector3)RuntimeAttr[intPutStdTargetRTKey];
            }
            targetPos = target;
            Vector3 stdDir = Vector3.zero;
            
            // If target and base coincide, or the direction is vertical so its ground projection
            // is zero, the owner's forward is used instead.
            if(target == pos)
            {
                stdDir = Owner.Forward;
            }
            else
            {
                stdDir = (target - pos).normalized;
                stdDir = Vector3.ProjectOnPlane(stdDir, Vector3.up).normalized;
                if (stdDir == Vector3.zero)
                {
                    stdDir = Owner.Forward;
                }
            }

            // Drawn once per Begin, so every random-circle point of this cast shares the same
            // rotation.
            float randomAngle = UnityEngine.Random.Range(0f, 179f);
            Vector3 sizeVec;
            int index;
            Vector3 p1;
            for (int i = 0; i < outPointNum; ++i)
            {
                p1 = Vector3.zero;
                switch (way)
                {
                    case MakeWay.Forward:
                        // Directional ways chain: with Range 100 and three next nodes, Forward
                        // gives target plus 100, 200 and 300 along stdDir.
                        p1 = target + stdDir * Range;
                        target = p1;
                        points.Add(target);
                        break;

                    case MakeWay.Back:
                        p1 = target - stdDir * Range;
                        target = p1;
                        points.Add(target);
                        break;

                    case MakeWay.Left:
                        // (-z,0,x) is stdDir turned a quarter turn about the vertical axis, so
                        // (0,0,1) gives (-1,0,0); Right uses the opposite signs.
                        sizeVec = new Vector3(-stdDir.z, 0, stdDir.x);
                        p1 = target + sizeVec.normalized * Range;
                        target = p1;
                        points.Add(target);
                        break;

                    case MakeWay.Right:
                        sizeVec = new Vector3(stdDir.z, 0, -stdDir.x);
                        p1 = target + sizeVec.normalized * Range;
                        target = p1;
                        points.Add(target);
                        break;

                    case MakeWay.Up:
                        sizeVec = Vector3.up;
                        p1 = target + sizeVec.normalized * Range;
                        target = p1;
                        points.Add(target);
                        break;

                    case MakeWay.Down:
                        sizeVec = Vector3.down;
                        p1 = target + sizeVec.normalized * Range;
                        target = p1;
                        points.Add(target);
                        break;

                    case MakeWay.RandomCircleIncludeTarget:
                        if (i == 0)
                        {
                            // The first point is the target itself, and cell (0,0) is reserved so
                            // no later point falls on it.
                            points.Add(target);
                            vecStd.Add(new VectorInt2() { x = 0, y = 0 });
                        }
                        else
                        {
                            //range点位置,固定某个角度转一圈
                            int maxPoint = MinDistfForCircle > 0 ? Mathf.Max(1, (int)(Range / MinDistfForCircle)) : outPointNum;
                            VectorInt2 randomPos;
                            do
                            {
                                randomPos.x = UnityEngine.Random.Range(-maxPoint, maxPoint + 1);
                                randomPos.y = UnityEngine.Random.Range(-maxPoint, maxPoint + 1);
                            }
                            while (vecStd.Contains(randomPos) && vecStd.Count < (long)(2 * maxPoint + 1) * (2 * maxPoint + 1));
                            vecStd.Add(randomPos);

                            float offsetx = 0;
                            float offsety = 0;
                            // Cell (x,y) maps to (x/maxPoint*Range, y/maxPoint*Range), a square of
                            // half-size Range around the target, rotated by randomAngle.
                            p1 = target + Quaternion.AngleAxis(randomAngle, Vector3.up) * new Vector3((((float)(randomPos.x) / (float)maxPoint) + offsetx) * Range, 0, (((float)(randomPos.y) / (float)maxPoint) + offsety) * Range);
                            points.Add(p1);
                        }
                        break;

                    case MakeWay.RandomFromList:
                        // Each next node picks independently, so entries can repeat.
                        index = UnityEngine.Random.Range(0, prePoints.Count);
                        points.Add(prePoints[index]);
                        break;
                    case MakeWay.RandomFromListLocal:
                        index = UnityEngine.Random.Range(0, prePoints.Count);
                        p1 = Owner.Transform.TransformPoint(prePoints[index]);
                        points.Add(p1);
                        break;
                }
            }
   }

        public override void DoSomethingBeforeCallNext(SkillNode nextNode, int index)
        {
            Vector3 p = points[index];
            // IsSameTargetStand puts every point at the target's height, e.g. undoing the vertical
            // steps of Up or Down.
            if (IsSameTargetStand)
            {
                p.y = targetPos.y;
            }
            RuntimeAttr[OutKey] = p;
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

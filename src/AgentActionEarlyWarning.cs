/*
 * Early-warning action describing an area through a centre point, X and Z radii, direction, type,
 * duration and node name.
 */
using System;
using UnityEngine;

public class AgentActionEarlyWarning : AgentAction
{
    public AgentActionEarlyWarning() : base(AgentActionFactory.Type.EarlyWarning)
    {
    }
    // 预警中心点
    public Vector3 EarlyWarningPoint;
    // 预警半径X
    public float EarlyWarningRadiusX;
    // 预警半径Z
    public float EarlyWarningRadiusZ;
    // 预警的方向
    public Vector3 EarlyWarningDir;
    // 预警的类型
    public EarlyWarningType EarlyWarningType;
    // 预警时间
    public float EarlyWarningTime;
	// 预警区域
	public string nodeName = String.Empty;

	/// <summary>
	/// Only nodeName returns to empty; the point, radii, direction, type and time keep their last
	/// values.
	/// </summary>
	public override void Reset()
	{
		nodeName = String.Empty;
		base.Reset ();
	}
}

/// <summary>
/// AgentActionSuccess AgentActionFailed AgentActionActive 之间切换视为一个行为的改变
/// 当状态从一个小状态转换到另一个小状态 ， 函数状态机会回调 上诉三个函数
/// 只有 Idle Move Jump Rotate SkillCtrl 由状态机维护
/// 状态之间的切换以及状态转换时 切换动画都在函数机内部进行
/// 外部监听一个行为的属性 ，对该属性添加委托监听，当该属性的各个状态回调的时候对应该行为的 动作成功失败事件发生
/// </summary>

using System;
using UnityEngine;

/// <summary>
/// Status is never set by the constructor, so a new action starts as ACTIVE, the enum's zero value.
/// </summary>
public class AgentAction
{
    public enum State
    {
        ACTIVE  = 0 , 	//处于 激活状态
        SUCCESS = 1 ,	//表示 赋值代理后 该动作的表现是成功的			(技术为释放成功表现为技能结束事件)
        FAILED  = 2 ,	//表示 赋值代理后 该动作的表现是失败的             (技术为释放失败表现为技能被中断事件)
        UNUSED  = 3 ,	//该动作未使用 未将他添进状态机的AgentAction索引里
    }

	public AgentActionFactory.Type 	Type ; //AgentAction type
	public State 		  Status ;//状态 成功 失败 在动作相关内代码逻辑中进行控制

	public AgentAction(AgentActionFactory.Type type)
	{
		this.Type = type ;
	}
    public bool IsActive()
    {
        return Status == AgentAction.State.ACTIVE;
    }

    public bool IsFailed()
    {
        return Status == AgentAction.State.FAILED;
    }

    public bool IsSuccess()
    {
        return Status == AgentAction.State.SUCCESS;
    }

    public bool IsUnused()
    {
        return Status == AgentAction.State.UNUSED;
    }

    public void SetSuccess()
    {
        Status = AgentAction.State.SUCCESS;
    }

    public void SetFailed()
    {
        Status = AgentAction.State.FAILED;
    }

    public void SetUnused()
    {
        Status = AgentAction.State.UNUSED;
    }

    public void SetActive()
    {
        Status = AgentAction.State.ACTIVE;
    }

    /// <summary>
    /// Does nothing here; subclasses clear only the fields they choose, and the rest keep their
    /// last values.
    /// </summary>
    public virtual void Reset()
    {

    }

	/// <summary>
	/// Formats as "Type Status", e.g. "Jump SUCCESS".
	/// </summary>
	public override string ToString()
	{
		return Type+" "+Status;
	}
}

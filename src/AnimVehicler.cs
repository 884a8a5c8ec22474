/*
 * Drives a vehicle's cosmetic animation from its agent's blackboard. Attack actions restart
 * DOTween shake tweens by id on PaoGuanTrans and PaoTaiTrans. Update enables WheelRoll and
 * LvDaiRoll only while the blackboard's MoveDir is non-zero.
 */
using UnityEngine;
using DG.Tweening;
public class AnimVehicler : MonoBehaviour {
	
	private Agent Owner;
	[SerializeField]
	private Transform PaoTaiTrans;
	[SerializeField]
	private Transform PaoGuanTrans;
	[SerializeField]
	private Animation WheelRoll;
	[SerializeField]
	private Animator LvDaiRoll;
	
	private void Awake()
	{
		Owner = GetComponent<Agent>();
		Owner.BlackBoard.ActionHandler += HandleAction;
	}
	
	public void HandleAction(AgentAction a)
	{	
		if (a.Type == AgentActionFactory.Type.Move)
		{
		}
		else if (a.Type == AgentActionFactory.Type.Attack)
		{
			// Restart finds tweens by target and id, so tweens with these ids must already exist
			// on these objects; true also replays any delay.
			DG.Tweening.DOTween.Restart(
				PaoGuanTrans.gameObject, 
				"paoguan_shake", true);
			DG.Tweening.DOTween.Restart(
				PaoTaiTrans.gameObject,
				"paota_shake",
				true);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(Owner.BlackBoard.MoveDir != Vector3.zero) {
			WheelRoll.enabled = true;
			LvDaiRoll.enabled = true;
		} else {
			WheelRoll.enabled = false;
			LvDaiRoll.enabled = false;
		}
	}
}

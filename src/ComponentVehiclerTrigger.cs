/*
 * Broadcasts MSG_TRIGGER_VEHICLER with the vehicle and true or false as an agent with IsOwner
 * enters or leaves the vehicle's trigger. A BeDriven action disables the trigger and hides
 * lightArea while the vehicle is driven, and restores both when it is not.
 */
using UnityEngine;
public class ComponentVehiclerTrigger : MonoBehaviour {

	[SerializeField]
	private AgentVehicler Owner;
	
	private bool isBeHold;
	
	private Collider trigger;
	public GameObject lightArea;
	
	void Awake()
	{
		isBeHold = false;
		gameObject.layer = ObjectLayer.IgnoreRayCast;
		trigger = GetComponent<Collider>();
		trigger.isTrigger= true;
		Owner.BlackBoard.ActionHandler += HandleAction;
	}
	
	void OnTriggerEnter(Collider other)
	{
		Agent checkAgent = other.gameObject.GetComponent<Agent>();
		if (checkAgent && checkAgent.IsOwner)
		{
			Messenger.Broadcast<Agent,bool>("MSG_TRIGGER_VEHICLER",Owner,true);
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		Agent checkAgent = other.gameObject.GetComponent<Agent>();
		if (checkAgent && checkAgent.IsOwner)
		{
			Messenger.Broadcast<Agent,bool>("MSG_TRIGGER_VEHICLER",Owner,false);
		}
	}

	public void HandleAction(AgentAction a)
	{
		if (a.Type == AgentActionFactory.Type.BeDriven)
		{
			var driven = a as AgentActionBeDriven;
			isBeHold = driven.IsDriven;
			trigger.enabled = !isBeHold;
			
			if(driven.IsDriven)
			{
				lightArea.SetActive(false);
			}
			else
			{
				lightArea.SetActive(true);
			}
		}
		else if(a.Type == AgentActionFactory.Type.Death)
		{
			// On death, false is broadcast whoever is in the trigger.
			Messenger.Broadcast<Agent,bool>("MSG_TRIGGER_VEHICLER",Owner,false);
		}
	}
}

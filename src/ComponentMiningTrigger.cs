/*
 * Watches a trigger collider around its AgentOther owner and sets the owner's NavMeshAgent speed.
 * A non-owner agent inside holds speed at 0 until 0.5 s after it was last seen there. An agent
 * with IsOwner inside raises speed to run speed, and leaving drops it to walk speed. HaveEnemyCall
 * reports true while a non-owner is inside and false when movement resumes. The IsOwner agent's
 * first contact switches the battle UI prompts, and only once.
 */
using UnityEngine;
using DG.Tweening;
public class ComponentMiningTrigger : MonoBehaviour {

	public delegate void CheckEnemy(bool ishave);
	public CheckEnemy HaveEnemyCall;
	
	[SerializeField]
	private AgentOther Owner;
	
	private Collider trigger;
	
	private bool firstTrigger;
	
	/// <summary>
	/// Time of the latest OnTriggerStay by a non-owner agent, compared against a 0.5 s window.
	/// </summary>
	private float stayLastTime;
	
	void Awake()
	{
		gameObject.layer = ObjectLayer.IgnoreRayCast;
		trigger = GetComponent<Collider>();
		trigger.isTrigger= true;
		firstTrigger = true;
	}

	void ChangeUI()
	{
		if(BattleMgr.Ins.uiBattle!=null && firstTrigger)
		{
			BattleMgr.Ins.uiBattle.prompt1.SetActive(false);
			BattleMgr.Ins.uiBattle.transform.Find("DefendEffect/tween_prompt").gameObject.SetActive(true);
			BattleMgr.Ins.uiBattle.transform.Find("DefendEffect/tween_prompt/Sprite1").gameObject.SetActive(true);
			BattleMgr.Ins.uiBattle.transform.Find("DefendEffect/tween_prompt").GetComponent<TweenAlpha>().PlayForward();
			BattleMgr.Ins.uiBattle.transform.Find("DefendEffect/tween_prompt").GetComponent<TweenAlpha>().AddOnFinished(()=>{
				BattleMgr.Ins.uiBattle.prompt2.gameObject.SetActive(true);
			});
			firstTrigger = false;
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		Agent checkAgent = other.gameObject.GetComponent<Agent>();
		if (checkAgent && Owner.NavMeshAgent.enabled && checkAgent.IsOwner)
		{
			ChangeUI();
		}
	}
	void OnTriggerStay(Collider other)
	{
		Agent checkAgent = other.gameObject.GetComponent<Agent>();
		if (checkAgent && Owner.NavMeshAgent.enabled)
		{
			if(checkAgent.IsOwner)
			{
				// Example: a non-owner last stayed at t=10.0. At t=10.3 the owner's stay changes
				// nothing; from t=10.5 speed becomes run speed, and a stopped agent first reports
				// false.
				if((Time.time-stayLastTime) >= 0.5f)
				{
					if((Owner.NavMeshAgent.speed==0)&&(HaveEnemyCall!=null))
					{
						HaveEnemyCall(false);
					}					
					Owner.NavMeshAgent.speed = Owner.BlackBoard.RealMaxRunSpeed;
				}
			}
			if(!checkAgent.IsOwner)
			{
				stayLastTime = Time.time;
				if(HaveEnemyCall!=null)
				{
					HaveEnemyCall(true);
				}				
			}	
			else
			{
				ChangeUI();
			}
		}
	}
	void OnTriggerExit(Collider other)
	{
		Agent checkAgent = other.gameObject.GetComponent<Agent>();
		if ((checkAgent)&&(checkAgent.IsOwner) && (Owner.NavMeshAgent.enabled))
		{			
			Owner.NavMeshAgent.speed = Owner.BlackBoard.RealMaxWalkSpeed;
		}
	}
	
	void Update()
	{
		// stayLastTime starts at 0, so while Time.time is below 0.5 this branch also holds speed
		// at 0.
		if((Time.time-stayLastTime) < 0.5f)
		{			
			Owner.NavMeshAgent.speed = 0;			
		}
		else
		{
			if(Owner.NavMeshAgent.speed==0)
			{
				Owner.NavMeshAgent.speed = Owner.BlackBoard.RealMaxWalkSpeed;		
				if(HaveEnemyCall!=null)
				{
					HaveEnemyCall(false);
				}
			}
		}
	}
}

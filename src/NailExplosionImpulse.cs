/*
 * Moves a damaging object back and forth with a ping-pong position tween. It hurts the owning hero
 * at most once per repeat interval: a repeating timer re-arms the hit and plays a sound, and a
 * trigger entry by the hero uses it up. A death action plays a burst effect aimed opposite to the
 * death impulse.
 */
using UnityEngine;
//钉子法术的爆炸


public class NailExplosionImpulse : ExplosionImpulse
{
	public Vector3 tweenTo;
	public float tweenTime;
	private TweenPosition tweenMove;
	private Vector3 tweenFrom;
	private bool isInjure;
	
	public string DeathFX="EF_NAIL_BAOZHA";
	

	protected override void Awake ()
	{
		base.Awake();
		oDamage=DamageWayType.Fight;
		Agent=this.transform.GetComponent<AgentOther>();
        Agent.BlackBoard.ActionHandler += HandleAction;

	}

    public void HandleAction(AgentAction a)
    {
		if(a.Type==AgentActionFactory.Type.Death)
		{
			AgentActionDeath death =a as AgentActionDeath;
			
			CombatEffectsManager.Instance.PlayDeathEffect(DeathFX,transform.position,(death.Impulse*-1).normalized);
		}
	}
	
	
	void RePeating()
	{
		
		isInjure=true;
		
		PlaySounder();
	}
	
	// Use this for initialization
	void Start () {
		
		// The interval of twice the tween time covers one full out-and-back cycle. A zero delay
		// arms the first hit immediately.
		InvokeRepeating("RePeating",0,tweenTime*2);
		
		
		tweenMove=gameObject.AddComponent<TweenPosition>();
		tweenMove.from =transform.localPosition;
		tweenMove.to = tweenTo;
		tweenMove.duration = tweenTime;
		tweenMove.enabled=true;
		tweenMove.style = UITweener.Style.PingPong;
		tweenMove.PlayForward();

	}
	
	
	 void OnTriggerEnter(Collider other){   
		
		if(IsHeroEnter(other))
		{
			if(isInjure)
			{
			   	ApplyDamage();
				isInjure=false;
			}
		}

	}
	
	
	
	
	public bool IsHeroEnter(Collider other)
	{
		
		Agent agent=other.gameObject.GetComponent<Agent>();
		if(agent&&agent.IsOwner)
		{
			return true;
		}
		
		return false;
	}
    
	
}

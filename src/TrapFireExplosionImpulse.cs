/*
 * Runs a fire trap in two alternating phases. The active phase shows the particles and applies
 * damage on its first frame, then every injreInterval seconds. The pause phase hides them. Start
 * replaces the inspector phase lengths with random whole numbers.
 */
using UnityEngine;

public class TrapFireExplosionImpulse : ExplosionImpulse
{
	public GameObject effectObject;
	
	private ParticleSystem particleSys;
	
	private float injurTime = 0f;
	
	private float time = 0f;
	
	public float effectTime = 3f;
	
	public float pauseTime = 2f;
	
	public float injreInterval = 0.5f;
	
	public bool state = true;
	
	protected override void Awake()
	{
		base.Awake();
		
		oDamage = DamageWayType.Fight;
		
		this.Agent = transform.GetComponent<AgentOther>();
		
		particleSys = effectObject.GetComponent<ParticleSystem>();
		
		ShowEffect(true);
	}
	
	void Start()
	{
		// The integer Range excludes its maximum, so effectTime is 6 to 9 seconds and pauseTime 1
		// to 4.
		effectTime = UnityEngine.Random.Range(6,10);
		
		pauseTime = UnityEngine.Random.Range(1,5);
	}
	
	void Update()
	{
		time = time + Time.deltaTime;
		
		if(state)
		{
			if(time >= effectTime)
			{
				time = 0;
				
				state = false;
				
				injurTime = 0f;
				
				ShowEffect(state);
			}
			else
			{
				// Zero means no damage yet this phase. With a first frame at 0.02 s and an
				// interval of 0.5, hits land at 0.02, then at or after 0.52.
				if(injurTime == 0f)
				{
					ApplyDamage();
					
					injurTime = time;
				}
				else
				{
					if(time - injurTime >= injreInterval)
					{
						ApplyDamage();
						
						injurTime = time;
					}
				}
			}
		}
		else
		{
			if(time >= pauseTime)
			{
				time = 0;
				
				state = true;
				
				ShowEffect(state);
			}
		}
	}
	
	public void ShowEffect(bool state)
	{
		// Only children with a ParticleSystem switch effectObject on or off.
		foreach (Transform effect in effectObject.transform)
		{
			particleSys = effect.GetComponent<ParticleSystem>();
			
			if(particleSys)
			{
				if(state)
				{
					effectObject.SetActive(true);
					
					particleSys.Play();
				}
				else
				{
					particleSys.Stop();
					
					effectObject.SetActive(false);
				}
			}
		}
	}
}

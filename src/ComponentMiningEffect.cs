/*
 * Plays a vehicle's visuals and sounds in response to its agent's actions. Attack switches to the
 * mining animation, IdleEffect and particle bursts. Goto switches to the running animation,
 * scrolling UV, RunEffect and a looping track sound. Death swaps the Alive hierarchy for the Death
 * one. A ComponentMiningTrigger child reports through HaveEnemyCall whether a non-owner agent is
 * inside it, and StopMove pauses or resumes the running visuals and sound, but only while the last
 * handled action was Goto.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class ComponentMiningEffect : MonoBehaviour {

	protected Agent Owner { get; private set; }
	
	public GameObject RunEffect;
	public GameObject IdleEffect;
	public ScrollsUV  uv;
	
	private Animation runAnim;
	private Animation miningAnim;
	private GameObject Alive;
	private GameObject Death;
	private ComponentMiningTrigger miningTrigger;
	private AudioSource lvdaiAudio;
	private AgentOther mining;
	private AgentActionFactory.Type curActionType;
	private GameObject obj_ps;
	/// <summary>
	/// Stays true until the first Goto, which is the only Goto that plays the Mine_start clip.
	/// </summary>
	private bool first = true;
	
	private void Awake()
	{
		Owner = GetComponent<Agent>();
		mining = Owner.GameObject.GetComponent<AgentOther>();
		obj_ps = mining.Transform.Find("Body_New/caikuangche/ef_caikuangche_caiji").gameObject;
		
		uv = GetComponentInChildren<ScrollsUV>();	
		
		miningAnim = transform.Find("Body_New/caikuangche/caikuangche1/Object015").GetComponent<Animation>();		
		runAnim = transform.Find("Body_New/caikuangche/caikuangche1/Object009").GetComponent<Animation>();
		
		miningTrigger = transform.Find("Trigger").GetComponent<ComponentMiningTrigger>();
		
		Alive = transform.Find("Body_New/caikuangche/caikuangche1").gameObject;
		Death = transform.Find("Body_New/caikuangche/caikuangchepo").gameObject;
		
		lvdaiAudio = transform.Find("Body_New/caikuangche/caikuangche1/Object009").GetComponent<AudioSource>();
		// The looping track sound on this source is started only by RunSoundPlay.
		lvdaiAudio.playOnAwake = false;
		
		// The scroll, the mining animation and the running animation all start stopped until the
		// first Attack or Goto action.
		uv.enabled = false;		
		miningAnim.Stop();
		runAnim.Stop();
	}
	private void Start()
	{
		Owner.BlackBoard.ActionHandler += HandleAction;
		// The trigger calls StopMove(true) while a non-owner agent stays inside it, and
		// StopMove(false) once movement resumes.
		miningTrigger.HaveEnemyCall = StopMove;
	}
	void StopMove(bool ishave)
	{
		// Reports are ignored unless the current action is Goto, so a report never restarts the
		// running visuals during mining or after death.
		if(curActionType==AgentActionFactory.Type.Goto)
		{
			uv.enabled = !ishave;
			RunEffect.SetActive(!ishave);

			if(ishave)
			{
				runAnim.Stop();
				// The argument means stop: true stops the looping sound and false starts it.
				RunSoundPlay(true);
			}
			else
			{
				runAnim.Play();
				RunSoundPlay(false);
			}
		}
	}
	void HandleAction(AgentAction a)
	{
		if(a.Type == AgentActionFactory.Type.Injury)
		{
			mining.Audio.loop = false;
			// Injuries[0] here and Deaths[0] below require the sound lists to be non-empty.
			mining.SoundPlay(mining.SoundSetup.Injuries[0]);
		}
		if(a.Type == AgentActionFactory.Type.Attack)
		{				
			curActionType = a.Type;
			if(!miningAnim.enabled)
			{
				miningAnim.enabled = true;
			}	
			uv.enabled = false;
			RunEffect.SetActive(false);
			IdleEffect.SetActive(true);
			runAnim.Stop();
			miningAnim.Play();
			
			// sound
			lvdaiAudio.Stop();		
			
			// spot particle effect
			obj_ps.SetActive(true);
			// Each burst is stopped and then played, so it restarts from the beginning; obj_ps
			// needs at least two ParticleSystem children or indexing throws.
			obj_ps.GetComponentsInChildren<ParticleSystem>()[0].Stop();
			obj_ps.GetComponentsInChildren<ParticleSystem>()[1].Stop();
			obj_ps.GetComponentsInChildren<ParticleSystem>()[0].Play();		
			obj_ps.GetComponentsInChildren<ParticleSystem>()[1].Play();
		}
		else if(a.Type == AgentActionFactory.Type.Goto)
		{					
			curActionType = a.Type;
			if(!runAnim.enabled)
			{
				runAnim.enabled = true;
			}
			IdleEffect.SetActive(false);
			RunEffect.SetActive(true);
			uv.enabled = true;			
			miningAnim.Stop();
			runAnim.Play();
			if(first)
			{
				first = false;
				SoundMgr.Instance.PlayClip("Mine_start");
			}
			RunSoundPlay(false);
			
			// particle effects
			obj_ps.SetActive(false);			
		}
		else if(a.Type == AgentActionFactory.Type.Death)
		{
			curActionType = a.Type;
			Alive.SetActive(false);
			Death.SetActive(true);
			mining.Audio.loop = false;
			mining.SoundPlay(mining.SoundSetup.Deaths[0]);
			lvdaiAudio.Stop();
		}
	}

	void RunSoundPlay(bool stop)
	{
		// When EnableSound reads false, this does nothing, not even stopping the sound.
		if (CVar.GetSafeCvar("EnableSound", false).Boolean)
		{
			if(stop)
			{
				lvdaiAudio.Stop();
			}
			else
			{							
				// Each call restarts the first step clip, looping, from the start.
				lvdaiAudio.clip = mining.SoundSetup.Steps[0];
				lvdaiAudio.loop = true;
				lvdaiAudio.Play();
			}
		}	
	}
}

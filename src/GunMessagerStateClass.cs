/*
 * Animator-driven behaviour for a gun-type soldier, run by the state machine through the
 * overridden hooks. Excute resolves the current animator state name each frame and then drives the
 * soldier's velocity, animator "state" integer and a one-shot skill. canSkill and timer carry
 * across frames: Idle rearms both, the first skill frame spawns the effect once, and Skill_Loop
 * counts the timer down before moving the animator to state 101.
 */
using UnityEngine;
using renraren;
public class GunMessagerStateClass<T> : SoldierStateClass<T>{
	private Vector3 spearForwardSkillAngle = new Vector3(0,0,0);
	private Vector3 spearBackwardSkillAngle = new Vector3(0,180,0);
	
	/// <summary>
	/// Seconds left before Skill_Loop advances the animator; reset only in Idle.
	/// </summary>
	private float timer;
	private bool canSkill = true;
	private float skillLastingTime = 0.9f;

	private GameObject FaceLeftSkill = ResourcesManagerClass.GetInstance().Load("spearman_skill_left","Prefabs/Guojia/AnimationSkill/Left/Spear",true) as GameObject; 
	public GunMessagerStateClass ()
	{

	}
	
	public override void Advance (T t)
	{
		base.Advance (t);
	}
	
	public override void Attack (T t)
	{
		base.Attack (t);
		// Sets animator state 2, pushes the soldier left at 2 units per second and stops
		// velocity-based rotation before turning.
		Soldiers gunmessager = t as Soldiers;
		gunmessager.Anim.SetInteger ("state", 2);
		gunmessager.rigidbody.velocity = new Vector3(-2,0,0);
		gunmessager.IsRotate = false ;
		gunmessager.Turn ();
	}
	
	public override void BeAttacked (T t)
	{
		base.BeAttacked (t);
	}
	
	public override void Death (T t)
	{
		base.Death (t);
	}
	
	public override void Enter (T t)
	{
		base.Enter (t);
	}

	public override void Excute (T t)
	{
		base.Excute (t);
		Soldiers gunmessager = t as Soldiers;
		string stateName = string.Empty;		
		// Only names in this array can be matched; when none matches, or the name is Skill_Loop_1,
		// stateName stays empty and the switch takes the default branch.
		string[] states = new string[]{"Idle","Attack","Advance","Retreat", "Skill", "Skill_Start","Skill_Loop","Skill_Loop_1","Skill_End"};
		int index = 0;		
		foreach(string s in states){
			index++;
			if(stateinfo.IsName("State."+s)){
				stateName = s;
				break;
			}
		}
		
	
		switch(stateName){
		case "Idle":
			// Turns the soldier unless the animator integer is already 1.
			if(gunmessager.Anim.GetInteger("state") != 1){
				gunmessager.Turn();
			}
			State = (int)AnimatorState.Idle;
			canSkill = true;
			// Rearms the skill countdown at 0.9 seconds for the next Skill_Loop.
			timer = skillLastingTime;
			return;
			
		case "Attack":
			
			State = (int)AnimatorState.Attack1;
			// Faces the direction of current movement while attacking.
			gunmessager.Rotate(gunmessager.rigidbody.velocity);
			
			return;
		case "Advance":
			
			return;
		case "Retreat":
			
			return;
			
		case "Skill":
		case "Skill_Start":
			Debug.Log("current state name : Skill ");
			floating(gunmessager);
			// canSkill keeps the effect to one spawn per skill, however many frames Skill or
			// Skill_Start lasts.
			if(canSkill){
				castingSkill(gunmessager,60);
				canSkill = false;
			}
			return;
		case "Skill_Loop":
			floating(gunmessager);
			// After 0.9 seconds of Skill_Loop frames this keeps returning true each frame, since
			// only Idle resets the timer.
			if(waitOneSecond()){
				gunmessager.Anim.SetInteger("state",101);
			}
			
			return;
		case "Skill_End":
			gunmessager.Anim.SetInteger("state",0);
			return;
		case "Win":
			Debug.Log(" Win ");
			gunmessager.rigidbody.useGravity = true;
			floating(gunmessager);
			return;
		default:
			// Unrecognised states count as Idle and rearm the skill.
			State = (int)AnimatorState.Idle;
			canSkill = true;
			return;
			
		}

	}

	public override void Exit (T t)
	{
		base.Exit (t);
	}
	
	public override void Retreat (T t)
	{
		base.Retreat (t);
	}



	//floating
	private void floating(Soldiers spearman){
		// Zeroes both the live and the stored velocity so the soldier holds still while casting.
		spearman.rigidbody.velocity = Vector3.zero ;
		spearman.TempVelocity = Vector3.zero;
	}
	//casting skill
	private void castingSkill(Soldiers spearman,float angle){
		canSkill = false;
		Vector3 position = spearman.transform.position;
		Vector3 offset = Vector3.zero;
		// Direction 0 spawns the effect 5 units right and 5 up; any other direction spawns it 5
		// left and 5 up.
		if(spearman.Direction == 0 ){
			offset = new Vector3(5,5f,0);
			
			
			
			
		}else{
			offset = new Vector3(-5,5f,0);
			
			
			
		}
		GameObject skill = spearman.InstantiateSkill(position+offset,Quaternion.identity,true);
		
		// Big soldiers get a 1.2 times larger effect, scaling both the transform and the first
		// child's particle size.
		if(spearman.Big()){
			skill.transform.localScale *= 1.2f;
			skill.transform.GetChild(0).GetComponent<ParticleSystem>().startSize *= 1.2f;
		}
		
		
		
	}
	
	public override void AttackOnAir (T t)
	{
		base.AttackOnAir (t);
		Attack(t);
	}

	
	/// <summary>
	/// Counts timer down by frame time and reports true once it reaches zero or below.
	/// </summary>
	private bool waitOneSecond(){
		timer -= Time.deltaTime;
		if(timer <=0){
			return true;
		}else{
			return false;
		}
	}
}

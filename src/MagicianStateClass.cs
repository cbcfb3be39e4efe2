/*
 * State behaviour for a magician soldier, driven by the state machine's hooks. Excute maps the
 * animator state to a name, keeps the weapon under its original parent except during Attack, and
 * on Skill stops the unit and starts a volley. The volley runs over later Excute calls:
 * castingSkill sets casting, curMagic, magicNum and the spacing, and each frame fires one
 * projectile once nextCastTime has passed until magicNum have been cast.
 */
using UnityEngine;
public class MagicianStateClass<T> : SoldierStateClass<T>{
	private Vector3 leftRotation = new Vector3(75,-115,70);
	private Vector3 rightRotation = new Vector3(0,90,-90);

	/// <summary>
	/// Seconds between volley projectiles, set by castingSkill.
	/// </summary>
	private float timeInstantiate ;
	public Vector3 target;
	private int curMagic = 0;//number of magic cast
	public int magicNum = 6;//total number of magic 
	private bool casting = false;//still casting or not
	private float nextCastTime = 0;
	private bool canSkill = true;

	private Transform weapon;
	private Transform originWeaponPos;


	
	public override void Exit (T t){base.Exit (t);}
	
	public override void AttackOnAir (T t)
	{
		base.AttackOnAir (t);
		Attack(t);
	}
	
	
	public override void Advance (T t){base.Advance (t);}
	public override void Attack (T t){
		base.Attack (t);
		
		// Sets animator state 2, moves left at 1 unit per second and stops velocity-based rotation
		// before turning.
		Soldiers m_unit = t as Soldiers;
		m_unit.Anim.SetInteger ("state", 2);
		m_unit.rigidbody.velocity = new Vector3(-1f,0,0);
		m_unit.IsRotate = false ;
		m_unit.Turn ();
	}
	
	public override void Retreat (T t) {base.Retreat (t);}
	public override void BeAttacked (T t){ base.BeAttacked (t); }
	public override void Death (T t){base.Death (t); }
	public override void Enter (T t){
		base.Enter (t); 
		// Caches the unit as Soldiers for the weapon handling in Excute and the collision hooks.
		s = t as Soldiers;
		
	}

	/// <summary>
	/// Reparents weapon to w only when it is elsewhere, then resets its local scale, rotation and
	/// position; exceptions are swallowed.
	/// </summary>
	private void _resetWeapon(Transform w, Transform unit){
		try{
			if(weapon.parent != w){
				weapon.parent = w;
				weapon.localScale = new Vector3(1f, 1f, 1f);
				weapon.localRotation = Quaternion.identity;
				weapon.localPosition = Vector3.zero;
			}
		}catch{
		}
	}

	public override void Excute (T t){
		base.Excute (t);
		
		Soldiers magician = t as Soldiers;
	
		AnimatorStateInfo stateinfo = magician.Anim.GetCurrentAnimatorStateInfo(0);
		
		string currentStateName = string.Empty;		
		string[] states = new string[]{"Idle","Attack","Advance","Retreat", "Skill"};
		int index = 0;		
		foreach(string stateName in states){
			index++;
			if(stateinfo.IsName("State."+stateName)){
				currentStateName = stateName;
				break;
			}
		}

		// The weapon's parent is captured once, on the first Excute, and treated as its resting
		// parent from then on.
		if(originWeaponPos == null){
			originWeaponPos = s.MyWeapon.transform.parent;
		}
		if(originWeaponPos != null){
			// The weapon goes back to its resting parent every frame, so the Attack branch below
			// must move it again each Attack frame.
			renraren.Function_renraren.ResetTransformParent(s.MyWeapon.transform, originWeaponPos);
		}
		
		
		
		switch(currentStateName){
		case "Idle":
			if(magician.Anim.GetInteger("state") != 1){
				magician.Turn();
			}
			State = (int)AnimatorState.Idle;
			canSkill = true;
			
			break;
		case "Attack":
			State = (int)AnimatorState.Attack1;
			magician.Rotate(magician.rigidbody.velocity);
			if(originWeaponPos != null){
				// During Attack the weapon is held under skill1.
				renraren.Function_renraren.ResetTransformParent(s.MyWeapon.transform, skill1);
			}
			break;
		case "Advance":
			
			break;
		case "Retreat":
			
			
			break;
		case "Skill":
			
			land(magician);
			// canSkill limits castingSkill to once per Skill state; Idle and unmatched states
			// rearm it.
			if(canSkill){
				castingSkill(magician,60);
				canSkill = false;
			}
			
			//in case the attack animation wont stop
			magician.Anim.SetInteger("state", (int)AnimatorState.Idle);
			break;
		default:
			
			State = (int)AnimatorState.Idle;
			canSkill = true;
			break;
			
	}
		
		if(casting){//casting the skill
			
			// At most one projectile per frame, and only after nextCastTime has passed.
			if(curMagic < magicNum  && Time.time > nextCastTime){
				cast(magician,60);
				curMagic ++;
				nextCastTime = Time.time + timeInstantiate;
			}else if(curMagic >= magicNum){
				
				// Ends the volley once magicNum projectiles are out.
				casting = false;
			}	
		}

	

	}
	
	
	//floating
	void land(Soldiers magician){
		Debug.Log("i am land");
		
		// Zeroes live and stored velocity so the magician holds in place while casting.
		magician.rigidbody.velocity = Vector3.zero;
		magician.TempVelocity = Vector3.zero;
	}
	
	//casting skill
	void castingSkill(Soldiers magician,float angle){
		canSkill = false;
		
		
		casting = true;
		

		
		curMagic = 0;
		// The volley size comes from the soldier's SkillAmount.
		magicNum = magician.SkillAmount;
		//adding delay between each magic cast
		timeInstantiate = 1.5f / magicNum;
		
		//prerequisite
		nextCastTime = Time.time + timeInstantiate;
		

	}
	
	void cast(Soldiers magician, float angle){//instantiate magic

		Vector3 position = magician.transform.position;
		
		Debug.Log("magic num > " + magicNum);
		
		// The int overload gives 0 to 499999, so x starts between -10 and just under 15; example
		// 300000 gives 5.
		float randomOffset = Random.Range (0,500000);
		
		float x = randomOffset / 20000 - 10;//random number
		float y = 40;

		// Big casters shift the spawn 10 units right, so 5 becomes 15.
		if(magician.Big()){
			x += 10;
		}
		
		
		
		// Direction 1 moves x 10 to the left (-20 to 5), and a big unit keeps its +10 shift.
		if(magician.Direction == 1){
			x -= 10;	
		}
		
		Vector3 direction = new Vector3(x,y,0);
		
		
		// Projectiles appear 40 units above the caster with no rotation.
		GameObject skill = magician.InstantiateSkill(position+direction ,Quaternion.Euler(Vector3.zero),false);

		
	}

	public override void OnCollisionEnter (T t, Collision collisioninfo)
	{
		base.OnCollisionEnter (t, collisioninfo);
		// Any contact returns the weapon to its resting parent.
		if(originWeaponPos != null){
			renraren.Function_renraren.ResetTransformParent(s.MyWeapon.transform, originWeaponPos);
		}
	}
	public override void OnTriggerEnter (T t, Collider collisioninfo)
	{
		base.OnTriggerEnter (t, collisioninfo);
		if(originWeaponPos != null){
			renraren.Function_renraren.ResetTransformParent(s.MyWeapon.transform, originWeaponPos);
		}
	}
}

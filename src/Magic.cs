/*
 * A falling projectile skill that a magician spawns. Start picks a delay and launches it
 * diagonally downward according to the caster's direction. Trigger hits record weak points and
 * hostile units, release the skill, spawn a hit effect and shake the camera, then register every
 * recorded target for damage; touching a Road-tagged collider also releases it.
 */
using UnityEngine;
using System.Collections;

public class Magic :Skill {
	private float waitTime;
	
	private const float delayTime = 0.3f;//the time before fireball fall
	
	private const int velocityX = 50;
	private const int velocityY = -70;
	
	private bool canLand;
	
	private bool isBig;
	private ArrayList enemyArray = new ArrayList();
	
	private ArrayList weaknessArray = new ArrayList();
	// Use this for initialization
	void Start () {
		// The int overload gives 0 to 11999, so f lies in 0 to 1.1999 and waitTime in 0.3 to about
		// 1.5 seconds.
		float a = Random.Range (0,12000);
		float f = a / (10000f);
		
		waitTime = f + delayTime;
	
		startLand();
	}
	
	void startLand(){
		try{
			
			// Sets isBig only once, on the first call that sees a big caster.
			if(!isBig && unit.Big()){
				isBig = true;
			}
			canLand = true;
			showSkill();
			land();
		
		}catch{
			Debug.LogWarning(name+" Error");	
		}

	}
	
	void land(){
	
		Soldiers magician = unit as Soldiers;
		
		// Direction 0 flies at (50, -70, 0); other directions mirror X to -50.
		if(magician.Direction == 0){
			rigidbody.velocity = new Vector3(velocityX,velocityY,0);			
		}else{
			rigidbody.velocity = new Vector3(-velocityX,velocityY,0);	
		}
		
		
		//the speed of magic
		
		
	}
	
	void OnCollisionEnter(Collision collision){
					
	}
	
	void OnTriggerEnter(Collider collider){	
		base.OnTriggerEnter(collider);
		attackNew(collider);
	}
	
	void attack(Collider collider){//damage calculation is here
		
			Transform ts = collider.transform.root;
	
		
			if(unit.Hostile(ts)){
				//deal damage
				UnitAbstract info_soldier = ts.GetComponent<UnitAbstract>();
				// Example: base damage 100 becomes 80 to 120 after the random factor, and 240 to
				// 360 on a Weakness collider.
				float temp = NumericalAnalysis.Damage(info,info_soldier.information);
				//small errors
				temp *= (Random.Range(0.8f,1.2f));
				
				if(collider.tag == "Weakness"){
					temp *= 3;
				}	
				
				// Damage applies, and the projectile is destroyed, only while the target still has
				// HP.
				if(info_soldier.HP > 0){
					info_soldier.BeAttacked(temp,info, transform.position);
					
					Destroy(gameObject);	
				}
		
			}else if(ts.tag == "Road"){//terminate if it hit the ground
				Destroy(gameObject);	
			}

	}
	
	
	void attackNew(Collider collider){
		Transform ts = collider.transform;
		Transform tsRoot = collider.transform.root;
		
		// canAttack gates recording targets; the Road check below runs whatever it returns.
		if(canAttack(ts)){
		
			
			if(ts.tag == "Weakness"){
				weaknessArray.Add(ts);
				//release the skill
				Free();
				InsSkill();
				//vibrating screen
				CameraFollow.Shake(0.5f);
			}else if(unit.Hostile(ts)){
				enemyArray.Add(ts);
				//release the skill
				Free();
				InsSkill();
				//vibrating screen
				CameraFollow.Shake(0.5f);
			}
			
			
			// The lists are never cleared, so each call re-registers every target collected so
			// far, each with a count of 1.
			synchronationDamage();
		}
		
		if(ts.tag == "Road"){
			//release the skill
			Free();
			InsSkill();
			//vibrating screen
			CameraFollow.Shake(0.5f);
		}
		
		
	}
	
	
	void hideSkill(){
		gameObject.SetActive(false);
		return;
	}
	
	
	void showSkill(){
		gameObject.SetActive(true);
		return;
	}
	
	

	
	void synchronationDamage(){
		try{
		
		Soldiers magician = unit as Soldiers;
		
		foreach(Transform weakness in weaknessArray){
			
			addTarget(weakness,1,(int)DamageType.Normal,false);
		}
		
		foreach(Transform soldier in enemyArray){
			
			addTarget(soldier,1,(int)DamageType.Normal,false);
		}
		
		}catch{
			Debug.LogWarning(name+" Error");	
		}
		
	}
	

	
	/// <summary>
	/// Runs the base hide and then deactivates the whole object.
	/// </summary>
	protected override void hide(Skill self){
		base.hide(self);
		
		hideSkill();
	}

	
	//create explode on the ground
	
	void InsSkill(){
		
		// Spawns the chosen hit effect at the projectile's position and removes it after 2
		// seconds.
		chooseHitEffect();
		
		//visual effect of explode
		GameObject vfeo = Instantiate(beijizhong,transform.position,Quaternion.identity) as GameObject;
		
		Destroy(vfeo,2f );
	}
}

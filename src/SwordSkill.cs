/*
 * Sword skill effect tied to a soldier unit. It collects the weak-point and hostile colliders it
 * touches and passes them to the Skill base as targets. Update sets the particle size while the
 * soldier is paused, then checks the animator state and frees the skill once the sword action
 * ends. Objects whose name contains Ground never report damage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SwordSkill : Skill {
	/// <summary>
	/// Animator state value read by detectDestroy; together with 6, 4 and 0 it ends the skill.
	/// </summary>
	private const int CONSTDownSword = 13;
	private int skillAmount;
	private List<Transform> enemysList=new List<Transform>();
	private List<Transform> weaknessList=new List<Transform>();
	private Soldiers swordman;
	private ParticleSystem particle;
	private bool flagShake=false;

	void Start () {
		SetBoomOnTarget(true);
		try{
			swordman=unit as Soldiers;
			Transform[] children = GetComponentsInChildren<Transform>();
			foreach ( Transform child in children )
			{
				// GetComponentsInChildren includes this object itself, and the loop stops at the
				// first transform that carries a ParticleSystem.
				particle=child.GetComponent<ParticleSystem>();
				if(particle!=null){
					break;
				}
			}
		}catch{
			Debug.LogWarning(name+" Error");
		}
	}
	
	void Update () {
		detectPause();
		detectDestroy();
	}
	void OnCollisionEnter(Collision collision){
	}
	/// <summary>
	/// new hides the base handler, so the base is called explicitly before the target is collected.
	/// </summary>
	new void OnTriggerEnter(Collider collider) {
		base.OnTriggerEnter(collider);
		ATTACKING(collider);
	}
	private void detectDestroy(){
		try{
			Soldiers swordman=unit as Soldiers;
			int state=swordman.Anim.GetInteger("state");
			// Any of these states means the sword action is over. Damage is synced once more, and
			// the skill is freed through Invoke, which runs on a later frame rather than here.
			if(state==CONSTDownSword||state==6||state==4||state==0 ){
				SynchornizationDamage();
				Invoke("removeSkill",0f);
			}
		}catch{
			Debug.LogWarning(name+" Error");
		}
	}
	private void detectPause(){
		try{
			if(swordman.IsPause){
				particle.startSize=45f;
			}
		}catch{
			Debug.LogWarning(name+" Error");
		}
	}
	/// <summary>
	/// Attack the specified collider.
	/// </summary>
	/// <param name="collider">Collider.</param>
	private void ATTACKING (Collider collider) {
		Transform enemy=collider.transform;
		Transform enemyType = enemy.root;
		if (canAttack (enemy)) {
			if(enemy.tag=="Weakness"){
				weaknessList.Add(enemy);
			}else if(unit.Hostile(enemy)){
				enemysList.Add(enemy);
			}
		}
		SynchornizationDamage();
		// A ground sword touching a Road-tagged collider turns its own box collider off, which
		// stops further trigger hits.
		if(enemy.tag.Contains("Road")&&transform.name.Contains("sword_Ground(Clone)")){
			BoxCollider collider_1=transform.GetComponent<BoxCollider>();
			collider_1.enabled=false;
		}
	}
	
	/// <summary>
	/// Synchornization the damage.
	/// </summary>
	private void SynchornizationDamage(){
		if(transform.name.Contains("Ground")){
			return;
		}
		try{
			Soldiers swordman=unit as Soldiers;
			// One array is refilled for each target with a point 10 units above that target.
			Vector3[] damageVec=new Vector3[1];
			foreach(Transform weaknessTf in weaknessList){
				damageVec[0]=weaknessTf.position+Vector3.up*10;
				addTarget(weaknessTf,swordman.SkillAmount,damageVec,0);
			}
			
			foreach(Transform enemyTf in enemysList){
				damageVec[0]=enemyTf.position+Vector3.up*10;
				addTarget(enemyTf,swordman.SkillAmount,damageVec,0);
			}
		}catch{
			Debug.LogWarning(name+" Error");
		}
	}
	
	private void rayDamageDetection(){
		Vector3 scale =transform.localScale;
		Bounds bound=transform.GetComponent<BoxCollider>().bounds;
		scale=bound.size;
		Vector3 center=bound.center;
		Debug.LogError("scale:="+scale);
		ArrayList rayAls=new ArrayList();
		// Rays start scale.y above the box centre and step 1 unit across its width. A width of 5
		// gives posx of -2.5, -1.5, -0.5, 0.5 and 1.5, so five downward rays of length 1000 are
		// cast.
		for(float posx=-scale.x/2;posx<scale.x/2;posx++){
			Ray ray=new Ray(center+new Vector3(posx,scale.y,0),Vector3.down);
			rayAls.Add(ray);
		}
		foreach(Ray ray in rayAls){
			RaycastHit[] hits=Physics.RaycastAll(ray,1000.0f);
			foreach (var hit in hits)
			{
				Transform enemy = hit.collider.transform;
				Transform enemyType = enemy.root;
				
				if (canAttack (enemy)) {
					if(enemy.tag=="Weakness"){
						weaknessList.Add(enemy);
					}else if(unit.Hostile(enemy)){
						enemysList.Add(enemy);
					}
				}
			}
		}
		SynchornizationDamage();
	}
	private void removeSkill(){
		Free();
	}
	private void shakeOnce(){
		if(!flagShake){
			CameraFollow.Shake(0.5f);
		}
	}
}

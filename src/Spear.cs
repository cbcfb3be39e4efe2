using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// A spear skill attached to a soldier that lasts one second. Start schedules an early damage sync
/// and Free at one second and spreads damage by SkillAmount; Update doubles its size once if the
/// owner becomes big. Trigger enter and stay both record weak points or hostile units and
/// re-register every recorded target for damage.
/// </summary>
public class Spear :Skill {
	private bool bigFlag;
	
	private Soldiers spearman;


	private List<Transform> weaknessList = new List<Transform>();
	private List<Transform> enemyList = new List<Transform> ();


	private float skillLastingTime = 1.0f;

	
	// Use this for initialization
	void Start () {
		try{
		spearman = unit as Soldiers;
		
		bigFlag = false;	
		
		
		Invoke("Synchronization",0.01f);	
		
		Invoke("closeSkill",skillLastingTime);	
		
		//divide amount of attacks to the lasting time
		DamageRate = skillLastingTime / (unit as Soldiers).SkillAmount;
		
		}catch{
			Debug.LogWarning("Spear Error");	
		}
		
	}
	
	// Update is called once per frame
	void Update () {
		detectBig();
		
	}
	
	void detectBig(){
		try{
		if(spearman.Big()){
			
			// bigFlag makes the doubling happen only once.
			if(bigFlag){
				return;	
			}else{
				bigFlag = true;				
			}
			//spear size become bigger
			transform.localScale *= 2.0f;
				
		}
		}catch{
			Debug.LogWarning("Spear Error");
		}

	}
	
	void OnCollisionEnter(Collision collision){
		
	}
	
	void OnTriggerEnter(Collider other){
		base.OnTriggerEnter(other);
		ATTACKING(other);
	}
	
	/// <summary>
	/// Runs every physics step while overlapping, so the same transform can be added again whenever
	/// canAttack allows it.
	/// </summary>
	void OnTriggerStay(Collider c){
		ATTACKING (c);
	}
	
	void closeSkill(){
		Free();	
	}
	
	
	
	
	
	
	void ATTACKING(Collider collider){
		
		Transform ts = collider.transform;
		Transform tsRoot = collider.transform.root;
		
		if(canAttack(collider.transform)){
			
			
			if(ts.tag == "Weakness"){
				
				weaknessList.Add(ts);
			}else if(unit.Hostile(ts)){
				enemyList.Add(ts);
			}
			
			
			// Re-registers all recorded targets, not only the new one.
			Synchronization();	
		}		
		
		
	}
	
	
	void Synchronization(){
		
	
		Soldiers spearman = unit as Soldiers;
		
		foreach(Transform weakness in weaknessList){
			Debug.Log("ts>"+weakness.tag);
			Debug.Log("root>"+weakness.root.tag);
			// Each target is registered with the owner's SkillAmount as its count.
			addTarget(weakness,spearman.SkillAmount,(int)DamageType.Normal,false);
		}
		
		foreach(Transform enemy in enemyList){
			addTarget(enemy,spearman.SkillAmount,(int)DamageType.Normal,false);
		}
		
	}
	

	
}

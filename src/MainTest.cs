/*
 * Test behaviour that loads a fixed series of prefabs, one per second, through
 * ResourcesManagerClass and lists each step's name on screen. A coroutine started in Start adds a
 * label, waits a second, then loads. Eight skill prefabs come first, then soldier prefabs 1001 to
 * 1008, each with a plain and an "_L" variant loaded with false as the third argument.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MainTest : MonoBehaviour {
	
	/// <summary>
	/// Names of the steps begun so far; OnGUI draws them, so each label shows a second before its
	/// load runs.
	/// </summary>
	private List<string> step = new List<string>();
	void Start () {
		this.StartCoroutine("_setup");
	}
	IEnumerator _setup()
	{
		

		#region 技能
		
		step.Add("sword_Ground");
		yield return new WaitForSeconds(1);
		ResourcesManagerClass.GetInstance().Load("sword_Ground","Prefabs/Garrorio/AnimationSkill/sword_Ground");
		
		step.Add("arcfherarrow");
		yield return new WaitForSeconds(1);
		ResourcesManagerClass.GetInstance().Load("ArcherArrow","Prefabs/Dorlerex/Stage/Archer/Arrow");
		
		step.Add("Spear");
		yield return new WaitForSeconds(1);
		ResourcesManagerClass.GetInstance().Load("Spear","Prefabs/Garrorio/AnimationSkill/Spear");
		
		step.Add("Magic");
		yield return new WaitForSeconds(1);
		ResourcesManagerClass.GetInstance().Load("Magic","Prefabs/Garrorio/AnimationSkill/Magic");
		
		step.Add("NinjaSkill");
		yield return new WaitForSeconds(1);
		ResourcesManagerClass.GetInstance().Load("NinjaSkill","Prefabs/Dorlerex/Stage/Ninja/NinjaSkill");
		
		step.Add("Bullet");
		yield return new WaitForSeconds(1);
		ResourcesManagerClass.GetInstance().Load("Bullet","Prefabs/Dorlerex/Stage/Guner/Bullet");
		
		step.Add("MonkSkill");
		yield return new WaitForSeconds(1);
		ResourcesManagerClass.GetInstance().Load("MonkSkill","Prefabs/Garrorio/AnimationSkill/MonkSkillBeta");
		
		step.Add("BlackHole");
		yield return new WaitForSeconds(1);
		ResourcesManagerClass.GetInstance().Load("BlackHole","Prefabs/Dorlerex/Stage/Executor/BlackHole");
		#endregion
		
		#region 士兵预置体
		// One extra second passes between the last skill and the first soldier.
		yield return new WaitForSeconds(1);
		// Ids 1001 through 1008 inclusive give eight soldiers; each path is the id folder, then
		// the id file, such as Prefabs/Dorlerex/Soldiers/1001/1001 and its 1001_L variant.
		for(int _id = 1001; _id <= 1008; _id++){
			step.Add(_id.ToString());
			yield return new WaitForSeconds(1);
			ResourcesManagerClass.GetInstance().Load(_id.ToString(),"Prefabs/Dorlerex/Soldiers/" + _id + "/" + _id,false);
			ResourcesManagerClass.GetInstance().Load(_id.ToString()+"_L","Prefabs/Dorlerex/Soldiers/" + _id + "/" + _id + "_L",false);
		}
		#endregion
	}
	void OnGUI () {
		for(int i = 0; i<step.Count ; i++){
			// Each label sits 20 pixels below the previous one, at x 200.
			GUI.Label (new Rect (200, i*20, 100, 20), step[i]);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

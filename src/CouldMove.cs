/*
 * Spawns copies of a loaded prefab at random intervals and at random distances along the local x
 * axis. It spins this object about z at moveSpeed degrees per second, so the spawned children are
 * carried round with it.
 */
using UnityEngine;
using System.Collections;

public class CouldMove : MonoBehaviour {
	
	public Vector2 minMaxTimeRate;
	public Vector2 minMaxDistance;
	
	public float moveSpeed;
	
	float nowTime;
	GameObject couldObj;
	
	public GameObject yuanDian;
	
	public float waitTime;
	// Use this for initialization
	
	IEnumerator Start () {
		couldObj = Resources.Load("Prefabs/GarroRio/Mainmap2D/MoveCould") as GameObject;
		yield return new WaitForSeconds(waitTime);
		nowTime = Time.time;
	}
	
	// Update is called once per frame
	void Update () {
		if(nowTime < Time.time)
		{
			float randomTime = Random.Range(minMaxTimeRate.x,minMaxTimeRate.y);
			nowTime = Time.time + randomTime;
			
			float disNum = Random.Range(minMaxDistance.x,minMaxDistance.y);
			Vector3 pos = Vector3.right*disNum;
			GameObject item = GameObject.Instantiate(couldObj,pos,Quaternion.Euler(Vector3.back*90)) as GameObject;
			// Position and rotation are set while the copy is parented to yuanDian, so they are
			// relative to that object; reparenting to this transform afterwards keeps that world
			// pose.
			item.transform.parent = yuanDian.transform;
			item.transform.localPosition = pos;
			item.transform.localRotation = Quaternion.Euler(Vector3.back*90);
			item.transform.localScale = Vector3.one;
			
			item.transform.parent = this.transform;
		}
		
		
		transform.Rotate(Vector3.forward*moveSpeed*Time.deltaTime);
	}
	
	
}

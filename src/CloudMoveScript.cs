/*
 * Drifts the object along its local x axis at 10 units per second. It reverses when the total
 * drift reaches a third of the screen width either way, or when changeDirection finds its timer at
 * or below zero and rerolls it to 2–5.
 */
using UnityEngine;

public class CloudMoveScript : MonoBehaviour {
	
	private float totalOffset = 0 ;
	
	private int timer = 2;
	
	private int direction = 1;

	// Use this for initialization
	void Start () {		
	}
	
	// Update is called once per frame
	void Update () {
		
		if(changeDirection()){
			direction = -direction;
		}
		
		// Screen.width/3 is integer division, so on a 1024-wide screen the bound is 341 either
		// way.
		if(totalOffset >= Screen.width/3 || totalOffset < -Screen.width/3){
			direction = -direction;
		}
		
		float offset = 10 * direction * Time.deltaTime;
		
		transform.localPosition = transform.localPosition + new Vector3(offset, 0, 0);
		
		totalOffset = totalOffset + offset;		
	}
	
	private bool changeDirection(){
		
		if(timer <= 0){
			timer = Random.Range(2, 6);
			return true;
		}
		else{
			return false;
		}
	}
	
	private int Direction(){
		
		int rand = Random.Range(1, 100);
		
		if((rand % 2) == 0){
			return 1;
		}
		
		return -1;
	}
}

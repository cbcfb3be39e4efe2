using UnityEngine;

/// <summary>
/// Holds the pieces of a random float: Start gives about a 30 percent chance of floating, and
/// getFactor and wait supply a direction and a three-second tick.
/// </summary>
public class WorldFloating : MonoBehaviour {
	bool ifFloating;
	
	private float deltax;
	private float deltay;
	private float deltaz;
	private float totalDeltax ;
	private float timer = 3;
	
	private float factor = 1f;
	// Use this for initialization
	void Start () {

		// Range gives 1 to 999, so 300 of 999 values enable floating.
		int rand = Random.Range(1,1000);
		if(rand <= 300){
			ifFloating = true;	
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		float up = Time.deltaTime;
		
		Vector3 uv = up * Vector3.one;
		
	}
	
	int getFactor(){
		if(totalDeltax >= 10){
			return -1;	
		}else if(totalDeltax <= -10){
			return 1;	
		}else{
			// Range gives 1 to 9; the four even values return 1, so 1 comes up 4 times in 9.
			int a = Random.Range(1,10);
			if(a % 2 == 0){
				return 1;
			}else{
				return -1;	
			}	
		}	
	}
	
	bool wait(){
		timer -= Time.deltaTime;
		
		if(timer <= 0 ){
			timer = 3.0f;
			return true;	
		}
		return false;
	}
}

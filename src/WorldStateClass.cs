using UnityEngine;

/// <summary>
/// Tracks which way the object moved on x and z between frames and reacts to swipes.
/// </summary>
public class WorldStateClass : MonoBehaviour {
	public const int STATEDefault = 0;
	public const int STATEMoveLeft = 1;
	public const int STATEMoveRight = 2;
	public const int STATEMoveForward = 3;
	public const int STATEMoveBackward = 4;
	
	public int WorldStateX;
	public int WorldStateZ;
	
	
	int touchState = 0;

	Vector3 previousPosition = Vector3.zero;
	private TouchAnalysis touchInfo = new TouchAnalysis();
	
	
	
	
	// Update is called once per frame
	void Update () {
		updateWorldState();
		touchState = touchInfo.TouchState();
		stateAutoRun();
	}
	
	
	public int updateWorldState(){
		
		
		Vector3 currentPosition = transform.position;
		
		// A zero previous position counts as unset, so an object sitting at the origin never
		// reports movement.
		if(previousPosition == Vector3.zero){
			previousPosition = currentPosition;
			return STATEDefault;
		}
		
		
		
		if(currentPosition.x > previousPosition.x){
			WorldStateX = STATEMoveRight;	
		}else if(currentPosition.x < previousPosition.x){
			WorldStateX = STATEMoveLeft;	
		}else{
			WorldStateX = STATEDefault;	
		}
		
		if(currentPosition.z > previousPosition.z){
			// Rising z is named backward and falling z forward.
			WorldStateZ = STATEMoveBackward;//z axis is positive	
		}else if(currentPosition.z < previousPosition.z){
			WorldStateZ = STATEMoveForward;//z axis is negative
		}else{
			WorldStateZ = STATEDefault;	
		}
		
		
		
		
		previousPosition = currentPosition;
		
		return STATEDefault;
		
		
	}
	//do the specified operation according to world state
	private void stateAutoRun(){
		if(touchState ==  (int)TouchState.MoveRight){
			//going faraway
			//scale down
			//universe move up
			
			if(WorldStateX == STATEMoveLeft && WorldStateZ == STATEMoveForward){//+ z axis direction
				big();
				down();
			}else if(WorldStateX == STATEMoveLeft && WorldStateZ == STATEMoveBackward){//+ z axis direction
				small();
				up();
			}
		}else if(touchState ==  (int)TouchState.MoveLeft){
			if(WorldStateX == STATEMoveRight && WorldStateZ == STATEMoveForward){//+ z axis direction
				big();
				down();
			}else if(WorldStateX == STATEMoveRight && WorldStateZ == STATEMoveBackward){//+ z axis direction
				small();
				up();
			}	
		}
	}//end stateAutoRun
	
	
	
	private void big(){
	
	}
	
	
	void small(){
	
	}
	
	private void up(){
	
	
	
	}
	
	private void down(){
		
	}
	
	
	
}

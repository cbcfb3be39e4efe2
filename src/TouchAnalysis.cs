/*
 * Sorts pointer input into the TOUCH codes and raycasts for objects under a screen point.
 * TouchState, the public entry, reports a swipe or a click only on the frame the left mouse button
 * is released, judged by x distance from the press. The private variants apply the same idea to
 * drag deltas between frames or to the first touch. Press and release positions persist in fields
 * between calls, so the caller must poll every frame to catch the press.
 */
using UnityEngine;

public class TouchAnalysis : MonoBehaviour {
	
	public const int TOUCHNone = 0;
	public const int TOUCHStart = 1;
	public const int TOUCHEnd = 2;
	public const int TOUCHMoveLeft = 3;
	public const int TOUCHMoveRight = 4;
	public const int TOUCHClick = 5;
	public const int TOUCHStay = 6;
	
	private bool istouching = false;
	public int touchState = TOUCHStart;
	
	private Vector3 touchStartPosition = Vector3.zero;
	private Vector3 touchEndPosition = Vector3.zero;
	private Vector3 touchPreviousPosition = Vector3.zero;		//for 跟随移动
	
	public Transform touchGameobject(Vector3 touchPosition){
		
		Transform mTransform = null;
		
		Ray ray = UICamera.mainCamera.ScreenPointToRay(touchPosition);
		
		RaycastHit rayCast;
		
		// Returns a hit only within 5000 units and only if the collider's name contains world;
		// anything else gives null.
		if(Physics.Raycast(ray, out rayCast, 5000)){
			
			
			Transform rayCastTransform = rayCast.collider.transform;
			
			if(rayCastTransform.name.Contains("world")){
			
				Debug.Log("hit obj : " + rayCastTransform.name);
				mTransform = rayCastTransform;
			}			
		}
		
		return mTransform;
	}
	
	private int touchResult(int mouseTouch){
		
		//init mouse touch state
		if(Input.GetMouseButtonDown(0)){
			istouching = true;
			Debug.Log("mouse down");
			touchStartPosition = Input.mousePosition;
			touchPreviousPosition = Input.mousePosition;
		}
		
		if(Input.GetMouseButtonUp(0)){
			istouching = false;
			Debug.Log("mouse up");
			touchEndPosition = Input.mousePosition;
			
			// A release within 3 pixels horizontally of the press counts as a click, whatever the
			// vertical movement.
			if(Mathf.Abs(touchStartPosition.x - touchEndPosition.x) < 3){
				
				return TOUCHClick;
			}
			
			return TOUCHEnd;
		}
		
		if(istouching == false){
			return TOUCHNone;
		}
		
		Vector3 current = Input.mousePosition;
		
		// Compares with the previous frame rather than the press point, so a drag of more than 2
		// pixels per frame reports a move on each such frame.
		float mousexOffset = current.x - touchPreviousPosition.x;
		touchPreviousPosition = Input.mousePosition;
		
		if(mousexOffset > 2){
			return TOUCHMoveRight;
		}
		else if(mousexOffset < -2 ){
			return TOUCHMoveLeft;
		}
		else{
			return TOUCHStay;
		}
		
	}
	
	private int touchResult(){
		
		if(Input.touchCount <= 0){
		   return TOUCHNone;
		}
		if(Input.touches[0].phase == TouchPhase.Began){
			touchStartPosition = Input.touches[0].position;

		}
		else if(Input.touches[0].phase == TouchPhase.Ended){
			touchEndPosition = Input.touches[0].position;
		}
		
		// The offset uses whatever start and end positions were last stored. Only a gap of more
		// than 10 pixels counts as a swipe; anything else, including frames mid-touch, returns
		// TOUCHClick.
		float xOffset = touchEndPosition.x - touchStartPosition.x;
		
		if(xOffset > 10){
			return TOUCHMoveRight;
		}
		else if(xOffset < -10){
			return TOUCHMoveLeft;
		}
		else{
			return TOUCHClick;
		}
	}
	
	public int TouchState(){
		return touchResult_withoutFollowing();
	}
	
	private int touchResult_withoutFollowing(){
		if(Input.GetMouseButtonDown(0)){
			touchStartPosition = Input.mousePosition;
		}
		
		if(Input.GetMouseButtonUp(0)){

			
			touchEndPosition = Input.mousePosition;
			
			// Example: a press at x=100 and release at x=97 gives -3, TOUCHMoveLeft; a release at
			// 98 to 102 gives TOUCHClick.
			float xOffset = touchEndPosition.x - touchStartPosition.x;
			
			if(xOffset < -2){
				return TOUCHMoveLeft;
			}
			else if(xOffset > 2){
				return TOUCHMoveRight;
			}
			else{
				return TOUCHClick;
			}		
		}
		return TOUCHNone;
	}
	
	private int touchResult_withoutFollowing_ios(){
		
		// Same ±2 pixel rule as the mouse version, applied to the first touch and decided when its
		// phase is Ended.
		if(Input.touchCount == 0){
			return TOUCHNone;
		}
		
		if(Input.touches[0].phase == TouchPhase.Began){
			touchStartPosition = Input.touches[0].position;
		}
		
		if(Input.touches[0].phase == TouchPhase.Ended){
			
			touchEndPosition = Input.touches[0].position;
			
			float xOffset = touchEndPosition.x - touchStartPosition.x;
			
			if(xOffset < -2){
				return TOUCHMoveLeft;
			}
			else if(xOffset > 2){
				return TOUCHMoveRight;
			}
			else{
				return TOUCHClick;
			}		
		}
		return TOUCHNone;
	}
	
}

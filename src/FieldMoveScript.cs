/*
 * Slides and rescales this field between slot values held in the shared ArrayMove and ArrayScale
 * lists. Update first works out the field's own slot index from its object name, just once.
 * moveLeft, moveRight and the scale helpers then tween from that slot to the next slot, wrapping
 * at either end.
 */
using UnityEngine;
using System.Collections;

public class FieldMoveScript : MonoBehaviour {
	
	private int touchState = TouchAnalysis.TOUCHNone;
	
	ArrayList positions;
	
	TouchAnalysis touchAnalysis = new TouchAnalysis();
	
	float speed = 10;
	
	int fieldNumber = -1;
	
	float animationDuration = 0.5f;
	
	// Update is called once per frame
	void Update () {
		
		initFieldNumber();
		
		if(UIMain.currentMode == LevelDesign.MODENormal){
			
			return;
		}
	}
	
	public void moveLeft(){
		
		Vector3 position = ArrayMove.instance.getElement(fieldNumber-1);
		
		move(position);
	}
	
	public void moveRight(){
		
		Vector3 position = ArrayMove.instance.getElement(fieldNumber+1);
		
		move(position);
	}
	
	private void move(Vector3 toPos){
		
		Vector3 fromPos = ArrayMove.instance.getElement(fieldNumber);
		
		// Any earlier tween is destroyed first so only one TweenPosition drives the object at a
		// time.
		TweenPosition tw = gameObject.GetComponent<TweenPosition>();
		
		if(tw){
			NGUITools.Destroy(tw);
		}
		
		tw = gameObject.AddComponent<TweenPosition>();
		
		tw.from = fromPos;
		tw.to = toPos;
		
		tw.duration = animationDuration;
		
	}
	
	private void scale(int direction){
		
		Vector3 fromScale = ArrayScale.instance.getElement(fieldNumber);
		
		TweenScale tw = gameObject.GetComponent<TweenScale>();
		
		if(tw){
			NGUITools.Destroy(tw);
		}
		tw = gameObject.AddComponent<TweenScale>();
		
		tw.from = fromScale;
		tw.to = ArrayScale.instance.getElement(fieldNumber+direction);
		
		tw.duration = animationDuration;
	}
	
	private void initFieldNumber(){
		
		if(fieldNumber != -1){
			return;
		}
		
		// Drops the first five characters of the name, so a name like field3 gives 3; a shorter
		// name throws. Before this runs, fieldNumber is -1, which getElement wraps to the last
		// slot.
		string myName = gameObject.name;
		string numberStr = myName.Substring(5);
	
		fieldNumber = int.Parse(numberStr);
		
	}
	
	
	private void scaleNext(){
		scale(1);
	}
	
	private void scalePrevious(){
		scale(-1);
	}
}

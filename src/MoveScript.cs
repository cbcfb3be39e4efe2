/*
 * The public move starts an NGUI position tween from fromPosition to toPosition over durationTime,
 * 0.5 seconds by default. It first destroys any TweenPosition already on the object and hands
 * callWhenFinished and eventReceiver to the new tween.
 */
using UnityEngine;
public class MoveScript : MonoBehaviour {
	
	public Vector3 fromPosition;
	public Vector3 toPosition;
	
	public float durationTime = 0.5f;
	
	public string callWhenFinished;
	public GameObject eventReceiver;
	
	
	private void move(Vector3 fromPos, Vector3 toPos, float duration ){
		
		TweenPosition tw = gameObject.GetComponent<TweenPosition>();
		if(tw){
			NGUITools.Destroy(tw);
		}
		tw = gameObject.AddComponent<TweenPosition>();
		
		tw.from = fromPos;
		tw.to = toPos;
		
		tw.duration = duration;
		
		tw.callWhenFinished = callWhenFinished;
		tw.eventReceiver = eventReceiver;
	}
	
	public void move(){
		
		move(fromPosition, toPosition, durationTime);
	}

}

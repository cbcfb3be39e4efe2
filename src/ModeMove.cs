/*
 * Holds the settings for one NGUI position tween in public fields. move replaces any TweenPosition
 * on the object with a new one using those endpoints, that duration and the finish callback on
 * eventReceiver.
 */
using UnityEngine;

public class ModeMove : MonoBehaviour {
	
	/*--------------------------------------------------------------------
	 * 描述：
	 * 
	 * 执行移动的脚本
	 * 
	 */
	
	public Vector3 fromPos;
	public Vector3 toPos;
	
	public float duration;
		
	public string callWhenFinished;
	public GameObject eventReceiver;
	
	
	
	// Use this for initialization
	void Start () {
	}
	
	private void move(){
		
		
		TweenPosition tw = gameObject.GetComponent<TweenPosition>();
		
		if(tw){
			NGUITools.Destroy(tw);
		}
		
		tw = gameObject.AddComponent<TweenPosition>();
		
		tw.from = fromPos;
		tw.to = toPos;
		
		tw.duration = duration;
		tw.eventReceiver = eventReceiver;
		tw.callWhenFinished = callWhenFinished;
				
	}
	
	
}

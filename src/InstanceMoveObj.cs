/*
 * Spawns drifting background prefabs as children of this object on a timer. A counter advances
 * about once per second, and when it is a multiple of 130, 150, 110 or 90 the matching prefab is
 * added and destroyed after a fixed lifetime. At counter 0 all five spawn together on the first
 * frame.
 */
using UnityEngine;

public class InstanceMoveObj : MonoBehaviour {

	private const float rate = 1f;
	public GameObject flyShip; 
	public GameObject Could_1;
	public GameObject Could_2;
	public GameObject Could_3;
	public GameObject Could_4;
	private float nowTime;
	private int i;

	/// <summary>
	/// Lets each counter value spawn only on the first frame after it changes.
	/// </summary>
	private bool canIns = true;

	// Use this for initialization
	void Start () {
		nowTime = (int)Time.time;
	}
	
	// Update is called once per frame
	void Update () {
		if(i%130==0 && canIns)
		{
			GameObject obj = NGUITools.AddChild(gameObject,flyShip);
			obj.transform.rotation = Quaternion.Euler(new Vector3(0,180,0));
			Destroy(obj,130);
		}

		if(i%150 == 0 && canIns)
		{
			GameObject obj = NGUITools.AddChild(gameObject,Could_4);
			Destroy(obj,200);
		}

		if(i%130 == 0 && canIns)
		{
			GameObject obj = NGUITools.AddChild(gameObject,Could_3);
			Destroy(obj,160);
		}
		if(i%110 == 0 && canIns)
		{
			GameObject obj = NGUITools.AddChild(gameObject,Could_2);
			Destroy(obj,120);
		}
		if(i%90 == 0 && canIns)
		{
			GameObject obj = NGUITools.AddChild(gameObject,Could_1);
			Destroy(obj,90);
		}
		canIns = false;


		// With nowTime starting at the whole second of Start, the first step comes about two
		// seconds later, then one per second.
		if(nowTime+1 < (int)Time.time)
		{
			i++;
			nowTime += 1f;
			canIns = true;
		}
	}
}

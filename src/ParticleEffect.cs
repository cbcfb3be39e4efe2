/*
 * Sets up the StarMove on this object and starts its motion. LeftEffect flies from a fixed
 * lower-left point to target in 0.75 seconds, and disappearEffect flies from target to a fixed
 * point over useTime.
 */
using UnityEngine;
using System.Collections;

public class ParticleEffect : MonoBehaviour {

	public float h0=500;
	public float h1=400;
	// Use this for initialization
	void Start () {

	}
	
	public void LeftEffect(Vector3 target,float useTime,string iconUrl)
	{
		Debug.Log ("--------LeftEffect---------");
		StarMove starMove=GetComponent<StarMove>();
		starMove.father=transform;
		//先运行的东西
		starMove.startPoint=new Vector3(-750,-500,-2);
		starMove.finalPoint=target;
		starMove.useTime=1.0f*(0.75f);
		
		ArrayList list=new ArrayList();
		
		list.Add(new Vector3(-300+target.x,target.y+500,0));
		
		starMove.hSliderValue0=500;
		starMove.hSliderValue1=-200;
		
		starMove.UseEffect();
	}
	
	public void disappearEffect(Vector3 target,float useTime=0.75f)
	{
		StarMove starMove=GetComponent<StarMove>();
		starMove.father=transform;
		//先运行的东西
		starMove.startPoint=target;
		starMove.hSliderValue0 = 1000;
		starMove.hSliderValue1 = 1000;
		
		// The exit point is the same for every target; useTime defaults to 0.75 seconds.
		starMove.finalPoint=new Vector3(1024,-768,0);
		starMove.useTime=useTime;
		starMove.UseEffect();
	}
}

/*
 * Moves a star along (0.5, 1) at speed units per second while startMove is false; at the default
 * 500 that is 250 right and 500 up per second. After OneSetEnd, it also eases toward the origin
 * each frame. Within 1.5 units it snaps to the origin and asks LotterUIWin to delete all stars,
 * once.
 */
using UnityEngine;

public class starMoveOut : MonoBehaviour {
	
	public GameObject thisGameObj;

	public bool startMove;

	Vector3 Dise=new Vector3(0.5f,1f,0f);

	float speed=500f;
	
	
	bool oneEndflg=false;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		if(!startMove)
		{
			move();
		}
		
		endmove();
	}
	
	public void setMySpeed(float sp)
	{
		speed=sp;
	}
	
	
	void move()
	{
		

			transform.localPosition+=Dise*speed*Time.deltaTime;
	}
	
	void endmove()
	{
		if(oneEndflg)
		{
			transform.localPosition=Vector3.Lerp(transform.localPosition,Vector3.zero,Time.deltaTime*1f);
			if(Vector3.Distance(transform.localPosition,Vector3.zero)<=1.5f)
			{
				transform.localPosition=Vector3.zero;
				oneEndflg=false;
				LotterUIWin.instant.deletAllstar();
			}
		}	
	}
	
	public void OneSetEnd(){
		oneEndflg=true;
	}

}

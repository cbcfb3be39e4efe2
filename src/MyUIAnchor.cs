/*
 * Places up to six optional anchor transforms at the edges and corners of a layout that is 1536
 * units tall, once at start.
 */
using UnityEngine;

public class MyUIAnchor : MonoBehaviour {

	//public nodes
	public Transform TopTrans;
	public Transform TopRightTrans;
	public Transform TopLeftTrans;
	public Transform BottomTrans;
	public Transform BottomRightTrans;
	public Transform BottomLeftTrans;
	// Use this for initialization
	void Start () {
		float height = 768;
		// Half the screen width, scaled to that 1536-unit height; for example, a 2048x1536 screen
		// gives 1024, and 1136x640 gives about 1363.
		float width = Screen.width*0.5f*(1536f/Screen.height);
		//top
		if(TopTrans!=null)
			TopTrans.localPosition = new Vector3(0,height,0);
		//top right
		if(TopRightTrans!=null)
			TopRightTrans.localPosition = new Vector3(width,height,0);
		//top left
		if(TopLeftTrans!=null)
			TopLeftTrans.localPosition = new Vector3(-width,height,0);
		//bottom
		if(BottomTrans!=null)
			BottomTrans.localPosition = new Vector3(0,-height,0);
		//bottom right
		if(BottomRightTrans!=null)
			BottomRightTrans.localPosition = new Vector3(width,-height,0);
		//bottom left
		if(BottomLeftTrans!=null)
			BottomLeftTrans.localPosition = new Vector3(-width,-height,0);
	}
}

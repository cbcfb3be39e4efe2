using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Moves this object along a linear iTween path from generated control points.
/// </summary>
public class BezierMove : MonoBehaviour {
	public Vector3 startPoint = Vector3.zero;
	public Vector3 endPoint = new Vector3(100,0,0);
	public GameObject moveObject;	
	
	private float topY;
	private float rightX;
	//control points
	public List<Vector3> path = new List<Vector3>();
	
	
	public float duration = 2f;
	// Use this for initialization
	void Start () {
	
		moveObject = gameObject;
		move();
		
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.A)){
			move();	
		}
	}
	void generatePath(){
		//generate control points for bezier curve
		
		//top part : equal to the height of screen
		topY = 768f;
		//right X = width of screen / 2 (middle) * scaling
		rightX = Screen.width * 0.5f * (1536f/ Screen.height);
				
		//1th control point
		Vector3 v3 = Vector3.zero;
		
		// Same random offset is reused for both vertical shifts below so the curve stays
		// consistent.
		int offset = Random.Range(-50,100);
		
		v3 = new Vector3(startPoint.x, startPoint.y + topY / 2 - offset,0);
		// path is never cleared here, so each A press appends four more points to the old path.
		path.Add(v3);
		//2nd
		v3 = new Vector3(startPoint.x - rightX / 4, startPoint.y + topY /2 , 0);	
		path.Add(v3);
		//3nd
		v3 = new Vector3(startPoint.x - rightX / 4 + offset * 0.5f, endPoint.y + offset, 0);
		path.Add(v3);
		//4nd - final destination
		path.Add(endPoint);
	
	}
	
	void generatePath2(){//change the way to generate movement curve
		path.Clear();
		
		//must start at middle point
		path.Add(startPoint);
		
		//choose a position between the middle point and target position to determine the height of curve
		path.Add(startPoint / 2 + endPoint / 2 + new Vector3(0,100,0));
		
		path.Add(endPoint);
	}
	
	void move_test(){
		transform.localPosition  = startPoint;
		
		generatePath2();
		
		iTween.MoveTo(gameObject,iTween.Hash("path",path.ToArray(),"easeType",iTween.EaseType.linear,"time",duration,
		              "onComplete","ObjDestory"));
		gameObject.SetActive(true);
	}
	public void move(){
	
		generatePath();
		
		iTween.MoveTo(moveObject,iTween.Hash("path",path.ToArray(),"easeType",iTween.EaseType.linear,"time",duration,
		              "onComplete",""));
		
	}
	
}

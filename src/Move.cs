/*
 * Flies an effect prefab from a start point to an end point along a randomized curve. UseEffect
 * starts a flight, or queues the pair if one is being set up, and Update launches queued flights
 * one at a time. The go coroutine spawns the effect under father, builds a 100-point Bezier path,
 * and hands it to iTween.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Move : MonoBehaviour {

	/// <summary>
	/// 父节点对象
	/// </summary>
	public Transform father;
	public GameObject effectObj;
	public float useTime;
	public Vector3 startPoint;
	public Vector3 finalPoint;

	public GameObject emptyObj;

	//路线的方式
	public int state;
	public float hSliderValue0;
	public float hSliderValue1;

	public Bezier myBezier;
	public string dropID;

	private bool initState;

	public List<Vector3> path = new List<Vector3>();

	private ArrayList pathPos = new ArrayList();


	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Pressing A pushes the end point 2450 units right, the sum of 2 * i for i from 0 to 49.
		if(Input.GetKeyDown(KeyCode.A))
		{
			for(int i = 0 ; i < 50 ; i++)
			{
				finalPoint += new Vector3(i*2,0,0);
			}
		}
		// Starts at most one queued flight per frame, and only after the previous one has been
		// handed to iTween.
		if(!initState && pathPos.Count>0)
		{
			Vector3[] points = (Vector3[])pathPos[0];
			UseEffect(points[0],points[1]);
			pathPos.RemoveAt(0);
		}
	}


	void RandomPath()
	{
		path.Clear();

		// The integer overload gives -25 to 24. Its parity and size pick and jitter the control
		// values.
		int a = UnityEngine.Random.Range(-25,25);
		if(startPoint.y < finalPoint.y)
		{
			switch (state)
			{
			case 1:
				if(a % 2 == 0)
				{
					hSliderValue0 = -100 + a;
					hSliderValue1 = -300 - a;
				}
				else
				{
					hSliderValue0 = -100 + a;
					hSliderValue1 =  300 - a;
				}
				break;
			case 2:
				if(a % 2 == 0)
				{
					hSliderValue0 = -200 + a;
					hSliderValue1 = 400 - a;
				}
				else
				{
					hSliderValue0 = 100 + a;
					hSliderValue1 = -200 - a;
				}
				break;
			case 3:
				if(a % 2 == 0)
				{
					hSliderValue0 = 200 + a;
					hSliderValue1 = 300 - a;
				}
				else
				{
					hSliderValue0 = -200 + a;
					hSliderValue1 = 0 - a;
				}
				break;
			default:
				Debug.Log("Error State");
				break;
			}
		}

		else	//end.y < start.y
		{
			switch (state)
			{
			case 1:
				if(a % 2 == 0)
				{
					hSliderValue0 = 100 + a;
					hSliderValue1 = 200 - a;
				}
				else
				{
					hSliderValue0 = -100 + a;
					hSliderValue1 = -200 - a;
				}
				break;
			case 2:
				if(finalPoint.x < -200)
				{
					hSliderValue0 = 100 +a*2;
					hSliderValue1 = 300 -a*2;
				}
				else if(finalPoint.x > 300)
				{
					hSliderValue0 = 150 +a*2;
					hSliderValue1 = -150 +a*2;
				}
				if(a % 2 == 0)
				{
					hSliderValue0 = 100 + a;
					hSliderValue1 = 300 - a;
				}
				else
				{
					hSliderValue0 = 150 +a;
					hSliderValue1 = -150 +a;
				}
				break;
			case 3:
				if(startPoint.x - finalPoint.x <= 200)
				{
					if(a % 2 == 0)
					{
						hSliderValue0 = 100 + a;
						hSliderValue1 = -200 - a;
					}
					else if (a >= 0)
					{
						hSliderValue0 = 100 + a;
						hSliderValue1 = -200 - a;
					}
					else
					{
						hSliderValue0 = 100 + a;
						hSliderValue1 = 200 - a;
					}
				}
				else
				{
					if(a % 2 == 0)
					{
						hSliderValue0 = 100 + a;
						hSliderValue1 = -200 - a;
					}
					else
					{
						hSliderValue0 = 100 + a;
						hSliderValue1 = 200 + a;
					}
				}
				break;
			}
		}
		// Both control points are the same point, with x from hSliderValue1 and y from
		// hSliderValue0. For example, a rising path in state 1 with a = 4 gives the control point
		// (-304, -96, 0).
		myBezier = new Bezier(startPoint,
		                      new Vector3(hSliderValue1,hSliderValue0,0),
		                      new Vector3(hSliderValue1,hSliderValue0,0),
		                      finalPoint);
		
		// Samples t from 0.01 to 1.00 and leaves out the start point, where the effect already
		// sits.
		for(int i = 1 ; i <= 100 ; i++)
		{
			Vector3 ns = myBezier.GetPointAtTime((float)(i*0.01));
			path.Add(ns);
		}
	}



	public void UseEffect(Vector3 startPos,Vector3 endPos)
	{
		// initState is true only while go is setting up a flight, so calls made then are queued.
		if(!initState)
		{
			initState = true;
			startPoint = startPos;
			finalPoint = endPos;
			StartCoroutine("go");
		}
		else
		{
			pathPos.Add(new Vector3[]{startPos,endPos});
		}
	}

	public IEnumerator go()
	{
		MusicCtrl.PlayEffect("Light");
		GameObject obj = NGUITools.AddChild(father.gameObject,effectObj);
		obj.transform.localScale = Vector3.one;
		obj.transform.localPosition = startPoint;
		obj.name = dropID;
		// Waits one frame before the path is built and the tween starts.
		yield return obj;
		RandomPath();
		path.Add(finalPoint);

		// The speed is taken from useTime. The completion message goes to the spawned effect, the
		// tweened object, not to this component.
		iTween.MoveTo(obj,iTween.Hash("path",path.ToArray(),"easeType",iTween.EaseType.linear,"speed",useTime,"onComplete","ObjDestory"));
		// Cleared once the tween is running, so the next queued flight can start while this one is
		// still in the air.
		initState = false;
	}   
}

/*
 * Flies an effect object under father from startPoint to finalPoint with iTween and removes it
 * when it arrives. The parameterless UseEffect builds its path with RandomPath, usually a
 * 100-point Bezier curve shaped by state and a random value. The other overload moves straight to
 * the end point. Update calls theEnd every frame, which snaps the object held in liziObj to
 * finalPoint and destroys it once it is within 0.1 units.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class StarMove : MonoBehaviour {

    public Transform father;
	private GameObject liziObj;
	public GameObject effectObj;
	public float useTime;
	public List<Vector3> path = new List<Vector3>();
	public Vector3 startPoint;
	public Vector3 finalPoint;
	public GameObject emptyObj;
	public int state;
	public float hSliderValue0;
	public float hSliderValue1;
	
	public Bezier myBezier;
    

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

        theEnd();
	}
	
	void RandomPath(){
		path.Clear();
		// Random.Range with ints excludes the upper bound, so the value runs from -100 to 99. C#
		// keeps the sign in %, so a negative odd value gives -1 and also takes the odd branch.
		int hSliderValue = UnityEngine.Random.Range(-100,100);
		if (startPoint.y < finalPoint.y) {
			// A state other than 1, 2 or 3 only logs, and the curve is then built from the values
			// left by the previous call.
			switch(state){
			case 1:
				if (hSliderValue%2==0) {
					hSliderValue0 = -700+hSliderValue;
					hSliderValue1 = -200+hSliderValue;
				}else{
					hSliderValue0 = 300+hSliderValue;
					hSliderValue1 = -400+hSliderValue;
				}
				break;
			case 2:
				if (hSliderValue%2==0) {
					hSliderValue0 = -100+hSliderValue;
					hSliderValue1 = -900+hSliderValue;
				}else{
					hSliderValue0 = -500+hSliderValue;
					hSliderValue1 = 200+hSliderValue;
				}
				break;
			case 3:
				if (hSliderValue%2==0) {
					hSliderValue0 = - 400+hSliderValue;
					hSliderValue1 = 700+hSliderValue;
				}else{
					hSliderValue0 = - 300+hSliderValue;
					hSliderValue1 = 500+hSliderValue;
				}
				break;
			default:
				Debug.Log("Error State");
				break;
			}
		} else {
			if (hSliderValue%2==0) {
				hSliderValue0 = 600+hSliderValue;
				hSliderValue1 = 400+hSliderValue;
			}else{
                // This is half the screen width scaled to a 1536-high reference. On a 2048 by 1536
                // screen it is 1024, so the single point lies 256 left of and 50 above the start,
                // and no curve is built.
                float accordA = Screen.width * 0.5f * (1536f / Screen.height);
				path.Add(new Vector3(startPoint.x-accordA/4,startPoint.y + 50,0));
				return ;
			}			
		}
        // Both control points are the same point, with hSliderValue1 as x and hSliderValue0 as y.
        // For state 1 and an even value of 4, that point is (-196, -696, 0).
        myBezier = new Bezier(startPoint, new Vector3(hSliderValue1, hSliderValue0, 0), new Vector3(hSliderValue1, hSliderValue0, 0), finalPoint);
		// Samples t from 0.01 to 1.00, so the curve's start point is left out and its end point is
		// included.
		for (int index = 1;  index <= 100; index ++) {
			Vector3 pos =myBezier.GetPointAtTime((float)(index * 0.01));
			path.Add(pos);
		}
	}
	
	public void UseEffect () {
        liziObj = NGUITools.AddChild(father.gameObject, effectObj);
		liziObj.transform.localScale = Vector3.one;
		liziObj.transform.localPosition = startPoint;     
        GameObject emptyObjs = NGUITools.AddChild(father.gameObject, emptyObj);
		emptyObjs.transform.localPosition = finalPoint;
		RandomPath();
		path.Add(emptyObjs.transform.localPosition);
        iTween.MoveTo(liziObj,iTween.Hash("path",path.ToArray(),"easeType",iTween.EaseType.linear,"time",useTime,"onComplete","ObjDestory"));
		liziObj.SetActive(true);
		Destroy(emptyObjs);
	}

    public void UseEffect(ArrayList poslist)
    {
        // Here the path holds only the end point, and the effect is kept in a local, so theEnd
        // never watches it.
        path.Clear();
        GameObject liziObj = NGUITools.AddChild(father.gameObject, effectObj);
        liziObj.transform.localScale = Vector3.one;
        liziObj.transform.localPosition = startPoint;
        GameObject emptyObjs = NGUITools.AddChild(father.gameObject, emptyObj);
        emptyObjs.transform.localPosition = finalPoint;

        path.Add(emptyObjs.transform.localPosition);
        iTween.MoveTo(liziObj, iTween.Hash("path", path.ToArray(), "easeType", iTween.EaseType.linear, "time", useTime, "onComplete", "ObjDestory"));
        liziObj.SetActive(true);
        Destroy(emptyObjs);
    }
	
    void theEnd() {
        if (liziObj != null && Vector3.Distance(liziObj.transform.localPosition, finalPoint) <= 0.1f)
        {
            liziObj.transform.localPosition = finalPoint;
            LotteryShowIcon myO = GetComponent<LotteryShowIcon>();
            Destroy(liziObj);
        }
    }

}

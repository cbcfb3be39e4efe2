/*
 * Makes child "land" objects drift in a loop. Start gathers every child, waits 5 s, then Move
 * picks a random child, MoveFunction slides it 10 units in one of four directions over 5 s,
 * BackMove returns it to the saved spot, and Wait pauses 0 to 2 s before the next Move.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LandMove : MonoBehaviour {

	private const float moveTime = 10f;
	Vector3 nowPosition;
	/// <summary>
	/// Only one land moves at a time, since nowObj and nowPosition are shared by the whole chain.
	/// </summary>
	GameObject nowObj;

	private List<GameObject> landList = new List<GameObject>();

	bool canMove = true;
	Vector3[] dir = new Vector3[4];


	// Use this for initialization
	IEnumerator Start () {
		dir[0] = Vector3.left;
		dir[1] = Vector3.right;
		dir[2] = Vector3.up;
		dir[3] = Vector3.down;

		for(int i = 0 ; i < transform.GetChildCount() ; i++)
		{
			landList.Add(transform.GetChild(i).gameObject);
		}

		yield return new WaitForSeconds(5);
		Move();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void Move()
	{
		int num = Random.Range(0,landList.Count);
		nowObj = landList[num];
		MoveFunction();
	}

	void MoveFunction()
	{
		int num = Random.Range(0,4);
		// Saved so BackMove can return the object to exactly where it began.
		nowPosition = nowObj.transform.localPosition;
		Vector3 pos = nowPosition + dir[num]*moveTime;
		iTween.MoveTo(nowObj,iTween.Hash("position",pos,"islocal",true,"time",5f,
		                                 "easeType",iTween.EaseType.linear,
		                                 "onComplete","BackMove","oncompletetarget",
		                                 gameObject));
	}

	void BackMove()
	{
		iTween.MoveTo(nowObj,iTween.Hash("position",nowPosition,"islocal",true,"time",5f,
		                                 "easeType",iTween.EaseType.linear,
		                                 "onComplete","Wait","oncompletetarget",
		                                 gameObject));
	}

	IEnumerator Wait()
	{
		// The integer overload excludes 3, so the pause is 0, 1 or 2 seconds.
		float time = Random.Range(0,3);
		yield return new WaitForSeconds(time);
		Move();
	}

}

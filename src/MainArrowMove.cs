/*
 * Bobs this object up and down forever once enabled. Each 0.7 s move names the other as its
 * completion callback. With no target given, iTween sends that callback back to this same object.
 */
using UnityEngine;

public class MainArrowMove : MonoBehaviour {

	private const float time = 0.7f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void MoveUp()
	{
		iTween.MoveTo(gameObject,iTween.Hash("position",Vector3.zero,"islocal",true,
		                                     "easetype",iTween.EaseType.easeOutSine,
		                                     "time",time,
		                                     "oncomplete","MoveDown"));
	}

	void MoveDown()
	{
		// Thirty-five units below the resting local origin.
		iTween.MoveTo(gameObject,iTween.Hash("position",Vector3.down*35,"islocal",true,
		                                     "easetype",iTween.EaseType.easeOutSine,
		                                     "time",time,
		                                     "oncomplete","MoveUp"));
	}

	void OnEnable()
	{
		MoveDown();
	}

}

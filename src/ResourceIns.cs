/*
 * Warms up prefabs one at a time. Every 0.1 s it instantiates the next entry of insArray inactive,
 * then destroys it a frame later.
 */
using UnityEngine;
using System.Collections;

public class ResourceIns : MonoBehaviour {

	public GameObject[] insArray;
	
	private int curDestroyState;

	// Use this for initialization
	void Start () {
		curDestroyState = 0;
		InvokeRepeating("createAndDestroyObj",0.1f,0.1f);
	}

	private void createAndDestroyObj()
	{
		StartCoroutine(prepareIslandGameObject(curDestroyState));
		curDestroyState ++;
		// Stops the repeat once every index has been used, so each prefab is loaded exactly once.
		if(curDestroyState == insArray.Length)
		{
			CancelInvoke("createAndDestroyObj");
		}
	}

	IEnumerator prepareIslandGameObject(int cur)
	{
		GameObject o =   Instantiate(insArray[cur]) as GameObject;
		NGUITools.SetActive(o,false);
        yield return o;
        Destroy(o);
		yield return 0;
    }
}

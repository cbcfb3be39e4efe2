using UnityEngine;

public class GunTest : MonoBehaviour {
	private Animator anim;
	// Use this for initialization
	void Start () {
		// Forces animator state 2 on start so the clip plays without a state class.
		anim = GetComponent<Animator> ();
		anim.SetInteger ("state", 2);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

using UnityEngine;

/// <summary>
/// Enlarges the island as its parent's z rotation nears eluer.
/// </summary>
public class LandSize : MonoBehaviour {

	private Transform father;

	public float eluer;

	// Use this for initialization
	void Start () {
		father = transform.parent;
	}
	
	// Update is called once per frame
	void Update () {
		SizeCheck();
	}

	void SizeCheck()
	{
		// eulerAngles.z is in 0 to 360, so eluer must be given in that range.
		float res = Mathf.Abs(father.localRotation.eulerAngles.z - eluer);
		res = Mathf.Min(res,20);
		// A difference of 0 gives scale 1.2, 5 gives 1.15, and 20 or more gives 1.0.
		res = 0.2f-res*0.01f;
		transform.localScale = Vector3.one*(1+res);
	}

}

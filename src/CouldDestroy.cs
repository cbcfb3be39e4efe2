/*
 * Picks one of five pictures at random for this object's UISprite and turns two of them a quarter
 * turn. It destroys the parent object once the parent's z rotation lies strictly between 90 and
 * 260 degrees.
 */
using UnityEngine;

public class CouldDestroy : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Integer Random.Range excludes its upper bound, so this gives 0 to 4, which matches the
		// five cases in ChoosePic.
		int rePic = Random.Range(0,5);
		UISprite mySprite = this.transform.GetComponent<UISprite>();
		mySprite.spriteName = ChoosePic(rePic);
		mySprite.MakePixelPerfect();
	}
	
	// Update is called once per frame
	void Update () {
		if(transform.parent.rotation.eulerAngles.z >90)
		{
			if(transform.parent.rotation.eulerAngles.z <260)
			{
				Destroy(transform.parent.gameObject);
				return;
			}
		}
	}
	
	string ChoosePic(int i)
	{
		string picName = string.Empty;
		switch(i)
		{
		case 0:
			picName = "05";
			transform.localRotation = Quaternion.Euler(Vector3.forward*90);
			break;
		case 1:
			picName = "05-1";
			break;
		case 2:
			picName = "06";
			break;
		case 3:
			picName = "06-1";
			transform.localRotation = Quaternion.Euler(Vector3.forward*90);
			break;
		case 4:
			picName = "06-2";
			break;
		}
		
		return picName;
	}
}

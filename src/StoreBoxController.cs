/*
 * Sets the box sprite by type: 0 and 2 disable the collider, 1 enables it, and other values change
 * nothing.
 */
using UnityEngine;

public class StoreBoxController : MonoBehaviour {

	#region need for nodes

	public UISprite Mybk;
	public BoxCollider myboxColider;
	#endregion

	public void curTpye(int type)
	{
		switch (type) {
			case 0:
				Mybk.spriteName = "BY_baoxiang_S";
				myboxColider.enabled = false;
				break;
			case 1:
				Mybk.spriteName = "BY_baoxiang_K";
				myboxColider.enabled = true;
				break;
			case 2:
				Mybk.spriteName = "BY_baoxiang_D";
				myboxColider.enabled = false;
				break;
		}
	}

}

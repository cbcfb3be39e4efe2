/*
 * Scales the friend panel by 1.2 unless the screen width is 1024 or 2048. Closing clears the
 * shared instance and destroys this object.
 */
using UnityEngine;


public class UIFrinedController : MonoBehaviour
{
	public GameObject FriendUIPanel;
	
	void Start () {
		if(Screen.width != 1024 && Screen.width != 2048)
		{
			FriendUIPanel.transform.localScale = new Vector3(1.2f,1.2f,1f);
		}
	}
	
	void CloseButtonClick()
	{
		UIHaoyoupanelController.Instance=null;
		MusicCtrl.PlayEffect("close");
		Destroy(this.gameObject);
	}
}

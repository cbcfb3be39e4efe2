/*
 * Places a pointing hand next to the UI button passed to addButton. addButton moves the button
 * under TopButtonTrans at z -5, then works out the hand's position and rotation from the button's
 * position and BoxCollider. It hides TopButtonTrans while the change is made and shows it again
 * afterwards.
 */
using UnityEngine;

public class HandShowController : MonoBehaviour {
	public Transform HandTrans,TopButtonTrans;
	public BoxCollider backCollider;
	
	public void addButton(GameObject Button){
		
		// Equipment icons wire the back collider's click to BackOnClick.
		if (Button.name.Contains("UIEquipmentIcon")) {
			UIEventListener curUIListen = UIEventListener.Get(backCollider.gameObject);
			curUIListen.onClick = BackOnClick;
		}
		
		Button.transform.parent = TopButtonTrans;
		Button.transform.localPosition =  new Vector3(Button.transform.localPosition.x, Button.transform.localPosition.y, -5f);
		BoxCollider tmpBox = Button.GetComponent<BoxCollider>();
		float posX = Button.transform.localPosition.x;
		float posY = Button.transform.localPosition.y;
		float disY = 0;
		if (tmpBox != null) {
			// Offsets the anchor by half the collider centre; disY is the collider height scaled
			// by the button's y scale.
			posX = Button.transform.localPosition.x + tmpBox.center.x * 0.5f;
			posY = Button.transform.localPosition.y + tmpBox.center.y * 0.5f;
			disY = tmpBox.size.y * Button.transform.localScale.y;
		}
		
		TopButtonTrans.gameObject.SetActive(false);
		
		float rotationZ = 0;
		float rotationX = 0;
		// A button below the centre line gets the hand half a collider height above it, turned 180
		// degrees about Z; otherwise the hand goes half a height below it.
		if (posY < 0) {
			posY += disY * 0.5f;
			rotationZ = 180f;
		}else{
			posY -= disY * 0.5f;
		}
		rotationX = 180;
		
		// popOneParent buttons use a fixed hand spot at (-290, -208.5) with no Z turn, and the
		// button is raised by 50.
		if (Button.name.Contains("popOneParent")) {
			posY = -208.5f;
			posX = -290;
			
			rotationZ = 0;
			
			Button.transform.localPosition = new Vector3(Button.transform.localPosition.x,Button.transform.localPosition.y+50,-5f);
		}
		
		HandTrans.localPosition = new Vector3(posX, posY, -2f);
		HandTrans.localEulerAngles = new Vector3(0,rotationX,rotationZ);
		
		if (Button.name.Contains("UIEquipmentIcon")) {
			// Equipment icons shift the hand by (35, -10).
			HandTrans.localPosition += new Vector3(35,-10,0);
		}
		
		TopButtonTrans.gameObject.SetActive(true);
	}
	
	void BackOnClick(GameObject go){
		
	}
}

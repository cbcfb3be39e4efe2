/*
 * Handles the back button of the main map: a click on btnBack returns the map to mode selection,
 * and showButton shows the button's children only while worlds are being browsed.
 */
using UnityEngine;

public class UIBackButton : MonoBehaviour {
	
	public UIEventListener[] buttonArray;
	
	void Start()
	{
		foreach(UIEventListener button in buttonArray)
		{
			button.onClick = buttonClick;
		}
	}
	void buttonClick(GameObject sender)
	{
		if(sender.name == "btnBack")
		{
			UIMainmap.instance.backAnimation();
			showButton();
		}
		
	}
	public void showButton()
	{
		GameObject go = null;
		// Ends with the last descendant named btnBack.
		Transform[] ts = GetComponentsInChildren<Transform>();
		foreach(Transform obj in ts)
		{
			if(obj.name == "btnBack")
			{
				go = obj.gameObject;
			}
		}
		// After backAnimation the mode is MODESelectMode, so a click hides the button again.
		if(UIMainmap.instance.currentMode == UIMainmap.MODESelectWorld)
		{
			NGUITools.SetActiveChildren(go,true);
		}else{
			NGUITools.SetActiveChildren(go,false);
		}
	}
}

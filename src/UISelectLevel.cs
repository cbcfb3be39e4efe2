/*
 * Draws the level picker as immediate-mode GUI: 35 numbered buttons in a six-column grid. Clicking
 * one stores a stage id built from the current field and the button index, then loads the "main"
 * scene; btnBack returns to the main map scene.
 */
using UnityEngine;

public class UISelectLevel : MonoBehaviour {
	
	public UIEventListener[] buttonArray;
	
	void Start()
	{
		foreach(UIEventListener button in buttonArray)
		{
			button.onClick = buttonClick;
		}
	}
	void OnGUI()
	{
		// OnGUI can run several times per frame, and the buttons are drawn again on each call.
		initLevelButton();
	}
	void buttonClick(GameObject sender)
	{	
		if(sender.name == "btnBack")
		{
			Application.LoadLevel("Mainmap_new");
		}
	}
	void initLevelButton()
	{	
		for(int i=0;i<=34;i++)
		{
			// Screen.width is divided as an int, so the cell size is a whole number of pixels.
			float width = Screen.width/10;
			float height = Screen.height/10;
			
			// For i = 7: column 7 % 6 = 1 gives x = 2.5 * width; row 7 / 6 = 1 gives y = 2.5 *
			// height.
			float posx = i%6*(width*1.5f)+width;
			float posy = i/6*(height*1.5f)+height;
			Rect r = new Rect(posx,posy,width,height);
			string str = (i+1).ToString();
			if(GUI.Button(r,str))
			{
				Debug.Log("click i : "+i);
				
				// Field 2 and i = 7 give 2008.
				FeedbackClass.CurrentStageID = UISelectWorld.currentFieldNum*1000+i+1;
				
				Debug.Log("current : "+FeedbackClass.CurrentStageID);
				
				
				
				Application.LoadLevel("main");
			}
		}
	}
	void Update()
	{
	}
}

/*
 * Shows one achievement row with its description, icon and backgrounds, plus a button that either
 * opens a share popup or claims an award through the assigned UIAchievementController.
 * InitialCurrentAchivement must run first, because it stores the struct that the click handler and
 * the helpers read. A finished achievement gets the plain icon and a flag, and its button shows
 * the share label when sharedType is "1" or the award count otherwise. An unfinished one gets the
 * icon name with "h" appended, greyed text and a disabled button.
 */
using UnityEngine;
using Boomlagoon.JSON;

public class UIAchievementDetail : MonoBehaviour {
	
	public GameObject Flag;
	public UILabel Detail;
	public UISprite Icon;
	public UISprite BG;
	public UISprite IconBG;
	public UIEventListener ShareEvent;
	public UIAchievementController AchiveController;
	private AchivementStruct CurrentAchivementStruct;
	
	bool eventAction = true;
	
	void Start () {
		ShareEvent.onClick = ShareEventHandle;
	}
	
	public void SetCurrentShareStation(){
		activeShareStation();
	}
	
	public void InitialCurrentAchivement(AchivementStruct achi){
		CurrentAchivementStruct = achi;
		
		Detail.text = achi.achiveDescription;
		if(achi.achiveFinishedStation == 1){
			SysFunctionClass.NORNETRO("CurrentAchivementStruct.sharedType>>>>>>>>>>> : "+CurrentAchivementStruct.sharedType);
			Icon.spriteName = achi.achiveIcon;
			Icon.MakePixelPerfect();
			
			BG.spriteName = "chengjiu008";
			BG.MakePixelPerfect();
			
			IconBG.spriteName = "chengjiu051";
			
			Flag.gameObject.SetActive(true);
			// sharedType "1" means the award is already taken, so the button switches to sharing;
			// any other value keeps the award count visible.
			if(CurrentAchivementStruct.sharedType == "1"){
				
				activeShareStation();
			}else{
				
				setAwardButton();
			}
			
		}else{
			Icon.spriteName = achi.achiveIcon+"h";
			Icon.MakePixelPerfect();
			
			IconBG.spriteName = "chengjiu052";
			
			disActiveShareEvent();
			
			BG.spriteName = "chengjiu009";
			
			
			Detail.color = new Color(0.25490196f,0.25490196f,0.25490196f,0.88235294f);
		}
		
	}
	
	/// <summary>
	/// Clicks are ignored for 0.5 seconds after one is handled, until the delayed activeEventAction
	/// sets eventAction back to true.
	/// </summary>
	void ShareEventHandle(GameObject pt){
		if(eventAction){
			eventAction = false;
			Invoke("activeEventAction",0.5f);
			
			SysFunctionClass.NORNETRO("CurrentAchivementStruct.sharedType<<<<<<<<<<< : "+CurrentAchivementStruct.sharedType);
			if(CurrentAchivementStruct.sharedType == "1"){
				AchiveController.ShowAchiveSharePop(this,CurrentAchivementStruct);
			}else{
				AchiveController.GetCurrentAchivementAward(this,CurrentAchivementStruct);
			}
		}
		
	}
	
	void activeEventAction(){
		eventAction = true;
	}
	
	void setAwardButton(){
		// Expects children named Award, Label and Background under the share button.
		GameObject AwardBox = ShareEvent.transform.FindChild("Award").gameObject;
		UILabel AwardNum = AwardBox.transform.FindChild("Label").GetComponent<UILabel>();
		AwardNum.text = CurrentAchivementStruct.awardNum;
		AwardBox.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong003";
	}
	
	void disActiveShareEvent(){
		// Disabling the collider stops the button from receiving clicks, so ShareEventHandle
		// cannot run for an unfinished achievement.
		ShareEvent.GetComponent<BoxCollider>().enabled = false;
		ShareEvent.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong105";
		
		GameObject AwardBox = ShareEvent.transform.FindChild("Award").gameObject;
		UILabel AwardNum = AwardBox.transform.FindChild("Label").GetComponent<UILabel>();
		AwardNum.color = new Color(0.78431372f,0.78431372f,0.78431372f);
		AwardNum.effectColor = new Color(0.27450980f,0.27450980f,0.27450980f);
		AwardBox.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "tongyong000";
	}
	
	/// <summary>
	/// Marks the struct as shared, so later clicks open the share popup, and swaps the award box
	/// for the label; SetCurrentShareStation lets other code trigger this.
	/// </summary>
	void activeShareStation(){
		
		CurrentAchivementStruct.sharedType = "1";
		
		ShareEvent.transform.FindChild("Award").gameObject.SetActive(false);
		ShareEvent.transform.FindChild("Label").GetComponent<UILabel>().gameObject.SetActive(true);
	}
}

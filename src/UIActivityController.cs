/*
 * Instantiates an activity-center panel prefab chosen by index under the given parent, at unit
 * scale and zero local position. Index 1 loads the daily panel only when today's status is 0,
 * index 2 loads announcements and index 3 loads the upgrade panel; other values do nothing.
 */
using UnityEngine;

public class UIActivityController : MonoBehaviour {

	public static void GenerateCurrentActivity(int indexer, Transform tranP){
		switch(indexer)
		{
		case 1:
			if(UIClass.TodayMainActivityReceivedStatus == 0){
				showCurrentActivity("DailyActivityPanel",tranP);
			}
			break;
		case 2:
			showCurrentActivity("AnnouncementPanel",tranP);
			break;
		case 3:
			showCurrentActivity("UpgradeActivityPanel",tranP);
			break;
		default:
			break;
		}
	}
	
	static void showCurrentActivity(string name,Transform tranP){
		GameObject _activityPanel = Instantiate(Resources.Load("Prefabs/nornetro/ActivityCenter/" + name)) as GameObject;
		_activityPanel.transform.parent = tranP;
		_activityPanel.transform.localScale = Vector3.one;
		_activityPanel.transform.localPosition = Vector3.zero;
	}
}

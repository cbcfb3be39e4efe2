/*
 * One row in the activity list, holding its ActivityDetail and, through OwnObj, the info-panel
 * objects the controller built for it. ShowCurrentActivityDetail hides the previously shown row's
 * objects and flips this row's frame in with a rotation tween. It then either re-activates this
 * row's cached objects or, on first selection, asks the controller to build them. The controller's
 * ShowActivityInfo flag blocks further selections for 0.5 s.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIUpgradeActivityDetail : MonoBehaviour {

	public UILabel Title;

	public ActivityDetail CurrentActivityDetail;
	
	public UIUpgradeActivityController ActivityController;
	
	public GameObject ShineeFrame;
	
	public bool Generated;
	
	public List<GameObject> OwnObj = new List<GameObject>();
	
	public void SetCurrentActivityInfo(ActivityDetail detail , int index)
	{
		CurrentActivityDetail = detail;
		Title.text = CurrentActivityDetail.title;
		if (index == 0 )
		{
			ShowCurrentActivityDetail();
		}
	}
	
	
	
	public void ShowCurrentActivityDetail() 
	{
		if (!ActivityController.ShowActivityInfo)
		{
			ActivityController.ShowActivityInfo = true;
			if (ActivityController.CurrentShowActivity != null)
			{
				if (ActivityController.ShineeFrame != null )
				{
					// Sets the previous row's frame back to the 90° Y angle that the tween starts
					// from.
					ActivityController.ShineeFrame.transform.localEulerAngles = new Vector3(0 , 90 , 0);
				}
				ActivityController.DiaActiveCurrentShowActivity();
			}
			
			ActivityController.ShineeFrame = ShineeFrame;
			_showShineeFrameEffect(ShineeFrame);
			
			ActivityController.CurrentShowActivity = this ;
			ActivityController.SetInfoPanel();
			if (Generated)
			{
				ActivityController.SetCurrentActivityTitle();
				for (int i =0 ; i < OwnObj.Count ; i ++)
				{
					OwnObj[i].gameObject.SetActive(true);
				}
			}else{
				Generated = true;
				ActivityController.SetCurrentActivityDetail();
			}
			
			Invoke("_activeNextShowTime" , 0.5f);
		}
	}


	private void _activeNextShowTime()
	{
		ActivityController.ShowActivityInfo = false;
	}

	
	private void _showShineeFrameEffect(GameObject pg)
	{
		// Any running rotation tween is removed first, so each selection starts a fresh 0.3 s turn
		// from 90° to 0°.
		if (pg.GetComponent<TweenRotation>())
		{
			Destroy(pg.GetComponent<TweenRotation>());
		}
		
		TweenRotation TR = pg.AddComponent<TweenRotation>();
        TR.from = new Vector3(0 , 90 , 0);
        TR.to = new Vector3(0 , 0 , 0);
        TR.duration = 0.3f;
	}
	
}

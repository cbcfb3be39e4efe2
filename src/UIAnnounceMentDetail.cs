/*
 * One announcement title in the list. Selecting it makes it the controller's current announcement,
 * rotates its highlight frame into view and shows its detail content. It works through the static
 * UIAnnouncementController instance, which must exist, and keeps the detail objects it owns in
 * OwnObj so they can be hidden and shown again.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIAnnounceMentDetail : MonoBehaviour {

	 public AnnouceDetail CurrentAnnounceDetail;
	 public UILabel Title;
	 public GameObject ShineeFrame;
	 bool Generated = false;
	public List<GameObject> OwnObj = new List<GameObject>();
	 
	public void SetCurrentAnnounceInfo(AnnouceDetail ann,int index){
		CurrentAnnounceDetail = ann;
		Title.text = CurrentAnnounceDetail.title;
		
		// Only the first row, index 0, opens itself when the list is built.
		if(index == 0){
			showCurrentAnnounceDetail();
		}
	}
	
	void showCurrentAnnounceDetail(){
		
		// ShowNextAnnouceMent is a 0.5-second lock shared by all rows. Before this row takes over,
		// the previous frame is turned edge-on at 90 degrees and its detail is hidden.
		if(!UIAnnouncementController.AnnounceControlerInstance.ShowNextAnnouceMent){
			UIAnnouncementController.AnnounceControlerInstance.ShowNextAnnouceMent = true;
			Invoke("_activeNextShow",0.5f);
			
			if(UIAnnouncementController.AnnounceControlerInstance.ShineeFrame != null){
				UIAnnouncementController.AnnounceControlerInstance.ShineeFrame.transform.localEulerAngles = new Vector3(0,90,0);
				UIAnnouncementController.AnnounceControlerInstance.DiaActiveCurrentShowActivity();
			}
			UIAnnouncementController.AnnounceControlerInstance.ShineeFrame = ShineeFrame;
			_showShineeFrameEffect(ShineeFrame);
			UIAnnouncementController.AnnounceControlerInstance.CurrentAnnouceMent = this;
			UIAnnouncementController.AnnounceControlerInstance.CurrentAnnouceTitle.text = CurrentAnnounceDetail.title;
			
			// Detail content is built only the first time; later selections reactivate the objects
			// stored in OwnObj.
			if(!Generated){
				Generated = true;
				UIAnnouncementController.AnnounceControlerInstance.ShowCurrentAnnounceMentDetail();
			}else{
				for(int i =0 ;i < OwnObj.Count;i++){
					OwnObj[i].gameObject.SetActive(true);
				}
			}
		}
	}
	
	void _activeNextShow(){
		UIAnnouncementController.AnnounceControlerInstance.ShowNextAnnouceMent = false;
	}
	
	void _showShineeFrameEffect(GameObject pg){
		if(pg.GetComponent<TweenRotation>())
			Destroy(pg.GetComponent<TweenRotation>());
		
		TweenRotation _tp = pg.AddComponent<TweenRotation>();
		_tp.from = new Vector3(0,90,0);
		_tp.to = new Vector3(0,0,0);
		_tp.duration = 0.3f;
	}
}

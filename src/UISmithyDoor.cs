/*
 * Controls one slot in the smithy. It shows the equipment icon placed in the slot, tracks whether
 * the slot is Empty or Closed, swaps its background and door sprites, and can grow toward 1.2
 * scale as a highlight. Icons created with action type 1 get a UIAddEventLister; clicking one
 * informs the engulf controller and calls ClearCurrentGustes on this door. With generate type 1,
 * the icon also carries a UISmithyEquip copy that is added to the engulf controller's selected
 * item or material list.
 */
using UnityEngine;
using System.Collections.Generic;

public class UISmithyDoor : MonoBehaviour {
	public bool Empty;
	public UISprite Door;
	public UISprite LeaderBG;
	public GameObject PutIndex;
	public bool Closed;
	float doorActionSpeed=0.1f;
	bool scaleEffection;
	int doorStationIndex;
	/// <summary>
	/// Holds the door animation frames in order; the open and close sequences use indexes 0 to 3.
	/// </summary>
	List<string> doorOpenName=new List<string>();
	public UISmithyEquip CurrentGustesEquip;
	GameObject CurrentGustes;
	// Use this for initialization
	void Awake () {
		doorOpenName.Add("qianghua006");
		doorOpenName.Add("qianghua026");
		doorOpenName.Add("qianghua05");
		doorOpenName.Add("tongyong020");
		Empty=true;
		Closed=false;
	}
	
	// Update is called once per frame
	void Update () {
		if(scaleEffection){
			// Each frame moves the scale halfway toward 1.2, then snaps to it once the distance is
			// 0.05 or less.
			if(Vector3.Distance(transform.localScale,new Vector3(1.2f,1.2f,1.0f))>0.05f){
				// Starting from scale 1, the frames give 1.1 (distance about 0.14), then 1.15
				// (about 0.07), then 1.175 (about 0.035), and the next frame snaps to 1.2.
				transform.localScale=Vector3.Lerp(transform.localScale,new Vector3(1.2f,1.2f,1.0f),0.5f);
			}else{
				transform.localScale=new Vector3(1.2f,1.2f,1.0f);
			}
        }
	}
	
    public void ClearCurrentGustes(){
        // The icon is found by the name GenerateCurrentGustes gives it; Empty is not changed here.
        if(transform.FindChild("CurrentGustes")){
            CurrentGustes=null;
            Destroy(transform.FindChild("CurrentGustes").gameObject);
        }
    }

	public void GenerateCurrentGustes(UISmithyEquip gustes,int actiontype,int generateType){
		Closed=false;
		Empty=false;
		CurrentGustes=UIGlobalEquipmentController.ShowCurrentEquipmentIcon(gustes.EquipID,transform);
		// ClearCurrentGustes looks up the icon by this name.
		CurrentGustes.gameObject.name="CurrentGustes";
		CurrentGustes.transform.localPosition=Vector3.zero;
		CurrentGustes.transform.localScale=new Vector3(0.7f,0.7f,1);
		CurrentGustes.GetComponent<UISprite>().depth=4;
        if(actiontype==1){
            UIAddEventLister addevent=CurrentGustes.AddComponent<UIAddEventLister>();
            addevent.CurrentID=gustes.EquipID;
			// Items of SmithyType 4 leave CurrentSpeicalID at its default of 0.
			if(gustes.SmithyType!=4){
				addevent.CurrentSpeicalID=gustes.SpecialID;
			}
            addevent.ActionType="1_1";
            addevent.SmithyType=gustes.SmithyType;
        }
		if(generateType==1){
			CurrentGustesEquip=CurrentGustes.AddComponent<UISmithyEquip>();
			CurrentGustesEquip.EquipID=gustes.EquipID;
			CurrentGustesEquip.EquipLevel=gustes.EquipLevel;
			CurrentGustesEquip.SpecialID=gustes.SpecialID;
			CurrentGustesEquip.SmithyType=gustes.SmithyType;
			if(gustes.SmithyType==4){
				UISmithyEngulfController.UISmithyEngulfControllerInstant.SelectedEngulfItem.Add(CurrentGustesEquip);
			}else{
				UISmithyEngulfController.UISmithyEngulfControllerInstant.SelectedEngulfMaterial.Add(CurrentGustesEquip);
			}
		}
	}
	
	public void LeaderBGOccupied(){
		Empty=false;
		LeaderBG.spriteName="qianghua012";
		PutIndex.gameObject.SetActive(false);
	}
	
	public void LeaderBGEnhance(){
		LeaderBG.spriteName="qianghua013";
	}
	
	public void LeaderBGEmpty(){
		Empty=true;
		LeaderBG.spriteName="qianghua011";
		PutIndex.gameObject.SetActive(true);
	}
	
	
	public void ShowScaleEffection(){
		scaleEffection=true;
	}
	
	public void ResetScaleEffection(){
		// Ends the highlight and sets the scale back to 1.
		if(transform.localScale!=Vector3.one){
			transform.localScale=Vector3.one;
		}
		if(scaleEffection){
			scaleEffection=false;
		}
	}
	
	public void CloseDoorAction(){
		Closed=true;
		// Closing plays the frames from index 3 down to 0 and ends on the first frame.
		doorStationIndex=3;
		_closeDoorAction();
	}
	
	public void OpenDoorAction(){
		Empty=true;
		Closed=false;
		// Opening plays frames 0 to 3, one every 0.05 s, and ends on the last frame; it also marks
		// the slot Empty.
		doorStationIndex=0;
		_openDoorAction();
	}
	
	void _openDoorAction(){
		if(doorStationIndex<4){
			Door.spriteName=doorOpenName[doorStationIndex];
			doorStationIndex++;
			Invoke("_openDoorAction",doorActionSpeed/2);
		}
	}
	void _closeDoorAction(){
		if(doorStationIndex>=0){
			Door.spriteName=doorOpenName[doorStationIndex];
			doorStationIndex--;
			Invoke("_closeDoorAction",doorActionSpeed/2);
		}
	}
}

/*
 * One task row: clicking it highlights the row's frame and makes the controller show this task's
 * details. Order is the row's index in the controller's row list, and the controller keeps it
 * current when rows are removed.
 */
using UnityEngine;
public class UIMissionDetail : MonoBehaviour {

	public StructPlayerTask CurrentMissionStruct;

	public UILabel MissionTitle;

	public GameObject ShineeFrame;

	public int Order;

	public GameObject TagIndex;

	public UIEventListener EventHandleActoin;

	public UIMissionController MissionController;

	void Start () {
		EventHandleActoin.onClick = EventHandle;
	}

	public void ShowCurrentMissionDetail(){
		_currentMissionDetail ();
	}

	#region Event Handle

	/// <summary>
	/// Uses the controller's shared EventActive lock, so a click on any row blocks all rows for 0.5
	/// seconds. In guide mode, WhenOnCheck is sent to the object three levels up.
	/// </summary>
	private void EventHandle(GameObject pt){
		if (!MissionController.EventActive) {
			MissionController.EventActive = true;
			Invoke ("_activeEventAction", 0.5f);
			_currentMissionDetail();

			if(PlayerClass.Global_StageHistory.Count == 6 && !PlayerPrefs.HasKey(PlayerClass.Global_UserId + "H34")){
				transform.parent.parent.parent.SendMessage("WhenOnCheck", this.gameObject);
			}
		}
	}

	private void _activeEventAction(){
		MissionController.EventActive = false;
	}

	#endregion

	/// <summary>
	/// Turns the previous row's frame edge-on, then tweens this row's frame from 90 to 0 degrees
	/// over 0.3 seconds.
	/// </summary>
	private void _currentMissionDetail(){
		if(MissionController.ShineeFrame != null)
			MissionController.ShineeFrame.transform.localEulerAngles = new Vector3(0f, 90f, 0f);
		MissionController.ShineeFrame = ShineeFrame;
		_showShineeFrameEffect(ShineeFrame);
		MissionController.CurrentMission = this;
		MissionController.ShowCurrentMissionDetail ();

	}

	private void _showShineeFrameEffect(GameObject pg){
		if(pg.GetComponent<TweenRotation>()){
			Destroy(pg.GetComponent<TweenRotation>());
		}
		TweenRotation pt = pg.AddComponent<TweenRotation> ();
		pt.from = new Vector3 (0f, 90f, 0f);
		pt.to = Vector3.zero;
		pt.duration = 0.3f;
	}
}

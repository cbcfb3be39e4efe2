/*
 * Runs the smithy's fusion panel. One main piece of equipment is dropped on a central door, and
 * other equipment or items are dropped on material doors to feed it experience. A drag starts from
 * the equipment list's onDrag listeners and follows the pointer in Update. On release,
 * _checkCurrentDrapStation decides whether the drop sets the main piece or fills a material door.
 * Every change to the selection goes through _updateCurrentEngulfData, which recomputes the
 * preview experience bar and the coin cost. The action buttons share the eventAction lock, which
 * delayed Invoke calls reopen, and a tutorial chain moves through tutorialShow, tutorialBest and
 * tutorialEngulf.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.Collections.Generic;

public class UISmithyEngulfController : MonoBehaviour
{
	/// <summary>
	/// Static handle for other scripts. It is assigned in Start, so it stays null until this
	/// component's Start has run.
	/// </summary>
	public static UISmithyEngulfController UISmithyEngulfControllerInstant;

	/// <summary>
	/// Element 0 and element 1 are used as anchors: the tutorial pointer is placed 120 units above
	/// one or the other.
	/// </summary>
	public GameObject[] EngulfEventButton;

	public UILabel CostCoinsValue;
	/// <summary>
	/// Running total of the undiscounted cost, rebuilt from zero on every _updateCurrentEngulfData
	/// call.
	/// </summary>
	private int priceValue;

	/// <summary>
	/// Copy component on the icon built inside CurrentEngulfEquipTrans, not the list entry that was
	/// dragged. It is null whenever no main piece is set, and most methods below test or require
	/// it.
	/// </summary>
	public UISmithyEquip CurrentEngulfEquip;

	public Transform CurrentEngulfEquipTrans;

	/// <summary>
	/// Non-item material pieces, matched by SpecialID when checked for duplicates or removed.
	/// </summary>
	public List<UISmithyEquip> SelectedEngulfMaterial = new List<UISmithyEquip> ();
	/// <summary>
	/// Pieces whose SmithyType is 4, matched by EquipID instead of SpecialID, so two entries with
	/// the same EquipID count as the same item.
	/// </summary>
	public List<UISmithyEquip> SelectedEngulfItem = new List<UISmithyEquip> ();

	public UILabel CurrentEquipExpValue;
	public UISprite CurrentEquipExpSprite;
	public UISprite CurrentEquipExpIncreaseSprite;

	public UISmithyDoor[] EngulfMaterialDoor;
	public UISmithyDoor EngulfEquipDoor;

	/// <summary>
	/// Experience the main piece already has, read from its enhance detail. The preview adds
	/// material points on top of this value.
	/// </summary>
	[HideInInspector]
	public  int
		CurrentEngulfEquipCurrentExp;

	/// <summary>
	/// Experience needed for the next level, taken from the "EquipID_Level" row of the addition
	/// table. The bar and the preview cap both use it as the full value.
	/// </summary>
	[HideInInspector]
	public  int
		CurrentEngulfNextExp;

	/// <summary>
	/// Discounted cost that EngulfEventAction compares with the player's gold before asking for
	/// confirmation.
	/// </summary>
	[HideInInspector]
	public  int
		CurrentEngulfCoinsValue;

	/// <summary>
	/// EngulfUpdateFunction sets this just before the refresh. UpdateCurrentEngulfEquipmentExpInfo
	/// then shows the success message once and clears it.
	/// </summary>
	[HideInInspector]
	public  bool
		EngulfSuccess;

	/// <summary>
	/// The list piece being dragged, or the one passed to SetCurrentMainEngulfEquipment. It is set
	/// to null after a rejected drop.
	/// </summary>
	private UISmithyEquip currentDragingEquip;
	private GameObject currentDragObj;
	/// <summary>
	/// True from the moment a drag begins until the mouse button is released in Update.
	/// </summary>
	private bool dragStation;
	/// <summary>
	/// Recomputed every frame of a drag by _swapScaleEffection from the icon's distance to the
	/// doors, then read once on release.
	/// </summary>
	private bool dragEquipSuccess;
	private bool dragMaterialSuccess;
	/// <summary>
	/// Index of the material door the icon last hovered over. On a material drop, this is the door
	/// that gets filled.
	/// </summary>
	private int currentMaterialDoorIndex;
	public UIMyRotation MoFaZhen;
	/// <summary>
	/// Tutorial stage flags. tutorialShow blocks Reset and limits Best and Engulf, tutorialBest
	/// allows only Best, and tutorialEngulf allows only Engulf.
	/// </summary>
	private bool tutorialShow;
	private bool tutorialBest;
	private bool tutorialEngulf;

	/// <summary>
	/// Lets EngulfEquipmentEffection run its pulse only once per fusion. ShowEngulfEffection clears
	/// it.
	/// </summary>
	private bool effectionShow = false;
	/// <summary>
	/// Last fusion effect spawned. While it exists, the action buttons refuse to start, and
	/// EngulfUpdateFunction destroys it.
	/// </summary>
	private GameObject
		effection;
	/// <summary>
	/// Both experience values start at zero, so the bar reads 0/0 until a main piece is set.
	/// </summary>
	void Start ()
	{
		CurrentEngulfEquipCurrentExp = 0;
		CurrentEngulfNextExp = 0;
		UISmithyEngulfControllerInstant = this;
	}

	void Update ()
	{
		// The panel depends on the smithy controller for its station, transforms and pop-ups, so
		// nothing runs without it.
		if (UISmithyController.UISmithyControllerInstant == null)
						return;
		// Drags are followed only while the smithy is on station 1 and fewer than two touches are
		// down. The icon tracks the mouse in world space, with z forced to 0 and raised 0.1 units.
		if (UISmithyController.UISmithyControllerInstant.CurrentSmithyStation == 1 && dragStation && Input.touchCount<2) {
						Vector3 pos_B = Camera.main.ScreenToWorldPoint (Input.mousePosition);

						currentDragObj.gameObject.transform.position = new Vector3 (pos_B.x, pos_B.y, 0f) + new Vector3 (0f, 0.1f, 0f);

						// The hover check runs before the release test, so the door flags always
						// match the icon's latest position.
						_swapScaleEffection ();

						if (Input.GetMouseButtonUp (0)) {
								dragStation = false;

								// The flags are re-run on the release frame after dragStation
								// clears, so _checkCurrentDrapStation reads values for the exact
								// drop point.
								_swapScaleEffection ();

								_checkCurrentDrapStation ();
						}
				}
	}

	/// <summary>
	/// Shared lock for the Engulf, Best and Reset buttons. Each one clears it and schedules
	/// _activeEventAction to reopen it after a delay.
	/// </summary>
	private bool eventAction = true;

	/// <summary>
	/// When there is no target, eventAction is locked, or the price shown is above the gold, the
	/// method falls through to the messages below. The 1.8 s Invoke keeps eventAction locked
	/// until the fusion effect has had time to play.
	/// </summary>
	public void EngulfEventAction ()
	{
		// Confirmation is offered only when the tutorial stage allows it, no effect is playing and
		// the discounted cost fits the gold. Both pop-ups carry code 31; the text depends on
		// _checkAddLevelStation.
		if (eventAction && Input.touchCount < 2 && CurrentEngulfEquip != null) {
						if (tutorialEngulf || !tutorialShow) {
								if (effection == null && CurrentEngulfCoinsValue <= PlayerClass.Global_Gold) {
										eventAction = false;
										Invoke ("_activeEventAction", 1.8f);
										if (!_checkAddLevelStation ()) {
												Http.ShowDoublePop (ChineseConfig.SmithyVar [2], UISmithyController.UISmithyControllerInstant.transform, 31);
										} else {
												Http.ShowDoublePop (ChineseConfig.SmithyVar [21], UISmithyController.UISmithyControllerInstant.transform, 31);
										}
										if (tutorialEngulf) {
												UISmithyController.UISmithyControllerInstant.TutorialAncleController.gameObject.SetActive (false);
										}
										return;
								}
						}
				}
		// These messages run only when the confirmation path above did not return.
		if (eventAction && Input.touchCount < 2 && CurrentEngulfEquip == null) {
						Http.ShowMsgPop (ChineseConfig.SmithyVar [4], UISmithyController.UISmithyControllerInstant.transform);
				} else if (CurrentEngulfCoinsValue > PlayerClass.Global_Gold) {
						Http.ShowMsgPop (ChineseConfig.SmithyVar [15], UISmithyController.UISmithyControllerInstant.transform);
				}
	}

	public void BestSelectEventAction ()
	{
		// Best selection locks the buttons for 0.2 s, shows loading, empties every material door
		// at once, and fills the doors 0.4 s later.
		if (eventAction && Input.touchCount < 2 && CurrentEngulfEquip != null) {
						if (tutorialBest || !tutorialShow) {
								if (effection == null) {
										eventAction = false;
										UISmithyController.UISmithyControllerInstant.ActiveLoading ();
										Invoke ("_activeEventAction", 0.2f);

										ResetCurrentSelectMaterial ();

										Invoke ("_updateBestSelectData", 0.4f);
								}
						}
				} else if (eventAction && Input.touchCount < 2 && CurrentEngulfEquip == null) {
						Http.ShowMsgPop (ChineseConfig.SmithyVar [4], UISmithyController.UISmithyControllerInstant.transform);
				}
	}

	/// <summary>
	/// Runs after the equipment controller has been asked for its best material list. If both
	/// selection lists are then empty, it shows a message; otherwise it lays the pieces out on the
	/// doors.
	/// </summary>
	private void _updateBestSelectData ()
	{
		UISmithyEquipmentController.UISmithyEquipmentControllerInstant.GetCurrentBestEngulfMaterialList ();

		if (SelectedEngulfMaterial.Count == 0 && SelectedEngulfItem.Count == 0) {
			
			Http.ShowMsgPop (ChineseConfig.SmithyVar [31], UISmithyController.UISmithyControllerInstant.transform);

		} else {
			_generateCurrentSelectMaterial ();
		}

		// Tutorial hand-off: the pointer moves 120 units above the Engulf button (element 1), and
		// only Engulf stays allowed.
		if (tutorialBest) {
			tutorialBest = false;
			tutorialEngulf = true;
			UISmithyController.UISmithyControllerInstant.TutorialAncleController.transform.parent = EngulfEventButton [1].transform.parent.transform;
			UISmithyController.UISmithyControllerInstant.TutorialAncleController.ActiveCurrentTypeAncle (0, string.Empty);
			UISmithyController.UISmithyControllerInstant.TutorialAncleController.transform.localPosition = EngulfEventButton [1].transform.localPosition + new Vector3 (0f, 120f, 0f);
	
		}


	}

	/// <summary>
	/// Does nothing at all while a tutorial is showing, not even the no-target message.
	/// </summary>
	public void ResetEventAction ()
	{
		if (!tutorialShow) {
						if (eventAction && Input.touchCount < 2 &&  CurrentEngulfEquip != null && effection == null) {
				
								eventAction = false;

								Invoke ("_activeEventAction", 0.2f);

								ResetCurrentEngulfPanel ();

						} else if (eventAction && Input.touchCount < 2 && CurrentEngulfEquip == null) {
								Http.ShowMsgPop (ChineseConfig.SmithyVar [4], UISmithyController.UISmithyControllerInstant.transform);
						}
				}
	}

	private void _addScaleEffection (GameObject pt)
	{
		// Shrinks the object to zero in x and y over one second.
		TweenScale.Begin (pt.gameObject, 1f, new Vector3 (0f, 0f, 1f));
	}

	public void ShowEngulfEffection ()
	{
		effectionShow = false;

		// Only doors holding a "CurrentGustes" child get a shrink and a new effect aimed at the
		// main door's local position. With several filled doors, the effection field ends up
		// holding the last effect created.
		for (int i=0; i<EngulfMaterialDoor.Length; i++) {
			if (EngulfMaterialDoor [i].transform.FindChild ("CurrentGustes")) {

				_addScaleEffection (EngulfMaterialDoor [i].transform.FindChild ("CurrentGustes").gameObject);
				
				effection = Instantiate (Resources.Load ("Prefabs/nornetro/Effects/engul_effect")) as GameObject;
				effection.transform.parent = EngulfMaterialDoor [i].transform.parent.transform;
				effection.transform.localPosition = EngulfMaterialDoor [i].transform.localPosition;
				effection.transform.localScale = Vector3.one;
				effection.GetComponent<UIEngulfEffects> ().ActionType = 1;
				effection.GetComponent<UIEngulfEffects> ().SetCurrentEffectsAction (EngulfEquipDoor.transform.localPosition);

			}
		}

	}

	public void EngulfEquipmentEffection ()
	{
		// Two tweens on one object: the first grows it from 0.7 to 0.9 in 0.2 s, and the second
		// shrinks it back after a 0.2 s delay. EngulfUpdateFunction runs at 0.4 s, once both have
		// finished.
		if (!effectionShow) {
			effectionShow = true;
			TweenScale _twineScaleBg_A = CurrentEngulfEquip.gameObject.AddComponent<TweenScale> ();
			_twineScaleBg_A.from = new Vector3 (0.7f, 0.7f, 1f);
			_twineScaleBg_A.to = new Vector3 (0.9f, 0.9f, 1f);
			_twineScaleBg_A.duration = 0.2f;
	
			TweenScale _twineScaleBg_B = CurrentEngulfEquip.gameObject.AddComponent<TweenScale> ();
			_twineScaleBg_B.from = new Vector3 (0.9f, 0.9f, 1f);
			_twineScaleBg_B.to = new Vector3 (0.7f, 0.7f, 1f);
			_twineScaleBg_B.duration = 0.2f;
			_twineScaleBg_B.delay = 0.2f;
			Invoke ("EngulfUpdateFunction", 0.4f);
		}
	}

	public void SetCurrentMainEngulfEquipment (UISmithyEquip mainEquip)
	{
		// Sets the main piece without a drag, through the same path a drop onto the main door
		// takes.
		currentDragingEquip = mainEquip;
		_setCurrentEngulfEquipment ();
	}

	public void SetNextTutorial ()
	{
		// Ends the fusion tutorial. It stores 1 under the user id followed by "H22" in
		// PlayerPrefs, clears every tutorial flag here, and hands over to the evolution tutorial.
		UISmithyController.UISmithyControllerInstant.TutorialAncleController.gameObject.SetActive (true);
		tutorialEngulf = false;
		PlayerPrefs.SetInt ((PlayerClass.Global_UserId+"H22"), 1);
		UISmithyController.UISmithyControllerInstant.EngulfTutorial = false;
		tutorialShow = false;
		UISmithyController.UISmithyControllerInstant.DropEvolutionTutorial();
	}

	public void ShowDragEquipToEngulfDoorTutorial ()
	{
		// Sets tutorialShow first, so the button guards switch to tutorial rules at once. The
		// pointer is created only if missing, then animated between two fixed local positions.
		tutorialShow = true;
		if (UISmithyController.UISmithyControllerInstant.TutorialAncleController == null) {
			UISmithyController.UISmithyControllerInstant.GenerateTutorialAncle(1);
		}
		UISmithyController.UISmithyControllerInstant.TutorialAncleController.gameObject.SetActive (true);
		UISmithyController.UISmithyControllerInstant.Shield[4].gameObject.SetActive(false);
		
		UISmithyController.UISmithyControllerInstant.TutorialAncleController.transform.parent = UISmithyController.UISmithyControllerInstant.transform;
		UISmithyController.UISmithyControllerInstant.TutorialAncleController.transform.localEulerAngles = Vector3.zero;
		UISmithyController.UISmithyControllerInstant.TutorialAncleController.ShowDragEffection (new Vector3 (190f, 180f, 0f), new Vector3 (-240f, 58f, 0f));
	}


	public void ResetCurrentSelectMaterial()
	{
		for(int i=0;i<EngulfMaterialDoor.Length;i++)
		{
			// Opens and clears every door that is closed or filled, then empties both lists. The
			// main piece and the cost labels are left as they are.
			if(EngulfMaterialDoor[i].Closed || !EngulfMaterialDoor[i].Empty)
			{
				EngulfMaterialDoor[i].OpenDoorAction();
				EngulfMaterialDoor[i].ClearCurrentGustes();
			}

		}
		
		SelectedEngulfMaterial.Clear ();
		SelectedEngulfItem.Clear ();
	}

	
	/// <summary>
	/// onDrag handler installed by RestCurrentEquipmentListDragEvent. A drag starts only when none
	/// is active and the distance test exceeds 0.1. It then spawns a 1.1-scale icon under the
	/// smithy's DragPanel.
	/// </summary>
	void dragCurrentEngulfEquipment (GameObject pt, Vector2 positionT)
	{
		if (Input.touchCount<2) {
						Vector3 pos_A = Camera.main.ScreenToWorldPoint (pt.transform.position) + new Vector3 (0f, 0.1f, 0f);

						if (!dragStation && Vector3.Distance (pos_A, new Vector3 (positionT.x, positionT.y, 0f)) > 0.1f) {

								dragStation = true;

								currentDragingEquip = pt.GetComponent<UISmithyEquip> ();

								currentDragObj = UIGlobalEquipmentController.ShowCurrentEquipmentIcon (currentDragingEquip.EquipID, UISmithyController.UISmithyControllerInstant.DragPanel);

								currentDragObj.transform.localScale = new Vector3 (1.1f, 1.1f, 1f);

						}	
				}
	}

	public void UpdateCurrentSelectMaterial (int id, int speicalID, int type)
	{
		// Removes only the first matching entry: by EquipID for type 4, by SpecialID otherwise.
		// The preview is then recomputed.
		if (type != 4) {
		
			for (int i=0; i<SelectedEngulfMaterial.Count; i++) {
				if (speicalID == SelectedEngulfMaterial [i].SpecialID) {
					SelectedEngulfMaterial.RemoveAt (i);
					break;
				}
			}
				
		} else {
				
			for (int i=0; i<SelectedEngulfItem.Count; i++) {
				if (id == SelectedEngulfItem [i].EquipID) {
					SelectedEngulfItem.RemoveAt (i);
					break;
				}
			}
		}

		_updateCurrentEngulfData ();
	}

	public void UpdateCurrentEngulfEquipmentExpInfo ()
	{
		// Reads the table row keyed "EquipID_Level", e.g. "1001_3", and parses its exp field as
		// the next-level target.
		StructEquipmentLevelAdded _equipmentLevelInfo = (StructEquipmentLevelAdded)SysConfigClass.Global_EquipmentAddition [CurrentEngulfEquip.EquipID.ToString () + "_" + CurrentEngulfEquip.EquipLevel.ToString ()];
	
		CurrentEngulfNextExp = int.Parse (_equipmentLevelInfo.exp);
		CurrentEngulfEquipCurrentExp = EquipmentClass.GetCurrentObtainedEquiptEnhanceDetail (CurrentEngulfEquip.SpecialID).ExpValue;

		CurrentEquipExpValue.text = CurrentEngulfEquipCurrentExp.ToString () + "/" + CurrentEngulfNextExp.ToString ();

		// Fill ratio of the 230-wide bar. For example, 40/100 gives a width of 92.
		float lengthT = float.Parse (CurrentEngulfEquipCurrentExp.ToString ()) / float.Parse (CurrentEngulfNextExp.ToString ());
	
		CurrentEquipExpSprite.gameObject.SetActive (true);
		CurrentEquipExpSprite.GetComponent<UIWidget> ().width = (int)(230f * lengthT);

		CurrentEquipExpIncreaseSprite.gameObject.SetActive (false);





		UISmithyEquipmentController.UISmithyEquipmentControllerInstant.UpdateCurrentEquipmentList (0);

		// If current experience equals the target, the piece is treated as maxed: the max prompt
		// appears and the whole panel resets. Otherwise a pending EngulfSuccess produces the
		// success message.
		if (CurrentEngulfEquipCurrentExp == CurrentEngulfNextExp) {

			EngulfSuccess = false;
			ShowCharedSuccessPromption ();
			ResetCurrentEngulfPanel ();

		} else if (EngulfSuccess) {
	
			SysFunctionClass.NORNETRO("EngulfSuccess<<<<<<<<<<<<");
			EngulfSuccess = false;
			Http.ShowMsgPop (ChineseConfig.SmithyVar [3], UISmithyController.UISmithyControllerInstant.transform);

		}

		CostCoinsValue.text = "----";
	}

	public void ResetCurrentEventLister ()
	{
		UISmithyEquipmentController.UISmithyEquipmentControllerInstant.SetCurrentEquipmentListEngulfStation ();
	}

	public void RestCurrentEquipmentListDragEvent ()
	{
		// Points every list icon's onDrag at dragCurrentEngulfEquipment, replacing any handler
		// they had.
		foreach (UIEventListener pt in UISmithyEquipmentController.UISmithyEquipmentControllerInstant.equipmentIconListens) {

			pt.onDrag = dragCurrentEngulfEquipment;

		}
	}

	public void ResetCurrentEngulfPanel ()
	{
		// Dims and stops the circle effect; _setCurrentEngulfEquipment turns it back on.
		MoFaZhen.GetComponent<UISprite> ().alpha = 0.2f;
		MoFaZhen.enabled = false;
		MoFaZhen.GetComponent<TweenAlpha> ().enabled = false;
		ResetCurrentEventLister ();

		CurrentEngulfCoinsValue = 0;
		CurrentEngulfEquipCurrentExp = 0;
		CurrentEngulfNextExp = 0;

		SelectedEngulfMaterial.Clear ();
		SelectedEngulfItem.Clear ();
		// Looks the main icon up by the name "EngulfEquip", which _setCurrentEngulfEquipment gives
		// it.
		if (CurrentEngulfEquipTrans.transform.FindChild ("EngulfEquip")) {
			Destroy (CurrentEngulfEquipTrans.transform.FindChild ("EngulfEquip").gameObject);
		}
		dragMaterialSuccess = false;
		dragEquipSuccess = false;

		CurrentEngulfEquip = null;

		EngulfEquipDoor.LeaderBGEmpty ();

		CurrentEquipExpSprite.gameObject.SetActive (false);

		CurrentEquipExpIncreaseSprite.gameObject.SetActive (false);


		CurrentEquipExpSprite.GetComponent<UIWidget> ().width = 0;

		CurrentEquipExpValue.text = "----";

		CostCoinsValue.text = "----";

		// Same door clearing as ResetCurrentSelectMaterial, so after a reset no door is closed or
		// filled.
		for (int i=0; i<EngulfMaterialDoor.Length; i++) {
		
			if (EngulfMaterialDoor [i].Closed || !EngulfMaterialDoor [i].Empty) {
				EngulfMaterialDoor [i].OpenDoorAction ();
				EngulfMaterialDoor [i].ClearCurrentGustes ();
			}
		}
	}

	#region private

	/// <summary>
	/// Last step of the fusion sequence. It removes the effect, refreshes player info, then lets
	/// UpdateCurrentEngulfEquipmentExpInfo re-read the stored experience before the material doors
	/// are cleared.
	/// </summary>
	void EngulfUpdateFunction ()
	{

		if (effection != null) {
			Destroy (effection.gameObject);
		}
		SysFunctionClass.NORNETRO("EngulfSuccess>>>>>>>>>>.00000");
		UISmithyController.UISmithyControllerInstant.UpdateCurrentPlayerInfo ();
	
		EngulfSuccess = true;
		SysFunctionClass.NORNETRO("EngulfSuccess>>>>>>>>>>.111111");
		UpdateCurrentEngulfEquipmentExpInfo ();

		ResetCurrentSelectMaterial ();
	}

	/// <summary>
	/// Builds the max-level prompt under the smithy. Equipment type 1 uses MaxValue[2], type 2 uses
	/// MaxValue[3], and type 3 or any other value leaves the text empty.
	/// </summary>
	void ShowCharedSuccessPromption ()
	{
		GameObject promption = Instantiate (Resources.Load ("Prefabs/nornetro/PromptionCenter/PromptionPop")) as GameObject;
		promption.transform.parent = UISmithyController.UISmithyControllerInstant.transform;
		promption.transform.localPosition = Vector3.zero;
		promption.transform.localScale = Vector3.one;

		EquiptmentStruct _EquiptmentStruct = EquipmentClass.GetCurrentEquipInfo (CurrentEngulfEquip.EquipID);
		StructEquipmentLevelAdded _equipLevelAddedStruct = SysFunctionClass.GetEquipmentByIdAndLevel (CurrentEngulfEquip.EquipID.ToString (), CurrentEngulfEquip.EquipLevel.ToString ());

		string _chineseStr = string.Empty;
		int _currentEquipType = UIGlobalEquipmentController.GetCurrentEquipmentType (CurrentEngulfEquip.EquipID);

		if (_currentEquipType == 1) {
			_chineseStr = ChineseConfig.MaxValue [2];
		} else if (_currentEquipType == 2) {
			_chineseStr = ChineseConfig.MaxValue [3];
		} else if (_currentEquipType == 3) {
			_chineseStr = string.Empty;
		}

		string _bgInfo = UIGlobalEquipmentController.SetCurrentEquipBGInfo (_EquiptmentStruct.StarLevel);

		promption.GetComponent<UIPromptionPopController> ().SetMaxPromption (_chineseStr, _equipLevelAddedStruct.added, _bgInfo, _EquiptmentStruct.Name, _EquiptmentStruct.StarLevel, CurrentEngulfEquip.EquipID, _currentEquipType, CurrentEngulfEquip.SpecialID);
	}

	/// <summary>
	/// True if any selected material has a level above 0; this picks which confirmation text
	/// EngulfEventAction shows.
	/// </summary>
	private bool _checkAddLevelStation ()
	{
		bool returnValue = false;

		foreach (UISmithyEquip pt in SelectedEngulfMaterial) {
			if (pt.EquipLevel > 0) {
				returnValue = true;
				return returnValue;
			}
		}

		return returnValue;
	}

	private void _swapScaleEffection ()
	{

		// A door counts as hit within 0.18 world units, and the main door has priority. Material
		// doors are checked only when a main piece exists and the icon is not over the main door.
		if (Vector3.Distance (EngulfEquipDoor.gameObject.transform.position, currentDragObj.gameObject.transform.position) < 0.18f) {
			EngulfEquipDoor.ShowScaleEffection ();
			dragEquipSuccess = true;
		
		} else {
			
			if (EngulfEquipDoor.transform.localScale.x > 1f) {
				EngulfEquipDoor.ResetScaleEffection ();
			}

			dragEquipSuccess = false;
		}

	
		if (CurrentEngulfEquip != null && !dragEquipSuccess && CurrentEngulfEquip != null) {
		
			// Closed doors are skipped. The first open door in range wins, and doors before it are
			// returned to normal scale.
			for (int i=0; i<EngulfMaterialDoor.Length; i++) {
				if (Vector3.Distance (EngulfMaterialDoor [i].gameObject.transform.position, currentDragObj.gameObject.transform.position) < 0.18f && !EngulfMaterialDoor [i].Closed) {
				
					EngulfMaterialDoor [i].ShowScaleEffection ();
					dragMaterialSuccess = true;
					currentMaterialDoorIndex = i;
					break;
				
				} else {
				
					if (EngulfMaterialDoor [i].transform.localScale.x > 1f) {
						EngulfMaterialDoor [i].ResetScaleEffection ();
					}

					dragMaterialSuccess = false;

				}
			}
		}
	}

	private void _checkCurrentDrapStation ()
	{
		// The drag icon is always destroyed and enlarged doors are reset before the drop is
		// judged.
		Destroy (currentDragObj.gameObject);

		if (EngulfEquipDoor.transform.localScale.x > 1f) {
			EngulfEquipDoor.ResetScaleEffection ();
		}

		for (int i=0; i<EngulfMaterialDoor.Length; i++) {
		
			if (EngulfMaterialDoor [i].transform.localScale.x > 1f) {
				EngulfMaterialDoor [i].ResetScaleEffection ();
			}

		}

		if (dragEquipSuccess) {

			// Main-door drops: stations 3 and 0 are refused with messages, station 2 is accepted,
			// and other values do nothing.
			if (currentDragingEquip.EngulfEquipStation == 3) {
			
				Http.ShowMsgPop (ChineseConfig.SmithyVar [12], UISmithyController.UISmithyControllerInstant.transform);
				currentDragingEquip = null;
			
			} else if (currentDragingEquip.EngulfEquipStation == 0) {
			
				Http.ShowMsgPop (ChineseConfig.SmithyVar [14], UISmithyController.UISmithyControllerInstant.transform);
				currentDragingEquip = null;
			
			} else if (currentDragingEquip.EngulfEquipStation == 2) {
			
				EquiptmentStruct _EquiptmentStruct = EquipmentClass.GetCurrentEquipInfo (currentDragingEquip.EquipID);
				// A piece already at MaxLevel is accepted only if it has an EvolutionId above 0.
				if (_EquiptmentStruct.MaxLevel == currentDragingEquip.EquipLevel) {
					if(_EquiptmentStruct.EvolutionId>0)
					{					
						_setCurrentEngulfEquipmentInfo ();
					}
					else{
						Http.ShowMsgPop (ChineseConfig.SmithyVar [29], UISmithyController.UISmithyControllerInstant.transform);
					}

				} else {
					_setCurrentEngulfEquipmentInfo ();
				}
			}

		} else if (dragMaterialSuccess && CurrentEngulfEquip != null) {
		
			// Material drops are checked in order: station 0, station 1, duplicate, then
			// used_status for non-items. The first failing check shows its message and clears
			// currentDragingEquip.
			if (currentDragingEquip.EngulfMaterialStation == 0) {
			
				Http.ShowMsgPop (ChineseConfig.SmithyVar [13], UISmithyController.UISmithyControllerInstant.transform);
				currentDragingEquip = null;
			
			} else if (currentDragingEquip.EngulfMaterialStation == 1) {
			
				Http.ShowMsgPop (ChineseConfig.SmithyVar [25], UISmithyController.UISmithyControllerInstant.transform);
				currentDragingEquip = null;
				
			} else if (_dragTheSameMatrial ()) {
			
				Http.ShowMsgPop (ChineseConfig.SmithyVar [26], UISmithyController.UISmithyControllerInstant.transform);
				currentDragingEquip = null;

			} else {

				if (currentDragingEquip.SmithyType != 4) {
					if (int.Parse (PlayerFunctionClass.GetEquipmentBySid (currentDragingEquip.SpecialID.ToString ()).used_status) > 0) {
				
						Http.ShowMsgPop (ChineseConfig.SmithyVar [27], UISmithyController.UISmithyControllerInstant.transform);
						currentDragingEquip = null;

						return;
					}
				}
				// Clears the chosen slot before filling it, so a drop onto an occupied slot
				// replaces the old piece. Its entry is then removed from the list of its own type.
				_setCurrentEngulfMaterial ();
			
				// Items always go in with an amount of 1.
				if (currentDragingEquip.SmithyType == 4) {
					currentDragingEquip.SelectedAmount = 1;
				}
				if (EngulfMaterialDoor [currentMaterialDoorIndex].CurrentGustesEquip != null && EngulfMaterialDoor [currentMaterialDoorIndex].CurrentGustesEquip.SmithyType == 4) {
					SelectedEngulfItem.Remove (EngulfMaterialDoor [currentMaterialDoorIndex].CurrentGustesEquip);
				} else {
					SelectedEngulfMaterial.Remove (EngulfMaterialDoor [currentMaterialDoorIndex].CurrentGustesEquip);
				}

				EngulfMaterialDoor [currentMaterialDoorIndex].GenerateCurrentGustes (currentDragingEquip, 1, 1);
				_updateCurrentEngulfData ();
			}
		}

	}

	private void _removeCurrentPositionSelect (int id, int speicalID, int type)
	{
		// Same removal rule as UpdateCurrentSelectMaterial, but it leaves the preview untouched.
		if (type != 4) {
			for (int i=0; i<SelectedEngulfMaterial.Count; i++) {
				if (speicalID == SelectedEngulfMaterial [i].SpecialID) {

					SelectedEngulfMaterial.RemoveAt (i);
					break;
				}
			}
		} else {
			for (int i=0; i<SelectedEngulfItem.Count; i++) {
				if (id == SelectedEngulfItem [i].EquipID) {
					SelectedEngulfItem.RemoveAt (i);
					break;
				}
			}
		}
	}

	private void _setCurrentEngulfEquipmentInfo ()
	{
		// During the tutorial, setting the main piece advances to the Best stage. The pointer
		// moves 120 units above element 0 and shield 3 is hidden.
		if (tutorialShow) {
			tutorialBest=true;
			UISmithyController.UISmithyControllerInstant.Shield[3].gameObject.SetActive(false);
			UISmithyController.UISmithyControllerInstant.TutorialAncleController.transform.parent = EngulfEventButton [0].transform.parent.transform;
			UISmithyController.UISmithyControllerInstant.TutorialAncleController.transform.localEulerAngles=Vector3.zero;
			UISmithyController.UISmithyControllerInstant.TutorialAncleController.ActiveCurrentTypeAncle (0, string.Empty);
			UISmithyController.UISmithyControllerInstant.TutorialAncleController.transform.localPosition = EngulfEventButton [0].transform.localPosition + new Vector3 (0f, 120f, 0f);
		}
		 

		 
		_setCurrentEngulfEquipment ();
	}

	private bool _dragTheSameMatrial ()
	{
		// Duplicates are found by EquipID for type-4 items and by SpecialID for other pieces.
		if (currentDragingEquip.SmithyType == 4) {
			foreach (UISmithyEquip pt in SelectedEngulfItem) {
				if (pt.EquipID == currentDragingEquip.EquipID) {
					return true;
				}
			}
		} else {
			foreach (UISmithyEquip pt in SelectedEngulfMaterial) {
				if (pt.SpecialID == currentDragingEquip.SpecialID) {
					return true;
				}
			}
		}
	
		return false;

	}

	private void _setCurrentEngulfMaterial ()
	{


		// Empties the target door so a drop onto a filled or closed door can take its place.
		if (!EngulfMaterialDoor [currentMaterialDoorIndex].Empty || EngulfMaterialDoor [currentMaterialDoorIndex].Closed) {
			EngulfMaterialDoor [currentMaterialDoorIndex].OpenDoorAction ();
			EngulfMaterialDoor [currentMaterialDoorIndex].ClearCurrentGustes ();
		}
	}

	private void _setCurrentEngulfEquipment ()
	{

		// The old piece is released in the list before ResetCurrentEngulfPanel sets
		// CurrentEngulfEquip to null, because after that its SpecialID is no longer reachable.
		if (CurrentEngulfEquip != null) {
			UISmithyEquipmentController.UISmithyEquipmentControllerInstant.FindLastSelectEquipment (CurrentEngulfEquip.SpecialID);
		}

		ResetCurrentEngulfPanel ();

		EngulfEquipDoor.LeaderBGOccupied ();

		GameObject doorImageT = UIGlobalEquipmentController.ShowCurrentEquipmentIcon (currentDragingEquip.EquipID, CurrentEngulfEquipTrans);
		// This name is how ResetCurrentEngulfPanel finds the icon and destroys it.
		doorImageT.gameObject.name = "EngulfEquip";
		doorImageT.transform.localPosition = Vector3.zero;
		doorImageT.transform.localScale = new Vector3 (0.7f, 0.7f, 1f);
		doorImageT.GetComponent<UISprite> ().depth = 4;
	
		// Copies the dragged piece's fields onto a new component, so the panel keeps no reference
		// to the list entry itself.
		UISmithyEquip currentUISmithyEquip = doorImageT.AddComponent<UISmithyEquip> ();

		currentUISmithyEquip.EquipID = currentDragingEquip.EquipID;
		currentUISmithyEquip.EquipLevel = currentDragingEquip.EquipLevel;
		currentUISmithyEquip.SpecialID = currentDragingEquip.SpecialID;
		currentUISmithyEquip.SmithyType = currentDragingEquip.SmithyType;
		currentUISmithyEquip.CoverIcon = currentDragingEquip.CoverIcon;
		currentUISmithyEquip.MaxIcon = currentDragingEquip.MaxIcon;
		currentUISmithyEquip.FreeIcon = currentDragingEquip.FreeIcon;
		currentUISmithyEquip.EngulfEquipStation = currentDragingEquip.EngulfEquipStation;

		CurrentEngulfEquip = currentUISmithyEquip;

		UIAddEventLister engulfEventLister = doorImageT.AddComponent<UIAddEventLister> ();

		engulfEventLister.ActionType = "1_0";
		UISmithyEquipmentController.UISmithyEquipmentControllerInstant.FindCurrentSelectEquipment (CurrentEngulfEquip.SpecialID);

		EngulfSuccess = false;

		UISmithyEquipmentController.UISmithyEquipmentControllerInstant.SetCurrentEquipmentListEngulfMaterialStation ();
	
		// Must run after CurrentEngulfEquip is assigned, because it reads its id, level and
		// SpecialID.
		UpdateCurrentEngulfEquipmentExpInfo ();

		MoFaZhen.enabled = true;
		MoFaZhen.GetComponent<TweenAlpha> ().enabled = true;
	}

	private void _generateCurrentSelectMaterial ()
	{
		// Items fill doors first, then materials take the doors that remain, and anything beyond
		// the doors is dropped. With 5 doors, 3 items and 4 materials, items use doors 0 to 2,
		// materials 0 and 1 use doors 3 and 4, and materials 2 and 3 are removed.
		int currentPositionIndex = 0;

		for (int i=0; i<SelectedEngulfItem.Count; i++) {

			if (currentPositionIndex < EngulfMaterialDoor.Length) {
			
				EngulfMaterialDoor [currentPositionIndex].GenerateCurrentGustes (SelectedEngulfItem [i], 1, 0);
				currentPositionIndex++;
			}
		}

		SysFunctionClass.NORNETRO ("000000 SelectedEngulfItem.Count : " + SelectedEngulfItem.Count);

		// When items alone exceed the doors, the extra items and every material are removed. With
		// 5 doors and 7 items, items at indices 6 and 5 go.
		if (currentPositionIndex < SelectedEngulfItem.Count) {
			for (int j=SelectedEngulfItem.Count-1; j>=currentPositionIndex; j--) {
				
				SelectedEngulfItem.Remove (SelectedEngulfItem [j]);
			}


			for (int l=SelectedEngulfMaterial.Count-1; l>=0; l--) {

				SelectedEngulfMaterial.RemoveAt (l);
			}

		}

		SysFunctionClass.NORNETRO ("000000 SelectedEngulfMaterial.Count : " + SelectedEngulfMaterial.Count);

		int currentMaterialPlugin = 0;

		for (int i=0; i<SelectedEngulfMaterial.Count; i++) {
	
			if (currentPositionIndex < EngulfMaterialDoor.Length) {
					currentMaterialPlugin ++;
					EngulfMaterialDoor [currentPositionIndex].GenerateCurrentGustes (SelectedEngulfMaterial [i], 1, 0);

					currentPositionIndex++;
			}
		}

		if (currentMaterialPlugin < SelectedEngulfMaterial.Count) {
			for (int j=SelectedEngulfMaterial.Count-1; j>=currentMaterialPlugin; j--) {

				SelectedEngulfMaterial.RemoveAt(j);
			}
		}

		_updateCurrentEngulfData ();
	}

	/// <summary>
	/// Marks every selected piece as selected in the equipment list: materials by SpecialID, items
	/// by EquipID.
	/// </summary>
	public void SetCurrentSelectStation ()
	{
		for (int i=0; i<SelectedEngulfMaterial.Count; i++) {
			UISmithyEquipmentController.UISmithyEquipmentControllerInstant.FindCurrentSelectEquipment (SelectedEngulfMaterial [i].SpecialID);
		}

		for (int i=0; i<SelectedEngulfItem.Count; i++) {
			UISmithyEquipmentController.UISmithyEquipmentControllerInstant.FindCurrentSelectItem (SelectedEngulfItem [i].EquipID);
		}
	}

	private void _updateCurrentEngulfData ()
	{
		priceValue = 0;
		UISmithyEquipmentController.UISmithyEquipmentControllerInstant.SetCurrentEquipmentListEngulfMaterialStation ();
		// Each selected piece adds the main piece's price, not its own. With price 50 and 3
		// pieces, priceValue is 150.
		int equipmentPT = int.Parse (SysFunctionClass.GetEquipmentByIdAndLevel (CurrentEngulfEquip.EquipID.ToString (), CurrentEngulfEquip.EquipLevel.ToString ()).price);

		// Preview starts from stored experience, adding pt for each material and item_value2 for
		// each item.
		int progressValue = CurrentEngulfEquipCurrentExp;

		for (int i=0; i<SelectedEngulfMaterial.Count; i++) {
	
			StructEquipmentLevelAdded _equipmentLevelInfo = SysFunctionClass.GetEquipmentByIdAndLevel (SelectedEngulfMaterial [i].EquipID.ToString (), SelectedEngulfMaterial [i].EquipLevel.ToString ());
			int plusPT = int.Parse (_equipmentLevelInfo.pt);

			priceValue += equipmentPT;
			progressValue += plusPT;

			UISmithyEquipmentController.UISmithyEquipmentControllerInstant.FindCurrentSelectEquipment (SelectedEngulfMaterial [i].SpecialID);
		}
		SysFunctionClass.NORNETRO ("11111111111111SelectedEngulfItem.Count : " + SelectedEngulfItem.Count);
		SysFunctionClass.NORNETRO ("11111111111111SelectedEngulfMaterial.Count : " + SelectedEngulfMaterial.Count);
		for (int i=0; i<SelectedEngulfItem.Count; i++) {
			int plusPT = int.Parse (SysFunctionClass.GetItemById (SelectedEngulfItem [i].EquipID.ToString ()).item_value2);

			progressValue += plusPT;
			priceValue += equipmentPT;
			UISmithyEquipmentController.UISmithyEquipmentControllerInstant.FindCurrentSelectItem (SelectedEngulfItem [i].EquipID);
		}
	
		// Preview is capped at the target. Once it is reached, every empty door closes so nothing
		// more can be dropped; below the target, they reopen.
		if (progressValue >= CurrentEngulfNextExp) {
			progressValue = CurrentEngulfNextExp;
			for (int outIndex = 0; outIndex < EngulfMaterialDoor.Length; outIndex++) {
				if (!EngulfMaterialDoor [outIndex].transform.FindChild ("CurrentGustes")) {
					EngulfMaterialDoor [outIndex].CloseDoorAction ();
				}
			}
		} else {
			for (int outIndex = 0; outIndex < EngulfMaterialDoor.Length; outIndex++) {
				if (!EngulfMaterialDoor [outIndex].transform.FindChild ("CurrentGustes")) {
					EngulfMaterialDoor [outIndex].OpenDoorAction ();
				}
			}
		}

		// Width of the increase bar for the capped preview. For example, 70/100 gives 161.
		float lengthT = float.Parse (progressValue.ToString ()) / float.Parse (CurrentEngulfNextExp.ToString ());

		CurrentEquipExpIncreaseSprite.gameObject.SetActive (true);

		CurrentEquipExpValue.text = progressValue.ToString () + "/" + CurrentEngulfNextExp.ToString ();

		CurrentEquipExpIncreaseSprite.GetComponent<UIWidget> ().width = (int)(230f * lengthT);
		StructVIP _strucVIP = PlayerFunctionClass.GetVipByLevel (PlayerClass.Global_UserVipLevel);
		// VIP percent reduction. With 150 and a reduction of 15, 150 × 0.85 = 127.5, rounded up to
		// 128.
		float VIPCoinsRatio = _strucVIP.engulf_need_coins_reduce / 100f;
		CurrentEngulfCoinsValue = Mathf.CeilToInt (priceValue * (1 - VIPCoinsRatio));
		CostCoinsValue.text = CurrentEngulfCoinsValue.ToString ();
	}

	private void _activeEventAction ()
	{
		// Reopens the button lock that the three actions close.
		eventAction = true;
	}

	#endregion
}

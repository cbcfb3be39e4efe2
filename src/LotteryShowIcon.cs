/*
 * Reveals the awards of one draw on the result panel, then shows a promotion pop for each new
 * equipment award. Setting iconURL stores the list and starts slowShowIcon one second later. A
 * single award is shown at a fixed spot; several are placed one per cutITime, each behind a light
 * effect, five per row. After the icons, newEq waits cutNewTime and opens the pops one after
 * another, each only once the previous is gone; the last one destroys this panel and returns the
 * draw buttons.
 */
using UnityEngine;
using System.Collections.Generic;

public class LotteryShowIcon : MonoBehaviour {

	public GameObject UIGrid;

	private List<AwardStruct> Awardicon = new List<AwardStruct>();
	private float cutTime = 1.5f;
	private float cutITime = 0.5f;
	private float cutNewTime = 2.5f;
	private float tenTimeEachGap = 0.2f;

	private float useCut;
	private bool startCutFlg;

	private float useIcut;
	private bool startCutIconFlg;

	private float useNewcut;
	private bool startCutNewconFlg;

	private int curNum;

	private GameObject newEqShowObj;
	private GameObject effectObj;
	private List<AwardStruct> newAward = new List<AwardStruct>();
	private int newNum;
	
	/// <summary>
	/// Setter only; assigning it starts the whole display sequence.
	/// </summary>
	public List<AwardStruct> iconURL{
		set{
			Awardicon = value;	
			showIcon();
		}
	}

	public bool OnceFlg{
		set{

		}
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		addTenIcon();
		newEq();
		cut();
	}

	private void showIcon(){
		Invoke("slowShowIcon",1f);
	}

	private void slowShowIcon(){
		newAward.Clear();
		// newAward keeps only new awards of type 2, without repeats.
		for(int i=0;i<Awardicon.Count;i++){
			if(Awardicon[i].isNew){
				if(Awardicon[i].awardType == "2"){
					if(!newAward.Contains(Awardicon[i]))
						newAward.Add(Awardicon[i]);
				}
			}
		}
		// With one award curNum stays 0 and the new-award timer starts now; otherwise the per-icon
		// timer starts.
		if(Awardicon.Count==1){
			addEffect(0,true);
			curNum = 0;
			Invoke("addIcon",0.5f);
			startCutNewconFlg = true;
			useNewcut = 0 ;
			newNum = 0;
		}else{
			startCutIconFlg = true;
			// Starting at cutITime makes the first effect appear on the next frame.
			useIcut = cutITime;
		}

	}

	private void addTenIcon(){
		if(startCutIconFlg){
			useIcut+=Time.deltaTime;
			if(useIcut >= cutITime){
				useIcut = 0;
				// Each tick lights the next cell and adds its icon tenTimeEachGap later, when
				// addIcon reads curNum.
				addEffect(curNum,false);
				Invoke("addIcon",tenTimeEachGap);
			}
		}
	}

	private void addEffect(int num,bool Oneflg){
		if(effectObj!=null) Destroy(effectObj);
		effectObj = Instantiate(Resources.Load("Prefabs/renbenex/NewPrefab/Light")) as GameObject;
		effectObj.transform.parent = this.UIGrid.transform;
		effectObj.transform.localScale = Vector3.one;
		if(Oneflg)
			effectObj.transform.localPosition = new Vector3(-40,0,0);
		else{
			// Five columns 130 apart and rows 130 apart: index 7 is row 1, column 2, at (-40, 20).
			effectObj.transform.localPosition = new Vector3(-300+num%5*130,150 - num/5*130,1);
		}
	}

	private void addIcon(){
		if(curNum < Awardicon.Count){
				 SysFunctionClass.NORNETRO("Awardicon[curNum].awardID : " + Awardicon[curNum].awardID );
				string itemID = Awardicon[curNum].awardID;
				GameObject oneIcon = Instantiate (Resources.Load ("Prefabs/renbenex/NewPrefab/AwardIcon")) as GameObject;
				oneIcon.transform.parent = this.UIGrid.transform;
				if(Awardicon.Count ==1){
					oneIcon.transform.localPosition = new Vector3 (-40, 0, 0);
				}else{
					oneIcon.transform.localPosition = new Vector3 (-300+curNum%5*130, 150 -curNum/5*130, 1);
				}
				oneIcon.transform.localScale = new Vector3 (0.4f, 0.4f, 1f);
				AwardIcon awardIconCl = oneIcon.GetComponent<AwardIcon> ();
				awardIconCl.setIcon (itemID);
			    int star = 0;
				if(Awardicon[curNum].awardType=="2"){
					star = EquipmentClass.GetCurrentEquipInfo(int.Parse(Awardicon[curNum].awardID)).StarLevel;
				}else{
					StructItemList structEquip = SysFunctionClass.GetItemById(Awardicon[curNum].awardID);
					star = int.Parse(structEquip.item_star);
				}
				// Stars 1 to 5 choose the background sprite; any other value leaves it unchanged.
				switch (star) {
				case 1:
					awardIconCl.backSprite.spriteName = "ICON_One_D";
					break;
				case 2:
					awardIconCl.backSprite.spriteName = "ICON_Two_D";
					break;
				case 3:
					awardIconCl.backSprite.spriteName = "ICON_Three_D";
					break;
				case 4:
					awardIconCl.backSprite.spriteName = "ICON_Four_D";
					break;
				case 5:
					awardIconCl.backSprite.spriteName = "ICON_Five_D";
					break;
				default:
					break;
				}
				if(Awardicon.Count!=1){
					curNum++;
					// After the last icon the new-award timer starts from zero.
					if(curNum >= Awardicon.Count){
						startCutIconFlg = false;
						startCutNewconFlg = true;
						useNewcut = 0;
						newNum = 0;
					}
				}
			}
	}

	private void newEq(){
		if(startCutNewconFlg){
			useNewcut+=Time.deltaTime;
			// useNewcut is not reset after a pop, so each later pop opens as soon as the previous
			// one is destroyed.
			if(useNewcut >= cutNewTime){
				if(newEqShowObj == null)
				{
					// With no new awards left, startCutFlg lets CloseMeOnClick close the panel.
					if(newNum >= newAward.Count){
						startCutNewconFlg = false;
						startCutFlg = true;
						useCut = 0;
					}
					else{
						AwardStruct award = newAward[newNum];
						newEqShowObj = Instantiate(Resources.Load ("Prefabs/nornetro/PromptionCenter/PromptionPop")) as GameObject;
						// The pop is parented to this panel's parent, so it survives when the
						// panel is destroyed below.
						newEqShowObj.transform.parent = transform.parent;
						newEqShowObj.transform.localPosition = Vector3.zero;
						newEqShowObj.transform.localScale = Vector3.one;
						UIPromptionPopController eqShow = newEqShowObj.GetComponent<UIPromptionPopController>();
						eqShow.SetAwardPromption(int.Parse(award.awardID),int.Parse(award.awardType));
						checkCurrentAward(int.Parse(award.awardID));
						newNum++;
						if(LotteryController.instant.TopParent.FindChild("LotteryAward")&&(newNum>=newAward.Count)){
							LotteryController.instant.AwardShowProgerss = false;
							LotteryPopController.instance.setActive(true);
							Destroy(LotteryController.instant.TopParent.FindChild("LotteryAward").gameObject);
						}
					}
				}
			}
		}
	}
	private void showRoleTurnToSole()
	{
		Http.ShowMsgPop(ChineseConfig.LottertyVar[2], transform.parent.transform);
	}
	private void checkCurrentAward(int id)
	{
		// IDs 1001 to 1008 that are in the current team trigger a message pop.
		if (id >= 1001 && id <= 1008) {
			List<int> CurrentMemberIdList =TeamManagerClass.GetCurTeamMemberIDList();
			if(CurrentMemberIdList.Contains(id))
				showRoleTurnToSole();
		}

	}
	private void cut(){
		if(startCutFlg){
		}
	}

	private void CloseMeOnClick(){
		LotteryController.instant.AwardShowProgerss = false;
		// Closing works only after the new-award pops have finished; AwardShowProgerss is cleared
		// either way.
		if(startCutFlg)
		{
			LotteryController.instant.closeStarWin();
			Destroy(this.gameObject);
			LotteryPopController.instance.setActive(true);
		}
	}
}

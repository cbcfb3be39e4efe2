/// <summary>
/// Static helpers that turn configured stage records and the player's stage history into typed
/// stage data. updateStage rebuilds the two global stage tables, keyed by stage_order and split by
/// world_type. The other methods scan PlayerClass.Global_StageHistory, or look a stage up by id and
/// parse its string fields into integers.
/// </summary>
public class StageClass
{
	static public void updateStage()
	{
		// Both tables are cleared first, so each call rebuilds them fully instead of adding to
		// what an earlier call left.
		PlayerClass.Global_NomalStageDic.Clear();
		PlayerClass.Global_ActivityStageDic.Clear();
		
		foreach(StructStageList tempStage in SysConfigClass.Global_Stage)
		{
			StageStruct temp = new StageStruct();
			temp.stage_id = tempStage.stage_id;
			temp.energy = int.Parse(tempStage.energy);
			temp.stage_order = int.Parse(tempStage.stage_order);
			temp.world_type = tempStage.world_type;
			temp.stage_type = tempStage.stage_type;
			// Only world_type "1" and "2" are kept; a record with any other world_type is parsed
			// and then dropped.
			if(temp.world_type == "1"){
				
				PlayerClass.Global_NomalStageDic.Add(temp.stage_order, temp);	
				
			}else if(temp.world_type == "2"){
				
				PlayerClass.Global_ActivityStageDic.Add(temp.stage_order, temp);	
				
			}
		}
	}
	
	static public int curLand()
	{
		// Integer division of the history count: 70 entries give 2, and 34 give 0.
		int land=PlayerClass.Global_StageHistory.Count/35;
		return land;
	}
	
	static public bool StagePassflg(string stageID)
	{
		// Returns true on the first history entry whose stage_id matches, and false for an empty
		// history.
		for(int i=0;i<PlayerClass.Global_StageHistory.Count;i++)
		{
			StructPlayerHistoryStage temp = PlayerClass.Global_StageHistory[i];	
			string tempStageID = temp.stage_id;
			if(stageID == tempStageID)
			{
				return true;
			}	
		}
		
		return false;
	}
	
	static public PassStageStruct getPassStage(string stageID)
	{
		PassStageStruct temp = new PassStageStruct();
		temp.startNum=new int[3];
		temp.startNum[0]=0;
		temp.startNum[1]=0;
		temp.startNum[2]=0;
		// The scan does not stop at a match, so the last matching entry decides the result; with
		// no match all three slots stay 0.
		for(int i=0;i<PlayerClass.Global_StageHistory.Count;i++)
		{
			StructPlayerHistoryStage stagetemp = PlayerClass.Global_StageHistory[i];	
			string temStageID = stagetemp.stage_id;
			if(stageID == temStageID)
			{
				int num=int.Parse(stagetemp.stage_star);
				temp.startNum=new int[3];
				// Each slot keeps the masked bit, not 0 or 1: stage_star "5" gives {1, 0, 4}.
				temp.startNum[0]=0x01&num;
				temp.startNum[1]=0x02&num;
				temp.startNum[2]=0x04&num;	
			}	
		}
		return temp;
	}
	
	static public StageStruct GetCurrentStageInfo (string p_ID) {
		StageStruct tempStage = new StageStruct () ;		
		// Every numeric field is parsed with int.Parse, so an empty or non-numeric config value
		// throws.
		StructStageList thisStage = SysFunctionClass.GetStageById (p_ID) ;
		tempStage.stage_id = thisStage.stage_id ;
		tempStage.energy = int.Parse (thisStage.energy) ;
		tempStage.stage_order = int.Parse (thisStage.stage_order) ;
		tempStage.world_type = thisStage.world_type ;
		tempStage.stage_type = thisStage.stage_type ;
		tempStage.crown_cost = int.Parse (thisStage.crown_cost) ;
		
		// new stage begin
		tempStage.stage_name = thisStage.stage_name ;
		tempStage.stage_area = int.Parse (thisStage.stage_area) ;
		tempStage.stage_arount = int.Parse (thisStage.round_require) ;
		tempStage.stage_crown = int.Parse (thisStage.crown_require) ;
		tempStage.award_num = int.Parse (thisStage.item_amount) ;
		tempStage.award_itemid = int.Parse (thisStage.item_id) ;
		tempStage.material_multiple = int.Parse( thisStage.material_multiple);
		return tempStage ;
	}
	
	static public StageSimpleStruct GetCurrentStageSimpleInfo (string p_ID) {
		StageSimpleStruct tempStage = new StageSimpleStruct () ;		
		StructStageSimpleList thisStage = SysFunctionClass.GetStageSimpleById (p_ID) ;
		tempStage.stage_id = thisStage.stage_id ;
		tempStage.energy = int.Parse (thisStage.energy) ;
		tempStage.stage_name = thisStage.stage_name ;
		tempStage.stage_area = int.Parse (thisStage.stage_area) ;
		return tempStage ;
	}
	
}

/*
 * Builds the player's achievement lists from static config plus the player's completion records,
 * and keeps them in static fields for the achievement screen to read. DownPlayerAchievement is the
 * entry point. It is a coroutine that fetches the player's records, hands them to LoadData, and
 * then reclassifies even when the reply carried an error. Classification rebuilds every category
 * list from scratch, sorts each one by completion state and recounts the done and not-done totals.
 * Readers should wait for the coroutine to finish before using the fields.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Boomlagoon.JSON;

public class AchievementCenterClass
{
	/// <summary>
	/// Counts every config entry, including any whose type lands in no category list.
	/// </summary>
	public static int AchivementTotalNum=0;
	/// <summary>
	/// Counts entries whose status is 0 or 2, that is, everything not marked 1.
	/// </summary>
	public static int AchivementUnDoNum=0;
	
	public static List<AchivementStruct> AdventureAchivement=new List<AchivementStruct>();
	/// <summary>
	/// Each *DoneNum counts only the entries with status 1 in its list. The screen divides it by
	/// that list's Count to get the category's progress.
	/// </summary>
	public static int AdventureAchivementDoneNum=0;
	public static List<AchivementStruct> GrownAchivement=new List<AchivementStruct>();
	public static int GrownAchivementDoneNum=0;
	public static List<AchivementStruct> EquipmentAchivement=new List<AchivementStruct>();
	public static int EquipmentAchivementDoneNum=0;
	public static List<AchivementStruct> RechargeAchivement=new List<AchivementStruct>();
	public static int RechargeAchivementDoneNum=0;
	public static List<AchivementStruct> SocialAchivement=new List<AchivementStruct>();
	public static int SocialAchivementDoneNum=0;
	
	public static IEnumerator DownPlayerAchievement()
	{
		WWW http=Http.FilterPostData("http://game-api.example/user/achievement/userid/"+PlayerClass.Global_UserId,null);
		yield return http;
		JSONObject gotjson = JSONObject.Parse(http.text);
		// Classification below still runs on a nonzero error, using whatever player records are
		// already held in PlayerClass.
		if(gotjson.GetNumber("error")==0)
		{
			LoadData.LoadAchievement(gotjson.GetArray("list"));
		}
		AchivemtnClassification();
	}
	
	
	static void AchivemtnClassification()
	{
		// The lists are static and only appended to below, so clearing them first keeps repeated
		// downloads from duplicating entries.
		ClearCurrentAchivementList();
		List<StructAchievementList> achiveListInfo=SysConfigClass.Global_Achievement;
		AchivementTotalNum=achiveListInfo.Count;
		for(int k=0;k<AchivementTotalNum;k++)
		{
			AchivementStruct singleAchivement=new AchivementStruct();
			StructAchievementList singalInfo=achiveListInfo[k];
			// int.Parse throws on a non-numeric type_id or id, which aborts the whole rebuild.
			int typeID=int.Parse(singalInfo.type_id);
			singleAchivement.typeId=typeID;
			singleAchivement.achiveId=int.Parse(singalInfo.id);
			singleAchivement.achiveName=singalInfo.name;
			singleAchivement.achiveIcon=singalInfo.icon;
			singleAchivement.achiveDescription=singalInfo.desc;
			singleAchivement.awardID=singalInfo.item_id;
			singleAchivement.awardType=singalInfo.item_type;
			singleAchivement.awardNum=singalInfo.item_amount;
			List<string> completedValue=AchivementFinishedValue(singleAchivement);
			singleAchivement.finishedTime=completedValue[1];
			int doneValue=int.Parse(completedValue[0]);
			singleAchivement.achiveFinishedStation=doneValue;
			singleAchivement.sharedType=completedValue[2];
			// Maps status to a sort key so that completed entries (1 becomes 0) come first, then
			// entries with no player record (2 becomes 1), then status 0 (becomes 2).
			if(doneValue==2)
			{
				singleAchivement.finishedProgress=1;
			}
			else if(doneValue==0)
			{
				singleAchivement.finishedProgress=2;
			}
			else if(doneValue==1)
			{
				singleAchivement.finishedProgress=0;
			}
			// Picks the category from the type: 3 or 20 go to Adventure, 13 to Grown, 11 or 16 to
			// Equipment, 14 to Social and 17 to Recharge. A type such as 23 matches nothing and is
			// listed nowhere, but it still counts toward the totals.
			if(typeID<5 || typeID==6 || typeID==7 || typeID==18 || typeID==20 || typeID==21)
			{
				AdventureAchivement.Add(singleAchivement);
				if(doneValue==1)AdventureAchivementDoneNum++;
			}
			else if(typeID==5 || typeID==8 || typeID==9 || typeID==13 || typeID==19 || typeID==22)
			{
				GrownAchivement.Add(singleAchivement);
				if(doneValue==1)GrownAchivementDoneNum++;
			}
			else if((typeID>9 && typeID<13) || (typeID>14 && typeID<17))
			{
				EquipmentAchivement.Add(singleAchivement);
				if(doneValue==1)EquipmentAchivementDoneNum++;
			}
			else if(typeID==14)
			{
				SocialAchivement.Add(singleAchivement);
				if(doneValue==1)SocialAchivementDoneNum++;
			}
			else if(typeID==17)
			{
				RechargeAchivement.Add(singleAchivement);
				if(doneValue==1)RechargeAchivementDoneNum++;
			}
			if(doneValue==2 || doneValue==0)AchivementUnDoNum++;
		}
		SortCurrentAchievementList(AdventureAchivement);
		SortCurrentAchievementList(GrownAchivement);
		SortCurrentAchievementList(EquipmentAchivement);
		SortCurrentAchievementList(SocialAchivement);
		SortCurrentAchievementList(RechargeAchivement);
	}
	
	
	
	/// <summary>
	/// Returns [status, finish time, share flag] from the first player record whose id matches.
	/// With no match it returns status "2" and two empty strings, so callers can always index 0 to
	/// 2.
	/// </summary>
	static List<string> AchivementFinishedValue(AchivementStruct achi)
	{
		List<string>rlist=new List<string>();
		List<StructPlayerAchievement> playerAchiveInfo=PlayerClass.Global_CompletedArchievementList;
		for(int j=0;j<playerAchiveInfo.Count;j++)
		{
			StructPlayerAchievement playerSingleAch=playerAchiveInfo[j];
			int temID=int.Parse(playerSingleAch.id);
			if(temID==achi.achiveId)
			{
				rlist.Add(playerSingleAch.is_done);
				rlist.Add(playerSingleAch.is_done_time);
				rlist.Add(playerSingleAch.get_bonus);
				return rlist;
			}	
		}
		rlist.Add("2");
		rlist.Add(string.Empty);
		rlist.Add(string.Empty);
		return rlist;
	}
	
	
	
	static void ClearCurrentAchivementList()
	{
		AchivementTotalNum=0;
		AchivementUnDoNum=0;
		AdventureAchivement.Clear();
		AdventureAchivementDoneNum=0;
		GrownAchivement.Clear();
		GrownAchivementDoneNum=0;
		EquipmentAchivement.Clear();
		EquipmentAchivementDoneNum=0;
		RechargeAchivement.Clear();
		RechargeAchivementDoneNum=0;
		SocialAchivement.Clear();
		SocialAchivementDoneNum=0;
	}
	
	/// <summary>
	/// Sorts ascending by finishedProgress. List.Sort is not stable, so entries with equal keys may
	/// change their relative order.
	/// </summary>
	static void SortCurrentAchievementList(List<AchivementStruct> currentList)
	{
		currentList.Sort(delegate(AchivementStruct t, AchivementStruct m)
		{
			int tempComparePro1=t.finishedProgress;
			int tempComparePro2=m.finishedProgress;
			return tempComparePro1-tempComparePro2;
		});
		
		
	}
	
	
}

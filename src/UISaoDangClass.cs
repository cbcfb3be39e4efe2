/*
 * Fetches one raid result for the current user and stage from the server. It loads the returned
 * basic, equipment and item data into the shared stores and copies the coin and material counts
 * into the static CurrentRaidsResult. DownRaidsRsult first clears the three Max flags, so
 * afterwards they reflect only the equipment ids listed in that response's fullExpEquipment. Start
 * only records the live component in instant; the coroutine is static and touches no instance
 * state.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using com.u3d.bases.consts;
using com.u3d.bases.debug;
using Boomlagoon.JSON;

public class UISaoDangClass : MonoBehaviour 
{
	public static RaidsResult CurrentRaidsResult;
	public static bool Max1 = false;
	public static bool Max2 = false;
	public static bool Max3 = false;
	public static UISaoDangClass instant = null;
	
	// Use this for initialization
	void Start () {
		instant = this;
	}
	
	public static IEnumerator DownRaidsRsult(){
		_clearLastAction();
		string strToReturn = string.Empty;
		string postString = "userid=" + PlayerClass.Global_UserId + "&stage=" + FeedbackClass.CurrentStageID.ToString();
		strToReturn = HttpClient.GetHtml("http://game.example/stage/raids", postString,null); 
		// The raw response string is yielded once before parsing, so whoever drives the coroutine
		// sees it as Current on the first step.
		yield return strToReturn;
		JSONObject getBackJson = JSONObject.Parse(strToReturn);
		Debug.Log("getBackJson : " + getBackJson.ToString());
		// Any non-zero error leaves CurrentRaidsResult untouched; only the Max flags, already
		// cleared above, change.
		if(getBackJson["error"].Number == 0)
		{
			LoadData.LoadBasic(getBackJson["basic"].Array);
			LoadData.LoadEquipment(getBackJson["equipment"].Array);
			LoadData.LoadItem(getBackJson["item"].Array);
			if(getBackJson["fullExpEquipment"] != null){
				for(int i = 0;i < getBackJson["fullExpEquipment"].Array.Length;i++){
					int id = int.Parse(getBackJson["fullExpEquipment"].Array[i].Str);
					int type = EquipmentClass.GetCurrentEquipInfo(id).TypeId;
		            // TypeId selects the flag: 97 sets Max1, 98 sets Max2, 99 sets Max3, and
		            // anything above 99 sets none.
		            if (type < 98)
		            {
		                Max1 = true;
		            }
		            else if (type == 98)
		            {
		                Max2 = true;
		            }
		            else if (type == 99)
		            {
		                Max3 = true;
		            }
				}
			}
			CurrentRaidsResult.CoinsValue = getBackJson["coin"].Str;
			// The material array is read by position: 0 is weapon, 1 is ring, 2 is cloth.
			CurrentRaidsResult.WeaponNum = getBackJson["material"].Array[0].Str;
			CurrentRaidsResult.RingNum = getBackJson["material"].Array[1].Str;
			CurrentRaidsResult.ClothNum = getBackJson["material"].Array[2].Str;
		}
	}
	
	private static void _clearLastAction(){
		Max1 = false;
		Max2 = false;
		Max3 = false;
	}
	/// <summary>
	/// Builds a fresh drop list from a JSON array: entries with type 1 take name and star level
	/// from the buff table, and every other type takes them from the equipment table.
	/// </summary>
	private static void _getMaterialInfo(JSONArray json){
		CurrentRaidsResult.RaidsEquipmentList = new List<DropEquipment>();
		CurrentRaidsResult.RaidsEquipmentList.Clear();
		foreach(JSONValue compData in json)
        {
        	JSONObject equipObj = JSONObject.Parse(compData.ToString());
        	DropEquipment currentDropEquipment = new DropEquipment();
			string name = string.Empty;
			int id = int.Parse(equipObj["id"].Str);
			string num = equipObj["num"].Str;
			int type = int.Parse(equipObj["type"].Str);
			if(type == 1){
        		name = EquipmentClass.GetSystemBuffData(id).Name;
				currentDropEquipment.StarLevel = EquipmentClass.GetSystemBuffData(id).StarLevel;
			}else{
				name = EquipmentClass.GetCurrentEquipInfo(id).Name;
				currentDropEquipment.StarLevel = EquipmentClass.GetCurrentEquipInfo(id).StarLevel;
			}
			currentDropEquipment.Name = name;
			currentDropEquipment.Num = num;
        	CurrentRaidsResult.RaidsEquipmentList.Add(currentDropEquipment);
        }
	}
}

/*
 * Fetches the player's recommended teammate list from the game server when the scene starts and,
 * on a zero error code, loads it and builds the member/buff selector popup under this object. The
 * selector's controller is kept in a field so ShowSelectorPop can later point it at the current
 * stage and play its open animation. Two flags split first-time work from repeat work: the first
 * build fills teammates, buffs and map, and buff info is refreshed only from the second popup
 * onward.
 */
using System;
using UnityEngine;
using System.Collections;
using Boomlagoon.JSON;

public class LoadLevelData : MonoBehaviour {
	UIMemberBuffSelect memberBuffController;
	bool generateTeamInfo = false;
	bool refreshSelectInfo = false;
	
	void Start()
	{
		// Started by name, so the coroutine can also be stopped by name with StopCoroutine.
		StartCoroutine("DownRecommendedBuddyList");
	}
	
	void Update()
	{
	}
    IEnumerator DownRecommendedBuddyList()
    {
                WWW http = new WWW("http://game-server.example/user/teamfriend/act/list/userid/"+PlayerClass.Global_UserId);

                // Suspends until the request completes; http.text is read only after that.
                yield return http;

                JSONObject getBackJson = JSONObject.Parse(http.text);
                // Teammates load only when "error" is 0; any other value leaves the selector
                // uncreated, and ShowSelectorPop then does nothing.
                if (getBackJson != null && getBackJson["error"] != null && getBackJson["error"].Number == 0)
                {
                    // Hands the "list" array to LoadData before the selector is built, so the
                    // selector's update calls can see the loaded teammates.
                    LoadData.LoadTheSix(getBackJson["list"].Array);
                    _generateSelectTemple();
                }

    }

	void _generateSelectTemple()
	{
		GameObject tmep = Instantiate(Resources.Load("Prefabs/nornetro/MainMap/MemberBuffSelect")) as GameObject;
		
		// Parenting first and then resetting scale and position gives the popup unit scale and a
		// fixed z of -20 relative to this object.
		tmep.transform.parent = transform;
		tmep.gameObject.name = "MemberBuffSelect";
		tmep.transform.localScale = new Vector3(1,1,1);
		tmep.transform.localPosition = new Vector3(0,0,-20);
		
		// Keeps the inner controller taken from the prefab's UIMemberBuffSelectController, which
		// ShowSelectorPop later depends on.
		memberBuffController = tmep.GetComponent<UIMemberBuffSelectController>().MemeberBuffSelectedController;
		// The flag makes the three updates run only once per component.
		if(!generateTeamInfo)
		{
			generateTeamInfo = true;
			memberBuffController.UpdateTeamateList();
			memberBuffController.UpdateBuffInfo();
		    memberBuffController.UpdateMapInfo();
		}
	}
	
	public void ShowSelectorPop()
	{
		if (memberBuffController == null)
		{
			return;
		}
		memberBuffController.CurrentStageID=FeedbackClass.CurrentStageID.ToString(); 
		memberBuffController.UpdateMapInfo();
		
		// False on the first call, so the first popup shows the buff info filled at build time and
		// later popups refresh it.
		if(refreshSelectInfo)
		{
			memberBuffController.refreshBuffInfo();
			
		}				
		memberBuffController.animation.Play();
		// Goes up to the prefab root to add the dark background behind the popup.
		memberBuffController.transform.parent.GetComponent<UIMemberBuffSelectController>().AddBlackBGEffection();
		if(!refreshSelectInfo)
		{
			refreshSelectInfo = true;
		}
	}
}

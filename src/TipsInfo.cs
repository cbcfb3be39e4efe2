/*
 * Plain data for a level tip: scene id, level, award and monster texts, and a list of award icon
 * int arrays.
 */
using UnityEngine;
using System.Collections.Generic;

public class TipsInfo : MonoBehaviour {

	public List<int[]> awardIcon = new List<int[]>();
	public string scene_ID;
	public string levelStr;
	public string awardStr;
	public string monsterName;
}

/*
 * Plain data for one mission: whether it can be clicked, its id, and three star values.
 */
using UnityEngine;

public class MissionInfo {

	public bool canClick;
	public string id;
	public int[] star = new int[3];
}

/*
 * Holds a world's data, filled by UIMainmap; worldNum becomes the field number.
 */
using UnityEngine;

public class WorldClass : MonoBehaviour {	
	
	public int worldType;
	public int worldNum;
	public int worldID;
	
	public Vector3 worldPosition;
	public Vector3 threeDPosition;
	
	public GameObject worldPrefab;
	public GameObject worldGameobjcet;
}

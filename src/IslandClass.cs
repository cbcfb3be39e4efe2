using UnityEngine;

public class IslandClass : MonoBehaviour {
	
	/// <summary>
	/// Global id of the island.
	/// </summary>
	public int islandSerialNumber;     // 岛屿全局的ID
	
	/// <summary>
	/// Chapter the island belongs to.
	/// </summary>
	public int fieldNumber;			// 岛屿属于的章节
	
	/// <summary>
	/// World the island belongs to.
	/// </summary>
	public int field_World;					// 岛屿属于的世界
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

/*
 * Holds the data of one stage (roads, enemies, rocks, special walls, position lists, map and tile
 * sizes, and the camera follow points) for other classes to fill and read.
 */
using UnityEngine;
using System.Collections.Generic;

public class Field{
	//场景
	
	public float OffsetX = 0;
	public float MoveDistrance = 0;
	public bool Thunder = false;
	public bool Malaria = false;
	public float ThunderAtk = 0;
	
	public List<RoadClass> RoadList;
	public List<UnitInfoClass> EnemyList;
	public List<RockClass> RockList;
	public List<SpecialWallClass> SpecialWallList;
	public List<Vector2> SweetList;
	public List<Vector2> HeartList;
	public List<Vector2> CoinList;
	public float MapWidth = 0;
	public float MapHeight = 0;
	
	public float TileWidth = 0;
	public float TileHeight = 0;
	
	public float TileWidthNum = 0;
	public float TileHeightNum = 0;
	
	public CameraFollowPointClass CameraFollowPoint;
	public Vector2 SoldiersPosition = Vector2.zero;
	
	public Vector2 BackGround = new Vector2(0,0);
	
	/// <summary>
	/// Creates every list and the follow-point builder empty, so none of these fields is null after
	/// construction.
	/// </summary>
	public Field()
	{
		RoadList = new List<RoadClass>();
		EnemyList = new List<UnitInfoClass>();
		RockList = new List<RockClass>();
		SpecialWallList = new List<SpecialWallClass>();
		SweetList = new List<Vector2>();
		HeartList = new List<Vector2>();
		CoinList = new List<Vector2>();
		CameraFollowPoint = new CameraFollowPointClass();
	}
}

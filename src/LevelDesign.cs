/*
 * Keeps the layout constants for the main map and hands out the lists it is built from. Each
 * getter builds its ArrayList on the first call, caches it in a field of sharedDesign and returns
 * that same instance afterwards. Callers that change a returned list therefore change what every
 * later caller sees.
 */
using UnityEngine;
using System.Collections;

public class LevelDesign : MonoBehaviour {
	
	public const int ARTScreenWidth = 920;
	
	public const int ARTScreenHeight = 512;
	
	public const int DESIGNFieldCount = 4;
	
	public const int DESIGNIslandCount = 11;
	
	public const int MODENormal = 0;
	public const int MODEChallange = 1;
	public const int MODECoin = 2;
	
	public const string prefabPath = "Prefabs/Mainmap2D/";
	
	private int ArtScreenWidth = 2726;
	
	private int ArtScreenHeight = 1536;
	
	public static LevelDesign sharedDesign = new LevelDesign();
	
	//元素
	private ArrayList islandPosition;
	
	private ArrayList fieldPosition;
	
	private ArrayList islandType;
	
	private ArrayList islandName;
	
	private ArrayList fieldName;
	
	private ArrayList island_field_number;
	
	private ArrayList fieldScale;
	
	
	
	//获取初始位置数组
	public ArrayList getIslandPosition(){
		
		if(islandPosition != null){
			return islandPosition;
		}
		
		islandPosition = new ArrayList();				
		
		// Six island positions in art-space pixels; getIslandName takes its count from this list.
		islandPosition.Add(new Vector3(140, 250, 0));
		
		islandPosition.Add(new Vector3(380, 230, 0));
		
		islandPosition.Add(new Vector3(409, 361, 0));
		
		islandPosition.Add(new Vector3(570, 350, 0));
		
		islandPosition.Add(new Vector3(700, 190, 0));
		
		islandPosition.Add(new Vector3(720, 380, 0));
				
		return islandPosition;
	}
	
	public ArrayList getIslandType(){
		
		if(islandType != null){
			return islandType;
		}
		
		islandType = new ArrayList();
		
		// Fills types 0 to 10, one per index, since DESIGNIslandCount is 11; entries 7 to 10 are
		// then reset to 0.
		for(int i = 0; i <= DESIGNIslandCount-1; i++){
			islandType.Add(i);
		}
		
		//燕子山 李家山
		islandType[7] = 0;
		islandType[8] = 0;
		islandType[9] = 0;
		islandType[10] = 0;
		
		return islandType;
	}
	
	//获取初始岛屿名称数组
	public ArrayList getIslandName(){					
		
		if(islandName != null){
			return islandName;
		}
		
		islandName = new ArrayList();
		
		// One name per position, so six names, island0 to island5.
		for(int i=0; i<= getIslandPosition().Count-1; i++){
			islandName.Add("island" + i);
		}
		return islandName;
	}
	
	public ArrayList getIsland_fieldNumber(){
		
		if(island_field_number != null){
			return island_field_number;
		}
		island_field_number = new ArrayList();		
		
		// Seven entries: the first six are 0 and the last is 1.
		island_field_number.Add(0);
		
		island_field_number.Add(0);
		
		island_field_number.Add(0);
		
		island_field_number.Add(0);
		
		island_field_number.Add(0);
		
		island_field_number.Add(0);
		
		island_field_number.Add(1);
		
		return island_field_number;
	}
		
	//获取初始位置数组
	public ArrayList getFieldPosition(){
		
		if(fieldPosition != null){
			return fieldPosition;
		}
		
		fieldPosition = new ArrayList();
		
		for(int i=0; i<DESIGNFieldCount; i++){
			// Lays the fields side by side, one screen width apart; on a 1024-wide screen x is 0,
			// 1024, 2048 and 3072. Screen.width is read only on the first call.
			fieldPosition.Add(new Vector3(Screen.width * i, 0, 0));			
		}
		
		return fieldPosition;
	}
	
	//获取初始地图名字
	public ArrayList getFieldName(){
		
		if(fieldName != null){
			return fieldName;
		}
		
		fieldName = new ArrayList();
		
		// Four names, island7 to island10, each of whose indices is also logged.
		for(int i=0; i<=3; i++){
			fieldName.Add("island" + (i + 7));
			
			Debug.Log((i+7).ToString());
		}
		
		return fieldName;
	}
	
	public ArrayList getFieldScale(){
		
		if(fieldScale != null){
			return fieldScale;
		}
		
		fieldScale = new ArrayList();
		
		// Five unit scales, one more than DESIGNFieldCount.
		fieldScale.Add(Vector3.one);
		
		fieldScale.Add(Vector3.one);
		
		fieldScale.Add(Vector3.one);
		
		fieldScale.Add(Vector3.one);
		
		fieldScale.Add(Vector3.one);
		
		return fieldScale;
	}
}

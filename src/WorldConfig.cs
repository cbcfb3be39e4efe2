/*
 * Supplies the main map's fixed layout as parallel lists indexed by world: seven home positions,
 * prefabs, types and numbers, plus five 3D slots for selected worlds. Each getter clears and
 * refills its own list and returns that same list, so a caller holding an earlier result sees it
 * refilled. The constants give the type codes, the scale factors applied on top of COScale, and
 * the cover and back-row positions.
 */
using UnityEngine;
using System.Collections;

public class WorldConfig : MonoBehaviour {
	
	public const int TYPENormal = 1;
	public const int TYPEChallenge = 2;
	public const int TYPECoinIsland = 3;
	
	public const float 	SCALESmall 	= 0.75f;
	public const float 	BIGScale 	= 1.0f;
	/// <summary>
	/// Base scale used by UIMainmap and ScaleScript; the other scale factors multiply it.
	/// </summary>
	public const int 	COScale		= 5;
	
	public static Vector3 POSCover = new Vector3(0,0,100);
	
	/// <summary>
	/// Worlds left out of a selection are pushed back to this z.
	/// </summary>
	public	static Vector3 POSBack	= new Vector3(0,0,150);	
	
	ArrayList worldPositionArray = new ArrayList();
	ArrayList worldPrefabArray = new ArrayList();
	ArrayList worldTypeArray = new ArrayList();
	ArrayList worldNumberArray = new ArrayList();
	ArrayList worldThreeDArray = new ArrayList();
	public ArrayList getWorldPositions()
	{
		worldPositionArray.Clear();
		
		worldPositionArray.Add(new Vector3(-8,-62,0));
		worldPositionArray.Add(new Vector3(105,-39,73));
		worldPositionArray.Add(new Vector3(34,6,0));
		worldPositionArray.Add(new Vector3(-26,30,0));
		worldPositionArray.Add(new Vector3(-88,-42,0));
		worldPositionArray.Add(new Vector3(65,20,42));
		worldPositionArray.Add(new Vector3(50,-60,0));
		
		

		
		return worldPositionArray;
	}
	public ArrayList getWorldPrefabs()
	{	
		string path = "Prefabs/Garrorio/Mainmap/";
		
		worldPrefabArray.Clear();
		worldPrefabArray.Add(Resources.Load(path+"forest") as GameObject);
		worldPrefabArray.Add(Resources.Load(path+"glacier") as GameObject);
		worldPrefabArray.Add(Resources.Load(path+"coinMountain") as GameObject);
		worldPrefabArray.Add(Resources.Load(path+"goldMine") as GameObject);		
		worldPrefabArray.Add(Resources.Load(path+"volcano") as GameObject);
		worldPrefabArray.Add(Resources.Load(path+"glacier") as GameObject);
		worldPrefabArray.Add(Resources.Load(path+"coinMountain") as GameObject);
		return worldPrefabArray;
	}
	public ArrayList getWorldTypes()
	{
		worldTypeArray.Clear();
		
		worldTypeArray.Add(TYPENormal);
		worldTypeArray.Add(TYPEChallenge);
		
		
		worldTypeArray.Add(TYPENormal);
		worldTypeArray.Add(TYPECoinIsland);
		worldTypeArray.Add(TYPENormal);		
		worldTypeArray.Add(TYPENormal);
		
		worldTypeArray.Add(TYPENormal);
		
		return worldTypeArray;
	}	
	public ArrayList getWorldNumbers()
	{
		worldNumberArray.Clear();		
		
		worldNumberArray.Add(0);
		worldNumberArray.Add(0);
		worldNumberArray.Add(1);		
		worldNumberArray.Add(0);
		worldNumberArray.Add(2);
		worldNumberArray.Add(3);
		worldNumberArray.Add(4);
		
		return worldNumberArray;
	}
	public ArrayList getThreeDWorldArray()
	{
		worldThreeDArray.Clear();		
		worldThreeDArray.Add(new Vector3(1,-24,-63));
		worldThreeDArray.Add(new Vector3(60,-4,-18));
		worldThreeDArray.Add(new Vector3(20,7,32));
		worldThreeDArray.Add(new Vector3(-32,3,17));
		worldThreeDArray.Add(new Vector3(-61,4,-38));	
		return worldThreeDArray;	
	}
	public static float getMoveDistance()
	{
		float distance = 0;
		// Screen width in pixels over the field of view, scaled by 1.5: width 960 and field of
		// view 60 give 16 * 1.5 = 24.
		float num = Screen.width / Camera.main.fieldOfView;
		
		distance = num*1.5f;
		return distance;
	}
	
	
}

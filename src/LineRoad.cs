/*
 * Turns one RoadClass into stage geometry and then removes itself. Start loads the side, center
 * and repair prefabs and materials, picks textures for the current world and background index, and
 * calls _setup. _setup fetches the manager, rank and LineCube prefab before _setupLine walks the
 * road's points. Each consecutive pair becomes a cube segment from _setupCube, with a surface
 * strip, a vertical repair piece or ground fill from _setupGeologic depending on its angle. Every
 * created object goes into rank.StageObjList.
 */
using UnityEngine;

public class LineRoad : MonoBehaviour {

	//连续道路
	
	public static int Global_ID = 0;
	
	private Camera camera;
	private int LineVertexCount;
	public RoadClass RoadInfo;
	private RankManager rank;
	public GameManager manager;
	private int ID;
	private GameObject lineCube;
	public Field field;
	public float Offset = 0;
	public GameObject Center;
	public GameObject Right;
	public GameObject Left;
	/// <summary>
	/// World y that vertical repair pieces and ground fill extend down to.
	/// </summary>
	private float Foundation = -200;
	private Mesh mesh;
	public Material RoadMat;
	public Material RoadMat2;
	public Material RoadMatLeft;
	public Material RoadMatRight;
	/// <summary>
	/// Static, so it keeps growing across all LineRoad instances; each piece that uses it sits
	/// slightly further along z than earlier ones.
	/// </summary>
	public static float offsetz = 0;
	private GameObject geologicRepair;
	private GameObject surfaceRepair;
	private Texture geologicRepairTex;
	private Texture surfaceRepairTex;
	
	private void Awake()
	{
	}
	
	// Use this for initialization
	void Start ()
	{
		string img_path = "Prefabs/Stage_Scenes/";
		// The materials and textures set below belong to these loaded objects, which _setupCube
		// and _setupGeologic later instantiate.
		Center = ResourcesManagerClass.GetInstance().Load("CenterC","Prefabs/Dorlerex/Stage/Map/CenterC",true) as GameObject;
		Left = ResourcesManagerClass.GetInstance().Load("LeftC","Prefabs/Dorlerex/Stage/Map/LeftC",true) as GameObject;
		Right = ResourcesManagerClass.GetInstance().Load("RightC","Prefabs/Dorlerex/Stage/Map/RightC",true) as GameObject;
		RoadMat = ResourcesManagerClass.GetInstance().Load("MidGrass","Prefabs/Dorlerex/Stage/Map/Materials/MidGrass",true) as Material;
		geologicRepair = ResourcesManagerClass.GetInstance().Load("GeologicRepair","Prefabs/Dorlerex/Stage/Map/GeologicRepair",true) as GameObject;
		surfaceRepair = ResourcesManagerClass.GetInstance().Load("SurfaceRepair","Prefabs/Dorlerex/Stage/Map/SurfaceRepair",true) as GameObject;

		Center.renderer.material = ResourcesManagerClass.GetInstance().Load("CenterMat","Prefabs/Dorlerex/Stage/Map/Materials/Center",true) as Material;
		Left.renderer.material = ResourcesManagerClass.GetInstance().Load("LeftMat","Prefabs/Dorlerex/Stage/Map/Materials/Left",true) as Material;
		Right.renderer.material = ResourcesManagerClass.GetInstance().Load("RightMat","Prefabs/Dorlerex/Stage/Map/Materials/Right",true) as Material;
		geologicRepair.renderer.material = ResourcesManagerClass.GetInstance().Load("GRepairMat","Prefabs/Dorlerex/Stage/Map/Materials/GeologicRepair",true) as Material;
		surfaceRepair.renderer.material = ResourcesManagerClass.GetInstance().Load("SRepairMat","Prefabs/Dorlerex/Stage/Map/Materials/SurfaceRepair",true) as Material;

		int Bg_Index = RankManager.Instance.Bg_Index;         //背景标识
		// Left and Right always take Center's texture. World 98 sets no repair textures, so those
		// keep what their materials were loaded with, and a world not listed keeps all loaded
		// textures.
		switch(RankManager.Instance.world) {
		case 1:
		case 96:			//野原
			img_path += "Stage1001/NewPrairle_" + Bg_Index + "/";
			Center.renderer.material.mainTexture = NetworkRes.NetworkResources.GetInstance().Backgrounds.Load("Geologic_" + Bg_Index) as Texture;
			Left.renderer.material.mainTexture = Center.renderer.material.mainTexture;
			Right.renderer.material.mainTexture = Center.renderer.material.mainTexture;
			RoadMat.mainTexture = NetworkRes.NetworkResources.GetInstance().Backgrounds.Load("Surface_" + Bg_Index) as Texture;
			geologicRepair.renderer.material.mainTexture = NetworkRes.NetworkResources.GetInstance().Backgrounds.Load("GeologicRepair_" + Bg_Index) as Texture;
			surfaceRepair.renderer.material.mainTexture = NetworkRes.NetworkResources.GetInstance().Backgrounds.Load("SurfaceRepair_" + Bg_Index) as Texture;
			break;
		case 2:			//雪国
			img_path += "Stage1002/NewIce_" + Bg_Index + "/";
			Center.renderer.material.mainTexture = NetworkRes.NetworkResources.GetInstance().Backgrounds.Load("Geologic_" + Bg_Index) as Texture;
			Left.renderer.material.mainTexture = Center.renderer.material.mainTexture;
			Right.renderer.material.mainTexture = Center.renderer.material.mainTexture;
			RoadMat.mainTexture = NetworkRes.NetworkResources.GetInstance().Backgrounds.Load("Surface_" + Bg_Index) as Texture;
			geologicRepair.renderer.material.mainTexture = NetworkRes.NetworkResources.GetInstance().Backgrounds.Load("GeologicRepair_" + Bg_Index) as Texture;
			surfaceRepair.renderer.material.mainTexture = NetworkRes.NetworkResources.GetInstance().Backgrounds.Load("SurfaceRepair_" + Bg_Index) as Texture;
			break;
		case 3:			//鍾乳洞（地下）
			img_path += "Stage1003/NewCaves_" + Bg_Index + "/";
			Center.renderer.material.mainTexture = NetworkRes.NetworkResources.GetInstance().Backgrounds.Load("Geologic_" + Bg_Index) as Texture;
			Left.renderer.material.mainTexture = Center.renderer.material.mainTexture;
			Right.renderer.material.mainTexture = Center.renderer.material.mainTexture;
			RoadMat.mainTexture = NetworkRes.NetworkResources.GetInstance().Backgrounds.Load("Surface_" + Bg_Index) as Texture;
			geologicRepair.renderer.material.mainTexture = NetworkRes.NetworkResources.GetInstance().Backgrounds.Load("GeologicRepair_" + Bg_Index) as Texture;
			surfaceRepair.renderer.material.mainTexture = NetworkRes.NetworkResources.GetInstance().Backgrounds.Load("SurfaceRepair_" + Bg_Index) as Texture;
			break;
		case 4:			//楽園
			img_path += "Stage1004/NewHeaven_" + Bg_Index + "/";
			Center.renderer.material.mainTexture = NetworkRes.NetworkResources.GetInstance().Backgrounds.Load("Geologic_" + Bg_Index) as Texture;
			Left.renderer.material.mainTexture = Center.renderer.material.mainTexture;
			Right.renderer.material.mainTexture = Center.renderer.material.mainTexture;
			RoadMat.mainTexture = NetworkRes.NetworkResources.GetInstance().Backgrounds.Load("Surface_" + Bg_Index) as Texture;
			geologicRepair.renderer.material.mainTexture = NetworkRes.NetworkResources.GetInstance().Backgrounds.Load("GeologicRepair_" + Bg_Index) as Texture;
			surfaceRepair.renderer.material.mainTexture = NetworkRes.NetworkResources.GetInstance().Backgrounds.Load("SurfaceRepair_" + Bg_Index) as Texture;
			break;
		case 97:		//劫奪戦
			img_path += "Stage1097/Plunder/";
			Center.renderer.material.mainTexture = NetworkRes.NetworkResources.GetInstance().Backgrounds.Load("02") as Texture;
			Left.renderer.material.mainTexture = Center.renderer.material.mainTexture;
			Right.renderer.material.mainTexture = Center.renderer.material.mainTexture;
			RoadMat.mainTexture = NetworkRes.NetworkResources.GetInstance().Backgrounds.Load("01") as Texture;
			geologicRepair.renderer.material.mainTexture = NetworkRes.NetworkResources.GetInstance().Backgrounds.Load("15") as Texture;
			surfaceRepair.renderer.material.mainTexture = NetworkRes.NetworkResources.GetInstance().Backgrounds.Load("16") as Texture;
			break;
		case 98:		//天空战
			Center.renderer.material.mainTexture = NetworkRes.NetworkResources.GetInstance().Backgrounds.Load("02") as Texture;
			Left.renderer.material.mainTexture = Center.renderer.material.mainTexture;
			Right.renderer.material.mainTexture = Center.renderer.material.mainTexture;
			RoadMat.mainTexture = NetworkRes.NetworkResources.GetInstance().Backgrounds.Load("01") as Texture;
			break;
		case 99:		//友弟战
			img_path += "Stage1099/PK/";
			Center.renderer.material.mainTexture = NetworkRes.NetworkResources.GetInstance().Backgrounds.Load("02") as Texture;
			Left.renderer.material.mainTexture = Center.renderer.material.mainTexture;
			Right.renderer.material.mainTexture = Center.renderer.material.mainTexture;
			RoadMat.mainTexture = NetworkRes.NetworkResources.GetInstance().Backgrounds.Load("01") as Texture;
			geologicRepair.renderer.material.mainTexture = NetworkRes.NetworkResources.GetInstance().Backgrounds.Load("02-1") as Texture;
			surfaceRepair.renderer.material.mainTexture = NetworkRes.NetworkResources.GetInstance().Backgrounds.Load("01-1") as Texture;
			break;
		}
		// Must run after the texture setup, since _setupCube reads RoadMat.mainTexture to place
		// the surface strip.
		_setup();
		
		// The built pieces are separate instantiated objects, so they remain after this object is
		// destroyed.
		GameObject.Destroy(this.gameObject);
	}
	
	/// <summary>
	/// Builds one segment between two world points. qy and zy are the map y of the two endpoints;
	/// when both equal 1536 the segment gets an extra z offset, a trigger collider and no surface
	/// strip.
	/// </summary>
	private void _setupCube(Vector3 prePos,Vector3 point_pos,float qy,float zy)
	{
		// Offset shifts the whole segment along x before anything is placed.
		Vector3 temp = new Vector3(Offset,0,0);
		prePos += temp;
		point_pos += temp;
		
		offsetz += 0.01f;
		
		Vector3 center = prePos + ((point_pos - prePos)) / 2;
		
		if(qy == 1536f && zy == 1536f)
		{
			center.z += offsetz;
		}
		GameObject roadIns = Instantiate(lineCube, center,Quaternion.identity)as GameObject;
		if(qy == 1536f && zy == 1536f)
		{
			roadIns.collider.isTrigger = true;
		}
		
		// Vector2.Angle gives 0 to 180 degrees; downward segments are mirrored to 360 minus that,
		// giving a full 0 to 360 direction. Example: a step of (10,-10) gives 45, then 315; a step
		// straight right stays 0, straight left 180.
		float angle = Vector2.Angle(new Vector2(1,0),new Vector2(point_pos.x - prePos.x,point_pos.y - prePos.y));
		
		if(Vector2.Angle(new Vector2(0,-1),(point_pos - prePos)) < 90)
		{
			angle = 360 - angle;
		}
		
		
		// Rounded so the vertical checks (90, 270) and the ground-fill ranges compare whole
		// degrees.
		int iAngle = Mathf.RoundToInt(angle);
		
		if(iAngle != 0 && iAngle % 90 == 0)
		{
			// Local x carries the segment length plus 0.5; the rotation below turns that axis onto
			// the segment.
			roadIns.transform.localScale = new Vector3(Vector3.Distance(point_pos,prePos) + 0.5f,1,300f);
		}
		else
		{
			roadIns.transform.localScale = new Vector3(Vector3.Distance(point_pos,prePos) + 0.5f,1,300f);
		}
		
		roadIns.transform.localRotation = Quaternion.Euler(0,0,angle);
		
		RoadRenderer road = roadIns.GetComponent<RoadRenderer>();
		
		road.SurfaceRepair = surfaceRepair;
		
		// Vertical segments get a repair piece under their midpoint reaching from Foundation to
		// the higher endpoint; its scaling is skipped when the repair texture is null, but the
		// piece is still added.
		if(iAngle == 90 || iAngle == 270)
		{
			Vector3 pos = center;
			pos.y = Foundation;
			pos.z += 0.01f;
			
			Vector3 originy = prePos.y > point_pos.y ? prePos : point_pos;
			
			GameObject geologicRepairIns = Instantiate(geologicRepair, pos + new Vector3(0,0,5), Quaternion.identity) as GameObject;
			if(geologicRepairIns.renderer.material.mainTexture != null)
			{
				geologicRepairIns.transform.localScale = new Vector3(geologicRepairIns.renderer.material.mainTexture.width/16f * 0.1f, (originy.y - Foundation) * 0.1f,geologicRepairIns.transform.localScale.z);
			}
			
			rank.StageObjList.Add(geologicRepairIns);
		}
		
		// Non-vertical segments get a surface strip unless both endpoints are at map y 1536.
		if(iAngle != 90 && iAngle != 270)
		{
			if(qy != 1536f || zy != 1536f)
			{
				float zOff = -2;
				// Integer division comes first: a texture 65 pixels high gives 65/2 = 32, then
				// 32/16 = 2. With world 3 (offsetY 2) the strip then sits at the segment's own
				// height.
				float yOff = (RoadMat.mainTexture.height / 2) / 16f;
				float offsetY = 1f;
				switch(RankManager.Instance.world)
				{
				case 1:
				case 98:
					offsetY = 1.5f;
					break;
				case 2:
					offsetY = 1f;
					break;
				case 3:
					offsetY = 2f;
					break;
				case 4:
					offsetY = 1f;
					break;
				}
				// The strip extends 0.25 past each end along x and sits at z -2 relative to the
				// endpoints.
				road.SetLineRenderer(prePos + new Vector3(-0.25f,offsetY - yOff,zOff),point_pos + new Vector3(0.25f,offsetY - yOff,zOff),RoadMat);
			}
		}
		road.RoadID = RoadInfo.ID;
		rank.StageObjList.Add(roadIns);
		// Type 0 is RoadClass.FLOOR; only floor roads get ground fill.
		if(RoadInfo.Type == 0)
		{
			_setupGeologic(iAngle,center,prePos,point_pos);
		}
	}
	
	/// <summary>
	/// Fills the area under a floor segment down to Foundation. Horizontal segments get one Center
	/// piece, while sloped segments get ten Right or Left pieces anchored at the higher endpoint.
	/// Vertical segments get nothing here.
	/// </summary>
	private void _setupGeologic(float iAngle,Vector3 world_pos,Vector3 prePos,Vector3 point_pos)
	{
		if(iAngle != 90 && iAngle != 270)
		{
			if(iAngle == 180 || iAngle == 0)
			{
				Vector3 pos = world_pos;
				pos.y = Foundation;
				GameObject geologicIns = Instantiate(Center, pos,Quaternion.identity) as GameObject;
				// Width is the segment length plus 0.5, and height runs from Foundation up to the
				// midpoint y, both divided by 10.
				geologicIns.transform.localScale = new Vector3((Vector3.Distance(point_pos,prePos) + 0.5f) / 10, (world_pos.y - pos.y) / 10,1);
				rank.StageObjList.Add(geologicIns);
			}
			else if(iAngle < 90 && iAngle > 0 || iAngle > 180 && iAngle < 270)
			{
				// Angles between 0 and 90 or between 180 and 270 mean the segment rises to the
				// right; point2 is its right endpoint.
				Vector3 point1 = (point_pos.x < prePos.x) ? point_pos : prePos;
				Vector3 point2 = (point_pos.x > prePos.x) ? point_pos : prePos;
				
				Vector3 multipleVec = point1 - point2;
				int multiple = 10;
				multipleVec /= multiple;
				
				// All ten pieces start at point2's x. Piece i covers i tenths of the horizontal
				// span leftward and reaches the segment's height there, both scaled by 1/10.
				// Example: point1 (0,0), point2 (100,50): piece 1 uses origin (90,45) and gets
				// scale (1, 24.5).
				for(int i = 1;i <= multiple;i++)
				{
					Vector3 origin = point2 + multipleVec * i;
					Vector3 origin2 = point2;
					
					offsetz += 0.01f;
					
					Vector3 hidePos = new Vector3(origin2.x,Foundation,world_pos.z + offsetz);
					GameObject geologicIns = Instantiate(Right, hidePos,Quaternion.identity) as GameObject;
					geologicIns.transform.localScale = new Vector3(Mathf.Abs(origin.x - origin2.x) / multiple, (origin.y - Foundation) / multiple,1);
					rank.StageObjList.Add(geologicIns);
				}
			}
			else
			{
				
				// The remaining angles (between 90 and 180, or above 270) mean the segment falls
				// to the right; the Left pieces anchor at the left endpoint point1 and grow
				// rightward.
				Vector3 point1 = (point_pos.x < prePos.x) ? point_pos : prePos;
				Vector3 point2 = (point_pos.x > prePos.x) ? point_pos : prePos;
				
				Vector3 multipleVec = point2 - point1;
				int multiple = 10;
				multipleVec /= multiple;
				
				for(int i = 1;i <= multiple;i++)
				{
					Vector3 origin = point1 + multipleVec * i;
					Vector3 origin2 = point1;
					
					offsetz += 0.01f;
					
					Vector3 hidePos = new Vector3(origin2.x,Foundation,world_pos.z + offsetz);
					GameObject geologicIns = Instantiate(Left, hidePos, Quaternion.identity) as GameObject;
					geologicIns.transform.localScale = new Vector3(Mathf.Abs(origin.x - origin2.x) / multiple, (origin.y - Foundation) / multiple,1);
					rank.StageObjList.Add(geologicIns);
				}
			}
		}	
	}
	
	/// <summary>
	/// Offsets each road point by Origin, converts it to a screen proportion and then to a world
	/// point at depth 500 through rank, and builds a segment to the next point. Floor roads add a
	/// closing segment from the last point back to the first by indexing the first point, so a
	/// floor road needs at least one point.
	/// </summary>
	private void _setupLine()
	{
		Vector2 origin = RoadInfo.Origin;
		
		LineVertexCount = RoadInfo.PointList.Count + 1;
		Vector3 prePos = Vector3.zero;
		// Map y of the previous point, passed to _setupCube together with the current point's map
		// y.
		float originy = 0;
		float targety = 0;
		
		for(int i = 0;i < RoadInfo.PointList.Count;i++)
		{
			Vector2 pos = RoadInfo.PointList[i];
			Vector2 screenPos = rank.ProportionOfTheScreen(pos + origin,field);
			Vector3 worldPos = rank.ScreenToWorldPoint(new Vector3(screenPos.x,screenPos.y,500),field);
			
			if(i != 0)
			{
				targety = pos.y + origin.y;
				_setupCube(prePos,worldPos,originy,targety);
			}
			prePos = worldPos;
			originy = pos.y + origin.y;
		}
		
		if(RoadInfo.Type == 0)
		{
			Vector2 pos = rank.ProportionOfTheScreen(RoadInfo.PointList[0] + origin,field);
			Vector3 worldPos = rank.ScreenToWorldPoint(new Vector3(pos.x,pos.y,500),field);
			
			targety = RoadInfo.PointList[0].y + origin.y;
			_setupCube(prePos,worldPos,originy,targety);
		}
	}
	
	/// <summary>
	/// Sets rank and lineCube, which _setupLine and _setupCube use, so it must run before
	/// _setupLine.
	/// </summary>
	private void _setup()
	{
		manager = GameManager.Instance;
		lineCube = Resources.Load("Prefabs/Dorlerex/LineCube") as GameObject;
		camera = Camera.mainCamera;
		
		rank = manager.Rank;
		
		ID = Global_ID++;
		
		_setupLine();
	}
}

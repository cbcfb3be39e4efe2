/*
 * Runs the 3D main map. Start creates every world from WorldConfig's parallel lists, each getting
 * move, scale and data components. In mode selection a click on a world gathers all worlds of its
 * type and gives them to UISelectWorld, then tweens them into preset 3D slots while the rest fall
 * back and shrink. backAnimation reverses this. currentMode is the shared state: UISelectWorld
 * sets it to world selection after its delay, and this class's input is ignored outside mode
 * selection.
 */
using UnityEngine;
using System.Collections;

public class UIMainmap : MonoBehaviour{
	
	public const int MODESelectMode = 1;
	public const int MODESelectWorld = 2;
	public const int MODESelectLevel = 3;
	public const float TIMEAnimationTime = 0.5f;
	
	/// <summary>
	/// Set in Start; UIBackButton and UISelectWorld reach this map through it.
	/// </summary>
	public static UIMainmap instance;
	public GameObject panelBack;
	public int currentMode = MODESelectMode;
	
	
	
	/// <summary>
	/// Holds the worlds' home positions as given by WorldConfig.
	/// </summary>
	WorldExchange worldExchange = new WorldExchange();
	TouchAnalysis ta = new TouchAnalysis();
	ArrayList worldObjectArray = new ArrayList();
	ArrayList worldSelectArray = new ArrayList();
	
	void Start()
	{
		instance = this;
		// The worlds must exist before hideButton, and instance must be set before any other
		// component uses it.
		initWorld();
		hideButton();
	}
	void Update()
	{
		if( currentMode != MODESelectMode )	return;
		if(Input.GetMouseButtonDown(0))
		{
			Vector3 v3 = Input.mousePosition;
			Transform wordTF = ta.touchGameobject(v3);
			
			if(wordTF)
			{	
				// The clicked object must carry a WorldClass, and its type chooses which worlds
				// move forward.
				int currentSelect = wordTF.GetComponent<WorldClass>().worldType;
				
				getSelectWorldArray(currentSelect);
				moveAnimation(currentSelect);
			}			
		}
	}
	void initWorld()
	{
		WorldConfig wc = new WorldConfig();
		ArrayList al = new ArrayList();
		
		worldExchange.setWorldPosition(wc.getWorldPositions());
		
		al = wc.getWorldPrefabs();
		
		Transform parent = GameObject.Find("Mainmap").transform;
		
		// Each world is named "world" plus its index, positioned from the slot list and rotated to
		// face the camera.
		for(int i=0;i<=al.Count-1;i++)
		{
			
			GameObject world = (GameObject)Instantiate(al[i] as GameObject);
			Transform tf  = world.transform;
			tf.name = "world"+i.ToString();
			
			tf.localPosition = worldExchange.getElement(i);
			
			tf.localScale = WorldConfig.COScale*Vector3.one;
			WorldClass wClass = tf.GetComponent<WorldClass>();
			if((int)wc.getWorldTypes()[i]==WorldConfig.TYPECoinIsland)
			{
				// Coin islands are shrunk to 0.7 of the usual scale.
				tf.localScale = WorldConfig.COScale*Vector3.one*0.7f;
				
			}
			tf.localRotation = Quaternion.Euler(new Vector3(270.0f, 90, 90));
			
			worldObjectArray.Add(world);
			
			world.AddComponent<MoveScript>();
			world.AddComponent<ScaleScript>();
			world.AddComponent<WorldClass>();
			
		}
		int i2=0;
		// Fills each world's data from the config lists by index, so all lists must share one
		// order.
		foreach(GameObject world in worldObjectArray)
		{
			WorldClass wClass = world.GetComponent<WorldClass>();
			
			wClass.worldType = (int)wc.getWorldTypes()[i2];
			wClass.worldNum = (int)wc.getWorldNumbers()[i2];
			wClass.worldID = i2;
			
			wClass.worldPosition = (Vector3)wc.getWorldPositions()[i2];
			i2++;
		}	
		
	}
	ArrayList getSelectWorldArray(int worldType)
	{
		worldSelectArray.Clear();
		foreach(GameObject world in worldObjectArray)
		{
			WorldClass wClass = world.GetComponent<WorldClass>();
			
			if(wClass.worldType == worldType) 
			{
				worldSelectArray.Add(world);				
			}			
		}
		
		// The selected worlds become UISelectWorld's carousel; its initWorld switches mode only
		// after the move tween.
		UISelectWorld sw = gameObject.GetComponent<UISelectWorld>();
		sw.worldObjectArray = worldSelectArray;
		sw.initWorld();
		
		return worldSelectArray;
	}
	void moveAnimation(int worldType = WorldConfig.TYPENormal)
	{	
		createCover();
		
		int worldCount = worldSelectArray.Count;
		
		WorldConfig wc = new WorldConfig();
		
		int tag = 0;
		
		foreach(GameObject world in worldObjectArray)
		{
			Transform tf = world.transform;
			
			MoveScript move = world.GetComponent<MoveScript>();
			move.fromPosition = tf.localPosition;
			
			if(worldSelectArray.Contains(world))
			{
				GameObject mainMap = GameObject.Find("Mainmap");
				
				WorldClass wClass = world.GetComponent<WorldClass>();
				
				// Selected worlds take 3D slots in list order; there are five slots, matching the
				// five normal-type entries in WorldConfig.
				Vector3 threeDPosition = (Vector3)wc.getThreeDWorldArray()[tag];
				
				move.toPosition = threeDPosition;
				
				if(wClass.worldType == WorldConfig.TYPENormal)
				{
					world.transform.parent = mainMap.transform;
				}
				
				if(wClass.worldNum == 0)
				{
					ScaleScript scale = world.GetComponent<ScaleScript>();
					scale.ScaleBig();
				}
				tag++;
			}else{
				// Keeps x and y and sets z to POSBack.z; a world at z 73 gets 73 + (-73 + 150) =
				// 150.
				move.toPosition = tf.localPosition + new Vector3(0,0,-tf.localPosition.z+WorldConfig.POSBack.z);
				ScaleScript scale = world.GetComponent<ScaleScript>();
				scale.ScaleSmall();
			}
			move.durationTime = TIMEAnimationTime;
			move.move();
		}
	}
	
	public void backAnimation()
	{	
		deleteCover();			
		currentMode = UIMainmap.MODESelectMode;
		hideButton();
		
		foreach(GameObject world in worldObjectArray)
		{
			
			// Unparenting undoes the attachment to Mainmap made when the world was selected.
			world.transform.parent = null;
			
			MoveScript move = world.GetComponent<MoveScript>();
			move.fromPosition = world.transform.localPosition;
			move.toPosition = world.GetComponent<WorldClass>().worldPosition;
			move.durationTime = UIMainmap.TIMEAnimationTime;
			move.move();
			ScaleScript scale = world.GetComponent<ScaleScript>();
			scale.ScaleNormal();			
		}		
	}
	void hideButton()
	{		
		// With the mode not set to world selection, showButton hides the back button.
		UIBackButton back = panelBack.GetComponent<UIBackButton>();
		back.showButton();
	}
	void createCover()
	{
		GameObject cov = Resources.Load("Prefabs/Garrorio/Mainmap/cover") as GameObject;
		GameObject co = (GameObject)Instantiate(cov);
		
		co.transform.localPosition = WorldConfig.POSCover;
		co.transform.localRotation = Quaternion.Euler(new Vector3(290, 0, 0));
		co.transform.localScale = new Vector3(50,50,50);
		co.transform.name = "cover";
	}	
	void deleteCover()
	{
		GameObject co = GameObject.Find("cover");
		GameObject.Destroy(co);
	}
	public GameObject getTheFrontWorld()
	{
		// Needs at least one selected world; returns the one with the smallest world-space z.
		GameObject front = worldSelectArray[0] as GameObject;
		
		foreach(GameObject wor in worldSelectArray)
		{
			if(wor.transform.position.z < front.transform.position.z)
			{
				front = wor;	
			}
		}
		Debug.Log("front world : "+front.name);
		return front;
	}
}

/*
 * Shows a ring of world models on the main map and steps between them on touch or key input.
 * initWorld spawns one object per configured prefab at slot positions from WorldExchange, each
 * with move and scale helpers. Each step bumps currentWorld with wraparound, animates every world
 * from its slot to the neighbouring slot for 0.5 seconds, enlarges the current one, and a delayed
 * call then shifts WorldExchange so slot indices match the new layout.
 */
using UnityEngine;
using System.Collections;
public class MainmapClient : MonoBehaviour {
	/// <summary>
	/// Slot offsets passed to move: next slides each world to index x - 1, previous to x + 1.
	/// </summary>
	private const int NEXT = -1;
	private const int PREVIOUS = 1;
	
	private const float ANIMATIONTIME = 0.5f;
	
	private int currentWorld;
	private ArrayList worldPrefabArray = new ArrayList();
	private ArrayList worldObjectArray = new ArrayList();
	private WorldExchange worldExchange = new WorldExchange();

	// Use this for initialization
	void Start () {
		initWorld();
	}
	
	// Update is called once per frame
	void Update () {
		
		// A lifted first finger steps to the next world.
		if(Input.touchCount >= 1 && Input.touches[0].phase == TouchPhase.Ended){
			nextWorld();
		}
		
		if(Input.GetKeyDown(KeyCode.A)){
			nextWorld();
		}else if(Input.GetKeyDown(KeyCode.S)){
			previousWorld();	
		}
	}
	
	void initWorld(){
		WorldConfig worldConfig = new WorldConfig();
		
		worldExchange.setWorldPosition(worldConfig.getWorldPositions());
		worldPrefabArray = worldConfig.getWorldPrefabs();
		for(int x = 0 ; x<= worldPrefabArray.Count - 1 ; x++){
			
			GameObject o = Instantiate(worldPrefabArray[x] as GameObject) as GameObject;
			o.name = "world"+x.ToString();
			o.transform.localPosition = worldExchange.getElement(x);
			o.transform.localScale = 5f * Vector3.one;
			o.transform.localRotation = Quaternion.Euler(new Vector3(270,90,90));
			worldObjectArray.Add(o);
			
			//world positoion transform class
			o.AddComponent<MoveScript>();
			o.AddComponent<ScaleScript>();
		}
	
	}
	
	
	
	void nextWorld(){
				
		// While the delayed slot shift is pending, further steps are ignored so animations do not
		// overlap.
		if(IsInvoking()) return;
		Invoke("positionMoveNext", ANIMATIONTIME);
		currentWorld ++;
		move(NEXT);
	}
	void previousWorld(){
		
		if(IsInvoking()) return;
		Invoke("positionMovePrevious", ANIMATIONTIME);
		currentWorld --;
		move(PREVIOUS);
	}
	
	void move(int direction){
		// Wraps the index; with 3 worlds, 3 becomes 0 and -1 becomes 2.
		if(currentWorld > worldPrefabArray.Count -1){
			currentWorld = 0;
		}else if(currentWorld < 0){
			currentWorld = worldPrefabArray.Count - 1;
		}
		
		for(int x = 0; x<= worldPrefabArray.Count - 1 ; x++){
			
			GameObject worldObject = worldObjectArray[x] as GameObject;
			
			MoveScript ms = worldObject.GetComponent<MoveScript>();
			
			ms.fromPosition = worldExchange.getElement(x);
			// Each world slides from its own slot to the neighbouring slot given by direction.
			ms.toPosition = worldExchange.getElement(x + direction);
			ms.durationTime = 0.5f;
			
			
			ms.move();
			
			
			
			//		Play animation
			
			ScaleScript ss = worldObject.GetComponent<ScaleScript>();
			
			ss.fromScale = worldObject.transform.localScale;
			
			if(currentWorld == x){
				
				// The current world grows to 6.25 uniform scale while the others return to 5.
				ss.toScale = 5f * Vector3.one * 1.25f;
			}else{
				ss.toScale = 5f * Vector3.one;	
			}
			
			ss.duration = 0.5f;
			
			
			
			//Play.
			ss.scale();
			
			

			
			
		}
		
		
	}
	
	/// <summary>
	/// Runs after the 0.5 second animation so that getElement(x) matches where world x now sits.
	/// </summary>
	void positionMoveNext(){
		worldExchange.moveNext(0);
	}
	
	void positionMovePrevious(){
		worldExchange.movePrevious(0);
	}
	
}

/*
 * Runs the world carousel shown after the main map picks a type. It is active only in UIMainmap's
 * world-selection mode; a touch on a world stores its number as the static currentFieldNum and
 * changes scene. initWorld waits out the main map's move tween before recording each world's
 * position as a carousel slot, and move tweens every world to its slot relative to currentWorld.
 */
using UnityEngine;
using System.Collections;

public class UISelectWorld : MonoBehaviour {
	
	
	/// <summary>
	/// nextWorld and previousWorld step currentWorld by one; move then puts world i in slot
	/// i-currentWorld of worldExchange, wrapped around the slot count.
	/// </summary>
	const int NEXT = -1;
	const int PREVIOUS = 1;
	const float ANIMATIONTIME = 0.5f;
	
	int currentWorld = 0;
	/// <summary>
	/// Blocks nextWorld and previousWorld until animationFinished runs ANIMATIONTIME later.
	/// </summary>
	bool isAnimating = false;
	
	TouchAnalysis touchInfo = new TouchAnalysis();
	WorldExchange worldExchange = new WorldExchange();
	
	public ArrayList worldObjectArray = new ArrayList();
	/// <summary>
	/// Shared with the stage screens, which build stage ids from it.
	/// </summary>
	public static int currentFieldNum = 0;
	
	void Start()
	{		
	}	
	void Update()
	{
		if(UIMainmap.instance.currentMode != UIMainmap.MODESelectWorld)	return;
		touchDetect();
	}	
	void touchDetect()
	{	
		int k_result = touchInfo.TouchState();
		
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			// On iPhone the result is replaced by a second call.
			k_result = touchInfo.TouchState();
		}
		
		
		
		
		
		// Only when TouchState returns 5 is the object under the pointer looked up.
		if(k_result == 5)
		{
			Transform selectedGameobject = touchInfo.touchGameobject(Input.mousePosition);
			worldClick(selectedGameobject);
		}
		
	}
	
	void worldClick(Transform worldTs)
	{
		if(worldTs == null)return;
		WorldClass world = worldTs.GetComponent<WorldClass>();		
	
		// worldNum 0 gives field 1.
		currentFieldNum = world.worldNum+1;
		Debug.LogError("WorldClick  CurretnNum :  " +currentFieldNum);
		ApplicationSceneChange.toMainmap();
	}
	
	public void initWorld()
	{
		// Delayed by the main map's tween time so the slots are taken where the worlds come to
		// rest.
		Invoke("initWorldDelay",UIMainmap.TIMEAnimationTime);
	}
	void initWorldDelay()
	{
		// From here UIMainmap ignores input and this component's Update starts handling touches.
		UIMainmap.instance.currentMode = UIMainmap.MODESelectWorld;
		
		WorldConfig wc = new WorldConfig();
		
		UIBackButton back = UIMainmap.instance.panelBack.GetComponent<UIBackButton>();
		back.showButton();
		
		foreach(GameObject world in worldObjectArray)
		{
			worldExchange.addElement(world.transform.localPosition);	
		}
	}
	void nextWorld()
	{
		if(isAnimating)return;
		if(currentWorld>= worldObjectArray.Count-1)return;
		currentWorld++;
		move(NEXT);
		
	}
	void previousWorld()
	{
		if(isAnimating)return;
		if(currentWorld<=0)return;
		currentWorld--;
		move(PREVIOUS);
	}
	
	void move(int direction)
	{
		isAnimating = true;
		Invoke("animationFinished",ANIMATIONTIME);
		int worldCount = worldObjectArray.Count;
		
		if(currentWorld > worldCount-1)
		{
			currentWorld = 0;
		}else if(currentWorld<0){
			currentWorld = worldCount-1;
		}
		
		for(int i=0;i<=worldCount-1;i++)
		{	
			GameObject world = worldObjectArray[i] as GameObject;
			
			MoveScript move = world.GetComponent<MoveScript>();
			move.fromPosition = world.transform.localPosition;
			// The double modulo keeps the slot index non-negative: with 5 worlds and currentWorld
			// 1, world 0 gets ((-1 % 5) + 5) % 5 = 4.
			move.toPosition = worldExchange.getElement(((i-currentWorld)%worldCount+worldCount)%worldCount);
			move.move();
			
			ScaleScript scale = world.GetComponent<ScaleScript>();
			// The centred world is tweened to big scale and the others to normal scale.
			if(currentWorld == i)
			{
				scale.ScaleBig();								
			}
			else
			{
				scale.ScaleNormal();				
			}	
		}			
	}
	void animationFinished()
	{
		isAnimating = false;
	}
}

/*
 * Star-burst win effect. setWin stops starOne and arms the timer, and from then on cutTime, run
 * each frame, starts an addStar coroutine every maxCutTime seconds. addStar spawns 6 to 10 stars
 * over several frames at neighbouring starV3 positions. After 31 bursts, end stops spawning and
 * sends starOne off again. starList tracks spawned stars, dropping the oldest at 50, and
 * deletAllstar destroys every tracked star.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LotterUIWin : MonoBehaviour {
	public static LotterUIWin instant;
	
	public GameObject starOne;
	public Transform starParent;
	public Vector3 [] starV3;
	public int startMaxNum;
	
	private List<GameObject> starList = new List<GameObject>();
	
	private bool startAddStart = false;
	/// <summary>
	/// Starting at 4 means the first burst fires as soon as setWin arms the timer, unless
	/// maxCutTime is above 4.
	/// </summary>
	private float curCutTime = 4;
	public float maxCutTime = 0;
	private int cutTimeNum = 0;
	
	// Use this for initialization
	void Start () {
		instant = this;
	}
	
	// Update is called once per frame
	void Update () {
		cutTime();
	}
	
	//测试按键
	void testButtonOnClick()
	{
		if (startAddStart) {
			end();
		}else{
			setWin();
		}
	}
	
	public void setWin()
	{
		// Stops starOne's motion at speed 900 and resets the burst count.
		starMoveOut tmpMove = starOne.GetComponent<starMoveOut>();
		tmpMove.setMySpeed(900);
		tmpMove.startMove = false;
		
		startAddStart = true;
		cutTimeNum = 0;
	}
	
	//星星计时
	void cutTime()
	{
		if (startAddStart) {
			curCutTime += Time.deltaTime;
			
			if (curCutTime >= maxCutTime) {
				// cutTimeNum runs from 0 to 30 across 31 bursts, and the next due tick calls end.
				if (cutTimeNum > 30) {
					end();
				}else{
					curCutTime = 0;
					StartCoroutine("addStar");
					cutTimeNum ++;
				}
			}
		}
	}
	
	IEnumerator addStar(){
		// Range(int,int) excludes its maximum, so a burst has 6 to 10 stars. The start index can be
		// any starV3 entry.
		int num = UnityEngine.Random.Range(6, 11);
		int pnum = UnityEngine.Random.Range(0, starV3.Length);
		for (int i=0; i<num; i++) {
			// Each yield return 0 waits one frame, spreading the spawning work over frames.
			yield return 0;
			// Checked every frame, so end stops a burst part-way through.
			if (startAddStart) {
				string ulrStr = "Prefabs/renbenex/NewPrefab/startPrefab";
				// An object name containing LotteryUI_Blue picks the blue prefab and sprites.
				if (name.Contains("LotteryUI_Blue") == true) {
					ulrStr = "Prefabs/renbenex/NewPrefab/starBluePrefab";
				}
				GameObject starP = (GameObject)Object.Instantiate(Resources.Load(ulrStr));
				starP.transform.parent = starParent;
				
				float SizeNum = UnityEngine.Random.Range(0.2f, 0.8f);
				yield return 0;
				starP.transform.localScale = new Vector3(SizeNum, SizeNum, SizeNum);
				
				// Wraps the index once: with 8 positions, pnum 5 and i 4, the index 9 becomes 1.
				int pNum = i + pnum;
				if(pNum >= starV3.Length){
					pNum -= starV3.Length;
				}
				starP.transform.localPosition = starV3[pNum];
				
				yield return 0;
				UISprite tmpS = starP.GetComponent<UISprite>();
				// roundNum 0 is one of three values, so about a third of the stars get sprite 024
				// or 026 and the rest 023 or 025.
				int roundNum = UnityEngine.Random.Range(0, 3);
				if (name.Contains("LotteryUI_Blue") == true) {
					if (roundNum == 0) tmpS.spriteName = "chuojiang024";
					else tmpS.spriteName = "chuojiang023";
				}else{
					if (roundNum == 0) tmpS.spriteName = "chuojiang026";
					else tmpS.spriteName = "chuojiang025";
				}
				
				yield return 0;
				starList.Add(starP);
				// Destroys the oldest star when the count reaches 50, leaving 49 tracked.
				if (starList.Count >= 50) {
					Destroy(starList[0]);
					starList.RemoveAt(0);
				}
				
				UIMyRotation tmpR = starP.GetComponent<UIMyRotation>();
				tmpR.RotationSpeed = UnityEngine.Random.Range(0.5f, 6f);
				
				yield return 0;
				starMoveOut tmpMove = starP.GetComponent<starMoveOut>();
				// Sets a speed between 450 and 1200.
				tmpMove.setMySpeed(UnityEngine.Random.Range(3f, 8f)*150);
			}
		}
		yield return 0;
	}
	
	void deletStar(){
		if (starList.Count > 20) {
			Destroy(starList[0]);
		}
	}
	
	public void end(){
		startAddStart = false;
		
		starMoveOut tmpMove = starOne.GetComponent<starMoveOut>();
		tmpMove.startMove = true;
		// Moves starOne to (-500, -1000) and restarts its movement at speed 900.
		starOne.transform.localPosition = new Vector3(-500f, -1000f, 0f);
		tmpMove.setMySpeed(900f);
		tmpMove.OneSetEnd();
	}
	
	public void deletAllstar(){
		for (int i=0; i<starList.Count; i++) {
			Destroy(starList[i]);
		}
		starList.Clear();
	}
}

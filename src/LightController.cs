/*
 * Makes a set of lights blink by cycling the sprite names of the first MaxNum entries of
 * lightObjet every MaxTime seconds, using one of two colour cycles picked by isBlue.
 */
using UnityEngine;

public class LightController : MonoBehaviour {

	public UISprite []lightObjet;
	public bool isBlue;
	
	private float cutTime = 0;
	
	public int MaxNum = 3;
	public float MaxTime = 3f;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		cut();
	}
	
	void cut(){
		// Frame time builds up to MaxTime, then resets to 0, so any time past MaxTime is dropped.
		cutTime += Time.deltaTime;
		
		if (cutTime >= MaxTime) {
			cutTime = 0;
			changeColor();
		}
	}
	
	void changeColor(){
		// The blue cycle is chuojiang010 to 011 to 014 and back to 010; the other is 013 to 014 to
		// 012 and back to 013. Sprites with any other name are left unchanged.
		if (isBlue) {
			for (int i=0; i<MaxNum; i++) {
				if (lightObjet[i].spriteName == "chuojiang010") {
					lightObjet[i].spriteName = "chuojiang011";
				}else if(lightObjet[i].spriteName == "chuojiang014"){
					lightObjet[i].spriteName = "chuojiang010";
				}else if(lightObjet[i].spriteName == "chuojiang011"){
					lightObjet[i].spriteName = "chuojiang014";
				}
			}
		}else{
			for (int i=0; i<MaxNum; i++) {
				if (lightObjet[i].spriteName == "chuojiang013") {
					lightObjet[i].spriteName = "chuojiang014";
				}else if(lightObjet[i].spriteName == "chuojiang014"){
					lightObjet[i].spriteName = "chuojiang012";
				}else if(lightObjet[i].spriteName == "chuojiang012"){
					lightObjet[i].spriteName = "chuojiang013";
				}
			}
		}
	}
}

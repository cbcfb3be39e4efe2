/*
 * Scrolls the second material's main texture upward by 0.01 every 0.05 seconds, wrapping past 1,
 * so a full cycle takes about five seconds.
 */
using UnityEngine;

public class ShaderAnimation : MonoBehaviour {
	
	private float offsetDelta;
	float timer;
	private float frameSpeed = 60;
	// Update is called once per frame
	void Update () {
		if(wait()){
			offsetDelta += 0.01f;
		}
		
		if(offsetDelta > 1){
			offsetDelta --;	
		}
		
		renderer.materials[1].SetTextureOffset("_MainTex", new Vector2(0, offsetDelta));
	}
	
	bool wait(){
		timer += Time.deltaTime;
		
		if(timer >= 0.05f){
			timer = 0f;
		
			return true;
		}
		return false;
	}
}

using UnityEngine;

public class AnimationRotate : MonoBehaviour {
	private GameObject sprite;
	private float alpha;
	private float positionX;
	private float positionY;
	// Use this for initialization
	void Start () {
		sprite=transform.FindChild("Sprite").gameObject;
	}
	
	// Update is called once per frame
	void Update () {
		rotate();
	}
	
	/// <summary>
	/// Each frame adds 0.05 rad, so the sprite circles the world origin at radius 0.2 and a full
	/// lap takes about 126 frames.
	/// </summary>
	private void rotate(){
		alpha+=0.05f;
		positionX=0.2f*Mathf.Cos(alpha);
		positionY=0.2f*Mathf.Sin(alpha);
		
		sprite.transform.position=new Vector3(positionX,positionY,0);
	}
}

using UnityEngine;
 
public class HallScrolls : MonoBehaviour {
	//////////////////////////////////////////
	//for hall team scroll
	//////////////////////////////////////////
	public UISprite background;
	public GameObject backlight;
	
	public int pos = 0;//0-4 left to right
	private Vector3[] HallPositions;//5 hall postions
	private Vector3[] HallZoom;//5 hall zoom size
	private int nextMoveNum = 0;//backup next move number
	private bool moveNowflg = false;//moveing flag
	private float speed = 0.5f;//move speed
	
	void Awake () {
		//close backlight
		backlight.SetActive(false);

		//initialize hall postions
		HallPositions = new Vector3[]{ 
			new Vector3(-790f, -30f, 400f),
			new Vector3(-510f, -150f, 0f),
			new Vector3(0f, -349f, -500f),
			new Vector3(510f, -150f, 0f),
			new Vector3(790f, -30f, 400f)};
		//initialize hall zoom size
		HallZoom = new Vector3[]{ 
			new Vector3(0.5f, 0.5f, 0.5f),
			new Vector3(0.75f, 0.75f, 0.75f),
			new Vector3(1f, 1f, 1f),
			new Vector3(0.75f, 0.75f, 0.75f),
			new Vector3(0.5f, 0.5f, 0.5f)};
	}
	 
	void Start () {
		// Applies the settled state (backlight, image, moveDirection) for the starting position.
		endMove ();
	}
	
	public void moveSpeed(int moveNum){
		UISprite GO = this.gameObject.GetComponent<UISprite> ();
		
		pos = moveNum+pos;
		if(pos == 5){
			pos = 0;
		}else if(pos == -1){
			pos = 4;
		}
		this.gameObject.transform.localPosition = HallPositions[pos];
		this.gameObject.transform.localScale = new Vector3(HallZoom[pos].x,HallZoom[pos].y,HallZoom[pos].z);
	}
	
	//scroll
	public void move(int moveNum){
		Debug.Log ("Begin  move 1 pos : " + pos);
		if(moveNowflg == true){
			//if moveing: to backup next move
			nextMoveNum = moveNum;
		}else{
			//not moveing
			moveNowflg = true;
			
			pos = moveNum+pos;
			// Wrapping only covers steps of -1, 0 or +1, so moveNum must be one of these to keep
			// pos within 0-4.
			if(pos == 5){
				pos = 0;
			}else if(pos == -1){
				pos = 4;
			}
			
			Debug.Log ("Begin  move pos : " + pos);
			
			//tween
			TweenPosition.Begin(this.gameObject, speed, HallPositions[pos]);//move
			TweenScale ts = TweenScale.Begin(this.gameObject, speed, new Vector3(HallZoom[pos].x,HallZoom[pos].y,HallZoom[pos].z));//zoom
			//after tween:send message
			ts.eventReceiver = this.gameObject;
			// Both tweens share the same duration, so the scale tween's finish marks the end of
			// the whole move.
			ts.callWhenFinished = "endMove";
		}
	}
	//after move
	void endMove(){
		moveNowflg = false;//end move
		
		if(nextMoveNum != 0){
			//next move
			move (nextMoveNum);
			// Cleared after the call so the chained move runs with the queued step.
			nextMoveNum = 0;
		}else{
			//no next move
			//turn on the backlight at position 2
			if(pos == 2){
				backlight.SetActive(true);
			}else{
				backlight.SetActive(false);
			}
			//change main image
			if(background.spriteName == "DW_TP_taiziL_X"){
				background.spriteName = "DW_TP_taiziL_W";
			}else if(background.spriteName == "DW_TP_taizi_X"){
				background.spriteName = "DW_TP_taizi_W";
			}
			background.MakePixelPerfect();
			//(Move animation is over,you can start the next movement)
			TeamChangeController.instant.moveDirection = 0;
		}
	}
}

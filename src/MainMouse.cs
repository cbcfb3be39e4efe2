/*
 * Spins two linked dials by horizontal mouse input. The on-screen ball turns 1.5 times as far as
 * ball and is clamped to a per-mode angle range. A drag rotates them frame by frame. A fast flick
 * starts an eased rotation whose size grows with the flick distance. Dragging more than 10 px also
 * disables the colliders in CloseArray until release, so buttons under the finger do not fire.
 */
using UnityEngine;

public class MainMouse : MouseCol {

	private const float rotDuration = 0.5f;
	private const float minOffset = 50f;
	
	public GameObject ball;
	public GameObject uiBall;

	public bool canMove;
	UIField uiField;

	public GameObject[] CloseArray;

	/// <summary>
	/// Holds the minimum (x) and maximum (y) z angle for uiBall in each mode, indexed by
	/// uiField.nowFState. ball is clamped to the same limit divided by 1.5.
	/// </summary>
	Vector2[] stateElur = new Vector2[]{new Vector2(55,125),new Vector2(25,155),new Vector2(25,185),new Vector2(25,185),new Vector2(25,215)};

	private float twoBallRate = 1.5f;
	private float fastBallRate = 0.05f;
	private bool closeBox = true;

	private bool canRotate = true;

	// Use this for initialization
	void Awake () 
	{
	}

	void Start () 
	{
		uiField = GetComponent<UIField>();

		// Input starts enabled only outside field mode; CanMoveOn turns it on later.
		if(!uiField.isCurrentMode_FieldMode())
		{
			canMove = true;
		}
	}
	
	void Update () 
	{
		if(!canMove)
			return;

		base.Update();
	}

	public override void MouseDownFunction ()
	{
		Ray ray = UICamera.mainCamera.ScreenPointToRay(Input.mousePosition);
		RaycastHit hint;
		
		if(Physics.Raycast(ray,out hint))
		{
			// Rotation is allowed only when the press started on an object tagged "Main".
			if(hint.transform.tag == "Main")
			{
				canRotate = true;
			}
			else
			{
				canRotate = false;
			}
		}

	}

	public override void CheckPosMove()
	{
		if(!canRotate)
			return ;

		if(closeBox && Mathf.Abs(firstPos.x - movePos.x) > 10 )
		{
			CloseCollider();
			closeBox = false;
		}
		// moveOffset is the pixel delta divided by 384. On a 1024-wide screen, a 38.4 px move
		// gives 0.1, which becomes 2 degrees for ball and 3 for uiBall. The width factor keeps the
		// turn the same across resolutions.
		float endPos = moveOffset*20;

		endPos = endPos*(1024f/Screen.width);

		switch(mouseState)
		{
		case MouseState.OnDrag:

			// eulerAngles.z is read in the 0 to 360 range. The check uses the projected angle so
			// the dial snaps to the limit rather than overshooting.
			if(uiBall.transform.rotation.eulerAngles.z + endPos*twoBallRate < stateElur[(int)(uiField.nowFState)].x)
			{
				uiBall.transform.rotation = Quaternion.Euler(new Vector3(0,0,stateElur[(int)(uiField.nowFState)].x));
				ball.transform.rotation = Quaternion.Euler(new Vector3(0,0,stateElur[(int)(uiField.nowFState)].x/1.5f));
			}
			else if(uiBall.transform.rotation.eulerAngles.z + endPos*twoBallRate > stateElur[(int)(uiField.nowFState)].y)
			{
				uiBall.transform.rotation = Quaternion.Euler(new Vector3(0,0,stateElur[(int)(uiField.nowFState)].y));
				ball.transform.rotation = Quaternion.Euler(new Vector3(0,0,stateElur[(int)(uiField.nowFState)].y/1.5f));
			}
			else
			{
				ball.transform.Rotate(new Vector3(0,0,endPos));
				uiBall.transform.Rotate(new Vector3(0,0,endPos*twoBallRate));
				
			}
			break;
			
		case MouseState.FastMove:
			
			iTween tw = transform.GetComponent<iTween>();
			// Stops tweens still running so a new flick does not fight an old one.
			if(tw)
				iTween.Stop();
			
			float MoveOffset=0;
			if(firstPos.x - finalPos.x > 0)
			{
				MoveOffset = 1;
				// Each flick pixel is weighted by 2.5 * 0.05. For example, fastValue 200 turns
				// ball 25 degrees and uiBall 37.5.
				MoveOffset = MoveOffset*2.5f;
				if(uiBall.transform.rotation.eulerAngles.z + MoveOffset*fastValue*twoBallRate*fastBallRate >= stateElur[(int)(uiField.nowFState)].y)
				{

					// A relative amount that lands uiBall exactly on the upper limit.
					Vector3 endAngle = new Vector3(0,0,stateElur[(int)(uiField.nowFState)].y - uiBall.transform.rotation.eulerAngles.z);
					Vector3 endAngle2 = new Vector3(0,0,stateElur[(int)(uiField.nowFState)].y/1.5f);
					
					iTween.RotateTo(ball,iTween.Hash("rotation",endAngle2,"time",rotDuration,"easetype",iTween.EaseType.easeOutQuad));
					iTween.RotateAdd(uiBall,iTween.Hash("amount",endAngle,"time",rotDuration,"easetype",iTween.EaseType.easeOutQuad));
					return;
				}
			}
			else
			{
				MoveOffset = -1;
				MoveOffset = MoveOffset*2.5f;
				if(uiBall.transform.rotation.eulerAngles.z + MoveOffset*fastValue*twoBallRate*fastBallRate <= stateElur[(int)(uiField.nowFState)].x)
				{
					
					
					Vector3 endAngle = new Vector3(0,0,stateElur[(int)(uiField.nowFState)].x - uiBall.transform.rotation.eulerAngles.z);
					Vector3 endAngle2 = new Vector3(0,0,stateElur[(int)(uiField.nowFState)].x/1.5f);
					
					iTween.RotateTo(ball,iTween.Hash("rotation",endAngle2,"time",rotDuration,"easetype",iTween.EaseType.easeOutQuad));
					iTween.RotateAdd(uiBall,iTween.Hash("amount",endAngle,"time",rotDuration,"easetype",iTween.EaseType.easeOutQuad));
					return;
				}
			}

			// ball gets an absolute target, while uiBall gets a relative amount 1.5 times larger,
			// keeping their ratio.
			Vector3 endRot = new Vector3(0,0,ball.transform.rotation.eulerAngles.z + MoveOffset*fastValue*fastBallRate);
			Vector3 endAmount = new Vector3(0,0,MoveOffset*fastValue*twoBallRate*fastBallRate);
			
			iTween.RotateTo(ball,iTween.Hash("rotation",endRot,"time",rotDuration,"easetype",iTween.EaseType.easeOutQuad));
			iTween.RotateAdd(uiBall,iTween.Hash("amount",endAmount,"time",rotDuration,"easetype",iTween.EaseType.easeOutQuad));
			

			break;
		case MouseState.Click:
			break;
		}
	}
	
	public override void MouseUpFunction ()
	{
		// Runs after the base class has reset the gesture, restoring the buttons disabled during a
		// drag.
		OpenCollider();
	}

	void CloseCollider()
	{
		foreach(GameObject obj in CloseArray)
		{
			obj.GetComponent<BoxCollider>().enabled = false;
		}
	}

	void OpenCollider()
	{
		foreach(GameObject obj in CloseArray)
		{
			obj.GetComponent<BoxCollider>().enabled = true;
		}
		closeBox = true;
	}

	void CanMoveOn()
	{
		canMove = true;
		// Resets the gesture so a press made while input was off is not treated as a drag.
		InitMouseState();
	}

	void CanMoveOff()
	{
		canMove = false;
	}
}

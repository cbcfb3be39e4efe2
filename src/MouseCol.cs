/*
 * Base for mouse gesture components. Update polls the left button, records press and release
 * positions and times, and tracks per-frame horizontal movement. Each frame while held it reports
 * OnDrag to CheckPosMove. On release it classifies the gesture, calls CheckPosMove once more,
 * resets, and then calls MouseUpFunction. Subclasses override the virtual hooks.
 */
using UnityEngine;

public class MouseCol : MonoBehaviour {

	public enum MouseState
	{
		None,
		OnDrag,
		Click,
		DoubleClick,
		FastMove,
	}

	private const float clickPosOffset = 10f;

	private const float clickTimeOffset = 0.2f;
	private const float fastMoveTime = 0.2f;
	
	/// <summary>
	/// Vector3.forward marks "not set", since mouse positions always have z = 0.
	/// </summary>
	public Vector3 firstPos = Vector3.forward;
	public Vector3 finalPos = Vector3.forward;

	public float firstTime = -1;
	public float finalTime = -1;

	public float firstClickTime = -1;
	public float SecondClickTime = -1;

	public Vector3 movePos = Vector3.forward;
	public float moveOffset;

	public bool isListener = false;

	public MouseState mouseState;

	public float fastValue; 

	private float fastMovePos = Screen.width/20f;

	public void Update () {
		MouseListen();
	}

	public void MouseListen()
	{
		if(Input.GetMouseButtonDown(0) && !isListener)
		{
			MouseDownFunction();
			firstPos = Input.mousePosition;
			firstTime = Time.time;
			isListener = true;
		}

		if(Input.GetMouseButton(0))
		{
			if(movePos == Vector3.forward)
			{
				movePos = Input.mousePosition;
				moveOffset = 0;
			}
			else
			{
				// Dividing by 24 and then 16 scales pixels by 1/384. Positive values mean the
				// mouse moved left.
				moveOffset = (movePos.x - Input.mousePosition.x) / 24/16;
				movePos = Input.mousePosition;
			}
		}

		if(Input.GetMouseButtonUp(0))
		{
			MouseButtonUp();
		}

		if(isListener)
		{
			CheckMouseState();
			CheckPosMove();
		}
	}

	void MouseButtonUp()
	{
		finalPos = Input.mousePosition;
		finalTime = Time.time;
		isListener = false;
		CheckMouseState();
		// Must run before InitMouseState, which clears the positions CheckPosMove reads.
		CheckPosMove();
		InitMouseState();
		MouseUpFunction();
	}

	void CheckMouseState()
	{
		if(isListener)
		{
			mouseState = MouseState.OnDrag;
			return;
		}

		if(finalPos == Vector3.forward)
		{
			mouseState = MouseState.None;
			return ;
		}
		
		float posOffset = Mathf.Abs(finalPos.x - firstPos.x);
		float timeOffset = finalTime - firstTime;
		
		// A release within 0.2 s is a flick whose strength is the horizontal distance. For
		// example, 0.15 s and 120 px gives FastMove with fastValue 120, while 0.1 s and 4 px gives
		// Click. Slower releases give None.
		if(timeOffset <= fastMoveTime)
		{
			fastValue = posOffset;
			mouseState = MouseState.FastMove;
			if(fastValue < clickPosOffset && timeOffset < fastMoveTime)
			{
				mouseState = MouseState.Click;
			}
		}
		else
		{
			mouseState = MouseState.None;
		}
	}

	public virtual void MouseDownFunction()
	{
	}

	public virtual void MouseUpFunction()
	{

	}

	public virtual void CheckPosMove()
	{

	}

	/// <summary>
	/// Restores all gesture fields to their unset values. Subclasses call it when input is switched
	/// on or off mid-gesture.
	/// </summary>
	public void InitMouseState()
	{
		isListener = false;
		firstPos = Vector3.forward;
		finalPos = Vector3.forward;
		
		firstTime = -1;
		finalTime = -1;

		firstClickTime = -1;
		SecondClickTime = -1;
		movePos = Vector3.forward;
		
		moveOffset = 0;
		
		fastValue = 0;
		mouseState = MouseState.None;
	}
}

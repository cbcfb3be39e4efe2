/*
 * Swipes a row of level pages 2732 units wide and lights one of four page dots. Input is enabled
 * half a second after Start. Because the base class calls CheckPosMove with OnDrag while the
 * button is held, a page change is only tried on release.
 */
using UnityEngine;
using System.Collections;

public class LeveLMouse : MouseCol {
	
	public GameObject parent;
	public bool canMove;
	//用来显示当前页码标识的
	public GameObject[] point;
	TweenPosition tp;

	IEnumerator Start () 
	{
		tp = transform.GetComponent<TweenPosition>();
		yield return new WaitForSeconds(0.5f);
		canMove = true;
	}

	void Update () 
	{
		// Runs even while input is disabled, so the dots stay in step with tweens started
		// elsewhere.
		PointCheck();
		if(canMove)
			base.Update();
	}

	public override void MouseDownFunction ()
	{
	}

	public void MouseUp()
	{
	}

	public override void CheckPosMove()
	{
		switch(mouseState)
		{
		case MouseState.FastMove:
			LevelPosMoveFunction();
			break;
		case MouseState.None:
			LevelPosMoveFunction();
			break;
		}
	}
	
	private void LevelPosMoveFunction()
	{
		iTween tw = 	transform.GetComponent<iTween>();
		if(tw)
			return;
		int pos = 0;
		// A positive offset means the finger moved left, which shows the next page.
		float offset = firstPos.x - finalPos.x;

		if(Mathf.Abs(offset) < 10 || firstPos == Vector3.forward || finalPos == Vector3.forward)
			return;

		if(offset > 0)
		{
			pos = -2732;
			float endPos = parent.transform.localPosition.x + pos;
			// Pages sit at x = 0, -2732, -5464 and -8196, so a move past the last page is refused.
			if(endPos < -8196) 
				return;
			iTween.MoveTo(parent,iTween.Hash("position",new Vector3(endPos,-40,0),"time",0.5f,"islocal",true));
		}
		else
		{
			pos = 2732;
			float endPos = parent.transform.localPosition.x + pos;
			if(endPos > 0)
			{
				return;
			}
			iTween.MoveTo(parent,iTween.Hash("position",new Vector3(endPos,-40,0),"time",0.5f,"islocal",true));
		}
	}

	private void PointCheck()
	{
		float offset = (transform.localPosition.x) / 2732;
		offset = Mathf.Abs(offset);

		int num = (int)offset;
		float nn = offset - num;
		
		// Only updates when the row rests exactly on a page. For example, x = -5464 gives offset
		// 2.0, so point[2] gets the selected sprite.
		if(nn == 0)
		{
			for(int i = 0 ; i < 4 ; i++)
			{
				if(i == num)
				{		
					point[i].GetComponent<UISprite>().spriteName = "xuanguan056";
				}
				else
				{
					point[i].GetComponent<UISprite>().spriteName = "xuanguan057";
				}
			}
		}
	}
	
	public void InitMouseState()
	{
		base.InitMouseState();
	}

}

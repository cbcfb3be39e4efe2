/*
 * Pages through member grids by swapping positions: the newly selected grid takes the on-screen
 * position of the current one, and the old one moves to where the new one was. currentGridIndex
 * starts at 0, so Start treats the first grid as the one shown. ButtonHandle[0] and [1] are the
 * left and right arrows, and their sprites change at the ends of the range.
 */
using UnityEngine;

public class UIMemberPageController : MonoBehaviour {
	
	public GameObject[] UIGridMember;
	
	public UISprite[] ButtonHandle;
	
	public int TotoalPage;
	
	private GameObject currentUIGrid;
	
	private int currentGridIndex;
	
	private void Start () {
		
		this.currentUIGrid = this.UIGridMember[this.currentGridIndex];
		this.ButtonHandle[0].spriteName = "tongyong021";
	}
	
	private void LeftEventHandle()
	{
		if(this.currentGridIndex > 0)
		{
			if(this.currentGridIndex == 1)
				this.ButtonHandle[0].spriteName = "tongyong021";
			this.ButtonHandle[1].spriteName = "tongyong022";
			this.currentGridIndex --;
			this._gridPositionTransition();
		}
	}
	
	private void RightEventHandle()
	{
		// Example with TotoalPage 3: from index 1 the right arrow's sprite switches because 1
		// equals 3 - 2. The index then becomes 2, the last page, where this test fails.
		if(currentGridIndex < TotoalPage - 1)
		{
			if(this.currentGridIndex == TotoalPage - 2)
				this.ButtonHandle[1].spriteName = "tongyong021";
			this.ButtonHandle[0].spriteName = "tongyong022";
			this.currentGridIndex ++;
			this._gridPositionTransition();
		}
	}
	
	public void InitialPageStation()
	{
		// With one page the right arrow's collider is turned off; otherwise it is turned back on.
		// The left arrow is left as Start set it.
		if(TotoalPage > 1)
		{
			this.ButtonHandle[1].spriteName = "tongyong022";
			if(this.ButtonHandle[1].transform.parent.GetComponent<BoxCollider>().enabled == false)
				this.ButtonHandle[1].transform.parent.GetComponent<BoxCollider>().enabled = true;
		}
		else
		{
			this.ButtonHandle[1].spriteName = "tongyong021";
			if(this.ButtonHandle[1].transform.parent.GetComponent<BoxCollider>().enabled == true)
				this.ButtonHandle[1].transform.parent.GetComponent<BoxCollider>().enabled = false;
		}
	}
	
	private void _gridPositionTransition()
	{
		Vector3 CurrentGridPosition = this.UIGridMember[this.currentGridIndex].transform.localPosition;
		
		// The new grid's position is read before the swap and given to the old grid afterwards, so
		// the two grids trade places. currentUIGrid must be updated last, so it points at the grid
		// now shown.
		this.UIGridMember[this.currentGridIndex].transform.localPosition = this.currentUIGrid.transform.localPosition;
		
		this.currentUIGrid.transform.localPosition = CurrentGridPosition;
		
		this.currentUIGrid = this.UIGridMember[this.currentGridIndex];
		
	}
}

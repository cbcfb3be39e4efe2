/*
 * Shows a row of star objects. Each call hides the first five stars, snaps the row's x to 0,
 * activates the first level stars and shifts the row right by 40 per star below five, so level 3
 * moves +80.
 */
using UnityEngine;

public class UIStarController : MonoBehaviour {

	public GameObject[] StarList;
	
	//设置星星
	public void SetStarStation(int level)
	{
		this._resetStarStation();

		for(int index = 0 ; index < level; index ++)
		{
			this.StarList[index].gameObject.SetActive(true);
		}

		//记录总共占用宽度为380
		if(level == 1)
		{
			transform.localPosition += new Vector3(160, 0, 0);
		}else if(level == 2)
		{
			transform.localPosition += new Vector3(120, 0, 0);
		}else if(level == 3)
		{
			transform.localPosition += new Vector3(80, 0, 0);
		}else if(level == 4)
		{
			transform.localPosition += new Vector3(40, 0, 0);
		}else if(level == 5)
		{
			transform.localPosition += new Vector3(0, 0, 0);
		}
	}

	//重置星星
	private void _resetStarStation()
	{
		transform.localPosition = new Vector3(0, transform.localPosition.y, 0);

		for(int index = 0 ; index < 5 ; index ++)
		{
			if(this.StarList[index].gameObject.activeSelf)
			{
				this.StarList[index].gameObject.SetActive(false);
			}
		}
	}
}

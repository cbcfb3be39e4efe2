/*
 * Shows the first num objects in starts and hides the rest; for example, 2 shows starts[0] and
 * starts[1].
 */
using UnityEngine;

public class StartControll : MonoBehaviour {

	#region public node
	
	public GameObject[] starts;
	#endregion

	#region property

	public int setStart
	{
		set{initstart(value);}
	}

	void initstart(int num)
	{
		for(int i=0;i<starts.Length;i++)
		{
			if(i<num)
			{
				starts[i].SetActive(true);

			}else
			{
				starts[i].SetActive(false);
			}
		}
	}

	#endregion



}

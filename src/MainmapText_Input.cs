/*
 * Fills each label from ChineseConfig.MainmapLabelShow by matching index.
 */
using UnityEngine;

public class MainmapText_Input : MonoBehaviour {


	public GameObject panel;

	public UILabel[] all_Label;

	void Start () 
	{
		for(int i =0; i< all_Label.Length ;i++)
		{
			all_Label[i].text = ChineseConfig.MainmapLabelShow[i];
		}
		
		
	}

}

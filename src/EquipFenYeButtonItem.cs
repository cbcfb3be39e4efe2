/*
 * Swaps between two child objects: setting the flag shows Show and hides Back, or the reverse.
 */
using UnityEngine;

public class EquipFenYeButtonItem : MonoBehaviour {

	#region public node

	public GameObject Show;
	public GameObject Back;
	#endregion

	bool showflg = false;

	#region property

	public bool setShowFlg
	{
		set{showflg = value;
			Show.SetActive(showflg);
			Back.SetActive(!showflg);
		}
		get {return showflg;}
	}

	#endregion

}

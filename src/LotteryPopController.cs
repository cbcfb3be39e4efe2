/*
 * Sets the draw buttons' currency sprites and cost labels from SysConfigClass.Global_Lottery_Cost,
 * and shows or hides the button group while a draw runs.
 */
using UnityEngine;

public class LotteryPopController : MonoBehaviour {
	public static LotteryPopController instance;

	public UISprite[] StoreSprite;
	public GameObject[] PopObj;
	public UILabel labelOne;
	public UILabel labelTen;

	private bool isRed;

	// Use this for initialization
	void Start () {
		instance = this;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void init(bool isRedflg)
	{
		isRed = isRedflg;
		if(isRedflg)
		{
			// labelOne shows the cost at index LotteryMethod and labelTen the entry four slots
			// later; for method 2 these are entries 2 and 6.
			int num = SysConfigClass.Global_Lottery_Cost[UIClass.LotteryMethod];

			foreach ( UISprite l in StoreSprite){
				l.spriteName = "19001";
				l.MakePixelPerfect();
				l.gameObject.transform.localScale = new Vector3(0.4f,0.4f,1);
			}
			labelOne.text = num.ToString();
			labelTen.text = SysConfigClass.Global_Lottery_Cost[UIClass.LotteryMethod+4].ToString();

			if(!PlayerPrefs.HasKey(PlayerClass.Global_UserId + "H36"))
			{
				// The tutorial arrow is placed only in red mode and while the H36 key is absent,
				// through LotteryController.instant.
				LotteryController.instant.GenerateTutorialAncle(StoreSprite[0].transform.parent.transform,new Vector3(-30,-30,0));
			}
		}
		else
		{
			int num = SysConfigClass.Global_Lottery_Cost[UIClass.LotteryMethod];
			foreach ( UISprite l in StoreSprite){
				l.spriteName = "19002";
				l.MakePixelPerfect();
				l.gameObject.transform.localScale = new Vector3(0.4f,0.4f,1);
			}
			labelOne.text = num.ToString();
			labelTen.text = SysConfigClass.Global_Lottery_Cost[UIClass.LotteryMethod+4].ToString();
		}
	}

	public void setActive(bool flg)
	{
		foreach(GameObject p in PopObj){
			p.SetActive(flg);
		}
		// Showing the buttons again refreshes labelOne, in red mode only.
		if (flg) {
			if(isRed) labelOne.text = SysConfigClass.Global_Lottery_Cost[UIClass.LotteryMethod].ToString();

		}
	}
}

/*
 * Shows one combatant's portrait, name, level and health bar in the PK/Escort HUD, where isSelf
 * picks the local player or the opponent. Awake records the bar's starting width as the full-width
 * reference. setBlood ignores calls until 0.1 s after Start, and again for 0.1 s after an Escort
 * robot changes.
 */
using UnityEngine;

public class GameUI_PkSelfController : MonoBehaviour {

	
	public bool isSelf;


	public UISprite icon;
	public UILabel labelname;
	public UILabel labellevel;
	public UISprite bloodSprite;
	public UILabel bloodlabel;
	/// <summary>
	/// Original width of bloodSprite, used as the full-bar reference.
	/// </summary>
	int Swith;
	private bool activeUpdate;

	void Awake(){
		Swith = bloodSprite.width;
	}

	// Use this for initialization
	void Start () {
		init ();
		Invoke ("_activeUpdateAction", 0.1f);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void _activeUpdateAction() {
		activeUpdate = true;
	}


	void init ()
	{
		bloodSprite.width = Swith;
		if (isSelf)
		{
			labelname.text = PlayerClass.Global_Nickname;
			labellevel.text = PlayerClass.Global_Level.ToString() + ChineseConfig.MissionTarget[22];
			icon.spriteName = PlayerClass.Global_CaptainId.ToString();
		}
		else
		{
			// The Escort opponent starts as the first robot in CurrentRobbotList; other modes use
			// Global_Opponent.
			if(FeedbackClass.Global_GameMode == FeedbackClass.Escort && !isSelf){
				labelname.text =  UIClass.CurrentRobbotList[0].Name;
				labellevel.text = UIClass.CurrentRobbotList[0].Level + ChineseConfig.MissionTarget[22];
				icon.spriteName = UIClass.CurrentRobbotList[0].RoleID;
			}else {
				labelname.text = PlayerClass.Global_Opponent.name;
				labellevel.text = PlayerClass.Global_Opponent.level + ChineseConfig.MissionTarget[22];
				icon.spriteName = PlayerClass.Global_Opponent.role_id;

			}
		}
	}

	public void setBlood(float curNum, float MaxNum)
	{
		if (activeUpdate) {
			// Zero current health resets the bar to full reference width.
			if (curNum == 0) {
				bloodSprite.width = Swith;
			} else {
				if (curNum > 0 && curNum < MaxNum) {
					bloodSprite.enabled = true;
				}
				float offsetNum = curNum / MaxNum;
				// Width follows the lost share: cur 25 of max 100 gives offset 0.25 and width
				// Swith*0.75.
				bloodSprite.width = (int)(Swith * (1d - offsetNum));
				// In Escort the robot for field curField (1-based) replaces the display when its
				// name differs. The bar is then reset and hidden, and updates pause for 0.1 s.
				if(FeedbackClass.Global_GameMode == FeedbackClass.Escort && !isSelf){
					if(labelname.text !=  UIClass.CurrentRobbotList[RankManager.Instance.curField-1].Name){
						labelname.text = UIClass.CurrentRobbotList[RankManager.Instance.curField-1].Name;
						labellevel.text = UIClass.CurrentRobbotList[RankManager.Instance.curField-1].Level + ChineseConfig.MissionTarget[22];
						icon.spriteName = UIClass.CurrentRobbotList[RankManager.Instance.curField-1].RoleID;
						bloodSprite.width = Swith;
						bloodSprite.enabled = false;
						activeUpdate = false;
						Invoke ("_activeUpdateAction", 0.1f);
					}
				}
			}
			// Values are truncated, so 25.7 of 100 shows "25/100".
			bloodlabel.text = ((int)curNum).ToString() + "/" + ((int)MaxNum).ToString();
		}
	}
}

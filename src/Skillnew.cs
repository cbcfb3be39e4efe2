/*
 * Shows a captain's skill demo: given a role id, it fills the icon, skill name and level labels,
 * gets a weapon from the cache or the network, builds the captain prefab and replays its attack.
 * _initialCurrentSkill is the entry point and stores roleID, which _showCaptainModle reads to
 * derive the weapon ids. createModel later sets capatainModle, road and originSoldierPos, which
 * PlayButtonOnClick, playskill and OnDestroy rely on. When the weapon is not cached, loadEquip
 * downloads it first, and on failure the error popup's button reruns the download through
 * ErrorBtn.
 */
using UnityEngine;
using System.Collections;

public class Skillnew : MonoBehaviour
{
	public UILabel Skillname;
	public UILabel skilllevel;
	public UISprite IconSprite;
	public GameObject ModleParent;
	public GameObject PlayerButton;
	
	private Soldiers capatainModle;
	private GameObject ModelAll;
	
	/// <summary>
	/// The text form of the role id. It is used as the icon sprite name, as the prefab name under
	/// Prefabs/nornetro/SkillCaptain, and as the source of the last digit for the weapon ids.
	/// </summary>
	private string roleID = "0";
	private int currentLevel = 5;
	private int roleLevel;
	private int roleid;
	private string popInfo = " ";
	private GameObject shield;
	private GameObject road;
	private Vector3 originSoldierPos = Vector3.zero;
	
	private CaptainSkillUpgradeStruct currentSkill = new CaptainSkillUpgradeStruct();
     
	private string default_weapon_model_id;
    private string default_weapon_id;
    private string errorStr = string.Empty;

	
	void Start ()
	{
		MusicCtrl.PlayEffect("pop");
		FeedbackClass.Global_GameMode = FeedbackClass.SKILLDEMO;
	}
	
	// Update is called once per frame
	void Update ()
	{				
		// Clears the shared flag every frame, so while this panel exists a true value set
		// elsewhere lasts at most one frame.
		if(UIClass.CaptainModleShow)
		{
			UIClass.CaptainModleShow = false;
		}
	}
		
	void OnDestroy()
	{
		// The soldier and the road were unparented in createModel, so destroying ModelAll or this
		// object does not remove them; they are removed here.
		if(capatainModle != null)
		{
			DestroyObject(capatainModle.gameObject);
		}
		
		if( road != null )
			DestroyObject( road.gameObject );
	}
	
	void _activeSkillAnimtionShow()
	{
		UIClass.ActiveSkillAnimtionShow();
	}
	
	void PlayButtonOnClick()
	{	
	
		MusicCtrl.PlayEffect("open");
		SkillDemoManager.GetInstance().SetSoldiersInformation(capatainModle);
		// Moves the soldier back to its spawn position before attacking again, so each replay
		// starts from the same spot; capatainModle is set only by createModel.
		capatainModle.transform.position = originSoldierPos;
		capatainModle.Attack();
		
		// The skill animation is shown one second after the attack's skill time has passed.
		Invoke("_activeSkillAnimtionShow",capatainModle.SkillTime + 1.0f);
		
		PlayerButton.gameObject.SetActive(false);
		UIClass.CurrentShowButton = PlayerButton;
	}
	
	public void _initialCurrentSkill(int rid,int weaponID)
	{
		FeedbackClass.Global_GameMode = FeedbackClass.SKILLDEMO;
		
		int roleid = rid;
		currentLevel = 5;
		string level = currentLevel.ToString();
		roleID = rid.ToString();
		
		IconSprite.spriteName = roleID;
		IconSprite.MakePixelPerfect();
		IconSprite.transform.localScale = new Vector3(0.45f, 0.45f, 1f);
		
		Skillname.text	=	TeamManagerClass.GetCaptainSkillDetail(roleid).SkillName;
		// The level label joins two entries of the number table, the entry for currentLevel and
		// entry 11.
		skilllevel.text	=   ChineseConfig.NumToChinese[currentLevel] + ChineseConfig.NumToChinese[11];

		if(currentLevel < 5)
		{
			currentSkill = TeamManagerClass.GetCaptainSkillUpgradeDetail(roleid,level);
		}
		
		
		
		
		
		if(capatainModle != null)
		{
			capatainModle.SkillLevel = currentLevel;
		}
		
		_showCaptainModle(weaponID);
	}

	void ClosButtonOnClick()
	{
		// At most one branch runs: each checks a per-user PlayerPrefs key and a minimum number of
		// cleared stages (5, then 17), then drags a waiting member to a fixed position.
		if(!PlayerPrefs.HasKey( PlayerClass.Global_UserId + "H30")&&PlayerClass.Global_StageHistory.Count >= 5)
		{
			UIMemberCenterController.MemberCenterControllerInstant.DragWaitMemberToTeam(new Vector3(-315,-293,0));
		}
		else if(!PlayerPrefs.HasKey( PlayerClass.Global_UserId + "H42")&&PlayerClass.Global_StageHistory.Count >= 17)
		{
			UIMemberCenterController.MemberCenterControllerInstant.DragWaitMemberToTeam(new Vector3(-184,-293,0));
		}

		MusicCtrl.PlayEffect("close");
		if(ModelAll != null)
		{
			DestroyObject(ModelAll);
		}
		Destroy(gameObject);
	}
	
	void _exitCurrentScene()
	{
		Application.LoadLevelAsync(UIClass.BackToMeNum);
	}
	
	
	void _showCaptainModle(int weaponID)
	{
		string roleid = roleID.ToString();
		string model_weapon_format = "3{0}001";
        string id_eqiupment_format = "{0}01";
        // Both ids come from the last character of roleID. For roleID "23",
        // default_weapon_model_id is "301" and default_weapon_id is "33001".
        default_weapon_model_id = string.Format(id_eqiupment_format, roleid.Substring(roleid.Length - 1));
        default_weapon_id = string.Format(model_weapon_format, roleid.Substring(roleid.Length - 1));

        // A cached entry lets the model be built at once; otherwise it is downloaded first and
        // built only if the download succeeds.
        if (!NetworkRes.NetworkResources.GetInstance().Equipments.ContainsKey(default_weapon_model_id))
        {
            StartCoroutine(loadEquip(default_weapon_model_id, default_weapon_id));
        }
        else
        {
            createModel(default_weapon_model_id, default_weapon_id);
        }
	}
	
	void playskill()
	{
		capatainModle.transform.position = originSoldierPos;
		capatainModle.Attack();
	}

     IEnumerator loadEquip(string model_id, string wid)
     {
         WWW equip = NetworkRes.NetworkResources.GetInstance().LoadEquipment(model_id, PlayerClass.Global_Config_Assetboundle_Version_Equipment);
         yield return equip;
         // CurrentNetworkConnection is set to "loadEquip" so that ErrorBtn retries this download
         // when the popup's button is clicked.
         if (equip.error != null)
         {
            SysFunctionClass.TORVEFEN("equip.error <<<<<<< " +equip.error);
             UIClass.CurrentNetworkConnection = "loadEquip";
             UIEventListener.Get(Http.ErrorPop(transform.parent.transform).gameObject).onClick = ErrorBtn;
             errorStr = equip.error.ToString();
             
         }
         else
         {
             // The download goes into the shared cache under model_id before the model is built,
             // so GetEquipment in createModel can find it.
             NetworkRes.NetworkResources.GetInstance().PushEquipment(equip, model_id);
             createModel( model_id, wid);
         }

     }
     void createModel(string model_id, string wid)
     {
         SysFunctionClass.TORVEFEN("equip.error <<<<<<< " +model_id +" ===  "+wid);
         GameObject weaponobj = NetworkRes.NetworkResources.GetInstance().GetEquipment(model_id, wid);
        // The prefab is chosen by roleID, spawned at x = 10000, then named and parented to this
        // object.
        GameObject obj = Instantiate(Resources.Load("Prefabs/nornetro/SkillCaptain/" + roleID),new Vector3(10000,0,0),Quaternion.identity) as GameObject;
        obj.name = "Captain";
        obj.transform.parent = transform;

        capatainModle = obj.GetComponentInChildren<Soldiers>();
        capatainModle.ID = int.Parse(roleID);
        // The soldier is detached from the prefab root, and its spawn position is kept for every
        // later replay.
        capatainModle.transform.parent = null;
        originSoldierPos = capatainModle.transform.position;
        capatainModle.Weapon = weaponobj;
        for (int j = 0; j < obj.transform.childCount; j++)
        {
            // Any child tagged Road is unparented as well; road keeps the last one found, and
            // OnDestroy removes it.
            if (obj.transform.GetChild(j).tag == "Road")
            {
                road = obj.transform.GetChild(j).gameObject;
                road.transform.parent = null;
            }
        }

        capatainModle.SkillLevel = currentLevel;

        ModelAll = obj;

        // The first attack plays one second after the model is built.
        Invoke("playskill", 1.0f);
     }

     void ErrorBtn(GameObject go)
     {
         Http.CloseErrorPop();
         // Only a failed "loadEquip" is retried, using the ids that _showCaptainModle stored.
         switch (UIClass.CurrentNetworkConnection)
         {
             case "loadEquip":
                 StartCoroutine(loadEquip(default_weapon_model_id, default_weapon_id));
                 break;
             default:
                 break;
         }
     }
}

/*
 * Fills and drives an equipment detail panel. SetCurrentNewEquipInfo shows an item definition with
 * every button disabled. setEquipID shows an owned item by its stored id, compares it with what is
 * currently worn, and greys out the use, sell and strengthen buttons where needed. The button
 * handlers then equip the item through UIBagController.instant, open a sell prompt, or leave for
 * the smithy scene, and each handler destroys the panel. Start publishes the panel in the static
 * instance and may send a guide message half a second later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class equipItemBox : MonoBehaviour
{

    public static equipItemBox instance;
	public UILabel nameLabel;
	public equipIcon icon;
	public GameObject[] starList;
	public UILabel qhdengjiLabel;
	public UILabel jinyanLabel;
	public UISprite jinyanSprite;
    public UILabel explabel;
	public UILabel gongjiShowLabel;
	public UILabel gongjiLabel;
	public UILabel zhiyeLabel;
    public UISprite ptSprite;
    public UILabel ptValue;
	public UISprite useButtonSprite;
	public UILabel useButtonLabel;


	public UISprite saleButtonSprite;
	public UILabel saleButtonLabel;
	public UISprite ButtonStrongSprite;
	public UILabel ButtonStrongLabel;
    public GameObject ButtonUse;
	public List<GameObject> ButtonList = new List<GameObject>();
	public UISprite BackGround;
    private bool canUseflg = true;
	public int curID;
	//装备存储的id 值
	private int curTypeID;
	private int starNum;
    public UILabel price;
	public UILabel kuohao;
	// Use this for initialization
	IEnumerator  Start ()
	{
        instance = this;
		MusicCtrl.PlayEffect ("pop");
		yield return new WaitForSeconds(0.5f);
		// Guide messages go out only while the bag panel exists, and at most one is sent, chosen
		// by which per-user PlayerPrefs key is missing; DontRequireReceiver allows them to go
		// unanswered.
		if(UIBagController.instant != null){
			//新手引导
			
			if( !PlayerPrefs.HasKey( PlayerClass.Global_UserId + "H18" )){
				UIBagController.instant.newGuide.SendMessage("equipmentDetailOpen",SendMessageOptions.DontRequireReceiver);
			}else if(!PlayerPrefs.HasKey( PlayerClass.Global_UserId + "H27" ))
				UIBagController.instant.newGuide.SendMessage("Back31099",SendMessageOptions.DontRequireReceiver);
		}
	}

    public void SetCurrentNewEquipInfo(int id)
    {
        // Buttons are disabled first, because this view only describes an item.
        disActiveButtonSets();
        icon.equipmentID = id;
        EquiptmentStruct Eequipt = EquipmentClass.GetCurrentEquipInfo(id);
        nameLabel.text = Eequipt.Name;
        // starList needs at least five entries. Stars above StarLevel are hidden, and the lower
        // ones are left as they are.
        for (int i = 0; i < 5; i++)
        {
            if (i + 1 > Eequipt.StarLevel)
            {
                starList[i].SetActive(false);
            }
        }
        // The level-zero entry is looked up by a key such as "3301_0" for id 3301, and its exp is
        // shown as the total.
        StructEquipmentLevelAdded perEquip = (StructEquipmentLevelAdded)SysConfigClass.Global_EquipmentAddition[id + "_" + "0"];
        qhdengjiLabel.gameObject.SetActive(false);
        explabel.text = "0" + "/" + perEquip.exp;
        jinyanSprite.gameObject.SetActive(false);
        jinyanLabel.text = "----";

		if (Eequipt.TypeId < 98)
		{
			gongjiShowLabel.text = ChineseConfig.equipmentProperty[3] + ":";
			gongjiLabel.text = Eequipt.PropertyValue.ToString();
			// Role names are indexed from TypeId - 1, so TypeId 1 reads entry 0; TypeId 98 and 99
			// use the fixed entries 8 and 9.
			zhiyeLabel.text = ChineseConfig.ChineseString_RoleName[Eequipt.TypeId - 1];
		}
		else if (Eequipt.TypeId == 98)
		{
			gongjiShowLabel.text = ChineseConfig.equipmentProperty[4] + ":";
			gongjiLabel.text = Eequipt.PropertyValue.ToString();
			zhiyeLabel.text = ChineseConfig.ChineseString_RoleName[8];
		}
		else if (Eequipt.TypeId == 99)
		{
			gongjiShowLabel.text = ChineseConfig.equipmentProperty[2];
			// For TypeId 99 the value is a dress property, read at index Property - 3.
			gongjiLabel.text = ChineseConfig.DressProperty[Eequipt.Property - 3] + "+" + Eequipt.PropertyValue.ToString();
			zhiyeLabel.text = ChineseConfig.ChineseString_RoleName[9];
		}

        StructEquipmentListStruct struct_equipment = SysFunctionClass.GetEquipmentById(id.ToString());
        ptValue.text = struct_equipment.level_limit + ChineseConfig.MissionTarget[22];
        price.text = Eequipt.PriceSellValue.ToString();

    }
	private void _setNameAndLevelPosition(){
		qhdengjiLabel.transform.localPosition = nameLabel.transform.localPosition + new Vector3(nameLabel.width + 20,0,0);
	}
    public void setEquipID(int id, bool showButtonflg)
    {
        // curID is the stored id and is kept for useButtonOnClick; the definition id for the icon
        // and the lookups comes from Equipid.
        curID = id;
        EquiptmentToShowStruct Eequipt = EquipmentClass.GetCurrentEquiptToShowDetail(id);
        icon.equipmentID = Eequipt.Equipid;

        curTypeID = Eequipt.TypeId;
        nameLabel.text = Eequipt.Name;

        for (int i = 0; i < 5; i++)
        {
            if (i + 1 > Eequipt.StarLevel)
            {
                starList[i].SetActive(false);
            }
        }
        canUseflg = true;
        if (Eequipt.EquitLevel > 0)
        {
            qhdengjiLabel.text = "+" + Eequipt.EquitLevel;
        }
        else
        {
            qhdengjiLabel.gameObject.SetActive(false);
        }
		// A tenth of a second later, the level label is placed 20 units right of the name label's
		// width at that time.
		Invoke("_setNameAndLevelPosition",0.1f);


		
        // Computes the bar ratio: 150 of 300 gives 0.5 and a bar of 130 out of 260. A ratio of 1
        // or more is capped to the full 260, swaps the bar sprite and sets SmithyEntryMiddleType
        // to 2. A zero total with positive exp gives infinity, which counts as full.
        float temp_Explabel = (float)Eequipt.ExpValue / (float)Eequipt.EquitProficiency;
        explabel.text = Eequipt.ExpValue.ToString() + "/" + Eequipt.EquitProficiency.ToString();
        if (temp_Explabel >= 1)
        {
            temp_Explabel = 1.0f;
            jinyanSprite.spriteName = "beibao043";
            UIClass.SmithyEntryMiddleType = 2;
        }
        else
        {
            UIClass.SmithyEntryMiddleType = 0;
        }
        int temp_expBarLength = (int)(temp_Explabel * 260);
        jinyanSprite.GetComponent<UIWidget>().width = temp_expBarLength;




        starNum = Eequipt.StarLevel;

		// Each type is checked against its worn slot on the bag panel (weapon, equipment or
		// dress). If this item is the worn one, the use button is greyed, its collider is turned
		// off and canUseflg is cleared.
		if (Eequipt.TypeId < 98)
		{
			gongjiShowLabel.text = ChineseConfig.equipmentProperty[3];
			gongjiLabel.text = Eequipt.PropertyValue.ToString();
			zhiyeLabel.text = ChineseConfig.ChineseString_RoleName[Eequipt.TypeId - 1];
			//不能卸下当前装备
			if (id == UIBagController.instant.CurWeaponID)
			{
				useButtonSprite.spriteName = "qianghua056";
				useButtonLabel.text = ChineseConfig.ChineseString_ChangeTheEquipment[19];
				useButtonLabel.color = new Color(200f / 255, 200f / 255, 200f / 255);
				useButtonLabel.effectColor = new Color(70f / 255, 70f / 255, 70f / 255);
				ButtonUse.collider.enabled = false;
                canUseflg = false;
			}
		}
		else  if (Eequipt.TypeId == 98)
		{
			gongjiShowLabel.text = ChineseConfig.equipmentProperty[4];
			gongjiLabel.text = Eequipt.PropertyValue.ToString();
			zhiyeLabel.text =  ChineseConfig.ChineseString_RoleName[8];

			if (id == UIBagController.instant.CurEquipID)
			{
				useButtonSprite.spriteName = "qianghua056";
				useButtonLabel.text = ChineseConfig.ChineseString_ChangeTheEquipment[19];
				useButtonLabel.color = new Color(200f / 255, 200f / 255, 200f / 255);
				useButtonLabel.effectColor = new Color(70f / 255, 70f / 255, 70f / 255);
				ButtonUse.collider.enabled = false;
                canUseflg = false;
			}
			
		}
		else  if (Eequipt.TypeId == 99)
		{
			gongjiShowLabel.text = ChineseConfig.equipmentProperty[2];
			gongjiLabel.text = ChineseConfig.DressProperty[Eequipt.Property - 3] + "+" + Eequipt.PropertyValue.ToString();
			zhiyeLabel.text =  ChineseConfig.ChineseString_RoleName[9];
			if (id == UIBagController.instant.CurDressID)
			{
				useButtonSprite.spriteName = "qianghua056";
				useButtonLabel.text = ChineseConfig.ChineseString_ChangeTheEquipment[19];
				useButtonLabel.color = new Color(200f / 255, 200f / 255, 200f / 255);
				useButtonLabel.effectColor = new Color(70f / 255, 70f / 255, 70f / 255);
				ButtonUse.collider.enabled = false;
			    canUseflg = false;
			}

		}


      
        //如果已经是穿了的装备
        if(Eequipt.Status>0 ||  PlayerClass.Global_StageHistory.Count<=3)
        {
            // Selling is blocked for an item whose Status is above 0, or while three or fewer
            // stages are cleared; the collider turned off here belongs to ButtonList[0].
            saleButtonSprite.spriteName = "qianghua056";
            ButtonList[0].collider.enabled = false;
            saleButtonLabel.color = new Color(200f / 255, 200f / 255, 200f / 255);
            saleButtonLabel.effectColor = new Color(70f / 255, 70f / 255, 70f / 255);
        }
         // Strengthening is blocked on the same conditions and also when maxLevel is 0; its
         // collider sits on the sprite's parent.
         if(Eequipt.maxLevel ==0 || PlayerClass.Global_StageHistory.Count<=3  ||  Eequipt.Status>0)
        {
            ButtonStrongSprite.transform.parent.collider.enabled = false;
			ButtonStrongSprite.spriteName = "qianghua056";
            ButtonStrongLabel.color = new Color(200f / 255, 200f / 255, 200f / 255);
            ButtonStrongLabel.effectColor = new Color(70f / 255, 70f / 255, 70f / 255);
        }

		 //未装备
		if(Eequipt.Status < 1 )
		{
			if(UIBagController.instant)
			{
				// If no matching item is worn, tempEquipt stays as freshly built, and the
				// difference is shown only when its Property is non-zero.
				EquiptmentToShowStruct tempEquipt = new EquiptmentToShowStruct();
				tempEquipt.PropertyValue = 0.0f;
				string tempstr = string.Empty;
			    if(Eequipt.TypeId  <= 98)
				{
					if(Eequipt.TypeId  < 98 )
					{
						 if(UIBagController.instant.CurWeaponID!=0)
						     tempEquipt = EquipmentClass.GetCurrentEquiptToShowDetail(UIBagController.instant.CurWeaponID);
					}
	
					if(Eequipt.TypeId  == 98 )
					{
						if(UIBagController.instant.CurEquipID != 0)
						   tempEquipt = EquipmentClass.GetCurrentEquiptToShowDetail(UIBagController.instant.CurEquipID);
					}
					if(tempEquipt.Property!= 0)
				    {
					    // The difference is coloured with NGUI markup: 120 against 100 shows
					    // "[00FF00](+20)", 80 against 100 shows "[FF0000](-20)", and equal values
					    // show "(0)".
					    if(Eequipt.PropertyValue - tempEquipt.PropertyValue > 0)
					   {
						   tempstr = "(+"+(Eequipt.PropertyValue - tempEquipt.PropertyValue).ToString()+")";
						   tempstr = "[00FF00]"+tempstr;
					   }
					    else if(Eequipt.PropertyValue - tempEquipt.PropertyValue < 0)
							tempstr = "[FF0000](" + (Eequipt.PropertyValue - tempEquipt.PropertyValue).ToString() +")";
					    else
							tempstr = "(0)";
				    }
				    // The spaces are appended even when tempstr is empty.
				    gongjiLabel.text += "            " + tempstr;
				}
				else if(Eequipt.TypeId  == 99)
				{
				    // For a dress, the worn dress's property goes into kuohao instead of a
				    // computed difference.
				    if(UIBagController.instant.CurDressID!=0)
				    {
					tempEquipt = EquipmentClass.GetCurrentEquiptToShowDetail(UIBagController.instant.CurDressID);
				    tempstr ="("+ChineseConfig.DressProperty[tempEquipt.Property - 3] + "+" + tempEquipt.PropertyValue.ToString()+")";
					kuohao.text = tempstr;
				    }
				}
			}
		}

        StructEquipmentListStruct struct_equipment = SysFunctionClass.GetEquipmentById(Eequipt.Equipid.ToString());
        ptValue.text = struct_equipment.level_limit + ChineseConfig.MissionTarget[22];
        // The price here comes from the equipment list entry, not from PriceSellValue as in
        // SetCurrentNewEquipInfo.
        price.text = struct_equipment.sell_price;
		// When buttons are not wanted, they are disabled after all the checks above, which
		// overrides any left on.
		if(!showButtonflg)
		{
			disActiveButtonSets();
		}
    }
    private void disActiveButtonSets()
    {
        // Each button needs a BoxCollider and children named "back" and "Label"; its collider is
        // turned off and its sprite and label are greyed.
        foreach (GameObject mychild in ButtonList)
        {
            mychild.GetComponent<BoxCollider>().enabled = false;
            mychild.transform.FindChild("back").GetComponent<UISprite>().spriteName = "duiwu041";
            UILabel myLabel = mychild.transform.FindChild("Label").GetComponent<UILabel>();
            myLabel.color = new Color(200f / 255, 200f / 255, 200f / 255);
            myLabel.effectColor = new Color(70f / 255, 70f / 255, 70f / 255);
        }
    }
    private void saleButtonOnClick()
    {
		string temptext = ChineseConfig.SellText[0];
		// The prompt is placed under the bag panel's transform with code 35, and this panel is
		// destroyed right after.
		Http.ShowDoublePop(temptext,UIBagController.instant.transform,35);
        Destroy(gameObject);
    }
    private void showSaleDetailPop(string coins, string equipnum)
    {
        GameObject myPop = Instantiate(Resources.Load("Prefabs/nornetro/Common/SystemPopUp")) as GameObject;
        myPop.transform.parent = transform.parent;
        myPop.transform.localPosition = Vector3.zero;
        myPop.transform.localScale = Vector3.one;
        UISystemPopUp mySystemPopUp = myPop.GetComponent<UISystemPopUp>();
        // Builds the message from SaleEquipVar text pieces, the item name, the star count and the
        // coin amount, with colour markup around the star count and coins.
        string temptext = ChineseConfig.SaleEquipVar[4] + equipnum + ChineseConfig.SaleEquipVar[5]
            + nameLabel.text + "([ff0000]"
            + starNum.ToString() + ChineseConfig.NumToChinese[13] + "[-])" + ",\n"
            + ChineseConfig.SaleEquipVar[6]
            + "[ffbc47]" + coins + "[-]" + ChineseConfig.SaleEquipVar[7];
        mySystemPopUp.Content.text = temptext;
        mySystemPopUp.ActionType = 7;
    }
    private void strongButtonOnClick()
    {
        MusicCtrl.PlayEffect("open");
        // The smithy flags and the scene to return to are set, and the bag controller reference is
        // cleared, before the Transition scene starts loading.
        UIClass.SmithyEntryMiddle = true;
        UIClass.BackToMeNum = "Bag-iphone";
        UIClass.NextSceneName = "Smithy-iphone";
        UIBagController.instant = null;
        Application.LoadLevelAsync("Transition");
        Destroy(gameObject);
    }
    private void useButtonOnClick()
    {
		// canUseflg matches the use button state set in setEquipID.
		if(!canUseflg){return ;}
		// Unlike in Start, these messages require a receiver, and an object named NewGuide must be
		// found.
		if(!PlayerPrefs.HasKey(PlayerClass.Global_UserId + "H18" )){
			GameObject.Find("NewGuide").SendMessage("EquipmentFinish");
		}else if(!PlayerPrefs.HasKey( PlayerClass.Global_UserId + "H27" ))
		{
			Debug.Log("cctv2");
			GameObject.Find("NewGuide").SendMessage("Finish31099");

		}
        MusicCtrl.PlayEffect("open");

        // The bag panel applies the stored id, so a bag panel must exist when this runs.
        UIBagController.instant.changeRoleEquipmentId(curID);
        Destroy(gameObject);

    }
    private void ClosButtonOnClick()
    {
        MusicCtrl.PlayEffect("close");
        Destroy(gameObject);
    }
}

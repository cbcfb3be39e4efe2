/*
 * Shows one soldier slot: setMoveIn fills it with a portrait and type sprite, or empties it when
 * given "-1", setMoveOut clears it, and setClock locks it. Myspringname holds "-1" whenever the
 * slot is empty.
 */
using UnityEngine;

public class G_ItemSoldier : MonoBehaviour {
    public UISprite icon;
    public UISprite type;
    public GameObject topbox;
    public GameObject clock;
    public bool ClockFlg;
    public GameObject TeammaterIcon;
    public int slotNum;
    public string Myspringname = "-1";
    public string MyinstansID;

	// Use this for initialization
	void Start () {
	
	}

    //springName 头像icon名字 typeName 表示小怪还是将领的sprite名
    public void setMoveIn(string springName, string typeName, string ID, bool show_team_sprite){
        Myspringname = springName;
        MyinstansID = ID;
        // "-1" marks an empty slot; every visual is hidden, though the ID is still stored.
        if (springName != "-1") {
            this.icon.gameObject.SetActive(true);
            topbox.SetActive(true);
            type.gameObject.SetActive(true);
            icon.spriteName = springName;
            type.spriteName = typeName;
            type.MakePixelPerfect();
            if(clock != null)
                clock.SetActive(false);

            // The type sprite is set and sized first, then hidden again unless
            // RankManager.StageType is 2.
            if(RankManager.StageType != 2)
                type.gameObject.SetActive(false); 
        }else{
            this.type.gameObject.SetActive(false);
            this.icon.gameObject.SetActive(false);
            topbox.SetActive(false);
        }

        TeammaterIcon.SetActive(show_team_sprite);
    }

    public void setMoveOut(){
        Myspringname = "-1";
        this.icon.gameObject.SetActive(false);
        topbox.SetActive(false);
        this.type.gameObject.SetActive(false);    
        TeammaterIcon.gameObject.SetActive(false);
    }

    /// <summary>
    /// Disabling the BoxCollider stops the locked slot from receiving clicks and raycast hits; no
    /// method in this class re-enables it or clears ClockFlg.
    /// </summary>
    public void setClock(){
        this.clock.SetActive(true);
        this.icon.gameObject.SetActive(false);
        BoxCollider bc = this.GetComponent<BoxCollider>();
        bc.enabled = false;
        ClockFlg = true;
    }

    
}

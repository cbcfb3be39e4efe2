/*
 * Drags a soldier icon under the pointer: setMoveIn starts following, Update moves it each frame,
 * and on release it either drops onto a hit collider whose name contains "Icon" or asks
 * GameUItoMoveSoldier to return the item. setMoveOut parks it far off-screen and stops following.
 */
using UnityEngine;

public class G_ItemToMove : MonoBehaviour {
    public UISprite icon;
    public Camera UIcamera;
    private bool startMoveFlg;
    public string instansID = string.Empty;
    public GameObject TeammaterIcon;

    // Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
        move();
	}

    public void setMoveIn(string springName,string ID,bool show_team_sprite){
        instansID = ID;
        startMoveFlg = true;
        icon.spriteName = springName;
        TeammaterIcon.SetActive(show_team_sprite);
    }

    public void setMoveOut(){
        // Parking at 100000,100000 hides the item without deactivating it; Update keeps running
        // but does nothing while startMoveFlg is false.
        this.transform.localPosition = new Vector3(100000,100000,0);
        startMoveFlg = false;
    }
    private void move(){
        // Two or more touches suspend the drag. Local z is reset to 0 after placement so the icon
        // stays on the UI plane.
        if (startMoveFlg == true && Input.touchCount < 2) {
            Vector3 v = UIcamera.ScreenToWorldPoint(Input.mousePosition);  
            this.transform.position = new Vector3(v.x, v.y,0);
            this.transform.localPosition = new Vector3(this.transform.localPosition.x, this.transform.localPosition.y, 0);
            // Release covers a mouse-up this frame, and touch input where no finger remains and
            // the button is not held.
            if (Input.GetMouseButtonUp(0) || (Input.touchCount == 0 && !Input.GetMouseButton(0))) {
                if(!findChangeItem()){
                    GameUItoMoveSoldier.instant.setMoveItemBack(TeammaterIcon.activeSelf);
                }
                    
            }
        }
    }
    private bool findChangeItem(){
        RaycastHit m_raycast = new RaycastHit();  
        Ray ray = UIcamera.ScreenPointToRay(Input.mousePosition);  
        Physics.Raycast(ray, out m_raycast, 200f); 

        if (m_raycast.collider != null) {
            if (m_raycast.collider.name.Contains("Icon")) {
                GameUItoMoveSoldier.instant.solderItemOnDrop(m_raycast.collider.gameObject, TeammaterIcon.activeSelf);
                return true;
            }
            
        }

        return false;
    }
}

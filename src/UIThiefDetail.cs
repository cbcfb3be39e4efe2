/*
 * One opponent slot. SetCurrentThiefInfo switches the background and shows the icon, level and
 * name of a thief, and RestCurrentThiefInfo switches back and hides them.
 */
using UnityEngine;

public class UIThiefDetail : MonoBehaviour {
    public UISprite BG;
    public UISprite Icon;
    public UILabel Name;
    public UILabel Level;
    public GameObject Cover;

    private string thiefName = string.Empty;
    private string thiefLevel = string.Empty;
    private string thiefID = string.Empty;

    private bool actionEvent = true;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void SetCurrentThiefInfo(thief currentThie)
    {
        BG.spriteName = "duobaoqibin007";

        Icon.gameObject.SetActive(true);
        // The role id is used directly as the sprite name, so the atlas needs a sprite for each
        // role id.
        Icon.spriteName = currentThie.RoleID;

        Level.gameObject.SetActive(true);
        Level.text = currentThie.Level;

        Name.gameObject.SetActive(true);
        Name.text = currentThie.Name;
    }

    public void RestCurrentThiefInfo()
    {
        BG.spriteName = "duobaoqibin006";

        Icon.gameObject.SetActive(false);
        Level.gameObject.SetActive(false);
        Name.gameObject.SetActive(false);
    }

    private void EventHandlAction(GameObject pt)
    {
        // Ignores input with two or more touches, and locks further input for 0.5 s.
        if (actionEvent && Input.touchCount < 2)
        {
            actionEvent = false;
            Invoke("_activeEventAction", 0.5f);
            
        }
    }

    private void _activeEventAction()
    {
        actionEvent = true;
    }


}

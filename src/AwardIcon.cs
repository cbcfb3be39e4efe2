/*
 * Shows an awarded item: Start plays the lottery-success sound effect, and setIcon builds the
 * equipment icon for a numeric ID under this object.
 */
using UnityEngine;

public class AwardIcon : MonoBehaviour {
    public UISprite backSprite;

	// Use this for initialization
	void Start () {
        MusicCtrl.PlayEffect("Lottery_Success");
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void setIcon(string url){
        // url must hold an integer ID, otherwise int.Parse throws before any icon is created.
        GameObject _go =  UIGlobalEquipmentController.ShowCurrentEquipmentIcon(int.Parse(url),transform);
        _go.transform.localPosition = Vector3.zero;
        _go.transform.localScale = Vector3.one;
        UISprite _g_s = _go.GetComponent<UISprite>();
        _g_s.depth = 15;
        // MakePixelPerfect runs first so the fixed 220 size set next overrides the sprite's native
        // dimensions.
        _g_s.MakePixelPerfect();
        _g_s.width = 220;
        _g_s.height = 220;
        
    }
}

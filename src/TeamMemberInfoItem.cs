/*
 * Holds references to one team slot's name sprite, level label and model anchor.
 */
using UnityEngine;

public class TeamMemberInfoItem : MonoBehaviour {

    public UISprite Name_sp;
    public Transform ModelParent;
    public GameObject Model;
    public UILabel Level_label;
    
}

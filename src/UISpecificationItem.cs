/*
 * Holds label and button references for one item showing attack, blood and two names.
 */
using UnityEngine;

public class UISpecificationItem : MonoBehaviour {

    public UILabel labelAttack;
    public UILabel labelBlood;
    public UILabel labelname1;
    public UILabel labelname2;
    public GameObject button;
}

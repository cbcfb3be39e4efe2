/*
 * Holds a VIP background sprite and a label, with no behaviour.
 */
using UnityEngine;

public class UIVIPInfo : MonoBehaviour {
	public UISprite VIPBG;
	public UILabel VIPValue;
}

/*
 * Holds the labels, icon, effect display and teammate data for one list entry.
 */
using UnityEngine;

public class UITeammaterInfo : MonoBehaviour
{
    public UILabel lblLV;
    public UILabel lblName;
    public UILabel lblHP;
    public UILabel lblATK;
    public Teammater CurrentTeammaterInfo;
    public UISprite Iconname;
    public GameObject Effects;
    public UILabel EffectsValue;
    /// <summary>
    /// Order 0 marks the only entry selectable while the tutorial pointer shows.
    /// </summary>
    public int Order;
}

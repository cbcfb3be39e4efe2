/*
 * Shows a stat gain as an icon beside a "+" value label, and is removed when Exit destroys it.
 */
using UnityEngine;

public class UISoldierUpgradePromption : MonoBehaviour 
{
    public UILabel Value=null;

    public UISprite Icon=null;

    public void InitialPormptionInfo(string iconName,string valueI)
    {
        Value.text = "+"+valueI;
        Icon.spriteName = iconName;
        Icon.MakePixelPerfect();
    }

    public void Exit()
    {
        Destroy(gameObject);
    }
}

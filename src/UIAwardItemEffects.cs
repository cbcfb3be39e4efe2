/*
 * Shows one awarded item as an icon placed left of a count label, then removes itself when Exit is
 * called. The first two methods build the icon from a numeric equipment id through
 * UIGlobalEquipmentController and label it "X" plus the count. The gift-pack method loads its icon
 * from a prefab instead and always labels it "+1".
 */
using UnityEngine;

public class UIAwardItemEffects : MonoBehaviour 
{
    public UILabel ItemNum=null;

    
	public void SetAwardItem(string id,string num)
    {
        // id must be a numeric string, or int.Parse throws before anything is shown.
        GameObject _getItemIcon = UIGlobalEquipmentController.ShowCurrentEquipmentIcon(int.Parse(id), transform);
        _getItemIcon.GetComponent<UISprite>().MakePixelPerfect();
        // The icon sits 50 units left of centre at 70% size, beside the count label.
        _getItemIcon.transform.localPosition=new Vector3(-50f,0f,0f);
        _getItemIcon.transform.localScale = new Vector3(0.7f,0.7f,1f);

        ItemNum.text = "X"+num;
    }

    public void SetCurrentAwardItemIcon(string id,string num)
    {
        GameObject _getItemIcon = UIGlobalEquipmentController.ShowCurrentEquipmentIcon(int.Parse(id), transform);
        _getItemIcon.GetComponent<UISprite>().MakePixelPerfect();
        _getItemIcon.transform.localPosition = new Vector3(-50f, 0f, 0f);
        _getItemIcon.transform.localScale = new Vector3(0.7f, 0.7f, 1f);

        ItemNum.text = "X" + num;
    }

    public void SetAwardLibaoItem(string icon)
    {
		GameObject _getItemIcon = Instantiate(Resources.Load("Prefabs/EquipmentIcon/libao")) as GameObject;
        // The sprite name is "libao" joined with icon, so icon "3" selects sprite "libao3".
        _getItemIcon.GetComponent<UISprite>().spriteName = "libao"+icon;
        _getItemIcon.GetComponent<UISprite>().MakePixelPerfect();
        _getItemIcon.transform.parent = transform;
        _getItemIcon.transform.localPosition = new Vector3(-50f, 0f, 0f);
        _getItemIcon.transform.localScale = new Vector3(0.7f, 0.7f, 1f);

        ItemNum.text = "+1";
    }

    public void Exit()
    {
        Destroy(gameObject);
    }
}

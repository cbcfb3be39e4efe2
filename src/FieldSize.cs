/*
 * Scales this object, its star, font and effect children every frame by how close the object sits
 * to the horizontal middle of the screen. The effect offsets come from UIField tables indexed by
 * theNum.
 */
using UnityEngine;


public class FieldSize : MonoBehaviour {

	public GameObject font;
	public GameObject star;
	public GameObject outLine;
	public GameObject effect_1;
	public GameObject effect_2;
	public GameObject effect_3;
	

	public int theNum = 0;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		MidChange();
	}
	
	void MidChange()
	{
		float pos = UICamera.currentCamera.WorldToScreenPoint(transform.position).x;
		float mid = Screen.width/2;
		float x = Mathf.Abs(mid-pos);
		// x is 1 at the screen centre and 0 half a screen width away. With width 1000 and pos 750,
		// x = (500-250)/500 = 0.5, so this object scales to 1.25.
		x = (mid - x)/mid;
		transform.localScale = Vector3.one*(1+x/2);
		star.transform.localScale= Vector3.one*x*0.7f;
		font.transform.localScale = Vector3.one*x;
		font.transform.localPosition = Vector3.up*350*x/2;
		effect_1.transform.localScale = Vector3.one*x;
		effect_1.transform.localPosition = UIField.e1V3[theNum]*x/2;
		
		effect_2.transform.localScale = Vector3.one*x;
		effect_2.transform.localPosition = UIField.e2V3[theNum]*x/2;
		effect_2.transform.GetComponent<UISprite>().alpha = x;
		
		if(effect_3)
		{
			effect_3.transform.localPosition = UIField.e3V3[theNum]*x/2;
			effect_3.transform.localScale = Vector3.one*x;
		}
		
	}
}

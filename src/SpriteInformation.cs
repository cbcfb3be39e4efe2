/*
 * Gives a unit a health bar. Start instantiates the Blood prefab, links it back through Info and
 * refreshes it, and Update keeps it above the unit. Setting Hp below MaxHP makes the bar visible,
 * and the remaining members pass calls on to the bar.
 */
using UnityEngine;

public class SpriteInformation : MonoBehaviour {

	// 位置平行差量
	public static float BloodDepth = 0;

	public float Atk = 0;
	public float CommonAtk = 0;

	private float hp = 100;
	public float MaxHP = 100;
	public int Level = 1;
	
	private Camera camera;

	public int Properties = 0;

	public bool hitMove = true;
	public UnitAbstract UnitObj;

	private GameObject bloodResource;
	public Blood BloodObj;

	public float Hp
	{
		get{return hp;}
		// Only shows the bar; raising Hp back to MaxHP does not hide it.
		set
		{
			hp = value;
			if(hp < MaxHP)
			{
				_showBlood();
			}
		}
	}


	// Use this for initialization
	void Start () {
		bloodResource = Resources.Load("Prefabs/Dorlerex/Stage/SpriteInformation/Blood") as GameObject;
		camera = Camera.mainCamera;
		_setUpInformation();
		UpdateBlood();
		UnitObj = this.GetComponent<UnitAbstract>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Bars sit 20 above units tagged Enemy and 10 above others, keeping their own z.
		if(this.transform.tag == "Enemy")
		{
			BloodObj.transform.position = new Vector3(this.transform.position.x,this.transform.position.y + 20,BloodObj.transform.position.z);
		}
		else
		{
			BloodObj.transform.position = new Vector3(this.transform.position.x,this.transform.position.y + 10,BloodObj.transform.position.z);
		}
	}

	void OnGUI()
	{
	}

	private void _setUpInformation()
	{
		// 生成血条
		BloodObj = (Instantiate(bloodResource, this.transform.position + new Vector3(0, 10, -50 + BloodDepth),Quaternion.identity) as GameObject).GetComponent<Blood>();
		BloodObj.Info = this;
		BloodDepth -= 0.1f;
	}

	public void UpdateBlood()
	{
		if(BloodObj != null)
		{
			BloodObj.UpdateBlood();
		}
	}

	/// <summary>
	/// Unlike UpdateBlood, these calls expect the bar to have been created in Start.
	/// </summary>
	public void CalculationBlood()
	{
		BloodObj.CalculationBlood();
	}

	public void CalculationBloodSpeed()
	{
		BloodObj.CalculationBloodSpeed();
	}

	public float BloodProportion
	{
		get{return BloodObj.BloodProportion;}
	}
	

	private void _showBlood()
	{
		if(BloodObj != null)
		{
			BloodObj.SetRendererEnable(true);
		}
	}

	private void _hideBlood()
	{
		if(BloodObj != null)
		{
			BloodObj.SetRendererEnable(false);
		}
	}

}

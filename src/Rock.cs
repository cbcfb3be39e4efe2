/*
 * A rock stays kinematic until an object whose root is tagged Soldiers or Enemy collides with it.
 * Once free, its next trigger entry damages such a unit by Atk and destroys the rock, whatever it
 * touched.
 */
using UnityEngine;

public class Rock : MonoBehaviour {

	public float Atk = 0;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	void OnCollisionEnter(Collision c)
	{
		if(c.transform.root.tag == "Soldiers" ||　c.transform.root.tag == "Enemy")
		{
			if(this.rigidbody.isKinematic)
			{
				this.rigidbody.isKinematic = false;
			}
		}
	}

	void OnTriggerEnter(Collider c)
	{
		if(this.rigidbody.isKinematic)
		{
			return;
		}
		if(c.transform.root.tag == "Soldiers" ||　c.transform.root.tag == "Enemy")
		{
			UnitAbstract _UnitAbstract = c.transform.root.GetComponent<UnitAbstract>();
			_UnitAbstract.BeAttacked(Atk,null,transform.position);
		}
		Destroy(this.gameObject);
	}
}

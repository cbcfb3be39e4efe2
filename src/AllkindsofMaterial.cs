/*
 * Shows a pickup enlarged to 2.75 times its prefab scale, shrinks it back while adding gravity to
 * its rigidbody velocity by hand, and destroys it after five seconds.
 */
using UnityEngine;

public class AllkindsofMaterial : MonoBehaviour {
	public int PropID;//0甜品;1龙角;2爱心,3翅膀
	public Vector3 originSize=Vector3.zero;
	private Vector3 speed=Vector3.zero;
	private bool drop=true;
	void Start(){
		Destroy(this.gameObject,5);
		originSize=transform.localScale;
		transform.localScale*=2.75f;
		// The excess of 1.75 times the original scale shrinks away in two seconds; for example,
		// scale 1 starts at 2.75 and loses 0.875 per second.
		speed.x=(transform.localScale.x-originSize.x)/2f;
		speed.y=(transform.localScale.y-originSize.y)/2f;
		speed.z=(transform.localScale.z-originSize.z)/2f;
	}
	void Update(){
		Vector3 temp=transform.localScale;
		if(transform.localScale.magnitude<=originSize.magnitude){
			transform.localScale=originSize;
		}
		else{
			transform.localScale=temp-speed*Time.deltaTime;
			rigidbody.velocity=rigidbody.velocity+Physics.gravity*Time.deltaTime;
		}
	}

}

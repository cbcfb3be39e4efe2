/*
 * Starts the Move component on this object from one of three fixed start points toward a target,
 * setting state to 1, 2 or 3 for left, middle or right. A non-null id also sets the drop id and a
 * useTime of 1200.
 */
using UnityEngine;

public class UIParticleEffectsController : MonoBehaviour {
	
	public Transform[] StableClick;
	
	
	public void LeftEffect(Vector3 target,string id = null) {
		Move m = GetComponent<Move>();
		m.father = transform;
		if(id != null){
			m.useTime = 1200f;
			m.dropID = id;
		}
		m.UseEffect(new Vector3(-270f,-60f,-4f),target);
       	m.state = 1;
    }
	
	public void MiddleEffect(Vector3 target,string id = null) {
		Move m = GetComponent<Move>(); 
		m.father = transform;
		if(id != null){
			m.useTime = 1200f;
			m.dropID = id;
		}
		m.UseEffect(new Vector3(-24f,-60f,-4f),target);
        m.state = 2;
    }
	
	public void RightEffect(Vector3 target,string id = null) {
		Move m = GetComponent<Move>(); 
		m.father = transform;
		if(id != null){
			m.useTime = 1200f;
			m.dropID = id;
		}
        m.UseEffect(new Vector3(227f,-60f,-4f),target);
        m.state = 3;
    }
	
}

/*
 * Lets the player spin a 3D model around its y axis by dragging. A press on the model sets
 * turnAround. Update then follows the mouse from a button-down until the button-up, which clears
 * the state. The Set...ColliderArea methods give the model a box collider so it can receive the
 * press.
 */
using UnityEngine;

public class UIModleTurnAround : MonoBehaviour {
	
	private bool StartMoveflg;
	private Vector3 StartMoveV3;
	
	private bool turnAround;
	
	private void Start () {
		gameObject.AddComponent<UIEventListener>().onPress = PressEventHandle;
		GetComponent<UIEventListener>().onPress = PressEventHandle;
	}
	
	private void Update () {
		if(turnAround)
		{
            if(Input.GetMouseButtonDown(0)) 
            {
                StartMoveflg = false;
                StartMoveV3 = Input.mousePosition;
                StartMoveflg = true;
            }
            if(Input.GetMouseButtonUp(0)) 
            {
                StartMoveflg = false;
                turnAround = false;
            }

            if(StartMoveflg) 
            {
                
                // Each frame the horizontal mouse movement, doubled, is added to the y angle; a
                // move from x 300 to 290 aims 20 degrees further. The lerp covers Time.deltaTime *
                // 20 of the gap, and then the start point moves to the current mouse position.
                Vector3 temV3 = new Vector3(0,transform.localEulerAngles.y + (StartMoveV3.x - Input.mousePosition.x) * 2f,0);
                transform.localEulerAngles = Vector3.Lerp(transform.localEulerAngles, temV3, Time.deltaTime * 20);
                StartMoveV3 = Input.mousePosition;
            }
		}
	}
	
	private void PressEventHandle(GameObject pt, bool press)
	{
		if(press)
			turnAround = true;
	}
	
	/// <summary>
	/// Each call adds another BoxCollider. Member and leader get the same box, and the princess
	/// gets a taller one centred higher.
	/// </summary>
	public void SetMemberColliderArea()
	{
		BoxCollider trans = gameObject.AddComponent<BoxCollider>();
		trans.center = new Vector3(-1, 1.5f, 0);
		trans.size = new Vector3(8, 4, 8);
	}
	
	public void SetLeaerColliderArea()
	{
		BoxCollider trans = gameObject.AddComponent<BoxCollider>();//插入主角
		trans.center = new Vector3(-1, 1.5f, 0);
		trans.size = new Vector3(8, 4, 8);
	}
	
	public void SetPrincessColliderArea()
	{
		BoxCollider trans = gameObject.AddComponent<BoxCollider>();
		trans.center = new Vector3(-1, 2.5f, 0);
		trans.size = new Vector3(8, 6, 8);
	}
}

/*
 * Runs a three-step trap cycle, one step per frame, while it holds ControlPower. Step 0 strikes
 * thunder, step 1 spawns malaria and points the camera at it, and step 2 hands control to the
 * GameManager and restarts the cycle. A spawning step gives up control and takes it back two
 * seconds later through Invoke. A disabled step just advances on the next frame.
 */
using UnityEngine;
public class TrapManager : MonoBehaviour {
	public bool Thunder=false,Malaria=false;
	public bool ControlPower=false;//自类自己的控制权
	private int nextTrap;
	private GameManager manager;
	private GameObject thunder_Obj,malaria_Obj;
	public Vector2 rangeX,rangeY;
	private CameraFollow camFollow;
	public float ThunderAtk=0;
	void Start () {
		nextTrap=0;
		manager=GetComponent<GameManager>();
		camFollow=Camera.mainCamera.GetComponent<CameraFollow>();
		thunder_Obj=Resources.Load("Prefabs/Shenlizhong/Stage/Thunder") as GameObject;
		malaria_Obj=Resources.Load("Prefabs/Shenlizhong/Stage/Malaria") as GameObject;
	}
	void Update(){
		if(ControlPower){
			_nextTrap();
		}
		
	}
	void _resetControlPower(){
		ControlPower=true;
	}
	void _nextTrap(){
		switch(nextTrap){
		case 0:
			if(Thunder==true){
				int number=Random.Range(1,6);
				// Random.Range(1,6) yields 1 to 5 strikes.
				for(int i=0;i<number;i++){
					float posX=Random.Range(rangeX.x,rangeX.y);
					float posY=0,posZ=0;
					// Strikes line up with the first queued soldier's y and z, so the queue must
					// not be empty.
					posY=manager.SoldiersQueue.QueueList[0].transform.position.y;
					posZ=manager.SoldiersQueue.QueueList[0].transform.position.z;
					Instantiate(thunder_Obj,new Vector3(posX,posY,posZ),Quaternion.identity);
					Debug.Log(posX);
				}
				ControlPower=false;
				Invoke("_resetControlPower",2);
			}
			// The step advances whether or not the trap is enabled.
			nextTrap++;
		break;
		case 1:
			if(Malaria==true){
				float posX=Random.Range(rangeX.x,rangeX.y);
				float posY=Random.Range(rangeY.x,rangeY.y);
				GameObject _malaria=Instantiate(malaria_Obj,new Vector3(posX,posY,10),Quaternion.identity) as GameObject;
				ControlPower=false;
				camFollow.SetTarget(_malaria.transform,-1,-1);
				Invoke("_resetControlPower",2);
			}
			nextTrap++;
		break;
		case 2:
			_transferControlPower(manager);
			nextTrap=0;
		break;
		}
	}
	void _transferControlPower(GameManager manager){
		manager.ControlPower=true;
		ControlPower=false;
	}
	/// <summary>
	/// The step index is kept. A restore already scheduled by Invoke still sets ControlPower back
	/// to true.
	/// </summary>
	public void Reform(){
		ControlPower=false;
	}
}

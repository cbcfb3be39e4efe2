/*
 * Camera state for a won game. Enter lowers MinSize to 12 and sends the camera to a point above
 * the princess at that size over one second. Once the follow completes, win lines the soldiers up
 * beside her and the state clears.
 */
using UnityEngine;
using System.Collections.Generic;

public class CameraWinState : CameraStateAbstract {

	public CameraWinState()
	{}
	public override void Enter (CameraFollow camera)
	{
		
		base.Enter (camera);
		camera.MinSize = 12;
		Debug.LogError("Win!");
		// With MinSize now 12, the y offset 8 - (12 - MinSize) comes to 8.
		camera.SetTarget(camera.Manager.SoldiersQueue.Princess.transform.position + new Vector3(0,8 - (12 - camera.MinSize),0),camera.MinSize,1);
		
		
	}
	private void win(CameraFollow camera)
	{
		camera.Manager.SoldiersQueue.CompleteNum = 0;
		PrincessMono _p = camera.Manager.SoldiersQueue.Princess.GetComponent<PrincessMono>();
		List<int> bigList = new List<int>();
		for(int i = 0;i<camera.Manager.SoldiersQueue.QueueList.Count;i++)
		{
			Soldiers soldiers = camera.Manager.SoldiersQueue.QueueList[i].GetComponent<Soldiers>();
			if(soldiers.Big())
			{
				bigList.Add(i);
				Debug.Log("BIG!!!!~~~~~~~~~~!!!!!!!!!!!!!!~~:::"+i);
			}
		}
		// Swaps the offsets of up to three big soldiers with slots 0, 2 and 4, so big soldiers
		// take those places.
		for(int j = 0;j<bigList.Count && j < 3;j++)
		{
			float f = _p.Offset[bigList[j]];
			_p.Offset[bigList[j]] = _p.Offset[j * 2];
			_p.Offset[j * 2] = f;
			Debug.Log(_p.Offset[bigList[j]]);
		}
		for(int i = 0;i<camera.Manager.SoldiersQueue.QueueList.Count;i++)
		{
			Soldiers soldiers = camera.Manager.SoldiersQueue.QueueList[i].GetComponent<Soldiers>();
			
			Vector3 targetPos = _p.transform.position;
			targetPos.x += _p.Offset[i];
			soldiers.SetLayer(soldiers.transform,9);
			// Dead soldiers are reactivated and BasicState is reduced by 4 before they move.
			if(soldiers.Die())
			{
				soldiers.gameObject.SetActive(true);
				soldiers.BasicState-=4;
			}
			soldiers.transform.position = new Vector3(soldiers.transform.position.x,_p.transform.position.y,soldiers.transform.position.z);
			// Zeroing velocity and making the body kinematic stops physics from moving the soldier
			// while ChangeTarget runs.
			soldiers.rigidbody.velocity = Vector3.zero;
			soldiers.rigidbody.isKinematic = true;
			
			soldiers.ChangeTarget(targetPos);
			
		}
		Debug.Log("Oh yeah!~~~~~~~");
		
		
		
	}
	public override void Excute (CameraFollow camera)
	{
		camera.Following(true);
		if(camera.FollowComplete)
		{
			win(camera);
			camera.ChangeState(null);
		}
		base.Excute (camera);
		
	}
	public override void Exit (CameraFollow camera)
	{
		base.Exit (camera);
	}
}

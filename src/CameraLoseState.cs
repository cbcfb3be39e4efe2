/*
 * Camera state for a lost game: it zooms to MinSize 12 on a point 8 units above the princess over
 * one second, then makes her act and face away and invokes GameLose after 1.5 seconds.
 */
using UnityEngine;

public class CameraLoseState : CameraStateAbstract {

	
	public CameraLoseState()
	{}
	public override void Enter (CameraFollow camera)
	{
		
		base.Enter (camera);
		camera.MinSize = 12;
		camera.SetTarget(camera.Manager.SoldiersQueue.Princess.transform.position + new Vector3(0,8,0),camera.MinSize,1);
		
		
	}
	private void _lose()
	{
		
		PrincessMono _p = GameManager.Instance.SoldiersQueue.Princess.GetComponent<PrincessMono>();
		_p.SetAction(3);
		_p.transform.localRotation = Quaternion.Euler(0,180,0);
		GameManager.Instance.Invoke("GameLose",1.5f);
		
	}
	public override void Excute (CameraFollow camera)
	{
		// Following is called here because Update skips it while a state is set.
		camera.Following(true);
		if(camera.FollowComplete)
		{
			_lose();
			camera.ChangeState(null);
		}
		base.Excute (camera);
		
	}
	public override void Exit (CameraFollow camera)
	{
		base.Exit (camera);
	}
}

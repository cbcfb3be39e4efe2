/*
 * Camera state that pans to follow point index 1 at size MinSize + 4 over half a second and sets
 * EnemyQueue.BloodEnable. After arriving it waits timeLimit seconds, 1 by default, then switches
 * to FollowLeaderState unless built to stay.
 */
using UnityEngine;

public class FollowEnemyState : CameraStateAbstract {

	public FollowEnemyState()
	{
		focusStay = false;
	}
	public FollowEnemyState(bool stay)
	{
		focusStay = stay;
	}
	public FollowEnemyState(float time)
	{
		timeLimit = time;
		focusStay = false;
	}

	private float time;
	private float timeLimit = 1;
	private bool focusStay;
	public override void Enter (CameraFollow camera)
	{
		base.Enter (camera);
		Vector2 ratioOfScreen = camera.Manager.Rank.ProportionOfTheScreen(camera.FollowPoint.PointList[1],camera.f);
		Vector3 pos = camera.Manager.Rank.ScreenToWorldPoint(new Vector3(ratioOfScreen.x,ratioOfScreen.y,0),camera.f);
		camera.SetTarget(pos,camera.MinSize + 4,0.5f);
		time = 0;
		camera.Manager.EnemyQueue.BloodEnable = true;
	}
	public override void Excute (CameraFollow camera)
	{
		base.Excute (camera);
		if(camera.FollowComplete)
		{
			time += Time.deltaTime;
			if(time >=timeLimit && !focusStay)
			{
				camera.ChangeState(new FollowLeaderState());
			}
		}
		// Following runs after the check, so the completion seen above comes from the previous
		// frame.
		camera.Following(true);
	}
	public override void Exit (CameraFollow camera)
	{
		base.Exit (camera);
	}
}

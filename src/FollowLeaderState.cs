/*
 * Camera state that, on entering, aims the camera at the world position of the first follow point
 * and moves it there over the given time, or switches to the win state once the stage is passed;
 * each frame it keeps following, and once the move completes it clears the state and starts the
 * tutorial unless a win was seen.
 */
using UnityEngine;

public class FollowLeaderState : CameraStateAbstract {
	bool win;
	float cameraSize = -1f;
	float time = 0.5f;

	public FollowLeaderState () {}

	public FollowLeaderState (float size) {
		cameraSize = size;
	}

	public FollowLeaderState (float size, float toa) {
		time = toa;
		cameraSize = size;
	}
	
	public override void Enter (CameraFollow camera) {
		base.Enter (camera);

		if(GameManager.Instance.Pass) {
			camera.ChangeState (new CameraWinState ());
		}
		Vector2 point = camera.Manager.Rank.ProportionOfTheScreen (camera.FollowPoint.PointList[0], camera.f);
		Vector3 cvt = camera.Manager.Rank.ScreenToWorldPoint (new Vector3 (point.x, point.y, 0),camera.f);
		cvt = camera.TransformArmy(cvt,cameraSize);
		camera.SetTarget(cvt,cameraSize,time);
		win = GameManager.Instance.IsWin ();
	}
	
	public override void Excute (CameraFollow camera) {
		base.Excute (camera);

		if (camera.FollowComplete) {
			camera.ChangeState (null);

			if (!win) {

				if (GameUIController.instant != null) {
					GameUIController.instant.initTutorial();
				}
			}
		}
		camera.Following(true);

		// A win can be set after entering but is never unset, so once the game reports a win the
		// tutorial is not started.
		bool t = GameManager.Instance.IsWin ();
		if (t != win) {
			win = true;
		}
	}
	
	public override void Exit (CameraFollow camera) {
		base.Exit (camera);
	}
}

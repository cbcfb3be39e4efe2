/*
 * Camera state that zooms from the size held at Enter to a target size over toa seconds, keeping
 * the focus point fixed on screen through FocusZoom, then clears the camera's state.
 */
using UnityEngine;

public class CameraFocusZoom : CameraStateAbstract {
	
	
	private float dstSize;
	private Vector3 target;
	private float toaTime;	//总共的时间
	private float originSize;
	private float curTime;

	public CameraFocusZoom(float size,Vector3 focus,float toa)
	{
		toaTime = toa;
		target = focus;
		dstSize = size;
		curTime = 0;
	}
	public override void Enter (CameraFollow camera)
	{
		
		base.Enter (camera);
		
		originSize = camera.camera.orthographicSize;
		
	}
	public override void Excute (CameraFollow camera)
	{
		base.Excute (camera);
		curTime += Time.deltaTime;
		// Lerp clamps percent, so the size holds at dstSize until percent passes 1 and the state
		// is cleared.
		float percent = curTime / toaTime;
		float newSize = Mathf.Lerp(originSize,dstSize,percent);
		camera.FocusZoom(target,newSize);
		
		if(percent > 1)
			camera.ChangeState(null);
		
	}
	public override void Exit (CameraFollow camera)
	{
		base.Exit (camera);
	}
}

/*
 * Drives a direction arrow: Start records its full scale and shrinks it to a tenth, TouchMove
 * grows it back toward full size, and Rotate turns it.
 */
using UnityEngine;

public class UIArrow : MonoBehaviour {

	public GameObject Direction;

	private Camera camera;

	public Vector3 origin;
	public Transform Front;
	public Transform Error;

	// Use this for initialization
	void Start ()
	{
		camera = Camera.mainCamera;
		origin = Direction.transform.localScale;
		Direction.transform.localScale /= 10f;
	}

	public void TouchMove(Vector3 pos,float multiple)
	{
		// Lerp clamps multiple to 0..1, so 0 gives a tenth of the original scale and 0.5 gives
		// 0.55 of it; pos has no effect.
		Direction.transform.localScale = Vector3.Lerp(origin / 10, origin, multiple);
	}

	public void SetDirectionPosition(Vector3 pos)
	{
		Direction.transform.position = pos;
	}

	public void SetRendererEnable(bool enable)
	{
		Direction.renderer.enabled = enable;
	}

	public void Rotate(float angle)
	{
		Direction.transform.rotation = Quaternion.Euler(90 - angle,90,-90);
	}

}

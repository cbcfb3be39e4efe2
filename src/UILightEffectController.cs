/*
 * Makes the object fly upward in a loop. On start it adds a TweenPosition from its current local
 * position to the same x at y 840, using FlyTime as the duration and DelayTime as the delay.
 */
using UnityEngine;

public class UILightEffectController : MonoBehaviour
{
	public float FlyTime;

	public float DelayTime;

	private Vector3 targetPosition = Vector3.zero;

	private void Start()
	{
		targetPosition = new Vector3(base.transform.localPosition.x, 840f, 0f);
		addFlyEvent();
	}

	private void addFlyEvent()
	{
		TweenPosition tweenPosition = base.gameObject.AddComponent<TweenPosition>();
		tweenPosition.from = base.transform.localPosition;
		tweenPosition.to = targetPosition;
		tweenPosition.duration = FlyTime;
		tweenPosition.delay = DelayTime;
		tweenPosition.style = UITweener.Style.Loop;
	}
}

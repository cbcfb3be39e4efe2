/*
 * Tweens this object's scale through NGUI's TweenScale. Each method first destroys any TweenScale
 * already present and then adds a new one, so only one scale tween runs at a time. scale() uses
 * the inspector fields; the other three start from the current scale and run for 0.5 seconds.
 */
using UnityEngine;

public class ScaleScript : MonoBehaviour
{
	
	public Vector3 fromScale = new Vector3(0, 0, 0);
	public Vector3 toScale = new Vector3(0, 0, 0);
	public float duration = 0.0f;
	
	public void scale()
	{
		TweenScale disableScale = gameObject.GetComponent<TweenScale>();
		if(disableScale)
		{			
			NGUITools.Destroy(disableScale);	
		}
		
		
		TweenScale tween = gameObject.AddComponent<TweenScale>();
		tween.from = fromScale;
		tween.to = toScale;
		tween.duration = duration;	
	}
	public void ScaleBig()
	{
		TweenScale disableScale = gameObject.GetComponent<TweenScale>();
		if(disableScale)
		{			
			NGUITools.Destroy(disableScale);	
		}
		TweenScale tween = gameObject.AddComponent<TweenScale>();
		tween.from = transform.localScale;
		// With COScale 5 and BIGScale 1.0 the target is 5 on each axis.
		tween.to = WorldConfig.COScale*Vector3.one*WorldConfig.BIGScale;
		tween.duration = 0.5f;
	}
	public void ScaleNormal()
	{
		TweenScale disableScale = gameObject.GetComponent<TweenScale>();
		if(disableScale)
		{			
			NGUITools.Destroy(disableScale);	
		}
		
		TweenScale tween = gameObject.AddComponent<TweenScale>();
		tween.from = transform.localScale;
		tween.to = WorldConfig.COScale*Vector3.one;
		tween.duration = 0.5f;
	}
	public void ScaleSmall()
	{
		TweenScale disableScale = gameObject.GetComponent<TweenScale>();
		if(disableScale)
		{			
			NGUITools.Destroy(disableScale);	
		}
		
		TweenScale tween = gameObject.AddComponent<TweenScale>();
		tween.from = transform.localScale;
		// With COScale 5 and SCALESmall 0.75 the target is 3.75 on each axis.
		tween.to = WorldConfig.COScale*Vector3.one*WorldConfig.SCALESmall;
		tween.duration = 0.5f;
	}
}

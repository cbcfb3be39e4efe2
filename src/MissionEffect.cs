/*
 * Animates a mission marker. light and blue spin at 45 degrees per second times speed. If light is
 * named "light", its alpha also keeps fading between a random bright level and a random dim one.
 */
using UnityEngine;

public class MissionEffect : MonoBehaviour {

	public GameObject blue;
	public GameObject light;
	UISprite sprite;
	public float time = 3;
	/// <summary>
	/// The end alpha of the last fade, used as the start of the next so fades join smoothly.
	/// </summary>
	float nowAlpha;
	public float speed = 1;

	// Use this for initialization
	void Start () 
	{
		if(light && light.name == "light")
		{
			nowAlpha = Random.Range(0.2f,0.3f);
			AlphaMax();
		}
	}

	void Update () {
		if(light)
			light.transform.Rotate(new Vector3(0,0,-45)*Time.deltaTime*speed);
		if(blue)
			blue.transform.Rotate(new Vector3(0,0,-45)*Time.deltaTime*speed);
	}

	void Big()
	{
		// Big and Small call each other to form a scale pulse, but nothing in this class starts
		// them.
		iTween.ScaleTo(light,iTween.Hash("scale",Vector3.one,"time",time,"easeType","linear",
		                                 "onComplete","Small","oncompletetarget",gameObject));
	}

	void Small()
	{
		iTween.ScaleTo(light,iTween.Hash("scale",Vector3.one*0.8f,"easeType","linear",
		                                 "onComplete","Big","time",time,"oncompletetarget",gameObject));
	}


	void AlphaMax()
	{
		// The finished tween is removed and a fresh one added for each fade.
		if(light.GetComponent<TweenAlpha>())
		{
			Destroy(light.GetComponent<TweenAlpha>());
		}
		TweenAlpha effect = light.AddComponent<TweenAlpha>();
		// The integer overload gives 3, 4 or 5 seconds. The target alpha is a float between 0.5
		// and 1.
		float time = Random.Range(3,6);
		effect.callWhenFinished = "AlphaMin";
		effect.from = nowAlpha;
		nowAlpha = Random.Range(0.5f,1);
		effect.to = nowAlpha;
		effect.duration = time;
		effect.eventReceiver = gameObject;
		effect.Play();
	}

	void AlphaMin()
	{
		if(light.GetComponent<TweenAlpha>())
		{
			Destroy(light.GetComponent<TweenAlpha>());
		}
		TweenAlpha effect = light.AddComponent<TweenAlpha>();
		// The integer range gives 2 to 9 seconds, and the dim target falls between 0 and 0.4.
		float time = Random.Range(2,10);
		effect.callWhenFinished = "AlphaMax";
		effect.from = nowAlpha;
		
		nowAlpha = Random.Range(0,0.4f);
		effect.to = nowAlpha;
		
		effect.duration = time;
		effect.eventReceiver = gameObject;
		effect.Play();
	}

}

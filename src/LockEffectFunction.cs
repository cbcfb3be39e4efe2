/*
 * Plays a lock pop effect: the lock scales up elastically to 3x, then shrinks to zero. When the
 * shrink ends, the object destroys itself. If showEffect and UIField.needShow are both set, it
 * first freezes level swiping and hands over to the friend-request display.
 */
using UnityEngine;

public class LockEffectFunction : MonoBehaviour {

	public GameObject myLock;
	private const float speed = 1f;
	public GameObject userInfoObj;

	public bool showEffect;


	// Use this for initialization
	void Start () {
		
		SizeBig();

	}

	void SizeBig()
	{
		iTween.ScaleTo(myLock,iTween.Hash("scale",Vector3.one*3,"speed",2f,"easetype",iTween.EaseType.easeOutElastic,
		                                  "oncomplete","SizeSmall","oncompletetarget",gameObject));
	}

	void SizeSmall()
	{
		iTween.ScaleTo(myLock,iTween.Hash("scale",Vector3.one*0,"speed",4f,"easetype",iTween.EaseType.linear,
		                                  "oncomplete","DestorySelf","oncompletetarget",gameObject));
	}

	void DestorySelf()
	{
		if(showEffect && UIField.needShow)
		{
			GameObject obj = GameObject.Find("PageLiest");
			if(obj){
				LeveLMouse mouse = obj.GetComponent<LeveLMouse>();
				mouse.canMove = false;
				mouse.InitMouseState();
			}
			
			// Cleared so the hand-over happens once, even when several locks finish.
			UIField.needShow = false;
			
			userInfoObj.SendMessage("_showNewFriendRequest");
		}
		Destroy(gameObject);
	}
}

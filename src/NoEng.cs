/*
 * Runs a notice popup. When enabled, it plays a sound, replays a 0.2 s scale pop on the label, and
 * freezes page swiping on the "PageLiest" object. Close plays a sound, re-enables swiping and
 * hides the popup. The two text methods fill the label from config tables by index.
 */
using UnityEngine;

public class NoEng : MonoBehaviour {

	public UILabel uiLabel;
	public GameObject theLabel;
	void Close()
	{
		MusicCtrl.PlayEffect("close");
		GameObject obj = GameObject.Find("PageLiest");
		if(obj)
		{
			obj.GetComponent<LeveLMouse>().canMove = true;
		}
		gameObject.SetActive(false);
	}

	void CheckChinese(int num)
	{
		uiLabel.text = ChineseConfig.FieldShowCN[num];
	}

	void OnEnable()
	{
		MusicCtrl.PlayEffect("pop");

		TweenScale sc = theLabel.GetComponent<TweenScale>();
		if(sc)
		{
			Destroy(sc);
		}
		sc = theLabel.AddComponent<TweenScale>();
		sc.from = Vector3.one*0.7f;
		sc.to = Vector3.one;
		sc.duration = 0.2f;

		GameObject obj = GameObject.Find("PageLiest");
		if(obj)
		{
			LeveLMouse mouse = obj.GetComponent<LeveLMouse>();
			mouse.canMove = false;
			// Resets the gesture so a press in progress does not turn into a swipe when input
			// resumes.
			mouse.InitMouseState();
		}
	}

	void ShowOpenField(int num)
	{
		uiLabel.text = ChineseConfig.OpenLandShow[num];
	}
}

/*
 * Shows the version label and adds an InitDatabase component to the parent object, handing it this
 * screen's progress bar, labels, effects and button set so it can drive the loading display.
 */
using UnityEngine;

public class UIGameLoadingController : MonoBehaviour
{
	public GameObject ButtonSets;

	public GameObject ProgressSets;

	public UISlider Progress;

	public UILabel ProgressValue;

	public UILabel ProgressTips;

	public UILabel CurrentVersionNum;

	public UISprite ProgressFront;

	public GameObject LoadingEffects;

	private void Start()
	{
		CurrentVersionNum.text = "v1.0.1";
		// The component goes on the parent object, not this one, and receives every reference
		// right after it is added.
		InitDatabase initDatabase = base.transform.parent.gameObject.AddComponent<InitDatabase>();
		initDatabase.Progress = Progress;
		initDatabase.ProgressValue = ProgressValue;
		initDatabase.ProgressSets = ProgressSets;
		initDatabase.LoadingEffects = LoadingEffects;
		initDatabase.ProgressFront = ProgressFront;
		initDatabase.ButtonSets = ButtonSets;
	}
}

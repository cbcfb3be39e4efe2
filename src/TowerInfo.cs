using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A hero tower card on the main map (the "Prefabs/Mainmap2D/Tower/Tower" prefab that UIMain lays
/// out in a strip). TowerInfoGet fills it from a StructHeroTower: its open time, and for each
/// difficulty a description and a button that enters that difficulty's stage. The chosen card
/// grows into place (TowerAnime), the others slide to theirs (SideTowerAnime); once in place each
/// card shows its tips (tipsParent) and sizes itself by how near the middle of the strip it is, as
/// the strip is dragged, until CloseAutoSize.
/// </summary>
public class TowerInfo : MonoBehaviour
{
	/// <summary>
	/// Extra size of a card in the middle of the strip.
	/// </summary>
	public const float MIDDLEGROWTH = 0.25f;

	public GameObject tipsParent;
	public UILabel timeLabel;
	public UILabel[] descLabels;
	public GameObject[] enterButtons;

	private StructHeroTower tower;
	private bool autoSize;
	private bool scaleSet;
	private Vector3 baseScale;

	void Update()
	{
		if (!autoSize || transform.parent == null)
		{
			return;
		}
		float x = Mathf.Abs(transform.localPosition.x + transform.parent.localPosition.x);
		float near = 1f - Mathf.Min(x, UIField.RightX) / UIField.RightX;
		transform.localScale = baseScale * (1f + MIDDLEGROWTH * near);
	}

	private void _keepScale()
	{
		if (!scaleSet)
		{
			baseScale = transform.localScale;
			scaleSet = true;
		}
	}

	/// <summary>
	/// open: the card grows in over time, then shows its tips. Not open: the tips go and it
	/// shrinks back to the size it came with.
	/// </summary>
	public void TowerAnime(bool open, float time)
	{
		_keepScale();
		CancelInvoke("_inPlace");
		if (open)
		{
			transform.localScale = baseScale * 0.5f;
			TweenScale.Begin(gameObject, time, baseScale * (1f + MIDDLEGROWTH));
			Invoke("_inPlace", time);
		}
		else
		{
			autoSize = false;
			_showTips(false);
			TweenScale.Begin(gameObject, time, baseScale);
		}
	}

	/// <summary>
	/// A card beside the chosen one slides to target over time, then shows its tips.
	/// </summary>
	public void SideTowerAnime(GameObject tower, Vector3 target, float time)
	{
		_keepScale();
		TweenPosition.Begin(tower, time, target);
		CancelInvoke("_inPlace");
		Invoke("_inPlace", time);
	}

	private void _inPlace()
	{
		_showTips(true);
		autoSize = true;
	}

	private void _showTips(bool show)
	{
		if (tipsParent != null)
		{
			NGUITools.SetActive(tipsParent, show);
		}
	}

	/// <summary>
	/// Stops the sizing by position (before the cards animate away).
	/// </summary>
	public void CloseAutoSize()
	{
		autoSize = false;
	}

	public void TowerInfoGet(StructHeroTower info)
	{
		tower = info;
		if (timeLabel != null)
		{
			timeLabel.text = info.duplicate_start_time + " - " + info.duplicate_end_time;
		}
		List<StructHeroTowerItem> items = info.duplicate_difficult_item;
		int count = items == null ? 0 : items.Count;
		for (int i = 0; i < enterButtons.Length; i++)
		{
			bool used = i < count;
			NGUITools.SetActive(enterButtons[i], used);
			if (!used)
			{
				continue;
			}
			UIEventListener listener = UIEventListener.Get(enterButtons[i]);
			listener.parameter = i;
			listener.onClick = _enter;
			if (descLabels != null && i < descLabels.Length)
			{
				descLabels[i].text = items[i].player_level_desc + "\n" + items[i].duplicate_desc_1 + "\n" + items[i].duplicate_desc_2;
			}
		}
	}

	/// <summary>
	/// Enters the tower stage of the difficulty clicked, as an activity stage, through the
	/// Transition scene.
	/// </summary>
	private void _enter(GameObject button)
	{
		StructHeroTowerItem item = tower.duplicate_difficult_item[(int)UIEventListener.Get(button).parameter];
		MusicCtrl.PlayEffect("open");
		FeedbackClass.Global_GameMode = FeedbackClass.ACTIVITY;
		FeedbackClass.Global_ActivityID = int.Parse(item.duplicate_id);
		FeedbackClass.CurrentStageID = int.Parse(item.duplicate_stage_id);
		UIClass.willShowMission = new int[] { -1, -1 };
		UIClass.BackToMeNum = "Mainmap2D-iphone";
		UIClass.NextSceneName = "Main";
		Application.LoadLevel("Transition");
	}
}

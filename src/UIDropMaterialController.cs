/*
 * Shows the count of one dropped item. The label counts up to NextNumValue while a scale tween
 * plays, and the item is placed by its order in the row.
 */
using UnityEngine;

public class UIDropMaterialController : MonoBehaviour 
{
	public int CurrentOrder;				//掉落的序号
	public UILabel NumLabel;				//掉落物质的数目
	
	public int NextNumValue;				//升级之后的数目
	public int CurentValue;
	
	private bool showNumAction = false;		//是否要播放物质数目增加的ACTION
	private int upgradeSpeed = 2;			//增加的速度
	
	void Start ()
	{
		CurentValue = 0;
	}
	
	void Update ()
	{
		// Each frame adds upgradeSpeed and stops at NextNumValue.
		if(showNumAction && CurentValue < NextNumValue)
		{
			CurentValue += upgradeSpeed;
			if(CurentValue >= NextNumValue)
			{
				CurentValue = NextNumValue;
				showNumAction = false;
			}
			NumLabel.text = CurentValue.ToString();
		}
	}
	
	/// <summary>
	/// 刷新掉落物品序号的对应位置
	/// </summary>
	public void UpdateCurrentDropOrder()
	{
		// Only a changed value shows the item and starts the count-up. Either way the item is
		// moved to x = -250 + order*135, so order 2 lands at 20.
		if(CurentValue != NextNumValue)
		{
			this.gameObject.SetActive(true);
			this.transform.localPosition = new Vector3(-250 + CurrentOrder * 135, this.transform.localPosition.y, 0);
			_showValueTweenScaleAction();
		}
		else
		{
			this.transform.localPosition = new Vector3(-250 + CurrentOrder * 135, this.transform.localPosition.y, 0);
		}
	}
	
	private void _showValueTweenScaleAction()
	{
		// The speed uses the gap measured before CurentValue is read back from the label, and that
		// label must hold an integer.
		_updateSpeed();
		CurentValue = int.Parse(NumLabel.text);
		showNumAction = true;

		// Removes any earlier TweenScale before adding a new one.
		if(NumLabel.gameObject.GetComponent<TweenScale>())
		{
			Destroy(NumLabel.gameObject.GetComponent<TweenScale>());
		}
		TweenScale tweenScaleComponent = NumLabel.gameObject.AddComponent<TweenScale>();
		tweenScaleComponent.from = new Vector3(0.8f,0.8f,1);
		tweenScaleComponent.to = new Vector3(1.5f,1.5f,1);
		tweenScaleComponent.duration = 0.15f;
		tweenScaleComponent.eventReceiver = this.gameObject;
		// When the 0.15s grow ends, the count snaps to its final value and stops.
		tweenScaleComponent.callWhenFinished = "_setCurrentNumLabelValue";	
	}
	
	private void _updateSpeed()
	{
		// The step grows with the gap. A gap of 37 gives 5, 250 gives 100 and 5000 gives 1000.
		if(NextNumValue - CurentValue < 10)
		{
			upgradeSpeed = 1;
		}
		else if(NextNumValue - CurentValue < 50)
		{
			upgradeSpeed = 5;
		}
		else if(NextNumValue - CurentValue < 100)
		{
			upgradeSpeed = 10;
		}
		else if(NextNumValue - CurentValue < 1000)
		{
			upgradeSpeed = 100;
		}
		else
		{
			upgradeSpeed = 1000;
		}
	}
	
	private void _oneScaleNumLabel()
	{
		if(NumLabel.gameObject.GetComponent<TweenScale>())
		{
			Destroy(NumLabel.gameObject.GetComponent<TweenScale>());
		}
		TweenScale tweenScaleComponent = NumLabel.gameObject.AddComponent<TweenScale>();
		tweenScaleComponent.from = new Vector3(1.5f,1.5f,1);
		tweenScaleComponent.to = new Vector3(0.8f,0.8f,1);
		tweenScaleComponent.duration = 0.1f;
	}
	
	private void _setCurrentNumLabelValue()
	{
		showNumAction = false;
		NumLabel.text = NextNumValue.ToString();
		CurentValue = NextNumValue;
		// Shrinks the label from 1.5 back to 0.8 over 0.1s.
		_oneScaleNumLabel();
	}
}

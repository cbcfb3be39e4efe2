/*
 * Holds one side's units as GameObjects sorted by x position and steps through them in turns by
 * passing a ControlPower flag between the queue, the current unit and the GameManager. While the
 * queue holds the flag, each Update handles one unit. Handing the flag to a live unit pauses the
 * queue until control comes back, and running past the end returns it to the manager. AddObject
 * also accumulates MaxHP, which PKUpdateBlood reports beside CurrentHP.
 */
using UnityEngine;
using System.Collections.Generic;

public class QueueAbstract
{
	protected GameManager manager;
	public int curUnit;
	public List<GameObject> QueueList = new List<GameObject>();
	
	public bool ControlPower=false;
	public bool Initialize=false;
	public float MaxHP = 0;
	
	public QueueAbstract(GameManager m)
	{
		this.manager = m;
	}
	/// <summary>
	/// Clears only the turn position and flags; QueueList and MaxHP are kept.
	/// </summary>
	public void Reset()
	{
		this.curUnit = 0;
		this.Initialize = false;
		this.ControlPower=false;
	}
	
	public void Update()
	{
		if(ControlPower)
		{
			_nextUnit();
		}
	}
	
	public void ResetBasicState()
	{
		for (int i = 0; i < QueueList.Count; i++) 
		{
			UnitAbstract myUnit= QueueList[i].GetComponent<UnitAbstract>();
			myUnit.ResetBasicState();
		}
		
	}
	
	void _nextUnit()
	{
		if(QueueList.Count!=0)
		{
			if(QueueList[0]!=null)
			{
		    	Debug.Log(QueueList[0].tag+":"+this.curUnit);
		    }
		}
		
		// Running past the last unit hands control to the manager and rewinds to the first unit
		// for the next round.
		if(this.curUnit >= QueueList.Count)//执行完一列UNit的处理
		{
			//最后将控制权交给GameManager管理
			_transferControlPower(manager);
			this.curUnit = 0;
		}
		else							//每序号递增
		{
			UnitAbstract u = QueueList[this.curUnit].GetComponent<UnitAbstract>();
			u.parent = this;
			
			if(QueueList[this.curUnit].tag=="Soldiers")
			{
				// Soldiers-tagged objects must carry a Soldiers component whose parent is a
				// SoldiersQueueClass, or this cast chain fails. With CurSoldiers 3, units 0 and 1
				// are handled, and at curUnit 2 control goes back to the manager.
				int cur_Soldiers =  ((u as Soldiers).parent as SoldiersQueueClass).CurSoldiers;
				if(this.curUnit >= cur_Soldiers-1)//执行完当前的出战兵unit的处理
				{
					Debug.Log("curUnit:"+this.curUnit);
					Debug.Log("cur_Soldiers:"+cur_Soldiers);
					_transferControlPower(manager);
					this.curUnit = 0;
					return;	
				}
					
			}
			else
			{
			  Debug.Log(u.Die());
			}
			// When Die() returns true the queue keeps the flag, so the next Update moves straight
			// on to the following unit.
			if(!u.Die()){
				_transferControlPower(u);
			}
			this.curUnit++;
		}
	}
	
	public static void PKUpdateBlood()
	{
		float mySoldiersCurHP=GameManager.Instance.SoldiersQueue.CurrentHP();
		float myEnemyCurHP=GameManager.Instance.EnemyQueue.CurrentHP();
		// Each array holds the current HP at index 0 and the max HP at index 1.
		float[] MyCurHp=new float[2];
		float[] EnemyCurHp=new float[2];
		MyCurHp[0]=mySoldiersCurHP;
		MyCurHp[1]=GameManager.Instance.SoldiersQueue.MaxHP;
		EnemyCurHp[0]=myEnemyCurHP;
		EnemyCurHp[1]=GameManager.Instance.EnemyQueue.MaxHP;
		if(GameUIController.instant!=null)
		{
			GameUIController.instant.updatePKBlood(MyCurHp,EnemyCurHp);
		}
		
	}
	
	void _transferControlPower(GameManager manager)
	{
		manager.ControlPower = true;
		this.ControlPower = false;
	}
	
	void _transferControlPower(UnitAbstract u)
	{
		u.ControlPower = true;
		this.ControlPower = false;
	}
	
	public enum Global_Sort
	{
		ASC, DES
	}
	
	public void AddObject(GameObject obj, Global_Sort type)
	{
		// MaxHP grows with every added unit and nothing in this class lowers it, so removals
		// through FindAndDestory do not reduce it.
		MaxHP += obj.GetComponent<UnitAbstract>().HP;
		bool inserted = false;
		// Inserts before the first unit with a smaller x, so ties land after existing equal units;
		// for example, x values 5 and 3 plus a new 4 give 5, 4, 3.
		if(type == Global_Sort.DES)//按x坐标从大到小排序
		{ 
			for (int i = 0; i < this.QueueList.Count; i++) 
			{
				if(this.QueueList[i].transform.position.x < obj.transform.position.x)
				{
					QueueList.Insert(i, obj);
					obj.GetComponent<UnitAbstract>().parent = this;
					inserted = true;
					break;
				}
			}
			if(!inserted)
			{
				QueueList.Add(obj);
				obj.GetComponent<UnitAbstract>().parent = this;
			}
		}
		else//按x坐标从小到大排序
		{
			for (int i = 0; i < this.QueueList.Count; i++) 
			{
				if(this.QueueList[i].transform.position.x > obj.transform.position.x)
				{
					QueueList.Insert(i, obj);
					obj.GetComponent<UnitAbstract>().parent = this;
					inserted = true;
					break;
				}
			}
			if(!inserted)
			{
				QueueList.Add(obj);
				obj.GetComponent<UnitAbstract>().parent = this;
			}
		}
		// Initialize is set only when the unit was appended at the end, which includes adding to
		// an empty list.
		if(!inserted)
		{
			Initialize = true;
		}
		if(FeedbackClass.Global_GameMode == FeedbackClass.PK || FeedbackClass.Global_GameMode == FeedbackClass.Escort)
		{
			PKUpdateBlood();
		}
	}
	
	public virtual bool FindAndDestory(GameObject obj)
	{
		return this.QueueList.Remove(obj);
	}	
	
	public void Reform()
	{
		this.ControlPower = false;
		for (int i = 0; i < QueueList.Count; i++) 
		{
			this.QueueList[i].GetComponent<UnitAbstract>().Reform();
		}
	}
	
	public float CurrentHP()
	{
		float hp=0;
		for (int i = 0; i < QueueList.Count; i++) 
		{
			hp = hp+this.QueueList[i].GetComponent<UnitAbstract>().HP;
		}
		
		return hp;
		
	}
}

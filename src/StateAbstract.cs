/*
 * Base class for unit states. Every hook is an empty virtual except Enter, which finds the unit's
 * skill transforms, and Death, which calls the unit's Death method after 0.3 seconds.
 */
using UnityEngine;
public class StateAbstract<T>
{
	public int State;
	UnitAbstract u;
	

	protected Transform skill1;
	protected Transform skill2;
	protected Transform skill3;
	/// <summary>
	/// Walks the whole hierarchy depth-first; a later match with the same name overwrites an
	/// earlier one.
	/// </summary>
	private void _search(Transform trans)
	{
		if(trans.name == "Skill1")
		{
			skill1 = trans;
		}
		if(trans.name == "Skill2")
		{
			skill2 = trans;
		}
		if(trans.name == "Skill3")
		{
			skill3 = trans;
		}
		for (int i = 0; i < trans.childCount; i++) 
		{
			_search(trans.GetChild(i));
		}
	}
	public virtual void Enter(T t){
			u = t as UnitAbstract;
		_search(u.transform);
	}
	public virtual void Exit(T t){}
	public virtual void Advance(T t){}
	public virtual void Attack(T t){}
	public virtual void Retreat(T t){}
	public virtual void BeAttacked(T t){}
	public virtual void OnCollisionEnter(T t,Collision collisioninfo){}
	public virtual void OnTriggerEnter(T t,Collider collisioninfo){}
	public virtual void Death(T t)
	{
		u = t as UnitAbstract; u.Invoke("Death", .3f);
	}
	public virtual void Excute(T t){}
	
}

/*
 * Base camera state; CameraFollow calls Enter on switch, Excute each Update, and Exit when
 * leaving.
 */
using UnityEngine;

public class CameraStateAbstract  {

	public CameraStateAbstract()
	{}



	public virtual void Enter(CameraFollow camera)
	{

	}

	public virtual void Excute(CameraFollow camera)
	{

	}

	public virtual void Exit(CameraFollow camera)
	{

	}
}

/*
 * Two-method contract: ChangeTarget takes a Vector3, and MoveToTarget takes no arguments.
 */
using UnityEngine;

public interface IMove
{
	void ChangeTarget(Vector3 p);
	void MoveToTarget();
}

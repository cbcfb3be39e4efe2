/*
 * Animation states whose integer values units compare and pass to the animator.
 */
using UnityEngine;

public class AnimationStateClass 
{
	public enum STATE
    {
        DEFAULT = 0,
        FLY,
        SKILL,
        BEATTACKED,
        DIE,
        WALK,
        WIN,
        ADVANCE,
        RETREAT,
        JUMP,
    }
}

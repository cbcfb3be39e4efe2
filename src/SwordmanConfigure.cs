/*
 * Static distance settings for a swordsman, plus a rule that picks an attack animation number from
 * distance.
 */
using UnityEngine;

public class SwordmanConfigure {
	public static float jumpWidth=6f;
	public static float jumpHeight=20f;
	public static float skillWidth=5f;
	public static float skillHeight=15f;
	/// <summary>
	/// Static fields initialise in order, so these take 6 and 11 at start and do not follow later
	/// changes to jumpWidth or skillWidth.
	/// </summary>
	public static float minAttackArea=jumpWidth;
	public static float maxAttackArea=skillWidth+jumpWidth;

	private const float DSAdvanceWidth=8.8f;
	private const float DSumpWidth=2.7f;
	private const float DSSkillWidth=5f;
	
	private const int ANJumpAttack=10;
	private const int ANRetreatAttack=11;
	private const int ANAdvanceAttack=12;


	private int judgeAttackPattern(Soldiers swordman){
		// With distance fixed at 5, 5 < 6 holds, so the method returns ANRetreatAttack.
		float distance=5f;
		
		if(distance>maxAttackArea){
			return ANAdvanceAttack;
		}
		
		if(distance<minAttackArea){
			return ANRetreatAttack;
		}
		
		return ANJumpAttack;
	}
}

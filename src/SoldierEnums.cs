/// <summary>
/// Values of the soldiers' animator parameter "state" that the state classes compare and set.
/// They agree with AnimationStateClass.STATE (DEFAULT 0, SKILL 2).
/// </summary>
public enum AnimatorState
{
	Idle = 0,
	Attack1 = 2
}

/// <summary>
/// A soldier's states, as values of its animator parameter "state" (and of StateAbstract.State).
/// They agree with AnimationStateClass.STATE: Idle is DEFAULT, ReadyToAttack is FLY (kicked by the
/// princess, flying at the enemies), Attack is SKILL (the skill cast in the air), BeenHit is
/// BEATTACKED, Death is DIE, Flyin and Flyoff are ADVANCE and RETREAT (walking forward or back).
/// </summary>
public enum SoldierState
{
	Idle = 0,
	ReadyToAttack = 1,
	Attack = 2,
	BeenHit = 3,
	Death = 4,
	Flyin = 7,
	Flyoff = 8
}

/// <summary>
/// UnitAbstract.Direction: RIGHT 0, LEFT 1.
/// </summary>
public enum DirectionState
{
	Right = 0,
	Left = 1
}

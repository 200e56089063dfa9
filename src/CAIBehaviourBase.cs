/// <summary>
/// An enemy's behaviour profile: the distances, target preferences and probabilities its AI works
/// with. CAIBehaviourNormal and CAIBehaviourSmart give the values.
/// </summary>
public abstract class CAIBehaviourBase
{
	// distances to the enemy (m)
	public abstract float GetMaxEnemyDistance();
	public abstract float GetMinEnemyDistance();
	public abstract float GetMinEnemyDistanceDirectPath();

	// how far a shot or an explosion makes the character aware (m)
	public abstract float GetMaxShootingAwareDistance();
	public abstract float GetMaxExplosionAwareDistance();

	// target selection
	public abstract float GetTargetSelectionCriticalDistance();
	public abstract bool GetTargetSelectionShotAtMe();
	public abstract bool GetTargetSelectionIShotAt();
	public abstract bool GetTargetSelectionShotFriend();
	public abstract bool GetTargetSelectionLowHP();
	public abstract bool GetTargetSelectionStabbedAtMe();

	public abstract float GetTargetShootMinimalProbability();
	public abstract float GetVisibilityAggroSpread();
	public abstract float GetKnifeAttackDodgeProbability();
	public abstract float GetMaxEnemyAttackDangerDifference();

	// cover
	public abstract float GetCoverOnMoveProbability();
	public abstract int GetMaxShootsOnMeForCoverChange();
	public abstract float GetCoverProbabilityOnFirstOverwatch();
}

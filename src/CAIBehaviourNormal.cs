/// <summary>
/// Supplies one fixed profile of AI tuning values by overriding CAIBehaviourBase getters with
/// constants, reached through a single lazily created instance from GetInstance. Nothing here holds
/// changing state, so repeated calls always return the same numbers and flags.
/// </summary>
public class CAIBehaviourNormal : CAIBehaviourBase
{
    /// <summary>
    /// Private, so code outside the class can obtain an object only through GetInstance.
    /// </summary>
    private CAIBehaviourNormal() { }

    private static CAIBehaviourNormal s_Instance = null;
    public static CAIBehaviourNormal GetInstance()
    {
        // The first call creates the instance, and later calls return that same object.
        if (s_Instance == null)
        {
            s_Instance = new CAIBehaviourNormal();
        }
        return s_Instance;
    }


    public override float GetMaxEnemyDistance()
    {
        return 26.0f;
    }

    public override float GetMinEnemyDistance()
    {
        return 7.0f;
    }

    /// <summary>
    /// The direct-path minimum (12) is set above the plain minimum enemy distance (7).
    /// </summary>
    public override float GetMinEnemyDistanceDirectPath()
    {
        return 12.0f;
    }


    public override float GetMaxShootingAwareDistance()
    {
        return 10.0f;
    }

    public override float GetMaxExplosionAwareDistance()
    {
        return 20.0f;
    }



    public override float GetTargetSelectionCriticalDistance()
    {
        return 5.0f;
    }

    public override bool GetTargetSelectionShotAtMe()
    {
        return true;
    }

    public override bool GetTargetSelectionIShotAt()
    {
        return true;
    }

    public override bool GetTargetSelectionShotFriend()
    {
        return true;
    }

    /// <summary>
    /// This is the only target-selection flag that this profile turns off.
    /// </summary>
    public override bool GetTargetSelectionLowHP()
    {
        return false;
    }

    public override bool GetTargetSelectionStabbedAtMe()
    {
        return true;
    }


    public override float GetTargetShootMinimalProbability()
    {
        return 0.1f;
    }

    public override float GetVisibilityAggroSpread()
    {
        return 5.0f;
    }

    public override float GetKnifeAttackDodgeProbability()
    {
        return 0.1f;
    }


    public override float GetMaxEnemyAttackDangerDifference()
    {
        return 0.5f;
    }


    public override float GetCoverOnMoveProbability()
    {
        return 0.75f;
    }


    /// <summary>
    /// A whole-number count, unlike the float distances and probabilities around it.
    /// </summary>
    public override int GetMaxShootsOnMeForCoverChange()
    {
        return 2;
    }

    public override float GetCoverProbabilityOnFirstOverwatch()
    {
        return 0.5f;
    }
}

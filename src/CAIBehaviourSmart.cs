/// <summary>
/// Supplies a second AI tuning profile that overrides the same getters as CAIBehaviourNormal, again
/// as one lazily created instance from GetInstance. Compared with that profile, it uses larger
/// minimum enemy distances (10 and 15 instead of 7 and 12) and a wider shooting-aware range. It
/// turns off the shot-friend target rule and turns on the low-HP rule. It also allows three shots
/// on itself rather than two before a cover change.
/// </summary>
public class CAIBehaviourSmart : CAIBehaviourBase
{
    /// <summary>
    /// Private, so GetInstance is the only outside route to an object.
    /// </summary>
    private CAIBehaviourSmart() { }

    private static CAIBehaviourSmart s_Instance = null;
    public static CAIBehaviourSmart GetInstance()
    {
        // Uses its own s_Instance, separate from the Normal profile's cached object.
        if (s_Instance == null)
        {
            s_Instance = new CAIBehaviourSmart();
        }
        return s_Instance;
    }


    /// <summary>
    /// The maximum enemy distance matches the Normal profile at 26.
    /// </summary>
    public override float GetMaxEnemyDistance()
    {
        return 26.0f;
    }

    public override float GetMinEnemyDistance()
    {
        return 10.0f;
    }

    public override float GetMinEnemyDistanceDirectPath()
    {
        return 15.0f;
    }


    public override float GetMaxShootingAwareDistance()
    {
        return 15.0f;   // Higher aware range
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
        return false;   // Don't shoot friends when they are at enemies
    }

    public override bool GetTargetSelectionLowHP()
    {
        return true;    // On low HP, prefer low HP targets
    }

    public override bool GetTargetSelectionStabbedAtMe()
    {
        return true;
    }


    public override float GetTargetShootMinimalProbability()
    {
        return 0.2f;    // Higher probability before shooting
    }

    public override float GetVisibilityAggroSpread()
    {
        return 10.0f;   // Spreading is higher
    }

    /// <summary>
    /// The knife dodge probability (0.1) and the first-overwatch cover probability (0.5) stay equal
    /// to the Normal profile.
    /// </summary>
    public override float GetKnifeAttackDodgeProbability()
    {
        return 0.1f;
    }


    public override float GetMaxEnemyAttackDangerDifference()
    {
        return 0.25f;   // Lower tolerance
    }


    public override float GetCoverOnMoveProbability()
    {
        return 0.25f;   // Less probability for first position on move
    }


    public override int GetMaxShootsOnMeForCoverChange()
    {
        return 3;       // Higher tolerance
    }

    public override float GetCoverProbabilityOnFirstOverwatch()
    {
        return 0.5f;
    }
}

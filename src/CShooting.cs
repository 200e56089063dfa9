/*
 * Plays out one bullet fired by a character whose hit, damage and critical result were decided
 * before the call. ShootBulletAI plays the shot sound and works out how far the bullet travels
 * from the muzzle: misses are shortened to a level hit near the target or stretched tenfold. It
 * counts stats once per round and then hands off to Shoot. Shoot records the shot time, passes the
 * target its terminal hit info, and shows the recoil jerk, the miss text or a delayed hit, and an
 * optional trail. The last-shot time is static state that ResetStaticVars clears.
 */
using UnityEngine;

public class CShooting : MonoBehaviour
{
    /// <summary>
    /// Only settable in debug builds and only read back through GetDbgNeverHit here.
    /// </summary>
    private static bool s_DbgNeverHit = false;

    /// <summary>
    /// Time.time of the latest shot that reached Shoot past its chest check; it stays 0 until then
    /// and after ResetStaticVars.
    /// </summary>
    private static float s_LastShotFiredTime = 0.0f;

    /// <summary>
    /// Only the shot time is cleared; the debug flag keeps its value.
    /// </summary>
    public static void ResetStaticVars()
    {
        s_LastShotFiredTime = 0.0f;

        return;
    }

    public static void ShootBulletAI(CCharacter shooter, CCharacter target, Vector3 shootPos, bool doesHit, int dmgCaused, int idxInRound, bool isCrit)
    {
        CSingleShotAudio.Play( shooter );

        Vector3 muzzlePos = shooter.GetWeaponManagerComponent().GetWeaponNozzlePos();

        Vector3 shootDir = (shootPos - muzzlePos).normalized;

        float distance = Vector3.Distance(muzzlePos, shootPos);

        bool bulletHitsLevel = false;
        // A hit keeps the exact distance to shootPos; only a miss needs a raycast to decide where
        // the bullet ends.
        if (!doesHit)
        {
            RaycastHit hit;
            // Looks up to ten times the aim distance along the shot, using the layer mask as
            // given.
            if (CTools.Raycast(muzzlePos, shootDir, out hit, distance * 10, 2u))
            {
                distance = Vector3.Distance(muzzlePos, hit.point);

                // A surface within 3 units of the target stops the bullet there; a farther surface
                // is ignored and the miss flies on for ten times that distance.
                if (target != null && Vector3.Distance(hit.point, target.transform.position) < 3)
                {
                    bulletHitsLevel = true;
                }
                else
                {
                    bulletHitsLevel = false;
                    distance *= 10f;
                }
            }
            else
                distance *= 10f;
        }

        // Only the first bullet of a round, index 0, updates stats and achievements, so a
        // multi-bullet round counts as one shot fired and at most one hit.
        if (idxInRound == 0)
        {
            if (dmgCaused > 0)
            {
                if (target.GetCharType() == ECharType.TERRORIST)
                {
                    CStats.AdjValue(EStats.TERRORISTS_TIMES_HIT);
                }
                else if (target.GetCharType() == ECharType.OPERATOR)
                {
                    CStats.AdjValue(EStats.OPERATORS_TIMES_HIT);
                }
            }

            if (shooter.GetCharType() == ECharType.TERRORIST)
            {
                CStats.AdjValue(EStats.TERRORISTS_TIMES_FIRED);
            }
            else if (shooter.GetCharType() == ECharType.OPERATOR)
            {
                CStats.AdjValue(EStats.OPERATORS_TIMES_FIRED);
                if (shooter.GetWeaponManagerComponent().GetWeaponType() == EWeaponType.SHOTGUN)
                {
                    CAchievements.AchievementEventActivated(CAchievements.EAchievement.SHOTGUN_LOVER);
                }
                else if (shooter.GetWeaponManagerComponent().GetWeaponType() == EWeaponType.SNIPER_RIFLE)
                {
                    CAchievements.AchievementEventActivated(CAchievements.EAchievement.SNIPER_LOVER);
                }
            }
        }

        Shoot(muzzlePos, shootDir, distance, shooter, target, dmgCaused, doesHit, isCrit, bulletHitsLevel);

        return;
    }

    private static void Shoot(Vector3 origin, Vector3 direction, float distance, CCharacter shooter, CCharacter target_char, int dmgCaused, bool doesHit, bool isCrit, bool hitsLevel = false)
    {
        Vector3 castPivotPoint = target_char.GetBodyTargetPosition(ECharBodyTargetTypes.CHEST);

        // A zero chest position ends the shot before the time, impulse, hit or trail; the sound
        // and stats from ShootBulletAI have already happened.
        if (castPivotPoint == Vector3.zero)
            return;

        s_LastShotFiredTime = Time.time;
        
        // Impulse strength falls with distance from muzzle to chest, as computed in CCombatMath.
        float forceMod = CCombatMath.AdjustVisHitStrengthForDistance(shooter.GetWeaponManagerComponent().GetWeaponHitStrength(), origin, castPivotPoint);
        // The direction is tilted upward by 0.25 before it is handed over with the chest
        // rigidbody.
        target_char.SetTerminalHitInfo(target_char.GetChestRigidBody(), direction.normalized + new Vector3(0, 0.25f, 0), forceMod);

        shooter.GetAnimationComponent().ShowShootJerk();

        float bulletSpeed = shooter.GetWeaponManagerComponent().GetBulletSpeed();
        // Flight time delays the hit effect and damage so they land when the bullet would: 30
        // units at a speed of 300 gives 0.1 s.
        float timeOfFlight = distance / bulletSpeed;

        // A hit that causes zero damage shows neither the miss text nor a hit effect.
        if (!doesHit)
        {
            CGUIFlyOutText.CreateFlyOutText(target_char, CText.GetText("ACTION_MISSED"), CGUIFlyOutText.EFlyOutTextType.WARNING, 1.0f);
        }
        else if (dmgCaused > 0)
        {
            CEffectBulletHit.CreateBulletHitEffect(target_char.GetBodyTargetPosition(ECharBodyTargetTypes.CHEST), direction, CEffectBulletHit.EHitType.BODY_HIT, timeOfFlight);
            target_char.Hit(dmgCaused, shooter.gameObject, timeOfFlight, direction, isCrit, EHitDamageType.SHOT);
        }

        if (shooter.GetWeaponManagerComponent().ShowsBulletTrail())
        {
            // The trail starts 0.15 units ahead of the muzzle and travels the same distance and
            // speed as the bullet.
            CShootTrailMoving.CreateShootTrail(origin + direction.normalized * 0.15f, direction, distance, bulletSpeed, hitsLevel);
        }
        return;
    }

    public static bool GetDbgNeverHit()
    {
        return s_DbgNeverHit;
    }

    /// <summary>
    /// Calls in non-debug builds are ignored.
    /// </summary>
    public static void SetDbgNeverHit(bool state)
    {
        if (Debug.isDebugBuild)
        {
            s_DbgNeverHit = state;
        }
    }

    public static float GetAnyLastShotTime()
    {
        return s_LastShotFiredTime;
    }
}

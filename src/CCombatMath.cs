/*
 * Computes hit chances and damage for shots and knife attacks from fixed tuning tables. Shot math
 * picks one of five distance columns, scaled to the attacker's spot range, and that one index is
 * used for every per-column table: base hit chances, cover and weapon corrections, and damage
 * multipliers. GetAbilityProb builds a hit chance from additive adjustments and clamps it,
 * DoestHit rolls against it, and GetHitDamage separately rolls damage, a critical doubling and
 * difficulty multipliers. Skill adds linear bonuses through the step constants, and the public
 * modifier getters expose those same bonuses. The only static state is the logging flag.
 */
using UnityEngine;


public class CCombatMath : MonoBehaviour
{
    private const float c_AimSilencerCorrection = -0.05f;
    /// <summary>
    /// Aiming bonus per skill point, multiplied by the weapon skill; at 0.002 a skill of 50 adds
    /// 0.1 to the hit chance, but only for operator attackers.
    /// </summary>
    private const float c_AimingSkillPistolStep = 0.002f;
    private const float c_AimingSkillShotgunStep = 0.002f;
    private const float c_AimingSkillRifleStep = 0.002f;
    private const float c_AimingSkillLMGStep = 0.002f;
    private const float c_AimingSkillSniperStep = 0.002f;

    /// <summary>
    /// Base shot damage is rolled between these inclusive bounds, since the integer Random.Range
    /// excludes its maximum and callers add 1.
    /// </summary>
    private const int c_BaseShootDamageMin = 30;
    private const int c_BaseShootDamageMax = 70;
    private const float c_DamageSilencerMulti = 0.75f;

    /// <summary>
    /// Critical chance starts at the weapon's base and grows by the skill step per point: skill 40
    /// gives 0.05 + 40 * 0.0025 = 0.15.
    /// </summary>
    private const float c_CriticalHitPistol = 0.05f;
    private const float c_CriticalHitShotgun = 0.05f;
    private const float c_CriticalHitRifle = 0.05f;
    private const float c_CriticalHitLMG = 0.05f;
    private const float c_CriticalHitSniper = 0.05f;
    private const float c_CriticalSkillPistolStep = 0.0025f;
    private const float c_CriticalSkillShotgunStep = 0.0025f;
    private const float c_CriticalSkillRifleStep = 0.0025f;
    private const float c_CriticalSkillLMGStep = 0.0025f;
    private const float c_CriticalSkillSniperStep = 0.0025f;
    /// <summary>
    /// Added to the critical chance when a silencer is fitted; with the 0.05 base the chance stays
    /// at or below zero until skill exceeds 180.
    /// </summary>
    private const float c_CriticalSilencerCorrection = -0.5f;

    private const float c_KnifeAttackBaseHitChance = 0.6f;            //  chance to attack someone when attacker and target are visible to eachother
    private const float c_KnifeAttackStealthHitChance = 1.0f;         //  chance to attack someone when attacker is behind the back of the target
    /// <summary>
    /// Knife hit chance grows by this per close-combat point, so skill 100 adds 0.1.
    /// </summary>
    private const float c_KnifeAttackSkillHitStep = 0.001f;
    /// <summary>
    /// Knife damage bounds from behind are higher than the face-to-face ones below, and both are
    /// inclusive through the +1 in GetHitDamage.
    /// </summary>
    private const int c_BaseKnifeDamageBackMin = 100;
    private const int c_BaseKnifeDamageBackMax = 130;
    private const int c_BaseKnifeDamageMin = 50;
    private const int c_BaseKnifeDamageMax = 120;
    private const float c_CriticalHitKnife = 0.05f;
    private const float c_CriticalSkillKnifeStep = 0.0025f;

    /// <summary>
    /// Flat penalties subtracted from a shot's hit chance after the table lookups.
    /// </summary>
    private const float c_AttackingThroughSmokeAdjust = 0.5f;
    private const float c_AttackerShakenAdjust = 0.15f;

    /// <summary>
    /// When set, GetAbilityProb and DoestHit write their working to the console.
    /// </summary>
    private static bool  s_showMathInConsole = false;

    /// <summary>
    /// Upper distance bounds of the five aiming columns for a 20 m spot range;
    /// GetAimingTableColumnByDistance scales them, and every per-column table below must keep
    /// exactly five entries in the same order.
    /// </summary>
    private static readonly float[] c_DistanceBorders = { 2f, 5f, 9f, 14f, 20f };
    /// <summary>
    /// Base hit chances per column for basic shots; aimed shots use the next table, which is higher
    /// at every distance.
    /// </summary>
    private static readonly float[] c_BasicShotProbabilities = { 0.85f, 0.75f, 0.50f, 0.45f, 0.20f };
    private static readonly float[] c_AimedShotProbabilities = { 0.95f, 0.90f, 0.75f, 0.65f, 0.50f };
    /// <summary>
    /// Added when the attacker's senses report great cover against the target.
    /// </summary>
    private static readonly float[] c_CoverRecourses = { -0.3f, -0.3f, -0.3f, -0.3f, -0.3f };
    /// <summary>
    /// Added when the target is in the extra cover state; an operator target takes it once more at
    /// half strength.
    /// </summary>
    private static readonly float[] c_DefenceRecourses = { -0.2f, -0.2f, -0.2f, -0.2f, -0.2f };
    /// <summary>
    /// Weapon-specific hit corrections per column: pistols lose accuracy with range while shotguns
    /// gain up close and lose far away.
    /// </summary>
    private static readonly float[] c_PistolAimCorrections = { 0.00f, 0.00f, -0.30f, -0.60f, -0.70f };
    private static readonly float[] c_ShotgunAimCorrections = { 0.20f, 0.10f, -0.20f, -0.30f, -0.60f };
    /// <summary>
    /// Snipers use the quick table for basic shots and the aimed table for aimed shots, so they are
    /// penalised up close and favoured at range.
    /// </summary>
    private static readonly float[] c_SniperAimCorrectionsQuick = { -0.55f, -0.35f, -0.05f, -0.10f, -0.05f };
    private static readonly float[] c_SniperAimCorrectionsAimed = { -0.30f, 0.00f, 0.15f, 0.25f, 0.30f };

    /// <summary>
    /// Damage multipliers per distance column and weapon, applied after the aimed-shot bonus; the
    /// shotgun drops from 4 at column 0 to 0.33 at column 4.
    /// </summary>
    private static readonly float[] c_DamagePistolMulti = { 1.00f, 1.00f, 1.00f, 1.00f, 1.00f };
    private static readonly float[] c_DamageShotgunMulti = { 4.00f, 3.00f, 2.00f, 0.50f, 0.33f };
    private static readonly float[] c_DamageRifleMulti = { 2.00f, 1.50f, 1.00f, 1.00f, 1.00f };
    private static readonly float[] c_DamageLMGMulti = { 2.00f, 2.00f, 1.00f, 0.50f, 0.50f };
    private static readonly float[] c_DamageSniperMulti = { 1.00f, 1.00f, 1.50f, 2.00f, 2.00f };


    /// <summary>
    /// Rolls damage for one attack and reports whether it was critical. Shots roll base damage,
    /// scale it for aiming, distance and silencer; knife attacks pick a range from the attacker's
    /// position behind the target. Both then roll the critical doubling, and operator difficulty
    /// factors apply last. Abilities not listed fall through with zero damage and zero crit chance.
    /// </summary>
    public static int GetHitDamage(EAbilities ability, CCharacter attacker, CCharacter target, out bool isCrit)
    {
        int damage = 0;
        float critChance = 0;
        isCrit = false;

        float distance = Vector3.Distance(attacker.transform.position, target.transform.position);

        switch (ability)
        {
            case EAbilities.BASIC_SHOT:
            case EAbilities.AIMED_SHOT:

                // Same distance column as the hit-chance math; here it only selects the damage
                // multiplier.
                int aimingTableColumnIndex = GetAimingTableColumnByDistance(distance, Mathf.Sqrt(attacker.GetSensesComponent().GetMaxSpotDistSqr()));
                EWeaponType attackersWeaponType = attacker.GetWeaponManagerComponent().GetWeaponType();
                bool attackerUsesSilencer = attacker.GetWeaponManagerComponent().HasSilencerAttached();

                int shootingSkillValue = GetShootingSkill(attacker, attackersWeaponType);
                critChance = GetBaseCriticalHit(attackersWeaponType);
                critChance += GetCriticalBonusBySkill(shootingSkillValue, attackersWeaponType);

                // Base roll of 30 to 70 inclusive.
                damage = Random.Range(c_BaseShootDamageMin, c_BaseShootDamageMax + 1);

                // Aimed shots gain 30%, truncated: 50 becomes 65.
                if (ability == EAbilities.AIMED_SHOT)
                    damage = (int)(damage * 1.3f);

                // Continuing the example, a shotgun in column 0 multiplies 65 by 4 to 260, and a
                // silencer below cuts that to 195.
                damage = (int)(damage * GetDamageMulti(aimingTableColumnIndex, attackersWeaponType));

                if (attackerUsesSilencer)
                {
                    critChance += c_CriticalSilencerCorrection;
                    damage = (int)(damage * c_DamageSilencerMulti);
                }

                break;

            case EAbilities.KNIFE_ATTACK:

                // The direction runs from attacker to target; if the target's forward points the
                // same way within 60 degrees (dot above 0.5), the attacker counts as behind it.
                // Directly behind gives 1, face to face gives -1.
                Vector3 dir = (target.transform.position - attacker.transform.position).normalized;

                Vector3 facing = target.transform.forward;
                bool attackerBehindTheBack = (Vector3.Dot(dir, facing) > 0.5f);

                if (attackerBehindTheBack)
                {
                    if (!target.IsAwareOfEnemy())
                    {
                        // A target unaware of enemies, attacked from behind, takes one more than
                        // its current HP.
                        damage = (int)target.GetCharDataComponent().GetHP() + 1;
                    }
                    else
                        damage = Random.Range(c_BaseKnifeDamageBackMin, c_BaseKnifeDamageBackMax + 1);
                }
                else
                    damage = Random.Range(c_BaseKnifeDamageMin, c_BaseKnifeDamageMax + 1);

                // Knife criticals ignore the weapon type and use the close-combat skill step:
                // skill 100 gives 0.05 + 0.25 = 0.30.
                critChance = c_CriticalHitKnife;
                critChance += GetCloseCombatCritProbModifier(attacker.GetSkillComponent().GetCharSkill(CCharSkills.ECharSkills.CLOSE_COMBAT));
                break;

            default:

                break;
        }

        // The critical roll doubles the damage after all weapon and distance scaling but before
        // the difficulty factors.
        if (Random.Range(0, 1f) <= critChance)
        {
            damage *= 2;
            isCrit = true;
        }

        // The target and attacker factors apply one after the other, each truncating to int, so an
        // operator hitting an operator gets both.
        if (target.GetCharType() == ECharType.OPERATOR)     
        {
            damage = (int)(damage * CDifficultySettings.GetOperatorHitMultiplyFactor());
        }
        if (attacker.GetCharType() == ECharType.OPERATOR)    
        {
            damage = (int)(damage * CDifficultySettings.GetOperatorAttackDmgMultiplyFactor());
        }

        return damage;
    }


    /// <summary>
    /// Builds the hit chance for an ability. Shots start from the column's base chance and add
    /// cover, defence, weapon, skill or AI-type and silencer terms, then smoke, shaken and
    /// weapon-upgrade terms, and are clamped; knife attacks start from the stealth or base chance
    /// plus skill. The string only feeds the console log.
    /// </summary>
    public static float GetAbilityProb(EAbilities ability, CCharacter attacker, CCharacter target)
    {
        string advancedString = string.Empty;

        float chanceToHit = 0;
        float distance = Vector3.Distance(attacker.transform.position, target.transform.position);

        // Situation flags are gathered once up front and are used only by the shot branch.
        bool attackerInCoverOnFullCoverTiles = attacker.GetSensesComponent().HasTargetGreatCover(target);
        bool targetOnExtraCover = (target.GetStateManagerComponent().GetCurrentSpecialState() == ESpecialStates.EXTRA_COVER);
        bool attackingThroughSmoke = CTools.IsSmokeBetweenChars(attacker, target);
        bool attackerShaken = attacker.GetStateManagerComponent().IsShaken();
        bool attackerUsesSilencer = attacker.GetWeaponManagerComponent().HasSilencerAttached();

        switch (ability)
        {
            case EAbilities.BASIC_SHOT:
            case EAbilities.AIMED_SHOT:

                int aimingTableColumnIndex = GetAimingTableColumnByDistance( distance, Mathf.Sqrt(attacker.GetSensesComponent().GetMaxSpotDistSqr() ));
                if ( aimingTableColumnIndex != -1 )
                {
                    EWeaponType attackersWeaponType = attacker.GetWeaponManagerComponent().GetWeaponType();
                    int shootingSkillValue = GetShootingSkill(attacker, attackersWeaponType);

                    bool weaponIsPistol =  (attackersWeaponType == EWeaponType.PISTOL);
                    bool weaponIsShotgun =  (attackersWeaponType == EWeaponType.SHOTGUN);
                    bool weaponIsSniper = (attackersWeaponType == EWeaponType.SNIPER_RIFLE);

                    // Example: with a 20 m spot range a 7 m basic shot falls in column 2 and
                    // starts at 0.50; a pistol adds -0.30 and an operator with pistol skill 50
                    // adds 0.1, giving 0.30 before the later terms.
                    if (ability == EAbilities.BASIC_SHOT)
                    {
                        chanceToHit = c_BasicShotProbabilities[aimingTableColumnIndex];
                        advancedString = "Basic shot hit probability[" + distance.ToString() + " m] - (" + (chanceToHit * 100.0f).ToString() + ")";
                    }
                    else
                    {
                        chanceToHit = c_AimedShotProbabilities[aimingTableColumnIndex];
                        advancedString = "Aimed shot hit probability[" + distance.ToString() + " m] - (" + (chanceToHit * 100.0f).ToString() + ")";
                    }

                    if (attackerInCoverOnFullCoverTiles)
                    {
                        float recourseAdjust = c_CoverRecourses[aimingTableColumnIndex];
                        chanceToHit += recourseAdjust;
                        advancedString = advancedString + ", cover recourse (" + ((recourseAdjust)*100.0f).ToString() + ")";
                    }

                    if (targetOnExtraCover)
                    {
                        // Column 2 example: a non-operator target loses 0.2 here, while an
                        // operator target loses 0.3 in total.
                        chanceToHit += c_DefenceRecourses[aimingTableColumnIndex];

                        // An operator target on extra cover gets 1.5 times the defence penalty.
                        if (target.GetCharType() == ECharType.OPERATOR)
                            chanceToHit += c_DefenceRecourses[aimingTableColumnIndex] * 0.5f;

                        advancedString = advancedString + ", defence recourse (" + ((c_DefenceRecourses[aimingTableColumnIndex])*100.0f).ToString() + ")";
                    }

                    if (weaponIsPistol)
                    {
                        chanceToHit += c_PistolAimCorrections[aimingTableColumnIndex];
                        advancedString = advancedString + ", pistol correction (" + ((c_PistolAimCorrections[aimingTableColumnIndex])*100.0f).ToString() + ")";
                    }

                    if (weaponIsShotgun)
                    {
                        chanceToHit += c_ShotgunAimCorrections[aimingTableColumnIndex];
                        advancedString = advancedString + ", shotgun correction (" + ((c_ShotgunAimCorrections[aimingTableColumnIndex])*100.0f).ToString() + ")";
                    }

                    if (weaponIsSniper)
                    {
                        float sniperAdjustement;
                        if (ability == EAbilities.BASIC_SHOT)
                            sniperAdjustement = c_SniperAimCorrectionsQuick[aimingTableColumnIndex];
                        else
                            sniperAdjustement = c_SniperAimCorrectionsAimed[aimingTableColumnIndex];

                        chanceToHit += sniperAdjustement;
                        advancedString = advancedString + ", sniper correction (" + ((sniperAdjustement)*100.0f).ToString() + ")";
                    }

                    // Operators get the per-skill weapon bonus; AI attackers get a fixed bonus by
                    // behaviour type instead.
                    if (attacker.GetCharType() == ECharType.OPERATOR)
                    {
                        chanceToHit += GetAimingBonusBySkill(shootingSkillValue, attackersWeaponType);
                        advancedString = advancedString + ", skill bonus (" + ((GetAimingBonusBySkill(shootingSkillValue, attackersWeaponType))*100.0f).ToString() + ")";
                    }
                    else
                    {
                        chanceToHit += GetAimingBonusByEnemyType(attacker.GetAIComponent().m_AIBehaviourType);
                        advancedString = advancedString + ", skill bonus (" + ((GetAimingBonusByEnemyType(attacker.GetAIComponent().m_AIBehaviourType))*100.0f).ToString() + ")";
                    }

                    if (attackerUsesSilencer)
                    {
                        chanceToHit += c_AimSilencerCorrection;
                        advancedString = advancedString + ", silencer correction (" + ((c_AimSilencerCorrection)*100.0f).ToString() + ")";
                    }
                }

                // Smoke and shaken penalties sit outside the column check, so they apply whenever
                // the ability is a shot.
                if (attackingThroughSmoke)
                {
                    chanceToHit -= c_AttackingThroughSmokeAdjust;
                    advancedString = advancedString + ", smoke recourse (" + ((c_AttackingThroughSmokeAdjust)*100.0f).ToString() + ")";
                }

                if (attackerShaken)
                {
                    chanceToHit -= c_AttackerShakenAdjust;
                    advancedString = advancedString + ", shaken recourse (" + ((c_AttackerShakenAdjust)*100.0f).ToString() + ")";
                }

                // Weapon upgrade bonus is added unconditionally for shots, after every other term
                // and before clamping.
                chanceToHit += attacker.GetComponent<CCharWeaponManager>().GetWeaponBonusHitProbValue();
                advancedString = advancedString + ", weapon upgrades (" + ((attacker.GetComponent<CCharWeaponManager>().GetWeaponBonusHitProbValue())*100.0f).ToString() + ")";

                // Shots are kept between 5% and 95%; aimed shots then get a 10% floor, so a
                // computed -0.2 becomes 0.05 and then 0.1.
                chanceToHit = Mathf.Clamp(chanceToHit, 0.05f, 0.95f);
                if (ability == EAbilities.AIMED_SHOT)
                    chanceToHit = Mathf.Clamp(chanceToHit, 0.1f, 0.95f);

                if (s_showMathInConsole)
                {
                    Debug.Log(advancedString);
                    Debug.Log("Final clamped probability: " + (chanceToHit * 100.0f).ToString());
                }
                break;

            case EAbilities.KNIFE_ATTACK:
                Vector3 dir = (target.transform.position - attacker.transform.position).normalized;

                Vector3 facing = target.transform.forward;
                bool attackerBehindTheBack = (Vector3.Dot(dir, facing) > 0.5f);

                // A stealth knife attack starts at certainty; skill only pushes it higher, which
                // the cap below handles.
                chanceToHit = attackerBehindTheBack ? c_KnifeAttackStealthHitChance : c_KnifeAttackBaseHitChance;
                chanceToHit += GetCloseCombatHitProbModifier(attacker.GetSkillComponent().GetCharSkill(CCharSkills.ECharSkills.CLOSE_COMBAT));
                break;

            default:
                break;
        }

        // Shot chances are already clamped to 0.95 and other abilities stay at 0, so this cap only
        // changes knife attacks: a stealth attack at 1.0 or more becomes 0.98, while base 0.6 plus
        // skill 100 gives 0.7 and passes unchanged.
        if (chanceToHit >= 1f)
        {
            chanceToHit = 0.98f;
        }

        return chanceToHit;
    }


    /// <summary>
    /// Rolls a uniform value and counts a hit only when it is strictly below the chance, so a 0.30
    /// chance hits about 30% of the time.
    /// </summary>
    public static bool DoestHit(EAbilities ability, CCharacter attacker, CCharacter target)
    {
        float throwDice = Random.value;
        
        float chance_to_hit = GetAbilityProb(ability, attacker, target);

        if (s_showMathInConsole)
            Debug.Log(" hit check, prob: " + (chance_to_hit * 100.0f).ToString() + " throw " + (throwDice * 100.0f).ToString() + " ability " + ability);

        return (throwDice < chance_to_hit);
    }

    /// <summary>
    /// Scales hit strength linearly down to zero at 15 m and then multiplies by 10: base 2 at 6 m
    /// gives (2 - 2 * 0.4) * 10 = 12. Past 15 m the result turns negative.
    /// </summary>
    public static float AdjustVisHitStrengthForDistance( float baseHitStrength, Vector3 origin, Vector3 targetPos )
    {
        float maxDistance = 15f;
        float distance = Vector3.Distance(origin, targetPos);

        float adjustedHitStrength = baseHitStrength - baseHitStrength * (distance / maxDistance);

        return adjustedHitStrength * 10f;
    }

    /// <summary>
    /// Returns the first column whose scaled border is not below the distance, or the last column
    /// when the distance is past every border. With a 40 m spot range the borders become 4, 10, 18,
    /// 28, 40, so 12 m gives column 2 and 50 m gives column 4; a distance exactly on a border stays
    /// in that column.
    /// </summary>
    private static int GetAimingTableColumnByDistance(float distance, float maxDistance)
    {
        int index = 0;
        float multi = maxDistance / 20f;    // divide by 20f because borders are defined for distance 20 m

        while (index < c_DistanceBorders.Length && distance > c_DistanceBorders[index] * multi)
            index++;

        if (index == c_DistanceBorders.Length)
            index--;

        return index;
    }

    /// <summary>
    /// Picks the skill that matches the weapon type; other types return 0, so they earn no skill
    /// bonus.
    /// </summary>
    private static int GetShootingSkill(CCharacter chr, EWeaponType weaponType)
    {
        CCharSkills skillComponent = chr.GetSkillComponent();

        switch (weaponType)
        {
            case EWeaponType.PISTOL:
                return skillComponent.GetCharSkill(CCharSkills.ECharSkills.PISTOLS);

            case EWeaponType.SHOTGUN:
                return skillComponent.GetCharSkill(CCharSkills.ECharSkills.SHOTGUNS);

            case EWeaponType.ASSAULT_RIFLE:
                return skillComponent.GetCharSkill(CCharSkills.ECharSkills.RIFLES);

            case EWeaponType.LIGHT_MACHINE_GUN:
                return skillComponent.GetCharSkill(CCharSkills.ECharSkills.LMACHINE_GUNS);

            case EWeaponType.SNIPER_RIFLE:
                return skillComponent.GetCharSkill(CCharSkills.ECharSkills.SNIPER_RIFLES);

            default:
                return 0;
        }
    }

    /// <summary>
    /// Skill times the weapon's aiming step; unlisted weapon types keep a zero step and get no
    /// bonus.
    /// </summary>
    private static float GetAimingBonusBySkill(int skillValue, EWeaponType weaponType)
    {
        float skillStep = 0;
        switch (weaponType)
        {
            case EWeaponType.PISTOL:
                skillStep = c_AimingSkillPistolStep;
                break;

            case EWeaponType.SHOTGUN:
                skillStep = c_AimingSkillShotgunStep;
                break;

            case EWeaponType.ASSAULT_RIFLE:
                skillStep = c_AimingSkillRifleStep;
                break;

            case EWeaponType.LIGHT_MACHINE_GUN:
                skillStep = c_AimingSkillLMGStep;
                break;

            case EWeaponType.SNIPER_RIFLE:
                skillStep = c_AimingSkillSniperStep;
                break;

            default:
                break;
        }

        return skillValue * skillStep;
    }

    /// <summary>
    /// Skill times the weapon's critical step, computed like the aiming bonus with its own
    /// constants.
    /// </summary>
    private static float GetCriticalBonusBySkill(int skillValue, EWeaponType weaponType)
    {
        float skillStep = 0;
        switch (weaponType)
        {
            case EWeaponType.PISTOL:
                skillStep = c_CriticalSkillPistolStep;
                break;

            case EWeaponType.SHOTGUN:
                skillStep = c_CriticalSkillShotgunStep;
                break;

            case EWeaponType.ASSAULT_RIFLE:
                skillStep = c_CriticalSkillRifleStep;
                break;

            case EWeaponType.LIGHT_MACHINE_GUN:
                skillStep = c_CriticalSkillLMGStep;
                break;

            case EWeaponType.SNIPER_RIFLE:
                skillStep = c_CriticalSkillSniperStep;
                break;

            default:
                break;
        }

        return skillValue * skillStep;
    }

    /// <summary>
    /// Only SMART AI attackers get a bonus, a flat 0.15; every other behaviour type gets 0.
    /// </summary>
    private static float GetAimingBonusByEnemyType(EAIBehaviourType aiBehavType)
    {
        switch (aiBehavType)
        {
            case EAIBehaviourType.NORMAL:
                return 0.0f;

            case EAIBehaviourType.SMART:
                return 0.15f;

            default:
                return 0.0f;
        }
    }

    /// <summary>
    /// Looks up the damage multiplier for the column; unlisted weapon types deal unscaled damage.
    /// columnIndex must lie from 0 to 4.
    /// </summary>
    private static float GetDamageMulti(int columnIndex, EWeaponType weaponType)
    {
        switch (weaponType)
        {
            case EWeaponType.PISTOL:
                return c_DamagePistolMulti[columnIndex];

            case EWeaponType.SHOTGUN:
                return c_DamageShotgunMulti[columnIndex];

            case EWeaponType.ASSAULT_RIFLE:
                return c_DamageRifleMulti[columnIndex];

            case EWeaponType.LIGHT_MACHINE_GUN:
                return c_DamageLMGMulti[columnIndex];

            case EWeaponType.SNIPER_RIFLE:
                return c_DamageSniperMulti[columnIndex];

            default:
                return 1.0f;
        }
    }

    /// <summary>
    /// Unlisted weapon types get no base critical chance.
    /// </summary>
    private static float GetBaseCriticalHit(EWeaponType weaponType)
    {
        switch (weaponType)
        {
            case EWeaponType.PISTOL:
                return c_CriticalHitPistol;

            case EWeaponType.SHOTGUN:
                return c_CriticalHitShotgun;

            case EWeaponType.ASSAULT_RIFLE:
                return c_CriticalHitRifle;

            case EWeaponType.LIGHT_MACHINE_GUN:
                return c_CriticalHitLMG;

            case EWeaponType.SNIPER_RIFLE:
                return c_CriticalHitSniper;

            default:
                return 0;
        }
    }

    /// <summary>
    /// Public wrappers expose the same per-skill bonuses the combat math uses, so displayed values
    /// match the rolls.
    /// </summary>
    public static float GetWeaponHitProbModifier(int currentSkill, EWeaponType weaponType)
    {
        return GetAimingBonusBySkill(currentSkill, weaponType);
    }

    public static float GetWeaponCritProbModifier(int currentSkill, EWeaponType weaponType)
    {
        return GetCriticalBonusBySkill(currentSkill, weaponType);
    }

    /// <summary>
    /// Knife bonuses are linear in close-combat skill: skill 100 adds 0.1 to hit and 0.25 to
    /// critical chance.
    /// </summary>
    public static float GetCloseCombatHitProbModifier(int currentSkill)
    {
        return c_KnifeAttackSkillHitStep * currentSkill;
    }

    public static float GetCloseCombatCritProbModifier(int currentSkill)
    {
        return c_CriticalSkillKnifeStep * currentSkill;
    }

}

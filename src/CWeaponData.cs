/*
 * Holds a weapon's inspector-set stats and sounds behind getters, plus a static lookup of
 * localized spec text by weapon type. Start disables the component, and Unity calls FixedUpdate
 * only while it is enabled; that method freezes a dropped weapon once it lands.
 */
using UnityEngine;

public class CWeaponData : MonoBehaviour
{
    #region Fields
    public string m_WeaponDisplayName;
    public EWeaponType m_WeaponType;
    public int m_MaxAmmo = 5;

    /// <summary>
    /// Bounds on how many shots one fire action releases; GetMinMaxShots reads both at once.
    /// </summary>
    public int m_ShotsFiredAtOnceMin = 1;
    public int m_ShotsFiredAtOnceMax = 1;
    public Vector3 m_LocalPosDelta;
    public Vector3 m_LocalRotDelta;

    public AudioClip[] m_ShotSounds;
    public AudioClip[] m_ReloadSounds;
    public float[] m_ReloadSoundsTime;
    public AudioClip[] m_SilencerShotSounds;

    public float m_BaseCharHitStrength = 1;
    public float m_BulletSpeed = 40;
    public bool m_ShowShotTrail = true;

    /// <summary>
    /// Set once a gravity-driven drop is under way, so FixedUpdate can tell a landing apart from
    /// resting before the fall.
    /// </summary>
    private bool m_Falling = false;
    #endregion
    #region public
    public bool ShouldShowTrail()
    {
        return m_ShowShotTrail;
    }
    public float GetBulletSpeed()
    {
        return m_BulletSpeed;
    }
    public Vector3 GetLocalPosDelta()
    {
        return m_LocalPosDelta;
    }
    public Vector3 GetLocalRotDelta()
    {
        return m_LocalRotDelta;
    }
    public void GetMinMaxShots(out int min, out int max)
    {
        min = m_ShotsFiredAtOnceMin;
        max = m_ShotsFiredAtOnceMax;
    }
    public string GetWeaponDisplayName()
    {
        return m_WeaponDisplayName;
    }
    public float GetWeaponBaseHitStrength()
    {
        return m_BaseCharHitStrength;
    }
    public EWeaponType GetWeaponType()
    {
        return m_WeaponType;
    }
    public int GetMaxAmmo()
    {
        return m_MaxAmmo;
    }

    public AudioClip GetShotSound()
    {
        // The upper bound is exclusive, so every clip can be chosen; the array must hold at least
        // one clip.
        return m_ShotSounds[Random.Range(0, m_ShotSounds.Length)];
    }

    public AudioClip GetSilencedShotSound()
    {
        // A weapon without silencer clips falls back to a regular shot sound.
        if (m_SilencerShotSounds.Length == 0)
        {
            return GetShotSound();
        }
        return m_SilencerShotSounds[Random.Range(0, m_SilencerShotSounds.Length)];
    }
    #endregion
    #region statics
    public static string GetWeaponTypeSpecsDescription(EWeaponType type)
    {
        switch (type)
        {
            case EWeaponType.ASSAULT_RIFLE:
                return CText.GetText("WEAPON_SPECIFICS_ASSAULT_RIFLE");

            case EWeaponType.LIGHT_MACHINE_GUN:
                return CText.GetText("WEAPON_SPECIFICS_L_MACHINE_GUN");

            case EWeaponType.PISTOL:
                return CText.GetText("WEAPON_SPECIFICS_PISTOL");

            case EWeaponType.SHOTGUN:
                return CText.GetText("WEAPON_SPECIFICS_SHOTGUN");

            case EWeaponType.SNIPER_RIFLE:
                return CText.GetText("WEAPON_SPECIFICS_SNIPER_RFILE");

            // Types without a text key, such as NONE, return an empty string.
            default:
                return string.Empty;
        }
    }
    #endregion
    #region MonoBehaviour impl
    void Start()
    {
        // keeps weapon from firing
        this.enabled = false;
    }

    void FixedUpdate()
    {
        if (rigidbody.useGravity)
        {
            if (!m_Falling)
            {
                // A vertical speed above 1 marks the start of a fall, and the lower threshold of
                // 0.5 below then detects the landing, so a weapon at rest is not frozen before it
                // drops.
                if (Mathf.Abs(rigidbody.velocity.y) > 1)
                {
                    m_Falling = true;
                }
            }
            if (m_Falling)
            {
                if (Mathf.Abs(rigidbody.velocity.y) < 0.5f)
                {
                    // After landing, turning gravity off and kinematic on pins the weapon in
                    // place.
                    rigidbody.useGravity = false;
                    rigidbody.isKinematic = true;
                    m_Falling = false;
                }
            }
        }
    }
    #endregion
}

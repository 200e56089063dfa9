using UnityEngine;

/// <summary>
/// A sound played once at a place, on its own object that removes itself when the sound is over.
/// </summary>
public class CSingleShotAudio : MonoBehaviour
{
    float m_EndTime;

    public static void Play(CCharacter shooter)
    {
        CWeaponData weapon = shooter.GetWeaponManagerComponent().GetWeaponData();
        if (weapon == null)
            return;

        AudioClip clip = shooter.GetWeaponManagerComponent().HasSilencerAttached() ? weapon.GetSilencedShotSound() : weapon.GetShotSound();
        Play(shooter.transform.position, clip, 1f);
    }

    public static void Play(Vector3 pos, AudioClip clip, float vol)
    {
        if (!CGameSounds.AreSoundsEnabled() || clip == null)
            return;

        GameObject go = new GameObject("SingleShotAudio");
        go.transform.position = pos;

        AudioSource source = go.AddComponent<AudioSource>();
        source.clip = clip;
        source.volume = vol * CGameSounds.volume;
        source.Play();

        // Real time, so a sound also ends while the game is paused.
        go.AddComponent<CSingleShotAudio>().m_EndTime = Time.realtimeSinceStartup + clip.length;
    }

    void Update()
    {
        if (Time.realtimeSinceStartup >= m_EndTime)
            Destroy(gameObject);
    }
}

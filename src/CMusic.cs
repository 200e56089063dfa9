using UnityEngine;

/// <summary>
/// The jukebox (on the Jukebox prefab, with its tracks): plays the tracks one after another in
/// random order at the music volume, while the "Prefs_MusicEnabled" setting allows it.
/// </summary>
public class CMusic : MonoBehaviour
{
    public static float volume = 1f;

    public AudioClip[] m_Tracks;

    static CMusic s_Instance;
    AudioSource m_Source;
    bool m_Playing;

    void Awake()
    {
        s_Instance = this;
        m_Source = gameObject.GetComponent<AudioSource>();
        if (m_Source == null)
            m_Source = gameObject.AddComponent<AudioSource>();
    }

    public static void StartJukebox()
    {
        if (!s_Instance || !CTools.RestoreBool("Prefs_MusicEnabled", true))
            return;

        s_Instance.m_Playing = true;
        s_Instance.PlayNextTrack();
    }

    void PlayNextTrack()
    {
        if (m_Tracks == null || m_Tracks.Length == 0)
            return;

        m_Source.clip = m_Tracks[Random.Range(0, m_Tracks.Length)];
        m_Source.volume = volume;
        m_Source.Play();
    }

    void Update()
    {
        if (!m_Playing)
            return;

        m_Source.volume = volume;
        if (!m_Source.isPlaying)
            PlayNextTrack();
    }
}

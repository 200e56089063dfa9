using UnityEngine;

/// <summary>
/// The jukebox (on the Jukebox prefab, with its tracks): plays the tracks one after another in
/// random order at the music volume, while the player's "Prefs_MusicEnabled" setting allows it.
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
        if (!s_Instance || !IsMusicEnabled())
            return;

        s_Instance.m_Playing = true;
        s_Instance.PlayNextTrack();
    }

    public static bool IsMusicEnabled()
    {
        return CTools.RestoreBool("Prefs_MusicEnabled", true, CPlayerID.GetPlayerName());
    }

    /// <summary>
    /// The options' music switch: stored for the player; off stops the jukebox at once, on starts it
    /// in a mission.
    /// </summary>
    public static void EnableMusic(bool enable)
    {
        CTools.StoreBool(enable, "Prefs_MusicEnabled", CPlayerID.GetPlayerName());
        CGUIOptions.SetMusicEnabledCheckBox(enable);

        if (enable && CLevelInit.IsPlayableLvl())
            StartJukebox();
        else if (!enable && s_Instance)
        {
            s_Instance.m_Playing = false;
            s_Instance.m_Source.Stop();
        }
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

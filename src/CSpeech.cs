using System.Collections;
using UnityEngine;

/// <summary>
/// Voice-over of the dialogs (Resources/Speech/[name]); one speech at a time.
/// </summary>
public class CSpeech : MonoBehaviour
{
    const float FADE_TIME = 0.5f;

    static CSpeech s_Instance;
    AudioSource m_OwnSource;
    // The source of the current speech.
    AudioSource m_Source;

    void Awake()
    {
        s_Instance = this;
        m_OwnSource = gameObject.AddComponent<AudioSource>();
        m_Source = m_OwnSource;
    }

    public static void ResetStaticVars()
    {
        s_Instance = null;
    }

    /// <summary>
    /// Plays the named speech on the given source, or on the speech's own when none is given;
    /// gives its length in seconds, or 0 when nothing plays.
    /// </summary>
    public static float PlaySpeech(string fileName, AudioSource source, float vol)
    {
        if (!s_Instance || !CGameSounds.AreSoundsEnabled())
            return 0f;

        AudioClip clip = Resources.Load("Speech/" + fileName, typeof(AudioClip)) as AudioClip;
        if (clip == null)
            return 0f;

        // A new speech cuts the one before.
        s_Instance.StopAllCoroutines();
        if (s_Instance.m_Source)
            s_Instance.m_Source.Stop();
        s_Instance.m_Source = source != null ? source : s_Instance.m_OwnSource;

        s_Instance.m_Source.clip = clip;
        s_Instance.m_Source.volume = vol * CGameSounds.volume;
        s_Instance.m_Source.Play();

        return clip.length;
    }

    public static void FadeCurrentAudio()
    {
        if (!s_Instance || !s_Instance.m_Source || !s_Instance.m_Source.isPlaying)
            return;

        s_Instance.StartCoroutine(s_Instance.FadeCor());
    }

    IEnumerator FadeCor()
    {
        float startVol = m_Source.volume;
        float startTime = Time.realtimeSinceStartup;

        while (Time.realtimeSinceStartup - startTime < FADE_TIME)
        {
            m_Source.volume = startVol * (1f - (Time.realtimeSinceStartup - startTime) / FADE_TIME);
            yield return 0;
        }

        m_Source.Stop();
    }
}

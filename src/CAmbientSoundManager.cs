using UnityEngine;

/// <summary>
/// The level's ambient sound emitters: the audio sources of its child objects.
/// </summary>
public class CAmbientSoundManager : MonoBehaviour
{
    static CAmbientSoundManager s_Instance;

    void Awake()
    {
        s_Instance = this;
    }

    public static CAmbientSoundManager GetInstance()
    {
        return s_Instance;
    }

    public void ToggleSounds(bool enable)
    {
        foreach (Transform child in transform)
        {
            AudioSource source = child.GetComponent<AudioSource>();
            if (source == null)
                continue;

            source.enabled = enable;
            if (!enable)
                source.Stop();
        }
    }

    /// <summary>
    /// Restarts every enabled emitter at the sound volume.
    /// </summary>
    public void RefreshSounds()
    {
        foreach (Transform child in transform)
        {
            AudioSource source = child.GetComponent<AudioSource>();
            if (source == null || !source.enabled)
                continue;

            source.volume = CGameSounds.volume;
            source.loop = true;
            source.Stop();
            source.Play();
        }
    }
}

/*
 * Records which of a set of AudioSources were enabled and later restores those flags, reached
 * through a static instance set in Awake.
 */
using UnityEngine;

/// <summary>
/// 保存并暂时变动音效的开关设置
/// </summary>
public class AudioRuntimeParameter : MonoBehaviour {

    public Transform tmpTransform;

    /// <summary>
    /// Static, so one snapshot is shared by every instance; each save replaces the previous one.
    /// </summary>
    private static bool[] audioSources;
    private static bool[] audioListeners;

    private static AudioRuntimeParameter instance = null;

    public static AudioRuntimeParameter Instance()
    {
        return instance;
    }

    void Awake()
    {
        instance = this;
    }

    void Start()
    {

    }

    void Update()
    {

    }

    public void SaveAllAudioSource(AudioSource[] audios)
    {
        if (audios == null) return;

        int index = 0;

        audioSources = new bool[audios.Length];
        foreach (AudioSource audio in audios)
        {
            audioSources[index++] = audio.enabled;
        }
    }

    public void RestoreAllAudioSource(AudioSource[] audios)
    {
        if (audioSources == null || audios == null) return;

        // Flags are paired by index, so the array must hold the same sources in the same order as
        // when saved; a different length restores nothing.
        if (audios.Length != audioSources.Length) return;

        for (int i = 0; i < audios.Length; i++)
        {
            audios[i].enabled = audioSources[i];
        }
    }
}

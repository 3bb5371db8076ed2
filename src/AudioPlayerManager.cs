/*
 * Plays, stops and sets the volume of sounds loaded from the Resources Audio folder, each on its
 * own AudioSource added to the main camera. Background and effect names are kept in two static
 * lists with two static category volumes, so later volume changes reach the right sources by
 * matching clip names. Every new sound first goes through createAndClearAudioSource, which
 * destroys finished sources and, for a background request, the background track already playing.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// 音乐播放管理类
/// </summary>
public class AudioPlayerManager
{
    public enum AudioType
    {
        BackGroundType,
        EffectType
    }

    /// <summary>
    /// Hold bare clip names, not paths; a name is added once per play call, so the same name can
    /// appear more than once.
    /// </summary>
    private static ArrayList backGroundAudioList = new ArrayList();
    private static ArrayList effectAudioList = new ArrayList();
    /// <summary>
    /// Category volumes given to each new source of that kind; they persist across plays, so a
    /// muted category stays muted for later sounds.
    /// </summary>
    private static float effectVolume = 1.0f;
    private static float backGroundVolume = 1.0f;

    private static string AUDIOPATH="Audio/";

	public AudioPlayerManager ()
	{
		
	}

    /// <summary>
    /// 播放音频
    /// </summary>
    public static void playAudioByName(string audioName, AudioType type, bool repeat)
    {
        if (null != Camera.main)
        {
            AudioListener al = Camera.main.GetComponent<AudioListener>();

            if (null != al && audioName != null)
            {
                AudioSource asTmp = createAndClearAudioSource(type);
                AudioClip acTmp = loadAudioResouceByName(audioName);                
                asTmp.clip = acTmp;
                asTmp.loop = repeat;
                // Only the last path segment is recorded because it is what clip.name holds:
                // playing "bg/town" loads "Audio/bg/town" and records "town".
                String[] audioSplit = audioName.Split('/');
                if (type == AudioType.BackGroundType)
                {
                    backGroundAudioList.Add(audioSplit[audioSplit.Length-1]);
                    asTmp.volume = backGroundVolume;
                }
                else if (type == AudioType.EffectType)
                {
                    effectAudioList.Add(audioSplit[audioSplit.Length-1]);
                    asTmp.volume = effectVolume;
                }
                asTmp.Play();
            }
        }
    }

    /// <summary>
    /// 停止音频
    /// </summary>
    public static void stopAudioByName(string audioName)
    {
        // The name must be the bare clip name; every source on the camera with that clip is
        // stopped, destroyed and its clip unloaded, and each match removes one entry from each
        // list holding the name.
        GameObject go = Camera.main.gameObject;
        //只会删除和allAudio表名相匹配的音频
        AudioSource[] allAudioSources = go.GetComponents<AudioSource>();
        for (int i = 0; i < allAudioSources.Length; i++)
        {
            AudioSource audio = allAudioSources[i];
            if (audio.clip != null && audio.clip.name.Equals(audioName))
            {
                if (backGroundAudioList.IndexOf(audio.clip.name) != -1)
                {
                    backGroundAudioList.Remove(audio.clip.name);
                }
                if (effectAudioList.IndexOf(audio.clip.name) != -1)
                {
                    effectAudioList.Remove(audio.clip.name);
                }
                audio.Stop();
                AudioClip tmpAudio = audio.clip;
                UnityEngine.Object.Destroy(audio);
                if (tmpAudio != null)
                {
                    Resources.UnloadAsset(tmpAudio);
                    tmpAudio = null;
                }
                if (audio != null)
                {
                    audio = null;
                }
            }
        }
    }

    /// <summary>
    /// 设置指定音频的音量
    /// </summary>
    public static void setAudioVolumeByName(string audioName, float volume)
    {
        // Changes only sources whose clip name matches; the stored category volume is untouched,
        // so a later play still uses the category value.
        GameObject go = Camera.main.gameObject;
        AudioSource[] allAudioSources = go.GetComponents<AudioSource>();
        foreach (AudioSource audio in allAudioSources)
        {
            if (audio.clip != null && audio.clip.name.Equals(audioName))
            {
                audio.volume = volume;
            }
        }
    }

    public static void setBackGroundVolume(float volume)
    {
        // The stored volume is set first so later plays use it, then applied by name to every
        // tracked background source; the list is copied to an array before iterating.
        backGroundVolume = volume;
        object[] bgList = backGroundAudioList.ToArray();
        for (int i = 0; i < bgList.Length; i++)
        {
            setAudioVolumeByName(bgList[i].ToString(), backGroundVolume);
        }
    }

    public static void setEffectVolume(float volume)
    {
        effectVolume = volume;
        object[] efList = effectAudioList.ToArray();
        for (int i = 0; i < efList.Length; i++)
        {
            setAudioVolumeByName(efList[i].ToString(), effectVolume);
        }
    }

    /// <summary>
    /// 停止所有背景音
    /// </summary>
    public static void stopAllBackGroundAudio()
    {
        // Mutes rather than stops: sources keep playing at volume 0, and new background sounds
        // also start at 0 until openBackGroundAudio sets 1.
        setBackGroundVolume(0);
    }

    /// <summary>
    /// 停止所有音效
    /// </summary>
    public static void stopAllEffectAudio()
    {
        setEffectVolume(0);
    }

    /// <summary>
    /// 打开所有背景音
    /// </summary>
    public static void openBackGroundAudio()
    {
        setBackGroundVolume(1);
    }

    /// <summary>
    /// 打开所有音效
    /// </summary>
    public static void openEffectAudio()
    {
        setEffectVolume(1);
    }

    /// <summary>
    /// Returns null when no AudioClip exists at Audio/ plus the name, since the as-cast yields null
    /// for a missing or non-clip asset.
    /// </summary>
    private static AudioClip loadAudioResouceByName(string name)
    {        
        string path = AudioPlayerManager.AUDIOPATH + name;
        return Resources.Load(path) as AudioClip;
    }

    /// <summary>
    /// 生成AudioSource并删除之前的占位组件
    /// </summary>
    private static AudioSource createAndClearAudioSource(AudioType type)
    {
        // Walks every AudioSource on the camera: finished ones are dropped from the lists and
        // destroyed, and their clip unloaded unless another playing source shares it; a playing
        // one is destroyed only for a background request whose clip name is in the background
        // list, so playing effects are left alone.
        GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
        AudioSource[] allAudioSources = go.GetComponents<AudioSource>();
        for (int i = 0; i < allAudioSources.Length; i++)
        {
            AudioSource audio = allAudioSources[i];
            if (!audio.isPlaying)
            {
                if (audio.clip != null)
                {
                    if (backGroundAudioList.IndexOf(audio.clip.name) != -1)
                    {
                        backGroundAudioList.Remove(audio.clip.name);
                    }
                    if (effectAudioList.IndexOf(audio.clip.name) != -1)
                    {
                        effectAudioList.Remove(audio.clip.name);
                    }
                }
                AudioClip tmpAudio = audio.clip;
                UnityEngine.Object.Destroy(audio);
                // Destroy is deferred to the end of the frame, so the component is still in the
                // array and isClipPlayingElsewhere must skip it by reference.
                if (tmpAudio != null && !isClipPlayingElsewhere(allAudioSources, audio, tmpAudio))
                {
                    Resources.UnloadAsset(tmpAudio);
                    tmpAudio = null;
                }
                if (audio != null)
                {
                    audio = null;
                }
            }
            else
            {
                if (type == AudioType.BackGroundType &&
                    backGroundAudioList.IndexOf(audio.clip.name) != -1)
                {
                    backGroundAudioList.Remove(audio.clip.name);
                    AudioClip tmpAudio = audio.clip;
                    UnityEngine.Object.Destroy(audio);
                    if (tmpAudio != null)
                    {
                        Resources.UnloadAsset(tmpAudio);
                        tmpAudio = null;
                    }
                    if (audio != null)
                    {
                        audio = null;
                    }
                }
            }
        }
        AudioSource newAudio = (AudioSource)go.AddComponent(typeof(AudioSource));
        return newAudio;
    }

    private static bool isClipPlayingElsewhere(AudioSource[] sources, AudioSource self, AudioClip clip)
    {
        foreach (AudioSource other in sources)
        {
            // A clip counts as shared only when a different, currently playing source holds the
            // same clip object.
            if (other != null && other != self && other.isPlaying && other.clip == clip)
            {
                return true;
            }
        }
        return false;
    }

}

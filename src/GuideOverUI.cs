/*
 * Plays soundName once as an effect when it starts, then closes UI 89 after destroyTime seconds.
 */
using UnityEngine;

public class GuideOverUI : MonoBehaviour
{
    public TweenScale texture;
    public string soundName;
    public float destroyTime;
    // Use this for initialization
    void Start()
    {
        AudioPlayerManager.playAudioByName(soundName, AudioPlayerManager.AudioType.EffectType, false);
        Invoke("Close", destroyTime);
    }

    void Close()
    {
        MyUI_SceneMgr.Instance().CloseUI(89);
    }
}

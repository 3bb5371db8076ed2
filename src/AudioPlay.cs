/*
 * Plays its clip once through the AudioSource beside the main camera's AudioListener, and only
 * when setIsMyself is called with true and both the clip and that source exist.
 */
using UnityEngine;

public class AudioPlay : MonoBehaviour
{
    public AudioClip audioClip;
    private bool isSelf;

    void Start()
    {

    }

    void Update()
    {

    }

    public void setIsMyself(bool myself)
    {
        isSelf = myself;
        playerAudio();
    }

    private void playerAudio()
    {
        if (null != audioClip && null != Camera.main)
        {
            AudioListener al = Camera.main.GetComponent<AudioListener>();
            if (null != al && null != al.audio && isSelf)
            {
                al.audio.PlayOneShot(audioClip);
            }
        }
    }
}

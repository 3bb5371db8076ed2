/*
 * Plays a frame animation on this object's UISprite, using the atlas sprites whose names start
 * with nameIndex, ordered by their numeric suffix. The frame list is built once in Awake. Each
 * enable starts a coroutine that shows one frame every frameDelay seconds and, at the end,
 * restarts when loop is set or deactivates the object otherwise.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;

public class MYUI_SpriteAnimation : MonoBehaviour {

    public string  nameIndex;//名称索引
    public float frameDelay;//帧间隔索引
    public bool loop;//是否循环

    private string[] spriteNames;
    private UISprite  hostSprite;

	// Use this for initialization
	void Awake () {
        if (hostSprite == null)
        {
            hostSprite = GetComponent<UISprite>();
        }
        if (hostSprite != null && spriteNames == null)
        {
            BetterList<string> names = hostSprite.atlas.GetListOfSprites();
            // The list is walked backwards so each RemoveAt does not shift unvisited entries past
            // the index.
            for (int i = names.size - 1; i >= 0; i--)
            {
                if (!names[i].StartsWith(nameIndex))
                {
                    names.RemoveAt(i);
                }
            }
            // Names are sorted by their integer suffix, so a suffix of 10 comes after 9 rather
            // than before 2. A suffix that is not an integer makes int.Parse throw.
            names.Sort(delegate(string x, string y)
            {
                x = x.Remove(0, nameIndex.Length);
                y = y.Remove(0, nameIndex.Length);
                int i1 = int.Parse(x);
                int i2 = int.Parse(y);
                return i1 - i2;
            });
            spriteNames = names.ToArray();
        }
	}

    void OnEnable()
    {
        StartCoroutine("go");
    }

    IEnumerator go()
    {
        int i = 0;
        // Playback stops early if the object is deactivated partway through.
        while (spriteNames != null && gameObject.activeSelf && i < spriteNames.Length)
        {
            hostSprite.spriteName = spriteNames[i];
            yield return new WaitForSeconds(frameDelay);
            i++;
        }
        if (loop)
        {
            if (spriteNames != null && spriteNames.Length > 0)
            {
                // Looping calls OnEnable to start a fresh coroutine and ends this one. With no
                // frames, a looping sprite just stops without deactivating.
                OnEnable();
            }
            yield break;
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}

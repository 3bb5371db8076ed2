/*
 * Shows a unit's buffs and debuffs in two icon slots that blink and rotate. buffSprite is the main
 * slot: it shows buffs when any exist and debuffs otherwise, with its border tinted by type.
 * debuffSprite is used only while both kinds are present. Add/RemoveBuff keep the two name lists
 * and the slot contents in step. Update fades all four sprites in and out, and at the end of each
 * cycle InvokeShow moves each slot to the next name in its list.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuffShowCtr : MonoBehaviour {
    public UISprite buffSprite;
    public UISprite debuffSprite;
    public UISprite buffBorderSprite;
    public UISprite debuffBorderSprite;
    public UIAtlas buffAtlas;
    /// <summary>
    /// Seconds for each fade-in and each fade-out, so a full blink lasts twice this.
    /// </summary>
    public float duration;

    List<string> buffList = new List<string>();
    List<string> debuffList = new List<string>();

    /// <summary>
    /// Border colours are read at Start so that either border can later be retinted to the buff or
    /// the debuff colour.
    /// </summary>
    Color buffBorderColor;
    Color debuffBorderColor;
    bool doUpdate = false;
    float alpha = 0;
	void Start () {
        buffSprite.atlas = null;
        debuffSprite.atlas = null;

        buffBorderColor = buffBorderSprite.color;
        debuffBorderColor = debuffBorderSprite.color;
        buffBorderSprite.enabled = false;
        debuffBorderSprite.enabled = false;
	}
	
    void Update()
    {
        if (doUpdate)
        {
            // alpha rises from 0 to 2 each cycle and is shown as a triangle: with duration 0.5,
            // the icons are fully opaque at 0.5 s and transparent again at 1 s.
            alpha += Time.deltaTime / duration;
            if (alpha < 2)
            {
                if (alpha > 1)
                {
                    SetAlpha(2 - alpha);
                }
                else
                {
                    SetAlpha(alpha);
                }
            }
            else
            {
                // Subtracting 2 keeps the leftover time, so the cycles do not drift.
                InvokeShow();
                alpha -= 2;
                SetAlpha(alpha);
            }
        }
    }

    void SetAlpha(float alpha)
    {
        buffSprite.alpha = alpha;
        buffBorderSprite.alpha = alpha;
        debuffSprite.alpha = alpha;
        debuffBorderSprite.alpha = alpha;
    }

    public void AddBuff(string iconId, int buffEffect)
    {
        // buffEffect 1 means a buff, and any other value is treated as a debuff. Duplicate icon
        // names are ignored.
        if (buffEffect == 1)
        {
            if (buffList.Contains(iconId))
            {
                return;
            }
          
            if (buffList.Count == 0)
            {
                if (debuffList.Count == 0)
                {
                    StartUpdate();
                    buffSprite.atlas = buffAtlas;
                    buffSprite.spriteName = iconId;
                    buffBorderSprite.enabled = true;
                    // Only the rgb values change; the current alpha is kept so the running fade is
                    // not reset.
                    buffBorderSprite.color = new Color(buffBorderColor.r, buffBorderColor.g, buffBorderColor.b, buffBorderSprite.color.a);
                }
                else
                {
                    // Here a debuff already fills the main slot, so its icon moves to the second
                    // slot and the new buff takes the main one.
                    debuffSprite.atlas = buffAtlas;
                    debuffSprite.spriteName = buffSprite.spriteName;
                    buffSprite.spriteName = iconId;
                    debuffBorderSprite.enabled = true;
                    buffBorderSprite.color = new Color(buffBorderColor.r, buffBorderColor.g, buffBorderColor.b, buffBorderSprite.color.a);
                    debuffBorderSprite.color = new Color(debuffBorderColor.r, debuffBorderColor.g, debuffBorderColor.b, debuffBorderSprite.color.a);
                }
            }
            buffList.Add(iconId);
        }
        else
        {
            if (debuffList.Contains(iconId))
            {
                return;
            }
            
            if (debuffList.Count == 0)
            {
                // With no buffs, the debuff takes the main slot with the debuff tint; otherwise it
                // goes to the second slot.
                if (buffList.Count == 0)
                {
                    StartUpdate();
                    buffSprite.atlas = buffAtlas;
                    buffSprite.spriteName = iconId;
                    buffBorderSprite.enabled = true;
                    buffBorderSprite.color = new Color(debuffBorderColor.r, debuffBorderColor.g, debuffBorderColor.b, buffBorderSprite.color.a);
                }
                else
                {
                    debuffSprite.atlas = buffAtlas;
                    debuffSprite.spriteName = iconId;
                    debuffBorderSprite.enabled = true;
                    debuffBorderSprite.color = new Color(debuffBorderColor.r, debuffBorderColor.g, debuffBorderColor.b, debuffBorderSprite.color.a);
                }
            }
            debuffList.Add(iconId);
        }
    }

    public void RemoveBuff(string iconId, int buffEffect)
    {
        if (buffEffect == 1)
        {
            if (buffList.Contains(iconId))
            {
                buffList.Remove(iconId);
            }
        }
        else
        {
            if (debuffList.Contains(iconId))
            {
                debuffList.Remove(iconId);
            }
        }

        // After a removal the slots are rebuilt from the list counts. If both lists are empty, the
        // blink stops and both slots are hidden. If only debuffs are left, the second slot's icon
        // moves into the main slot with the debuff tint. If only buffs are left, the second slot
        // is hidden.
        if (buffList.Count == 0)
        {
            if (debuffList.Count == 0)
            {
                StopUpdate();
                buffSprite.atlas = null;
                debuffSprite.atlas = null;

                buffBorderSprite.enabled = false;
                debuffBorderSprite.enabled = false;
            }
            else
            {
                debuffSprite.atlas = null;
                debuffBorderSprite.enabled = false;

                buffSprite.spriteName = debuffSprite.spriteName;
                buffBorderSprite.color = new Color(debuffBorderColor.r, debuffBorderColor.g, debuffBorderColor.b, buffBorderSprite.color.a);
                debuffBorderSprite.enabled = false;
            }
        }
        else if(debuffList.Count == 0)
        {
            debuffSprite.atlas = null;
            debuffBorderSprite.enabled = false;
        }

    }

    void InvokeShow()
    {
        int index=0;
        if (buffList.Count != 0)
        {
            // A name at the end of the list, or one no longer in it (IndexOf gives -1), advances
            // to index 0; with [a, b, c], c is followed by a.
            index = buffList.IndexOf(buffSprite.spriteName);
            if (index == buffList.Count - 1)
            {
                index = -1;
            }
            buffSprite.spriteName = buffList[index+1];

            if (debuffList.Count != 0)
            {
                index = debuffList.IndexOf(debuffSprite.spriteName);
                if (index == debuffList.Count - 1)
                {
                    index = -1;
                }
                debuffSprite.spriteName = debuffList[index + 1];
            }
        }
        else if(debuffList.Count!=0)
        {
            // With only debuffs present, the main slot rotates through the debuff list.
            index = debuffList.IndexOf(buffSprite.spriteName);
            if (index == debuffList.Count - 1)
            {
                index = -1;
            }
            buffSprite.spriteName = debuffList[index + 1];
        }
    }

    void StartUpdate()
    {
        doUpdate = true;
        buffSprite.alpha = 0;
        debuffSprite.alpha = 0;
        buffBorderSprite.alpha = 0;
        debuffBorderSprite.alpha = 0;
    }

    public void StopUpdate()
    {
        doUpdate = false;
        // Only the main icon gets a one-second fade to transparent here; the other three sprites
        // keep their current alpha.
        TweenColor.Begin(buffSprite.gameObject, 1, new Color(1, 1, 1, 0));
    }
}

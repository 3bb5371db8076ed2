/*
 * Plays a looping drag hint. The hand copies the icon of a source sprite, runs a three-frame
 * press, slides from the source to the target over moveTime seconds, releases, and starts again.
 * SetSourceTarget stores the endpoints and calls ShowEquipGuide. ShowEquipGuide places the hand on
 * the source and starts the EuipGuide coroutine by name; that coroutine calls ShowEquipGuide at
 * its end, so the cycle repeats until StopGuide stops the named coroutine or the source is null.
 * The local z saved as startZ is written back after every world-position change, so the hand keeps
 * its depth.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 装备引导动画示指动画效果
/// </summary>
public class HandAnimGuide : MonoBehaviour
{
    public UISprite handSprite;
    public UISprite itemSprite;
    Transform source;
    Transform target;
    float startZ;
    float moveTime=1.5f;
    /// <summary>
    /// 设置
    /// </summary>
    /// <param name="source"></param>
    /// <param name="target"></param>
    public void SetSourceTarget(Transform source, Transform target,float moveTime)
    {
        // Read before any repositioning, because later steps overwrite position from the source's
        // world position.
        startZ = transform.localPosition.z;
        this.source = source;
        this.target = target;
        this.moveTime = moveTime;
        ShowEquipGuide();
    }
    void ShowEquipGuide()
    {
        if (source == null)
        {
            gameObject.SetActive(false);
            StopGuide();
            return;
        }
        transform.position = source.position;
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, startZ);
        // Started by string name so that StopGuide can stop it with StopCoroutine using the same
        // name.
        StartCoroutine("EuipGuide");
    }

    IEnumerator EuipGuide()
    {
        UISprite sourceSprite = source.GetComponent<UISprite>();
        // Waits a frame at a time until the source has an atlas, so the copied icon is never
        // blank.
        while (sourceSprite.atlas == null)
        {
            yield return 1;
        }
        itemSprite.atlas = sourceSprite.atlas;
        itemSprite.spriteName = sourceSprite.spriteName;
        handSprite.spriteName = "1";
        handSprite.MakePixelPerfect();
        yield return new WaitForSeconds(0.08f);
        handSprite.spriteName = "2";
        handSprite.MakePixelPerfect();
        yield return new WaitForSeconds(0.08f);
        handSprite.spriteName = "3";
        handSprite.MakePixelPerfect();
        yield return new WaitForSeconds(0.2f);
        if (source == null)
        {
            gameObject.SetActive(false);
            StopGuide();
            yield return null;
        }
        float time = 0;
        while (time < moveTime)
        {
            if (source == null)
            {
                gameObject.SetActive(false);
                StopGuide();
                yield return null;
            }
            // Adds Time.fixedDeltaTime per yielded frame rather than the frame's own delta, so the
            // slide lasts a fixed number of frames. With moveTime 1.5 and a 0.02 step that is 75
            // frames, and at time 0.75 the hand is halfway.
            time += Time.fixedDeltaTime;
            transform.position=source.position +( target.position- source.position) * time / moveTime;
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, startZ);
                yield return 1;
        }
        handSprite.spriteName = "2";
        handSprite.MakePixelPerfect();
        yield return new WaitForSeconds(0.08f);
        handSprite.spriteName = "1";
        handSprite.MakePixelPerfect();
        yield return new WaitForSeconds(0.4f);
        // Restarts the whole cycle from the source position.
        ShowEquipGuide();
    }
    /// <summary>
    /// 提前中断动画
    /// </summary>
    public void StopGuide()
    {
        // Clears the copied item icon so that a stopped hint shows no item.
        itemSprite.atlas = null;
        StopCoroutine("EuipGuide");
    }
}

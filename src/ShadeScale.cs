/*
 * Pulses a sprite once per second. Over the first half-second its green channel rises from 0 to 1,
 * shifting red toward yellow, and over the second half it falls back. Scale follows as
 * originalScale × (1 + green × zoomScale).
 */
using UnityEngine;

public class ShadeScale : MonoBehaviour
{
    public float zoomScale;
    UISprite sprite;
    Vector3 originalScale;
    void Start()
    {
        sprite = GetComponent<UISprite>();
        sprite.color = new Color(1, 0, 0, 1);
        originalScale = transform.localScale;
    }
    float time;
    void FixedUpdate()
    {
        time += Time.fixedDeltaTime;
        if (time < 0.5f)
        {
            sprite.color = new Color(1, time / 0.5f, 0, 1);
            transform.localScale = (originalScale * sprite.color.g * zoomScale) + originalScale;
        }
        else if (time < 1f)
        {
            // At time 0.75 green is (1-0.75)/0.5 = 0.5, the same as at 0.25 on the way up.
            sprite.color = new Color(1, (1 - time) / 0.5f, 0, 1);
            transform.localScale = (originalScale * sprite.color.g * zoomScale) + originalScale;
        }
        else
        { 
            // Subtracting 1 keeps the overshoot. On this frame neither colour nor scale changes.
            time -= 1;
        }
    }

}

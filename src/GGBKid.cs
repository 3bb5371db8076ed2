/*
 * Kid guide that types each of ralmevia's help lines one character at a time. Each line appears at
 * the position given for it; the kid waits, then glides to the next line's position, and finish is
 * called after the last line. If no guide data has been passed, it finishes at once.
 */
using System.Collections;
using UnityEngine;

public class GGBKid : GameGuideBase
{
    public RalmeviaGuideKidShow kidHost;
    RalmeviaGuideKidShow tempKid;
    string[] kidTexts;
    public Vector3[] kidPositions = new Vector3[0];

    public float wordDelaySeconds = 0.1f;
    public float stayDelaySeconds = 2f;
    public float moveDelaySeconds = 1f;

    public bool isShadowEnable = true;

    protected override void onCreateGuide()
    {
        // tempKid is cleared only in onDestroyGuide, so a second create without a destroy reuses
        // the same kid. locateGuideLayer first shifts the guide layer in x and y onto this
        // transform.
        if (tempKid == null)
        {
            tempKid = NGUITools.AddChild(locateGuideLayer(transform).gameObject, kidHost.gameObject).GetComponent<RalmeviaGuideKidShow>();
            tempKid.isShadowEnable = isShadowEnable;
        }

        if (ralmevia == null)
        {
            finish();
            return;
        }

        StartCoroutine(showKids());
    }

    protected override void onDestroyGuide()
    {
        if (tempKid != null)
        {
            Destroy(tempKid.gameObject);
            tempKid = null;
        }
    }

    IEnumerator showKids()
    {
        kidTexts = ralmevia.helpInfors;
        Vector3 targetPos = Vector3.zero;
        string targetText = string.Empty;

        for (int i = 0; kidTexts != null && i < kidTexts.Length; i++)
        {
            // If there are fewer positions than lines, later lines keep the last position set. For
            // example, 3 lines and 1 position put all three at kidPositions[0].
            if(i < kidPositions.Length)
            {
                targetPos = kidPositions[i];
            }
            tempKid.transform.localPosition = targetPos;
            tempKid.text = string.Empty;
            targetText = kidTexts[i];

            // For example, a 10-character line takes 10 × wordDelaySeconds = 1 s at the default
            // before stayDelaySeconds begins.
            for (int j = 0; j < targetText.Length; j++)
            {
                tempKid.text += targetText.Substring(j, 1);
                yield return new WaitForSeconds(wordDelaySeconds);
            }

            yield return new WaitForSeconds(stayDelaySeconds);

            // The kid glides only when a position exists for the next line; moveDelaySeconds is
            // both the length of the animation and the wait after it.
            if(i + 1 < kidPositions.Length)
            {
                UIAnimCtr.AnimPos(tempKid.gameObject, new float[] { moveDelaySeconds }, new Vector3[] { kidPositions[i + 1] }, false);
                yield return new WaitForSeconds(moveDelaySeconds);
            }
        }

        finish();
    }
}

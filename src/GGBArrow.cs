/*
 * Arrow guide. On create it listens for clicks on this object, moves it 10000 units back along
 * local z, and places a copy of arrowHost in the guide layer at this object's position. A click
 * calls finish, and destroy removes the listener, undoes the offset and deletes the copy.
 */
using UnityEngine;

public class GGBArrow : GameGuideBase
{
    public GameObject arrowHost;

    public float Rotation;
    public bool scaleTag;

    GameObject tempArrow;

    protected override void onCreateGuide()
    {
        UIEventListener.Get(gameObject).onClick += onClick;
        transform.localPosition -= Vector3.forward * 10000f;

        tempArrow = Instantiate(arrowHost) as GameObject;
        tempArrow.transform.parent = guideLayer;

        tempArrow.transform.localScale = arrowHost.transform.localScale;
        tempArrow.transform.Rotate(new Vector3(0, 0, Rotation));
        // The copy keeps arrowHost's local scale, is turned by Rotation degrees around z, and is
        // then placed over this object in world space.
        tempArrow.transform.position = transform.position;

        if (scaleTag)
        {
            // When scaleTag is set, UIAnimCtr pulses this object up to 1.2 times its scale and
            // back.
            float[] tempTimes = new float[] { 0, 0.5f, 0.1f };
            Vector3[] tempScales = new Vector3[] { Vector3.one, Vector3.one * 1.2f, Vector3.one };
            UIAnimCtr.AnimScale(gameObject, tempTimes, tempScales, false);
        }
    }

    protected override void onDestroyGuide()
    {
        UIEventListener.Get(gameObject).onClick -= onClick;
        transform.localPosition += Vector3.forward * 10000f;
        Destroy(tempArrow);
    }

    private void onClick(GameObject obj)
    {
        finish();
    }
}

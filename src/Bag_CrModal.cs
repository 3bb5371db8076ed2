/*
 * DoStart places a self-rotating copy of the equipped character model under this object. The model
 * faces 180 degrees about Y, sits at local position (1,1,1), takes its scale from ObjId and gets a
 * capsule collider radius of size_collider.
 */
using UnityEngine;

public class Bag_CrModal : MonoBehaviour {

	public float size_collider = 0.27f;

	public void DoStart()
	{
			Transform body = DressUp_Mgr.Instance().CreateRotateSelfEquipedModel().transform;
			body.eulerAngles = new Vector3(0, 180, 0);
			body.parent = transform;
			body.localPosition = Vector3.one;
			body.localScale = body.GetComponent<ObjId>().Scale;
		
			CapsuleCollider collider = body.GetComponent<CapsuleCollider>();
			if (null != collider)
			{
				collider.radius = size_collider;
		    }

            Camera camera = NGUITools.FindCameraForLayer(gameObject.layer);
            if (null != camera)
            {
                camera.enabled = false;
                camera.enabled = true;
            }
	}
}

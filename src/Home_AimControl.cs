/*
 * Moves two aim markers down one local unit each frame, so the speed depends on frame rate. aim2
 * starts moving once aim1 drops below y 0. Each marker jumps back to (0, 88, 0) after dropping
 * below -88.
 */
using UnityEngine;

public class Home_AimControl : MonoBehaviour
{

		public GameObject aim1;
		public GameObject aim2;

		Vector3 bgeinVector3 = new Vector3 (0, 88, 0);
		float moveValue = 80;
		bool moveAim1 = true;
		bool moveAim2 = false;


		// Use this for initialization
		void Start ()
		{

		}
	
		// Update is called once per frame
		void Update ()
		{
				if (moveAim1) {
						Vector3 v3 = aim1.transform.localPosition;
						v3.y--;
						aim1.transform.localPosition = v3;

						if (aim1.transform.localPosition.y < 0) {
								moveAim2 = true;
						}
						if (aim1.transform.localPosition.y < -88) {
								// The marker is turned off, moved back to the top, and turned on
								// again.
								aim1.SetActive(false);
				                aim1.transform.localPosition = bgeinVector3;
				                aim1.SetActive(true);
						}
				}

				if (moveAim2) {
						Vector3 v3 = aim2.transform.localPosition;
						v3.y--;
						aim2.transform.localPosition = v3;

						if (aim2.transform.localPosition.y < -88) {
								aim2.SetActive(false);
								aim2.transform.localPosition = bgeinVector3;
				                aim2.SetActive(true);
						}
				}
		}
}

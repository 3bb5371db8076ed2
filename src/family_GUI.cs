/*
 * Drives a home-building screen: it shows and hides UI groups, pans, turns and zooms the view with
 * touches, and places, moves, rotates, upgrades and removes buildings. The static NowControl holds
 * the building being edited, and okornotMove tells Update to keep the confirm panel OKorNot
 * following it on screen. An edit starts in creatfarmland or move, rotateBuilding updates
 * Orientation, and stay or notOK ends it with a Family_RequestServer request. Close and Open
 * switch renderers, colliders and widgets on or off under a GameObject instead of deactivating it.
 */
using UnityEngine;

public class family_GUI : MonoBehaviour {

	/// <summary>
	/// Facing of the edited building; staybuild and staymove send it as up 0, down 1, left 2, right
	/// 3, which is not the order the values are declared in.
	/// </summary>
	public enum Ori{
		up,
		down,
		left,
		right
	}

	public family_One one;

	public Component[] UISlicedSprites;
	public Component[] UITextures;
	public Component[] BoxColliders;
	public Component[] Renders;
	public Component[] UIsprites;
	public Component[] UILabels;

	public GameObject menu;
	public GameObject slice;
	public GameObject choose1;
	public GameObject choose2;
	public GameObject PreCube;

	/// <summary>
	/// Building currently being edited, shared statically; most handlers do nothing while it is
	/// null.
	/// </summary>
	public static GameObject NowControl;

	string pp;

	public GameObject upBuild;
	bool stayOrBuid;

	public Ori Orientation;

	public GameObject[] visitClose;
	public GameObject Back;
	public GameObject Next;
	public UIPopupList reset;

	public Camera Maincamera;
	public Transform centerBuild;

	public GameObject OKorNot;
	public GameObject OK;
	public Camera camera;
	Vector3 viewPos;
	Vector3 screenToNC;
	/// <summary>
	/// (1000,1000,1000) marks that no earlier screen position is known, so Update places OKorNot
	/// beside the building instead of shifting it.
	/// </summary>
	Vector3 start = new Vector3(1000,1000,1000);
	public GameObject mainGui;

	Touch[] FamilyTouch;

	public UILabel myLogLabel;

	public int speed_size = 30;
	public int speed_move = 60;
	public int speed_rotate = 90;
	/// <summary>
	/// Minimum per-frame finger movement, in pixels, that counts as a two-finger gesture.
	/// </summary>
	public double MoveDistance = 0.3;

	/// <summary>
	/// Bounds in degrees for Maincamera.fieldOfView during pinch zoom.
	/// </summary>
	public int MinCameraDistance = 10;
	public int MaxCameraDistance = 80;

	public bool rotatecamera30 = false;
	private float starttime = 0;
	public GameObject buildwhat;

	/// <summary>
	/// Finds family_One on the object tagged Ground, hides the edit panels, and records
	/// centerBuild's starting x and z as the middle of the pan limits.
	/// </summary>
	void Start () {

		one = GameObject.FindGameObjectWithTag("Ground").GetComponent<family_One>();

		Close(choose1);
		Close(choose2);
		Close(slice);
		Close(Back);
		Open(menu);

		Orientation = Ori.up;

		Close (OKorNot);

		Close (buildwhat);

		start_X = centerBuild.position.x;
		start_Z = centerBuild.transform.position.z;
	}

	/// <summary>
	/// Half-widths of the pan area: centerBuild may go to start_X ± 20 and start_Z ± 15 before
	/// motion further out is blocked.
	/// </summary>
	float sizeX = 20;
	float sizeZ = 15;

	void Update ()
	{
		// Keeps OKorNot on the dragged building by shifting it by the building's screen movement
		// since last frame; if the building moves from (300,200) to (320,190), x = -20 and y = 10,
		// so the panel moves +20, -10.
		if (NowControl != null && NowControl.GetComponent<family_Drag> ().canDrag && okornotMove) 
		{

			viewPos = Maincamera.WorldToScreenPoint(NowControl.transform.position);

			if(start != new Vector3(1000,1000,1000))
			{
				float x = start.x - viewPos.x;
				float y = start.y - viewPos.y;

				screenToNC = camera.WorldToScreenPoint(OKorNot.transform.position);

				OKorNot.transform.position = camera.ScreenToWorldPoint(screenToNC - new Vector3(x,y,0));
			}
			else
			{
				// First frame: subtracting (0,-50,viewPos.z) puts the panel 50 pixels above the
				// building at depth 0.
				OKorNot.transform.position = camera.ScreenToWorldPoint(viewPos-new Vector3(0,-50,viewPos.z));
			}

			start = viewPos;

		}

		if(looking) checkRotateScaleMove ();

		// Turns centerBuild at 30 degrees per second for about one second, about 30 degrees in
		// all, then clears the flag and timer.
		if (rotatecamera30) {
			starttime += Time.deltaTime;
			if (starttime <= 1){
				centerBuild.Rotate(-Vector3.up * Time.deltaTime * 30);
			}
			else {
				starttime = 0;
				rotatecamera30 = false;
			}
		}
	}


	float posX;
	float posZ;

	/// <summary>
	/// Two fingers: testing which finger is on the left makes each gesture mean the same whatever
	/// the touch order; equal x positions do nothing.
	/// </summary>
	void checkRotateScaleMove(){
		if(Input.touchCount == 2){
				if (Input.GetTouch (0).position.x - Input.GetTouch (1).position.x < 0) {
						// Left finger down and right finger up turns one way, the reverse turns
						// back, at speed_rotate degrees per second.
						if (Input.GetTouch (0).deltaPosition.y < -MoveDistance && Input.GetTouch (1).deltaPosition.y > MoveDistance) {
										centerBuild.Rotate (-Vector3.up * Time.deltaTime * speed_rotate);
						} else if (Input.GetTouch (0).deltaPosition.y > MoveDistance && Input.GetTouch (1).deltaPosition.y < -MoveDistance) {
										centerBuild.Rotate (Vector3.up * Time.deltaTime * speed_rotate);
						} else if (Input.GetTouch (0).deltaPosition.x < -MoveDistance && Input.GetTouch (1).deltaPosition.x > MoveDistance) {
										if (Maincamera.fieldOfView >= MinCameraDistance && Maincamera.fieldOfView <= MaxCameraDistance) {
												Maincamera.fieldOfView -= Time.deltaTime * speed_size;
										} else if (Maincamera.fieldOfView < MinCameraDistance) {
												Maincamera.fieldOfView = MinCameraDistance;
										} else if (Maincamera.fieldOfView > MaxCameraDistance) {
												Maincamera.fieldOfView = MaxCameraDistance;									
										}
						} else if (Input.GetTouch (0).deltaPosition.x > MoveDistance && Input.GetTouch (1).deltaPosition.x < -MoveDistance) {
										if (Maincamera.fieldOfView >= MinCameraDistance && Maincamera.fieldOfView <= MaxCameraDistance) {
												Maincamera.fieldOfView += Time.deltaTime * speed_size;
										} else if (Maincamera.fieldOfView < MinCameraDistance) {
												Maincamera.fieldOfView = MinCameraDistance;
										} else if (Maincamera.fieldOfView > MaxCameraDistance) {
												Maincamera.fieldOfView = MaxCameraDistance;									
										}
						}
				} else if (Input.GetTouch (0).position.x - Input.GetTouch (1).position.x > 0) {
						if (Input.GetTouch (0).deltaPosition.y < -MoveDistance && Input.GetTouch (1).deltaPosition.y > MoveDistance) {
										centerBuild.Rotate (Vector3.up * Time.deltaTime * speed_rotate);
						} else if (Input.GetTouch (0).deltaPosition.y > MoveDistance && Input.GetTouch (1).deltaPosition.y < -MoveDistance) {
										centerBuild.Rotate (-Vector3.up * Time.deltaTime * speed_rotate);
						} else if (Input.GetTouch (0).deltaPosition.x > MoveDistance && Input.GetTouch (1).deltaPosition.x < -MoveDistance) {
										if (Maincamera.fieldOfView >= MinCameraDistance && Maincamera.fieldOfView <= MaxCameraDistance) {
												Maincamera.fieldOfView -= Time.deltaTime * speed_size;
										} else if (Maincamera.fieldOfView < MinCameraDistance) {
												Maincamera.fieldOfView = MinCameraDistance;
										} else if (Maincamera.fieldOfView > MaxCameraDistance) {
												Maincamera.fieldOfView = MaxCameraDistance;									
										}
						} else if (Input.GetTouch (0).deltaPosition.x < -MoveDistance && Input.GetTouch (1).deltaPosition.x > MoveDistance) {
										if (Maincamera.fieldOfView >= MinCameraDistance && Maincamera.fieldOfView <= MaxCameraDistance) {
												Maincamera.fieldOfView += Time.deltaTime * speed_size;
										} else if (Maincamera.fieldOfView < MinCameraDistance) {
												Maincamera.fieldOfView = MinCameraDistance;
										} else if (Maincamera.fieldOfView > MaxCameraDistance) {
												Maincamera.fieldOfView = MaxCameraDistance;									
										}
						}
				}
		}


		// One finger pans centerBuild in world x and z, each axis handled on its own.
		if(Input.touchCount == 1){
				//move
				//horizontal
				if (Input.GetTouch (0).deltaPosition.x != 0) {

						float distance = Input.GetTouch (0).deltaPosition.x;
						// Normalizing by screen width makes a 100-pixel swipe on a 1000-pixel
						// screen give 0.1, then scaled by deltaTime and speed_move.
						distance /= Screen.width;

						posX = centerBuild.position.x;
		
						// Inside the band motion is free; at or past an edge only motion back
						// toward the middle passes, so it can overshoot by one frame's step at
						// most.
						if (posX < start_X + sizeX && posX > start_X - sizeX) {
								centerBuild.Translate (distance * Vector3.right * Time.deltaTime * speed_move, Space.World);
						} else {
								if (posX >= start_X + sizeX) {
										if (distance < 0) {
												centerBuild.Translate (distance * Vector3.right * Time.deltaTime * speed_move, Space.World);
										}
								}
								if (posX <= start_X - sizeX) {
										if (distance > 0) {
												centerBuild.Translate (distance * Vector3.right * Time.deltaTime * speed_move, Space.World);
										}
								}
						}
				}
				
				//vertical
				if (Input.GetTouch (0).deltaPosition.y != 0) {

						float distance = Input.GetTouch (0).deltaPosition.y;
						distance /= Screen.height;

						posZ = centerBuild.position.z;
						
						if (posZ < start_Z + sizeZ && posZ > start_Z - sizeZ) {
								centerBuild.Translate (distance * Vector3.forward * Time.deltaTime * speed_move, Space.World);
						} else {
								if (posZ >= start_Z + sizeZ) {
										if (distance < 0) {
												centerBuild.Translate (distance * Vector3.forward * Time.deltaTime * speed_move, Space.World);
										}
								}
								if (posZ <= start_Z - sizeZ) {
										if (distance > 0) {
												centerBuild.Translate (distance * Vector3.forward * Time.deltaTime * speed_move, Space.World);
										}
								}
						}
				}
				
		}
	}


	//---------------------------------------------------------------------

	// for 3D need;

	private void lookornot () {
		// Toggles whether Update runs checkRotateScaleMove.
		looking = !looking;
	}

	float start_X;
	float start_Z;

	public Transform cube;

	public bool looking = false;

	//----------------------------------------------------------------------
	//For Demo

	private void visit () {

		// Clears every Building-tagged object and hides the visitClose controls, then requests
		// home info for the player's id minus one; back reverses this using the player's own id.
		GameObject[] delete = GameObject.FindGameObjectsWithTag ("Building");

		foreach (GameObject i in delete) {
			Destroy(i);
		}

		foreach (GameObject i in visitClose) {
			Close(i);
		}

		Open(Back);
		Family_RequestServer.HomeInfo(Person_RoleInfo.Instance().Id-1);
	}

	private void back () {

		GameObject[] delete = GameObject.FindGameObjectsWithTag ("Building");
		
		foreach (GameObject i in delete) {
			Destroy(i);
		}

		foreach (GameObject i in visitClose) {
			Open(i);
		}

		Close(Back);

		Family_RequestServer.HomeInfo(Person_RoleInfo.Instance().Id);


	}

	private void backMenu () {
		Close (buildwhat);
		Open (mainGui);
		Open (menu);
	}

	private void home () {
		Family_RequestServer.HomeInfo (Person_RoleInfo.Instance().Id);
	}
	
	private void large () {	
		Family_RequestServer.ExpandHome (Person_RoleInfo.Instance().Id, 0);
	}

	private void move () {

		if (NowControl != null) {
			Close (mainGui);
			Open (OKorNot);
			okornotMove = true;
			moveBuilding (true);
			stayOrBuid = true;
			// Derives Orientation from the current y rotation: 90° gives turns 1 (left), 180°
			// down, 270° right, and 0° or 360° up, the same cycle rotateBuilding steps through.
			int turns = Mathf.RoundToInt (NowControl.transform.localEulerAngles.y / 90f) % 4;
			Orientation = turns == 1 ? Ori.left : turns == 2 ? Ori.down : turns == 3 ? Ori.right : Ori.up;
			
		}

	}
	/// <summary>
	/// True while a placement awaits confirmation; Update moves OKorNot only while this is set and
	/// the building's family_Drag allows dragging.
	/// </summary>
	public static bool okornotMove = false;

	private void stay () {

		// Commits only when family_BuildingPay.CanBuilt is true; a buildingId of -1 is sent as a
		// new building by staybuild, any other id is relocated by staymove and dragging is
		// switched off.
		family_BuildingPay bp = NowControl.GetComponent<family_BuildingPay> ();
		bool isCan = bp.CanBuilt;
		if (isCan) {

			family_Building build = NowControl.GetComponent<family_Building> ();
			
			long buildID = build.buildingId;
			
			if(buildID == -1){
				staybuild();
				okornotMove = false;
				Close (OKorNot);
				Open (mainGui);
			}
			else{
				staymove();
				moveBuilding (false);
				okornotMove = false;
				Close (OKorNot);
				Open (mainGui);
			}

		}
		else {
			print ("Your Position is Wrong!!");
		}

	}

	/// <summary>
	/// Sends the prototype id, the local x and z cast to int (3.7 becomes 3, -2.5 becomes -2) and
	/// the orientation code; only one of the four tests can match.
	/// </summary>
	private void staybuild () {
		family_Building build = NowControl.GetComponent<family_Building> ();

		byte ori;

		if (Orientation == Ori.up) {
			ori = 0;
			Family_RequestServer.Building (build.prototypeId, (int)NowControl.transform.localPosition.x, (int)NowControl.transform.localPosition.z, ori);
		}
		if (Orientation == Ori.down) {
			ori = 1;
			Family_RequestServer.Building (build.prototypeId, (int)NowControl.transform.localPosition.x, (int)NowControl.transform.localPosition.z, ori);
		}
		if (Orientation == Ori.left) {
			ori = 2;
			Family_RequestServer.Building (build.prototypeId, (int)NowControl.transform.localPosition.x, (int)NowControl.transform.localPosition.z, ori);
		}
		if (Orientation == Ori.right) {
			ori = 3;
			Family_RequestServer.Building (build.prototypeId, (int)NowControl.transform.localPosition.x, (int)NowControl.transform.localPosition.z, ori);
		}
	}

	/// <summary>
	/// Same encoding as staybuild, but names the existing building by buildingId.
	/// </summary>
	private void staymove () {
		family_Building build = NowControl.GetComponent<family_Building> ();

		byte ori;
		
		if (Orientation == Ori.up) {
			ori = 0;
			Family_RequestServer.MoveBuilding (build.buildingId, (int)NowControl.transform.localPosition.x, (int)NowControl.transform.localPosition.z, ori);
		}
		if (Orientation == Ori.down) {
			ori = 1;
			Family_RequestServer.MoveBuilding (build.buildingId, (int)NowControl.transform.localPosition.x, (int)NowControl.transform.localPosition.z, ori);
		}
		if (Orientation == Ori.left) {
			ori = 2;
			Family_RequestServer.MoveBuilding (build.buildingId, (int)NowControl.transform.localPosition.x, (int)NowControl.transform.localPosition.z, ori);
		}
		if (Orientation == Ori.right) {
			ori = 3;
			Family_RequestServer.MoveBuilding (build.buildingId, (int)NowControl.transform.localPosition.x, (int)NowControl.transform.localPosition.z, ori);
		}
	}

	/// <summary>
	/// Sets the move and drag flags on all three building components together, then sends
	/// clearShadow and either tagCanused or tagUnused to the object.
	/// </summary>
	void moveBuilding (bool isMove) {
		if (NowControl != null) {
			
			family_Drag dragComponent = NowControl.GetComponent<family_Drag> ();
			family_BuildingPay buildingComponent = NowControl.GetComponent<family_BuildingPay> ();
			family_Building building = NowControl.GetComponent<family_Building> ();

			buildingComponent.isMove = isMove;
			dragComponent.canDrag = isMove;
			building.isMove = isMove;
			building.CanDrag = isMove;


			if (!isMove) {
				NowControl.SendMessage ("clearShadow");
				NowControl.SendMessage ("tagUnused");
			}
			if (isMove == true) {
				NowControl.SendMessage ("clearShadow");
				NowControl.SendMessage ("tagCanused");
			}	

		} else {
			print("NowControl is not exist");
		}
	}

	/// <summary>
	/// Deducts from family_One.MoneyCoin only when the balance covers the cost; an exact balance
	/// passes and leaves zero.
	/// </summary>
	private bool PayMoney (int needCoin) {
		if (one.MoneyCoin >= needCoin) {
			one.MoneyCoin = one.MoneyCoin - needCoin;
			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// Same rule as PayMoney, applied to family_One.GameCoin.
	/// </summary>
	private bool PayGameCoin (int needCoin) {
		if(one.GameCoin >= needCoin) {
			one.GameCoin = one.GameCoin - needCoin;
			return true;
		} else {
			return false;
		}
	}

	private void openConstructMenu () {
		// Stops touch control of the view while the build menu is open.
		looking = false;
		Open (buildwhat);
		Close (menu);
		Close (mainGui);
	}

	private void creatfarmland () {
		
		if (one.Farmlands [0] != null) {
			Close(buildwhat);
			Open(menu);
			// Spawns the first Farmlands prefab 1.2 above grid cell [1,3] with centerBuild's
			// rotation; parenting it to centerBuild makes the local x and z sent later relative to
			// centerBuild.
			GameObject CreatBuilding = (GameObject)Instantiate (one.Farmlands [0], one.cubeGround [1, 3].transform.position + new Vector3 (0, 1.2f, 0), centerBuild.rotation);
			Open(OKorNot);
			okornotMove = true;
			Orientation = Ori.up;
			
			family_Building building = CreatBuilding.GetComponent<family_Building> ();
			building.CanDrag = true;
			building.isMove = true;
			
			family_BuildingPay buildpay = CreatBuilding.GetComponent<family_BuildingPay> ();
			buildpay.isMove = true;

			family_Drag drag = CreatBuilding.GetComponent<family_Drag> ();
			drag.canDrag = true;
			
			//      everyone's motherland is its parent 

			CreatBuilding.transform.parent = centerBuild;
			
			NowControl = CreatBuilding;

		}
	}


	/// <summary>
	/// A building with a server id is only asked to be removed here and its object stays; one with
	/// id -1 is destroyed locally at once.
	/// </summary>
	void destroyBuilding () {
		if (NowControl != null) {
			family_Building building = NowControl.GetComponent <family_Building>();

			long buildid = building.buildingId;

			if(buildid != -1){
				Family_RequestServer.RemoveBuilding(buildid);
			}
			else{
				NowControl.SendMessage ("clearShadow");
				Destroy (NowControl);
			}
		}
	}

	/// <summary>
	/// Cancels editing as destroyBuilding does, then hides OKorNot, clears okornotMove and brings
	/// back the main UI.
	/// </summary>
	private void notOK () {
		if (NowControl != null) {

			family_Building building = NowControl.GetComponent <family_Building>();
			
			long buildid = building.buildingId;
			
			if(buildid != -1){
				Family_RequestServer.RemoveBuilding(buildid);
			}

			else{			
				NowControl.SendMessage ("clearShadow");
				Destroy (NowControl);
			}

			Close (OKorNot);
			okornotMove = false;
			Open (mainGui);
			
		}
	}
			


	/// <summary>
	/// Only a building in move mode turns; each call adds 90° about y and steps Orientation up,
	/// left, down, right, then back to up.
	/// </summary>
	private void rotateBuilding () {
		if (NowControl != null) {
				family_Building building = NowControl.GetComponent<family_Building>();

				if(building.isMove){
					NowControl.transform.rotation*= Quaternion.AngleAxis(90,Vector3.up);
					if(Orientation == Ori.up){
						Orientation = Ori.left;
					} else if(Orientation == Ori.left){
						Orientation = Ori.down;
					} else if(Orientation == Ori.down){
						Orientation = Ori.right;
					} else if(Orientation == Ori.right){
						Orientation = Ori.up;
					}
				}		
		}
	}

	/// <summary>
	/// Requests an upgrade only for a building that is not being moved.
	/// </summary>
	private void sendUpBuilding () {
		if(NowControl != null){

				family_Building building = NowControl.GetComponent<family_Building> ();
				if(!building.isMove){
					long buildingId = building.buildingId;
					Family_RequestServer.upgradeBuilding(buildingId);
				}
		}
	}
			
	private void upBuilding () {
		if (NowControl != null) {
			family_Building building = NowControl.GetComponent<family_Building> ();
			
			
			family_BuildingPay buildingPay = NowControl.GetComponent<family_BuildingPay> ();

			// Swaps NowControl for the next Farmlands prefab, keeping position, rotation, grid row
			// and col and buildingId; with 3 prefabs, a level-2 building fails 3 <= 2 and stays as
			// it is.
			if (building.buildingLevel + 1 <= one.Farmlands.Length - 1 && !building.isMove) {
				
				GameObject upBuilding = Instantiate(one.Farmlands[building.buildingLevel + 1],NowControl.transform.position,NowControl.transform.rotation) as GameObject;
				
				family_Building newBuilding = upBuilding.GetComponent<family_Building>();
				family_BuildingPay newBPay = upBuilding.GetComponent<family_BuildingPay>();
				
				newBPay.row = buildingPay.row;
				newBPay.col = buildingPay.col;
				newBuilding.buildingId = building.buildingId;
				
				newBuilding.isMove = false;
				newBuilding.CanDrag = false;
				
				upBuilding.transform.parent = centerBuild;	
				
				Destroy(NowControl);
				NowControl = upBuilding;
			}
		}
	}

	private void rotate30 () {
		rotatecamera30 = true;
	}

	private void change () {
		
		// Sends message type 302 carrying the bytes TypeConvert makes from 1 to the Server
		// component on the object named Server.
		byte[] p = TypeConvert.getBytes(1, true);
		MsgContent message = new MsgContent (302, p.Length, p);
		Server s = GameObject.Find("Server").GetComponent<Server>();
		s.SendMessages(message);
		
	}

		

	//------------------------------------------------------------------
	private void Close (GameObject target) {
		// 关闭菜单中的 UI
		UISlicedSprites = target.GetComponentsInChildren<UISlicedSprite> ();
		// Disables each listed component on target and its children, so the object stays active
		// but is hidden and cannot be clicked; the public arrays only keep the last lookup.
		foreach (UISlicedSprite i in UISlicedSprites) {
			i.enabled = false;
		}
		UITextures = target.GetComponentsInChildren<UITexture> ();
		foreach (UITexture i in UITextures) {
			i.enabled = false;
		}
		BoxColliders = target.GetComponentsInChildren<BoxCollider> ();
		foreach (BoxCollider i in BoxColliders) {
			i.enabled = false;
		}
		Renders = target.GetComponentsInChildren<MeshRenderer> ();
		foreach (MeshRenderer i in Renders) {
			i.enabled = false;
		}
		UIsprites = target.GetComponentsInChildren<UISprite> ();
		foreach (UISprite i in UIsprites) {
			i.enabled = false;
		}
		UILabels = target.GetComponentsInChildren<UILabel> ();
		foreach (UILabel i in UILabels) {
			i.enabled = false;
		}
	}

	private void Open (GameObject target) {
		// 打开菜单中的 UI
		UISlicedSprites = target.GetComponentsInChildren<UISlicedSprite> ();
		// Mirror of Close that re-enables the same component types; GetComponentsInChildren skips
		// inactive children, so those stay as they are.
		foreach (UISlicedSprite i in UISlicedSprites) {
			i.enabled = true;
		}
		UITextures = target.GetComponentsInChildren<UITexture> ();
		foreach (UITexture i in UITextures) {
			i.enabled = true;
		}
		BoxColliders = target.GetComponentsInChildren<BoxCollider> ();
		foreach (BoxCollider i in BoxColliders) {
			i.enabled = true;
		}
		Renders = target.GetComponentsInChildren<MeshRenderer> ();
		foreach (MeshRenderer i in Renders) {
			i.enabled = true;
		}
		UIsprites = target.GetComponentsInChildren<UISprite> ();
		foreach (UISprite i in UIsprites) {
			i.enabled = true;
		}
		UILabels = target.GetComponentsInChildren<UILabel> ();
		foreach (UILabel i in UILabels) {
			i.enabled = true;
		}
	}
}

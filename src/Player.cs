/*
 * Represents one character in the scene, either the local player or another one: its id, level,
 * name, team state and follower list. Start decides whether the model of another player is hidden,
 * and ClipSelf repeats that decision every second. LateUpdate turns the name label and the fight
 * marker to face the camera while the model is shown. SetName creates the floating name label and
 * the HUD chat pivot on its first call, and OnDestroy unregisters that pivot. A floor click passes
 * through ClickFloor and MoveSend into a local path move and a network move message.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Player : MonoBehaviour
{
	/// <summary>
	/// 连胜场次
	/// </summary>
	public int winCount;
	/// <summary>
	/// 连负场次
	/// </summary>
	public int failCount;
	/// <summary>
	/// persion's curround score
	/// </summary>
	public int curRoundScore;
	/// <summary>
	/// 场景描述
	/// </summary>
	public JsonBase sceneJson;
	public byte dLDIsDie;

	/// <summary> 1 means player is battleing 0 not </summary>
	public long dLDIsBattleing;
	public byte dLDIsIrremovability;

	/// <summary>
	/// Created by CreatePivot on the first SetName call and registered with HUDControl. OnDestroy
	/// removes it again, so a player that never got a name has no pivot to remove.
	/// </summary>
	public ChatParticipant pivot;

	// 玩家ID
	private long id;
	// 玩家等级
	private int level = 0;
	public string Name;	// 玩家名称
	private Input_Click click;
	private Pve_Server pveserver;
	public Vector3 ModalScale = new Vector3(0.2f, 0.2f, 0.2f);

	/// <summary>
	/// Decides how the other methods treat this player. When true, Start skips hiding and caches
	/// the capsule collider, ClipSelf returns at once and OnClick ignores clicks.
	/// </summary>
	private bool IsMyself = false;
	private Vector3 WorldPos = Vector3.zero;
	private Vector2 ScreenPos = Vector2.zero;
	/// <summary>
	/// Start sets this to CGlobal.STATE_IDLE. Other code reads and writes it through Mystate.
	/// </summary>
	private int state = 0;
	public GameObject upgrdePrefab;

	private TeamState self_team_state;
	internal bool canShowFBDialog;

	public Path_Move move;
	/// <summary>
	/// SaveMem fills this list and MemClear empties it. Update calls TeamFollow on each entry, so
	/// every stored transform needs a Team component.
	/// </summary>
	private List<Transform> Mems = new List<Transform>();
	/// <summary>
	/// Used as the key for QJFile.GetModelInfor, which supplies the name offset. It is also passed
	/// to showClientRole as the camp, which becomes the sprite name there.
	/// </summary>
	public int Clamp;
	private Transform SelfName = null;
	/// <summary>
	/// ClickFloor looks this object up by name. Update parks it at (0,0,-100) once the player comes
	/// within 1 unit of mouseClickPoint.
	/// </summary>
	private GameObject clickMovePoint;
	private Vector3 mouseClickPoint = Vector3.zero;

	/// <summary>
	/// True means the model is hidden. It starts true, and LateUpdate turns the labels only while
	/// it is false.
	/// </summary>
	private bool isClip = true;

	internal Transform TrigerEffect;

	/// <summary>
	/// Created on the first ShowIsFight call and reused after that.
	/// </summary>
	private GameObject fightTrans;
	CapsuleCollider selfBox;	
	private Transform SwordDb;
		
	public void SetTeamState(TeamState state)
	{
		this.self_team_state = state;
	}
	
	public TeamState GetTeamState(){
		return self_team_state;
	}

	public bool bMyself{
		set{IsMyself = value;}
		get{return IsMyself;}
	}
	public int Mystate{
		set{state = value;}
		get{return state;}
	}
	
	void OnDestroy()
	{	
		if(null != HUDControl.Instance() && ((null != pivot)))
		{
			HUDControl.Instance().RemoveParticipant(pivot);
		}
	}
	
	/// <summary>
	/// pveserver stays null when there is no Pve_Mgr, and MoveSend then sends nothing. For other
	/// players, the mask-player setting hides the model whatever the distance; otherwise
	/// CanClipActiveObject with 40 decides. In each branch, ClipActiveObject(…, false) goes with
	/// isClip = true, and ClipActiveObject(…, true) goes with isClip = false.
	/// </summary>
	void Start() {
		if(Pve_Mgr.Instance() != null)
		{
			this.pveserver = Pve_Mgr.Instance().ServerPve;
		}
		state = CGlobal.STATE_IDLE;
		if(this.IsMyself == false){
			bool isMaskPlayer = SystemSetting_EntityMgr.Instance().GetMaskPlayer();
			if(isMaskPlayer){
				GlobalFunc.ClipActiveObject(this.gameObject, false);
				isClip = true;
			}else{
				if(GlobalFunc.CanClipActiveObject(this.gameObject, 40))
				{
					GlobalFunc.ClipActiveObject(this.gameObject, false);
					isClip = true;
				}else{
					GlobalFunc.ClipActiveObject(this.gameObject, true);
					isClip = false;
				}
			}
			
		}else{
			selfBox = this.gameObject.GetComponent<CapsuleCollider>();
			isClip = false;
		}
		// ClipSelf first runs after 1 second and then every second, so a change to the mask
		// setting or to the distance takes effect later.
		InvokeRepeating("ClipSelf", 1, 1);
	}
	
	/// <summary>
	/// Turning the labels in LateUpdate means they face the camera after this frame's movement has
	/// been applied.
	/// </summary>
	void LateUpdate()
	{
		if(!isClip)
		{
			GlobalFunc.BillBoard(this.SelfName);
			if(null != fightTrans)
			{
				GlobalFunc.BillBoard(fightTrans.transform);
			}
		}
	}
	
	void ClipSelf()
	{
		if(IsMyself)
		{
			return;
		}
		bool isMaskPlayer = SystemSetting_EntityMgr.Instance().GetMaskPlayer();
		if(isMaskPlayer){
			GlobalFunc.ClipActiveObject(this.gameObject, false);
			isClip = true;
			return;
		}
		if(GlobalFunc.CanClipActiveObject(this.gameObject, 40))
		{
			GlobalFunc.ClipActiveObject(this.gameObject, false);
			isClip = true;
		}else{
			GlobalFunc.ClipActiveObject(this.gameObject, true);
			isClip = false;
		}
		
	}
	
	/// <summary>
	/// Followers move only while the run animation is playing, because IsMove checks the run clip.
	/// Once the player is within 1 unit of the clicked point, the click marker is moved to z =
	/// -100. For example, a click at (10,0,10) with the player at (10.5,0,10) gives a distance of
	/// 0.5, so the marker is moved.
	/// </summary>
	void Update()
	{
		if(Mems.Count > 0 && this.IsMove())
		{
			for(int i = 0; i < Mems.Count; i ++)
			{
				Mems[i].GetComponent<Team>().TeamFollow();
			}
		}
		
		if(clickMovePoint!=null)
		{
			if(Vector3.Distance(mouseClickPoint,transform.position)<1f)
			{
					clickMovePoint.transform.position=new Vector3(0,0,-100);
			}
		}
	}

	public void SetId(long Id){
		id = Id;
	}
	public long GetId(){
		return id;
	}
	
	public void SetLevel(int Level){ level = Level; }
	public int getLevel(){ return level; }

	public string GetName(){
		return Name;
	}
	
	public Transform GetSelfName()
	{
		return SelfName;
	}
	
	/// <summary>
	/// The label and the pivot are created only while SelfName is null. The label goes at
	/// nameOffset above the player and the pivot 0.5 higher. For example, a nameOffset of 2 puts
	/// the label at y+2 and the pivot at y+2.5. Later calls only change the text and the colours.
	/// </summary>
	public void SetName(string name, Color nameColor, Color nameColorTint){
		Name = name;
		if(null == SelfName)
		{
			float offsetY = QJFile.Instance().GetModelInfor(Clamp).nameOffset;
			SelfName = GameObject.Instantiate(MyUI_SceneMgr.Instance().NamePrefab, this.transform.position + new Vector3(0, offsetY, 0), Quaternion.identity) as Transform;
			SelfName.parent = this.transform;
			CreatePivot(offsetY + 0.5f);
		}
		SelfName.GetComponentInChildren<UILabel>().text = name;
		this.SelfName.GetComponentInChildren<UILabel>().color = nameColor;
		this.SelfName.GetComponentInChildren<UILabel>().effectColor = nameColorTint;
	}
	
	/// <summary>
	/// Works like the overload above but leaves the label colours as they are.
	/// </summary>
	public void SetName(string name){
		Name = name;
		if(null == SelfName)
		{
			float offsetY = QJFile.Instance().GetModelInfor(Clamp).nameOffset;
			SelfName = GameObject.Instantiate(MyUI_SceneMgr.Instance().NamePrefab, this.transform.position + new Vector3(0, offsetY, 0), Quaternion.identity) as Transform;
			SelfName.parent = this.transform;
			CreatePivot(offsetY + 0.5f);
		}
		SelfName.GetComponentInChildren<UILabel>().text = name;
	}
	
	private void CreatePivot(float offsetY)
	{
		GameObject go = new GameObject();
		go.name = "pivot";
		go.transform.parent = this.transform;
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = new Vector3(0, offsetY, 0);
		pivot = go.AddComponent<ChatParticipant>();
		pivot.prefab = MyUI_SceneMgr.Instance().myHUDText;
		pivot.gameObject.SetActive(true);
		if(null != HUDControl.Instance())
		{
			HUDControl.Instance().AddParticipant(pivot);
		}
	}
	
	/// <summary>
	/// The fight marker goes at nameOffset + 0.4 (2.4 for a nameOffset of 2), between the name
	/// label and the pivot. If the resource cannot be loaded, no marker is shown and the next call
	/// tries again. Once the marker exists, later calls only reactivate it.
	/// </summary>
	public void ShowIsFight()
	{
		if(fightTrans == null)
		{
			UnityEngine.Object obj = Resources.Load("A_NewUIPerfabs/DLDStatePrefeb", typeof(Transform));
			if(obj == null)
			{
				return;
			}
			Transform t = GameObject.Instantiate(obj, Vector3.zero, Quaternion.identity) as Transform;
			float offset = QJFile.Instance().GetModelInfor(Clamp).nameOffset + 0.4f;
			t.name = "fightState";
			t.transform.parent = transform;
			t.transform.localScale = Vector3.one;
			t.transform.localPosition = new Vector3(0, offset, 0);
			fightTrans = t.gameObject;
		}else{
			fightTrans.SetActive(true);
		}
	}
	
	public void CloseIsFight()
	{
		if(fightTrans != null)
		{
			fightTrans.SetActive(false);
		}
	}
	
	/// <summary>
	/// Checks run in this order. A DLDAreaCtr component on the player stops everything, including
	/// the marker update. A guide with canMove false stops it. So does a team member who is not the
	/// leader. A player without a team state counts as the leader. When move is null, only the
	/// marker and the click point are updated.
	/// </summary>
	public void ClickFloor(Vector3 pos)
	{
		DLDAreaCtr dldctr = this.gameObject.GetComponent<DLDAreaCtr>();
		if(dldctr != null)
		{
			return;
		}
		if(move!=null)
		{	
			ZhuJieMianGuide zhuJieMianGuide= ZhuJieMianGuide.Instance();
			if(zhuJieMianGuide!=null)
			{
				if(zhuJieMianGuide.canMove==false)
				{
					return;
				}
			}

			bool isLeader = false;
			if(this.self_team_state != null)
			{
				if(this.self_team_state.IsLeader)
				{
					isLeader = true;
				}else
				{
					isLeader = false;
				}
			}else
			{
				isLeader = true;
			}
			if(!isLeader)
			{
				return;
			}
			MoveSend( pos);
			TaskListen.Instance().StopAutoPath();
		}
		clickMovePoint=GameObject.Find("ClickPoint(Clone)");
		mouseClickPoint = pos;
	}

	/// <summary>
	/// Nothing is sent while a scene change is pending or a battle is running. The message carries
	/// the x and z of the point returned by move.Move, followed by the current sceneID, each made
	/// by TypeConvert.getBytes(…, true), and its length is the total byte count. If Move returns
	/// QJ_VECTOR3_NONE, nothing is sent, but canShowFBDialog has already been set.
	/// </summary>
	public void MoveSend(Vector3 pos)
	{
		if(CGlobal.changeSceneList.Count > 0)//改变场景时不能移动
		{
			return ;
		}
		if(GlobalFunc.IsInBattle())
		{
			return;
		}
		this.canShowFBDialog = true;
		Vector3 point = move.Move (pos);
		if(CGlobal.QJ_VECTOR3_NONE != point)
		{
			Byte[] xBytes = TypeConvert.getBytes(point.x, true);
			Byte[] zBytes = TypeConvert.getBytes(point.z, true);
			List<Byte> tempByte = new List<Byte>();
			tempByte.AddRange(xBytes);
			tempByte.AddRange(zBytes);
			byte[] sceneIDBytes = TypeConvert.getBytes(Person_RoleInfo.Instance().sceneID,true);
			tempByte.AddRange(sceneIDBytes);
			MsgContent msg = new MsgContent(305,tempByte.Count,tempByte.ToArray());
			
			if(null != pveserver)
			{
				pveserver.SendMsg(msg);
			}
		}
	}

	/// <summary>
	/// Clicks on the local player are ignored, and so are clicks on a player whose
	/// SkinnedMeshRenderer is disabled. The interaction menu opens only within
	/// talkToPlayerDistance, measured between local positions. Player_ClientRoleInit.Update uses
	/// the same distance to close the menu again.
	/// </summary>
	void OnClick()
	{
		if(IsMyself) return ;
		SkinnedMeshRenderer skinRender = this.transform.GetComponent<SkinnedMeshRenderer>();
		if(skinRender != null && !skinRender.enabled)
		{
			return;
		}
		GameObject self = GameObject.FindGameObjectWithTag("Player");
		float distance = Vector3.Distance(this.transform.localPosition, self.transform.localPosition);
		if(distance <= Player_ClientRoleInit.talkToPlayerDistance)
		{
			Player_ClientOtherRole creatSecRole = CreateSecondaryUI.Instance().GetComponent<Player_ClientOtherRole>();
			creatSecRole.showClientRole(Clamp, Name, id, level, this.gameObject);
		}
	}

	/// <summary>
	/// The height comes from Pve_Mgr.GetOffsetY. Unlike MoveSend, this only moves the player along
	/// a local path and sends no message.
	/// </summary>
	public void MoveTo(float x,float z){
		if(move)
		{
			float y = Pve_Mgr.GetOffsetY(x, z);
			move.Move(new Vector3(x, y, z));
		}
	}

	public void Register()
	{
		
	}
	
	void OnDisable() 
	{ 
		if( click != null && IsMyself == true)
		{
		}
	}
	
	/// <summary>
	/// Returns true only while the run clip is playing.
	/// </summary>
	public bool IsMove(){
		if(animation.IsPlaying(CGlobal.ANIMA_NAME[CGlobal.ANIMA_RUN]))
		{
			return true;
		}
		
		return false;
	}
	
	public void SaveMem(Transform mem)
	{
		Mems.Add(mem);
	}
	public void MemClear()
	{
		Mems.Clear();
	}
	
	/// <summary>
	/// Returns the player's own transform when there are no followers, so callers always get a
	/// transform back.
	/// </summary>
	public Transform GetLastMem()
	{
		if(Mems.Count > 0)
		{
			return Mems[Mems.Count - 1];
		}
		return transform;
	}
	
	/// <summary>
	/// The upgrade prefab needs an AudioPlay component, which is told whether this is the local
	/// player.
	/// </summary>
	public void UpgradeSpecial(){
		GameObject shengxing = Instantiate(upgrdePrefab, transform.position, transform.rotation) as GameObject;
		AudioPlay play = shengxing.GetComponent<AudioPlay>();
		play.setIsMyself(IsMyself);
	}
	
	public bool GetM_bClipLost()
	{
		return this.isClip;
	}
	
	/// <summary>
	/// Start caches the collider only for the local player, so for other players it is fetched here
	/// on the first call. After that it is enabled.
	/// </summary>
	public void ChaoticFightReset()
	{
		if(null == selfBox)
		{
			selfBox = this.gameObject.GetComponent<CapsuleCollider>();
		}
		if(null != selfBox)
		{
			selfBox.enabled = true;
		}
	}
	
	public void DldFightBuff()
	{
		if(null == SwordDb)
		{
		
		}
	}
}

/*
 * Drives the role screen after login, in two modes chosen by whether SetMyRoleList supplied a list
 * before Start runs. With no list, it shows four fixed camp models in a scroll carousel, fills
 * camp text and stat sliders from the "roleSelect" table, and proposes a random name from the
 * "randomName" table. With a list, it builds one hidden model and one grid item per existing role,
 * and exactly one active model marks the selection. The confirm button either sends a create
 * request for the chosen camp or logs in with the selected role, and deletions rebuild the whole
 * list.
 */
using UnityEngine;
using System.Collections.Generic;

public class CreateRoleUI : MonoBehaviour {
	public LoginControl loginControl;
	public GameObject UIObj;// 父节点
	public GameObject createUI;

	public GameObject createRole3D;

	public MyScrollArgs myScrollArgs;
	public GameObject myScrollView;
	public Transform shaolinParent;
	public Transform baihuaParent;
	public Transform penglaiParent;
	public Transform zhongnanParent;
	public UILabel shiju1;
	public UILabel shiju2;
	public UILabel shiju3;
	public UILabel shiju4;
	
	public UILabel createRoleNameLabel;
	public UISlider lidao;	
	public UISlider neili;	
	public UISlider shenfa;	
	public UISlider jingu;
	public UILabel serverLabel;
	public UILabel campName;
	private struct RoleAttribute{
		public string campString;
		public int camp;
		public int lidao;
		public int neili;
		public int shenfa;
		public int jingu;
		public string[] poms;
	}

	private List<EasyPlayerInfor> myRoles;

	private List<GameObject> roleList = new List<GameObject>();

	/// <summary>
	/// Zero-based carousel index; camp ids sent to the server and used by ChangeCampDes are this
	/// plus one.
	/// </summary>
	private int curChooseRoleIndex = 1;
	/// <summary>
	/// Position in myRoles of the role whose delete dialog is open, read back from the grid item's
	/// name.
	/// </summary>
	private int curDeleteRoleIndex = 1;
	/// <summary>
	/// One entry per table row, in row order, so entry n belongs to camp n+1.
	/// </summary>
	private List<RoleAttribute> roleAttributeList = new List<RoleAttribute>();

	private List<string> surName = new List<string>();
	private List<string> menName = new List<string>();
	private List<string> womenName = new List<string>();
	public GameObject rightCreateObj;
	public GameObject rightSelectObj;
	
	public GameObject deleteDialog;

	public Transform myModelParent;
	public UIGrid itemGrid;
	public GameObject itemPrefab;
	public UIInput doDeleteInput;

	/// <summary>
	/// Static, so every instance shares one click key once it has been built.
	/// </summary>
	private static string ensureClickKey = string.Empty;

	// Use this for initialization
	void Start () {
		createRole3D.SetActive(false);
		UIAnimCtr.AnimPos(createUI,new float[]{0.3f},new Vector3[]{new Vector3(1000f,1000f,900f)},false);

		Invoke ("ShowpRole3D", 0.2f);

		// InitRoleList runs before either branch because both reach ChangeCampDes, which reads
		// roleAttributeList.
		DeleteMyModel ();

		serverLabel.text = "当前服务器:" + LoginControl.selectedServer.name;

		InitRoleList ();

		if (myRoles == null) {
			InitCreateRoleArgs ();
			rightCreateObj.SetActive (true);
			rightSelectObj.SetActive (false);
		
		} else {
			myScrollView.SetActive(false);

			rightCreateObj.SetActive (false);
			rightSelectObj.SetActive (true);
			
			ShowMyRoles ();
			ChangeMyRole (0);
		}



		// Every UIAnchor under UIObj is pointed at the camera tagged "UICamera".
		UIAnchor[] uiAnchors = UIObj.GetComponentsInChildren<UIAnchor>();
		foreach (UIAnchor uiAnchor in uiAnchors)
		{
			uiAnchor.uiCamera = GameObject.FindWithTag("UICamera").camera;
		}
	}
	private void InitRoleList(){
		TextAsset text = Resources.Load("roleSelect") as TextAsset;
		string[] textArray = null;
		if(text!=null){
			char[] delimiterChars = { '\n', '\r','\t' };
			textArray = text.text.Split(delimiterChars,System.StringSplitOptions.RemoveEmptyEntries);
		}
		
		// Tokens 0 to 6 are skipped as a header row, then each record is 7 tokens: camp label,
		// camp id, four stat values and a poem string. Empty entries are removed by the split, so
		// every cell must be non-empty or later fields shift.
		for(int i=7; i<textArray.Length; i+=7){
			RoleAttribute role;
			role = new RoleAttribute();
			int count = 0;
			role.campString = textArray[i+count]; count++;
			role.camp = int.Parse(textArray[i+count]); count++;
			role.lidao = int.Parse(textArray[i+count]); count++;
			role.neili = int.Parse(textArray[i+count]); count++;
			role.shenfa = int.Parse(textArray[i+count]); count++;
			role.jingu = int.Parse(textArray[i+count]); count++;
			string str = textArray[i+count];
			// Each '|' part becomes one label with every character followed by a newline, so
			// "AB|CD" gives {"A\nB\n", "C\nD\n"}.
			string[] poms = str.Split(new char[] { '|' });
			role.poms = new string[poms.Length];
			for (int n = 0; n < poms.Length; ++n)
			{
				string superStr = string.Empty;
				foreach(char s in poms[n]){
					superStr = superStr+s+"\n";
				}
				role.poms.SetValue(superStr, n);
			}
			roleAttributeList.Add(role);
		}
	}

	/// <summary>
	/// Takes a one-based camp id and needs at least four poem parts in that row.
	/// </summary>
	private void ChangeCampDes(int camp){
		shiju1.text = roleAttributeList[camp-1].poms[0];
		shiju2.text = roleAttributeList[camp-1].poms[1];
		shiju3.text = roleAttributeList[camp-1].poms[2];
		shiju4.text = roleAttributeList[camp-1].poms[3];
	}
	
	/// <summary>
	/// Logs out of the platform SDK, closes the server connection, sends the login control back to
	/// server choice, then destroys this screen. RefreshMyRoles also comes here once the last role
	/// is gone.
	/// </summary>
	public void BackFromCreateRole(){
		PlateformConnect.SDKLogOut();
		Server.Instance().CloseConnect();

		if (LoginControl.ShareInstance() != null) {
			LoginControl.ShareInstance ().ClickChooseServerBtn(null);
		}
		
		
		UIAnimCtr.AnimPos(createUI,new float[]{0.4f},new Vector3[]{new Vector3(1005f,1000f,900f)},false);

		createRole3D.SetActive(false);
		myScrollView.SetActive (false);
		roleList.Clear ();

		Destroy(this.gameObject);
	}
	
	
	private void EnsureButton()
	{
		// The key is built once from Time.time and then reused for every later click.
		if (string.Empty == ensureClickKey)
			ensureClickKey = "ensureClickKey" + Time.time;
		
		// Returns without any request when GlobalFunc.canClick refuses this key with the 2f
		// argument.
		bool flag = GlobalFunc.canClick(ensureClickKey, 2f);
		if (!flag)
			return;

		if (myRoles == null) {
			string roleName = createRoleNameLabel.text;
			if(roleName.Contains("\n") || roleName.Contains(" ")){
				MyUI_Windows.getInstance().OpenErrorTip("角色名不能包含空格或者换行符", false);
				return;
			}else if(StringHandle.GetStringCisByteLen(roleName)>6){
				MyUI_Windows.getInstance().OpenErrorTip("角色名不能超过6个字符", false);
				return;
			}
			
			// Carousel index 0 to 3 becomes camp byte 1 to 4, the same numbering passed to
			// CreateAdvancedFixModel below.
			Person_RequestServer.CreateRole ((byte)(curChooseRoleIndex+1), roleName);
		}else{
			// The selected role is whichever model under myModelParent is active.
			long roleId = myRoles[GetSelectedRoleIndex()].roleId;
			Person_Message.Instance().id = roleId;
			Person_RequestServer.Login(roleId);
			Person_RequestServer.QueryRoleInfo(roleId);
		}

		Sence_RequestServer.Instance().ActiveLoading();
	}
	
	private void ShowpRole3D()
	{
		createRole3D.SetActive(true);
	}
	
	private void InitCreateRoleArgs()
	{
		ReadRandomNameInitis();

		// Each camp model is reset to its parent's origin, unit scale and no rotation, so the
		// parent transform alone places it.
		GameObject roleShaolin = DressUp_Mgr.Instance().CreateAdvancedFixModel(1);
		roleShaolin.transform.parent = shaolinParent;
		roleShaolin.transform.localPosition = Vector3.zero;
		roleShaolin.transform.localScale = Vector3.one;
		roleShaolin.transform.localRotation = Quaternion.identity;
		
		GameObject roleBaihua = DressUp_Mgr.Instance().CreateAdvancedFixModel(2);
		roleBaihua.transform.parent = baihuaParent;
		roleBaihua.transform.localPosition = Vector3.zero;
		roleBaihua.transform.localScale = Vector3.one;
		roleBaihua.transform.localRotation = Quaternion.identity;
		
		GameObject rolePenglai = DressUp_Mgr.Instance().CreateAdvancedFixModel(3);
		rolePenglai.transform.parent = penglaiParent;
		rolePenglai.transform.localPosition = Vector3.zero;
		rolePenglai.transform.localScale = Vector3.one;
		rolePenglai.transform.localRotation = Quaternion.identity;
		
		GameObject roleZhongnan = DressUp_Mgr.Instance().CreateAdvancedFixModel(4);
		roleZhongnan.transform.parent = zhongnanParent;
		roleZhongnan.transform.localPosition = Vector3.zero;
		roleZhongnan.transform.localScale = Vector3.one;
		roleZhongnan.transform.localRotation = Quaternion.identity;
		
		// roleList order (indices 0 to 3) must match the carousel index passed to ChangedChoose.
		roleList.Add (shaolinParent.gameObject);
		roleList.Add (baihuaParent.gameObject);
		roleList.Add (penglaiParent.gameObject);
		roleList.Add (zhongnanParent.gameObject);
		
		
		myScrollArgs.SetCallbackFunc(ChangedChoose);
		// Applies the carousel's starting index once, since the callback fires only on later
		// changes.
		ChangedChoose (myScrollArgs.list_currentIndex);
	}
	
	private void ChangedChoose(int index){
		curChooseRoleIndex = index;
		for(int i=0; i<roleList.Count; i++){
			if(i == index){
				// Only the chosen model's first child is put on layer "3DPlayer"; all others go to
				// "Water".
				roleList[i].transform.GetChild(0).gameObject.layer = LayerMask.NameToLayer("3DPlayer");
			}else{
				roleList[i].transform.GetChild(0).gameObject.layer = LayerMask.NameToLayer("Water");
			}
		}
		
		ChangeCampDes (index+1);
		campName.text = roleAttributeList[index].campString;
		// Each slider shows its stat's share of the four-stat sum: with 3, 2, 3, 2 the sum is 10
		// and lidao shows 0.3.
		lidao.sliderValue = (float)roleAttributeList[index].lidao/(float)(roleAttributeList[index].lidao+roleAttributeList[index].neili+roleAttributeList[index].shenfa+roleAttributeList[index].jingu);
		neili.sliderValue = (float)roleAttributeList[index].neili/(float)(roleAttributeList[index].lidao+roleAttributeList[index].neili+roleAttributeList[index].shenfa+roleAttributeList[index].jingu);
		shenfa.sliderValue = (float)roleAttributeList[index].shenfa/(float)(roleAttributeList[index].lidao+roleAttributeList[index].neili+roleAttributeList[index].shenfa+roleAttributeList[index].jingu);
		jingu.sliderValue = (float)roleAttributeList[index].jingu/(float)(roleAttributeList[index].lidao+roleAttributeList[index].neili+roleAttributeList[index].shenfa+roleAttributeList[index].jingu);

		RandomRoleName ();

		Debug.Log("Choosed:"+index);
	}
	
	public void RandomRoleName(){

		createRoleNameLabel.text = RandomSurName() + RandomName ();
	}
	
	/// <summary>
	/// Each line is split on tab or carriage return; three columns fill surname, male and female
	/// lists, and shorter lines fill only the leading lists, so the lists can differ in length.
	/// </summary>
	private void ReadRandomNameInitis(){
		TextAsset text = Resources.Load("randomName") as TextAsset;
		
		char[] delimiterChars = { '\n' };
		char[] innerChars = { '\r','\t' };
		string[] textArray = text.text.Split(delimiterChars,System.StringSplitOptions.RemoveEmptyEntries);
		string[] innerArray;
		
		foreach(string str in textArray){
			innerArray = str.Split(innerChars,System.StringSplitOptions.RemoveEmptyEntries);
			if(innerArray.Length == 3){
				surName.Add(innerArray[0]);
				menName.Add(innerArray[1]);
				womenName.Add (innerArray[2]);
			}else if(innerArray.Length == 2){
				surName.Add(innerArray[0]);
				menName.Add(innerArray[1]);
			}else if(innerArray.Length == 1){
				surName.Add(innerArray[0]);
			}
		}
	}
	
	private string RandomName(){
		string name = string.Empty;
		// Integer Random.Range excludes the upper bound, so count is 1 or 2 given-name parts.
		int count = Random.Range (1, 3);
		// Carousel indices 0 and 3 draw from the male list, 1 and 2 from the female list.
		if(curChooseRoleIndex == 0 || curChooseRoleIndex == 3){
			int i = Random.Range (0, menName.Count);
			name += menName [i];
			if(count == 2){
				i = Random.Range (0, menName.Count);
				name += menName [i];
			}
		}else{
			int i = Random.Range (0, womenName.Count);
			name += womenName[i];
			if(count == 2){
				i = Random.Range (0, womenName.Count);
				name += womenName[i];
			}
		}
		return name;
	}
	
	private string RandomSurName(){
		string name = string.Empty;
		int i = Random.Range (0, surName.Count);
		name += surName [i];
		return name;
	}

	public void SetMyRoleList(List<EasyPlayerInfor> myRoles){
		this.myRoles = myRoles;
	}

	/// <summary>
	/// Detaching each child before Destroy takes it out of the hierarchy at once, so GetChild(0)
	/// reaches the next one on every pass.
	/// </summary>
	private void DeleteMyModel(){
		int childCount = myModelParent.childCount;
		
		for (int i = 0; i < childCount; ++i) {
			Transform uiItem = myModelParent.GetChild(0);
			uiItem.parent = null;
			Destroy(uiItem.gameObject);
		}
	}

	private void ShowMyRoles(){
		for (int i = 0; i < myRoles.Count; i++) {
			GameObject go = DressUp_Mgr.Instance().CreateEasyEquipedModel(myRoles[i]);
			// Model and grid item both carry the list position as their name; ChangeMyRole,
			// DeleteMyRole and GetSelectedRoleIndex parse it back.
			go.name = i.ToString();
			go.transform.parent = myModelParent;
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;
			// All models start hidden; ChangeMyRole activates exactly one.
			go.SetActive(false);

			GameObject item = Instantiate(itemPrefab) as GameObject;
			item.transform.parent = itemGrid.transform;
			item.SetActive(true);
			item.name = i.ToString();
			item.transform.localPosition = Vector3.zero;
			item.transform.localScale = Vector3.one;
			item.transform.FindChild("Head").GetComponent<UISprite>().spriteName = myRoles[i].camp.ToString();
			item.transform.FindChild("Level").GetComponent<UILabel>().text = "Lv."+myRoles[i].level;
			item.transform.FindChild("Name").GetComponent<UILabel>().text = myRoles[i].name;
			item.name = i.ToString();
		}

		itemGrid.Reposition();
		itemGrid.GetComponent<UIDraggablePanel> ().ResetPosition ();
	}

	/// <summary>
	/// Grid item handler: the item's name is its index in myRoles.
	/// </summary>
	private void ChangeMyRole(GameObject src){
		int index = int.Parse(src.name);
		ChangeMyRole (index);
	}

	private void ChangeMyRole(int index){

		// Selecting the role already shown does nothing, which also skips refreshing the camp
		// text.
		if(myModelParent.FindChild(index.ToString()).gameObject.activeSelf){
			return;
		}

		ChangeCampDes (myRoles [index].camp);
		
		for (int i = 0; i < myRoles.Count; i++) {
			myModelParent.GetChild(i).gameObject.SetActive(false);
		}
		
		myModelParent.FindChild(index.ToString()).gameObject.SetActive(true);
	}

	private void DeleteMyRole(GameObject src){
		// The delete button must be a direct child of the grid item, whose name is the role index.
		curDeleteRoleIndex = int.Parse (src.transform.parent.name);
		doDeleteInput.label.text = "输入“删除”";

		deleteDialog.SetActive (true);
	}

	private void CancelDeleteMyRole(){
		deleteDialog.SetActive (false);
	}

	private void DoDeleteMyRole(){

		// Only the exact confirmation word sends a delete; anything else resets the field to the
		// prompt.
		if(doDeleteInput.label.text != "删除"){
			doDeleteInput.label.text = "输入“删除”";
			return;
		}

		Person_RequestServer.DeleteRole (myRoles[curDeleteRoleIndex].roleId);
	}

	/// <summary>
	/// Returns the index parsed from the first active model, or 0 when none is active.
	/// </summary>
	private int GetSelectedRoleIndex(){

		GameObject go;
		for (int i = 0; i < myRoles.Count; ++i) {
			go = myModelParent.GetChild(i).gameObject;
			if(go.activeSelf){
				return int.Parse(go.name);
			}
		}

		return 0;
	}

	/// <summary>
	/// Removes the role with this roleId from myRoles, if present, and closes the delete dialog.
	/// </summary>
	public void RefreshMyRoles(long roleId){

		CancelDeleteMyRole ();

		for (int i = 0; i < myRoles.Count; ++i) {
			if(myRoles[i].roleId == roleId){
				myRoles.RemoveAt(i);
				break;
			}
		}

		if (myRoles.Count == 0) {
			BackFromCreateRole();
			return;
		}else{
			// Models and items are rebuilt from scratch because their names are positions in
			// myRoles, which shift after a removal; selection then resets to the first role.
			DeleteMyModel();
			
			int childCount = itemGrid.transform.childCount;
			
			for (int i = 0; i < childCount; ++i) {
				Transform item = itemGrid.transform.GetChild(0);
				item.parent = null;
				Destroy(item.gameObject);
			}
			
			ShowMyRoles();
			ChangeMyRole(0);
		}
	}
}

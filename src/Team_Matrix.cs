/*
 * One clickable formation button among siblings that share a Team_MatrixInitis. Start registers it
 * with Team_SlotMgr and shows it pressed when its object name matches the saved formation index.
 * OnClick resets every sibling's sprite, presses this one, rebuilds the formation display through
 * CreateMatrix and reports the change to the server. Without a team, the local player's single
 * Team_Dat is rebuilt with the slot carried over from the old formation; with a team, only the
 * leader may switch.
 */
using UnityEngine;

public class Team_Matrix : MonoBehaviour {

	
	public Transform Matrix;
	public GameObject parentObj;
	public int[] Indexs;
	public int matrixID;

	public Team_MatrixInitis matrixInitis;

	private static Transform SelectMatrix=null;

	public UILabel desLabel;
	public string describle;
	public UISprite sprite;
    public string spriteDownName;
	private string spriteUpName;

    void OnClick()
    {
        if(!Team_Mgr.Instance().CanOperate())
        {
            return;
        }
        if (PlayerPrototypeManage.getInstance().IsWaitingPartyDungeont())
        {
            MyUI_SceneMgr.Instance().OpenUI(EMessageType.Tishi, "组队地下城申请中,无法执行此操作");
            return;
        }

        // Shared click lock: once it is set, clicks on any sibling are ignored until
        // Team_MatrixInitis.Update clears it after two seconds.
        if (matrixInitis.isTiming) return;
        matrixInitis.isTiming = true;
        //重置所有的状态
        Team_Matrix[] ms = transform.parent.GetComponentsInChildren<Team_Matrix>();
        for (int i = 0; i < ms.Length; i++)
        {
            ms[i].ResetClickState();
        }

        sprite.spriteName = spriteDownName;
        if (!Team_Mgr.Instance().IsHaveTeam())
        {

            GameObject instanceObj = CreateMatrix();
            // Nothing else happens when CreateMatrix returns null.
            if (instanceObj != null)
            {
                Team_Mgr.Instance().Clear();
                Team_Dat temp = new Team_Dat();
                temp.iconAtlas = MyUI_SceneMgr.Instance().GetHeadAtlas();
                temp.iconName = Person_RoleInfo.Instance().camp.ToString();
                temp.matrixID = matrixID;
                // Finds the saved slot's position in the old formation's Indexs and takes the same
                // position here; if the old formation lists 1, 3, 5, 7 and the saved slot is 5,
                // position 2 picks this formation's Indexs[2].
                int index = matrixInitis.GetPosition(Team_Mgr.Instance().GetMatrixIndex(), Team_Mgr.Instance().GetMatrixPosition());
                // GetPosition returns -1 when the saved position is not among the old formation's
                // slots; the player then takes this formation's first slot.
                int slot = index >= 0 ? Indexs[index] : Indexs[0];
                //当前id
                temp.MemId = Person_RoleInfo.Instance().Id;
                temp.Slot = slot;
                temp.name = Person_RoleInfo.Instance().name;
                temp.level = Person_RoleInfo.Instance().level;
                temp.clamp = Person_RoleInfo.Instance().camp;
                temp.isLeader = 1;
                Team_Mgr.Instance().SetMatrixIndex(matrixID);
                // Saving the new index and slot lets the next switch, and InitisNoTeam, start from
                // this choice.
                Team_Mgr.Instance().SetMatrixPosition(slot);
                Team_Mgr.Instance().SaveData(temp);
                Team_SendMessage.ChangeMatrix((byte)matrixID);
            }
        }
        else
        {   
            if(Team_Mgr.Instance().IsLeader())
            {
                CreateMatrix();
                Team_SendMessage.ChangeMatrix((byte)matrixID);
            }
        }
    }

    /// <summary>
    /// 设置被点击
    /// </summary>
    public void SetDownState()
    {
        sprite.spriteName = spriteDownName;
        // Looks up the button registered for this matrixID and builds its formation.
        Team_Matrix matrix  = Team_SlotMgr.Instance().GetMatrix(matrixID);
        if(matrix!=null)
            matrix.CreateMatrix();      
    }


    public GameObject CreateMatrix()
    {
        GameObject obj = null;
        // A new instance is built only when this transform is not the recorded selection, after
        // Team_SlotMgr's current one is destroyed; the label updates either way, and null is
        // returned when nothing was built.
        if ( SelectMatrix!= transform)
        {
            Team_SlotMgr.Instance().DestroyMatrix();
            obj =  NGUITools.AddChild(parentObj, Matrix.gameObject);
            Team_SlotMgr.Instance().SaveMatrix(obj.transform);
        }
        desLabel.text = describle;
        return obj;
    }

    public void InitisNoTeam()
    {
        GameObject instanceObj = CreateMatrix();
        if (instanceObj != null)
        {
            Team_Mgr.Instance().Clear();

            Team_Dat temp = new Team_Dat();
            temp.iconAtlas = MyUI_SceneMgr.Instance().GetHeadAtlas();
            temp.iconName = Person_RoleInfo.Instance().camp.ToString();
            // Unlike OnClick, formation and slot come from Team_Mgr's saved values, not from this
            // button's matrixID.
            temp.matrixID = Team_Mgr.Instance().GetMatrixIndex();
            temp.Slot = Team_Mgr.Instance().GetMatrixPosition();
            temp.MemId = Person_RoleInfo.Instance().Id;
            temp.name = Person_RoleInfo.Instance().name;
            temp.level = Person_RoleInfo.Instance().level;
            temp.clamp = Person_RoleInfo.Instance().camp;
            temp.isLeader = 1;
            Team_Mgr.Instance().SaveData(temp);
        }
    }

    public void InitisHasTeam()
    {
        GameObject instanceObj = CreateMatrix();
        if (instanceObj != null)
        {
            Team_Dat[] temp = Team_Mgr.Instance().GetTeamDatas();
            foreach (Team_Dat dat in temp)
            {
                // The array is a copy, but its Team_Dat entries are shared with Team_Mgr, so this
                // sets the atlas on the stored data.
                dat.iconAtlas = MyUI_SceneMgr.Instance().GetHeadAtlas();
            }
        }
    }

	void Start()
    {
        Team_SlotMgr.Instance().RegisterMatrix(this);
        // Captured before SetDownState changes the sprite, so ResetClickState can restore the
        // unpressed look; a saved index of 3 matches the object named Grid3.
        spriteUpName = sprite.spriteName;
        if(("Grid"+Team_Mgr.Instance().GetMatrixIndex()) == gameObject.name)
        {
            SetDownState();
        }
	}


    public void ResetClickState()
    {
        sprite.spriteName = spriteUpName;
           
    }
}

/*
 * Fills one row of a team list with a player's name, role text and level, and reports clicks to
 * the Team_ListParent on its parent transform by role id. A row whose role text is "队长" turns its
 * labels yellow.
 */
using UnityEngine;

public class Team_ListItem : MonoBehaviour {
    public int id;

    public UILabel  m_level;
    public UILabel  m_name;
    public UILabel m_numberText;

    public UISlicedSprite m_head;
    UIAtlas atlas;

    long m_playerID;
    bool bselect;
    Team_ListParent listParent;

    /// <summary>
    /// The parent's Team_ListParent is fetched here, so a click before Start has a null listParent.
    /// </summary>
    void Start()
    {
        listParent = transform.parent.GetComponent<Team_ListParent>();
        atlas = MyUI_SceneMgr.Instance().GetHeadAtlas();
        m_head.atlas = atlas;
    }
    void OnClick()
    {
        listParent.SelectItem(m_playerID);
    }
    /// <summary>
    /// This overload also stores the row index, and it picks the head sprite by level number, e.g.
    /// level 30 gives sprite "30".
    /// </summary>
    public void SetPlayerInfo(string name, string text,int level,int index,long playerID)
    {
        m_name.text = name;
        m_numberText.text = text;
        m_level.text = level + "级";
        id = index;
        m_playerID=playerID;

        m_head.spriteName = level + "";
		if(text=="队长")
		{
            m_name.effectColor = Color.yellow;
            m_name.color = Color.yellow;
            m_numberText.effectColor = Color.yellow;
            m_numberText.color = Color.yellow;
            m_level.effectColor = Color.yellow;
            m_level.color = Color.yellow;
		}
    }
    /// <summary>
    /// This overload picks the head sprite by camp number instead and leaves id unchanged.
    /// </summary>
    public void SetPlayerInfo(string name, string text, int level,long playerID,int camp)
    {
        m_name.text = name;
        m_numberText.text = text;
        m_level.text = level + "级";
        m_playerID = playerID;

        m_head.spriteName = camp + "";
		if(text=="队长")
		{
            m_name.effectColor = Color.yellow;
            m_name.color = Color.yellow;
            m_numberText.effectColor = Color.yellow;
            m_numberText.color = Color.yellow;
            m_level.effectColor = Color.yellow;
            m_level.color = Color.yellow;
		}
    }
    public void SetID(int index)
    {
        id = index;
    }

    public long GetRoleID()
    {
        return m_playerID;
    }

    public void SetNumberText(string text)
    {
        m_numberText.text = text;
    }

    public void SetSelect(bool se)
    {
        bselect = se;
    }

    public bool IsSelect()
    {
        return bselect;
    }
}

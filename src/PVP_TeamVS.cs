using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Match table of the team arena. PVP_Server's MatchTeams fills it in two lists: the teams, each
/// named after its captain and numbered from 1, and the score rows; then the rows are built.
/// </summary>
public class PVP_TeamVS : MonoBehaviour
{
	public UIGrid teamGrid;
	public GameObject teamPrefab;			//子节点 number, name
	public UIGrid teamMemberGrid;
	public GameObject teamMemberPrefab;		//子节点 number, name, score
	public UILabel stageLabel;
	public UILabel seasonLabel;

	private List<byte> teamNumbers = new List<byte>();
	private List<long> captainIds = new List<long>();
	private List<string> captainNames = new List<string>();

	private List<byte> memberTeamIds = new List<byte>();
	private List<string> memberTeamNames = new List<string>();
	private List<byte> memberTeamScores = new List<byte>();

	private static PVP_TeamVS mInstance;

	public static PVP_TeamVS Instance()
	{
		return mInstance;
	}

	void Awake()
	{
		mInstance = this;
	}

	void OnDestroy()
	{
		mInstance = null;
	}

	/// <summary>
	/// Forgets both lists and removes the rows built from them.
	/// </summary>
	public void Clean()
	{
		teamNumbers.Clear();
		captainIds.Clear();
		captainNames.Clear();
		memberTeamIds.Clear();
		memberTeamNames.Clear();
		memberTeamScores.Clear();

		ClearGrid(teamGrid);
		ClearGrid(teamMemberGrid);
	}

	public void AddIteam(byte teamNumber, long captainId, string captainName)
	{
		teamNumbers.Add(teamNumber);
		captainIds.Add(captainId);
		captainNames.Add(captainName);
	}

	public void AddTeamMemberItem(byte teamID, string teamName, byte teamScore)
	{
		memberTeamIds.Add(teamID);
		memberTeamNames.Add(teamName);
		memberTeamScores.Add(teamScore);
	}

	public void SetStage(byte stage)
	{
		stageLabel.text = "第" + stage + "轮";
	}

	public void SetSeason(short season)
	{
		seasonLabel.text = "第" + season + "赛季";
	}

	public void CreateTeamItem()
	{
		for (int i = 0; i < teamNumbers.Count; i++)
		{
			GameObject item = NGUITools.AddChild(teamGrid.gameObject, teamPrefab);
			SetLabel(item, "number", teamNumbers[i].ToString());
			SetLabel(item, "name", captainNames[i]);
		}
		teamGrid.repositionNow = true;
	}

	public void CreateTeamMemberItem()
	{
		for (int i = 0; i < memberTeamIds.Count; i++)
		{
			GameObject item = NGUITools.AddChild(teamMemberGrid.gameObject, teamMemberPrefab);
			SetLabel(item, "number", memberTeamIds[i].ToString());
			SetLabel(item, "name", memberTeamNames[i]);
			SetLabel(item, "score", memberTeamScores[i].ToString());
		}
		teamMemberGrid.repositionNow = true;
	}

	/// <summary>
	/// Bet records name a team by its captain's id, narrowed to int as AddRecord keeps it. An
	/// unknown id gives an empty name.
	/// </summary>
	public string GetTeamNameByID(int id)
	{
		for (int i = 0; i < captainIds.Count; i++)
		{
			if ((int)captainIds[i] == id)
			{
				return captainNames[i];
			}
		}
		return String.Empty;
	}

	void SetLabel(GameObject item, string childName, string text)
	{
		Transform child = item.transform.Find(childName);
		if (child != null)
		{
			UILabel label = child.GetComponent<UILabel>();
			if (label != null)
			{
				label.text = text;
			}
		}
	}

	void ClearGrid(UIGrid grid)
	{
		// Unparented first so the grid no longer counts the rows before Destroy takes effect.
		while (grid.transform.childCount > 0)
		{
			Transform row = grid.transform.GetChild(0);
			row.parent = null;
			Destroy(row.gameObject);
		}
	}
}

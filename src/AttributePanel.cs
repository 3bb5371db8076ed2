/*
 * Shows the player's attributes as rows and animates the panel between a short and a tall height.
 * refrushUI clears the old rows and fills them from Person_RoleInfo, using one template for base
 * stats and one for detail stats. switchPanel flips isDetail and starts a repeating tick that
 * eases distance toward detailPos or basePos. The distance setter turns each step into the
 * background's y scale and the content's y position.
 */
using UnityEngine;
using System.Collections.Generic;

public class AttributePanel : MonoBehaviour
{
	public float basePos;
	public float detailPos = 330;
	public GameObject bg;
	public GameObject content;
	public GameObject itemHost;
	public GameObject itemHostDetail;
	public UILabel l_desc;
	bool isDetail = false;

	/// <summary>
	/// Holds the clones made by addAttribute. The two templates are not in this list, so clear
	/// hides them instead of destroying them.
	/// </summary>
	List<GameObject> tempItems = new List<GameObject>();

	void OnEnable()
	{
		// This goes through the setter, so each enable puts the panel back at height 220. isDetail
		// keeps its last value.
		distance = 0;
	}

	void switchPanel()
	{
		isDetail = !isDetail;
		l_desc.text = isDetail? "[009900]-----------------------------" : "[009900]点击查看详细属性";
		// The check stops a second toggle during the animation from starting another repeat; the
		// running tick just picks up the new target.
		if (!IsInvoking("_doSwitch"))
			InvokeRepeating("_doSwitch", 0, 0.03f);
	}

	void _doSwitch()
	{
		float dis = 0f;
		if (isDetail)
			dis = detailPos - distance;
		else
			dis = basePos - distance;

		// Each tick moves 20% of the remaining gap, e.g. 0 toward 330 goes 66, 118.8, 161.0 and so
		// on; within 0.1 it snaps to the target and stops repeating.
		if (Mathf.Abs(dis) < 0.1f)
		{
			distance = isDetail? detailPos : basePos;
			CancelInvoke("_doSwitch");
		}
		else
		{
			distance += dis * 0.2f;
		}
	}

	float _distance;
	float distance
	{
		get
		{
			return _distance;
		}
		set
		{
			_distance = value;
			float bias = 220f;
			float maxHeight = 530;
			// Height is distance plus 220, capped at 530: distance 0 gives 220, and distance 330
			// gives 530 instead of 550.
			float h = Mathf.Min(_distance + bias, maxHeight);
			Vector3 scale = bg.transform.localScale;
			scale.y = h;
			bg.transform.localScale = scale;

			Vector3 pos = content.transform.localPosition;
			pos.y = h;
			content.transform.localPosition = pos;
		}
	}

	void addAttribute(string name, string nValue, bool isDetail = false)
	{
		GameObject go = isDetail? itemHostDetail : itemHost;

		GameObject getItem = null;
		// An inactive template becomes the first row itself. Later rows are clones placed under
		// the same parent with its local transform, and the parent's UIGrid is then repositioned.
		if(!go.activeSelf)
		{
			getItem = go;
			go.SetActive(true);
		}
		else
		{
			getItem = Object.Instantiate(go) as GameObject;
			getItem.transform.parent = go.transform.parent;
			getItem.transform.localPosition = go.transform.localPosition;
			getItem.transform.localRotation = go.transform.localRotation;
			getItem.transform.localScale = go.transform.localScale;
			
			tempItems.Add(getItem);
			
			go.transform.parent.GetComponent<UIGrid>().Reposition();
		}
		
		UILabel[] labs = getItem.GetComponentsInChildren<UILabel>();
		for(int n = 0; n < labs.Length; n++)
		{
			// Only child labels named "name" and "value" are filled; other labels in the row are
			// left as they are.
			switch(labs[n].name)
			{
			case "name":
				labs[n].text = name;
				break;
			case "value":
				labs[n].text = nValue;
				break;
			}
		}
	}

	void clear()
	{
		itemHost.SetActive(false);
		itemHostDetail.SetActive(false);
		
		for(int i = 0; i < tempItems.Count; i++)
		{
			// Detaching takes the clone out of the grid's children at once, since Destroy only
			// removes it at the end of the frame.
			tempItems[i].transform.parent = null;
			Destroy(tempItems[i]);
		}
		tempItems.Clear();
	}

	public void refrushUI()
	{
		// This must run first: it deactivates the templates so each host's first addAttribute
		// reuses its template, and rows don't pile up across refreshes.
		clear();
		
		Person_RoleInfo roleInfo = Person_RoleInfo.Instance();
		
		addAttribute("精       力:", roleInfo.ernergy.ToString());
		addAttribute("外功攻击:", (roleInfo.outAttack + roleInfo.outAttackAddition).ToString());
		addAttribute("内功攻击:", (roleInfo.inAttack + roleInfo.inAttackAddition).ToString());
		addAttribute("外功防御:", (roleInfo.outDefence + roleInfo.outDefenceAddition).ToString());
		addAttribute("内功防御:", (roleInfo.inDefence + roleInfo.inDefenceAddition).ToString());
		addAttribute("气       血:", (roleInfo.maxHP + roleInfo.maxHPAddition).ToString());
		
		addAttribute("力       道:", (roleInfo.force + roleInfo.forceAddition).ToString(), true);
		addAttribute("内       力:", (roleInfo.inforce + roleInfo.inforceAddition).ToString(), true);
		addAttribute("筋       骨:", (roleInfo.endurance + roleInfo.enduranceAddition).ToString(), true);
		addAttribute("身       法:", (roleInfo.agility + roleInfo.agilityAddition).ToString(), true);
		// The four rate rows append a colored percentage that GlobalFunc computes from the base
		// value and its addition.
		addAttribute("命  中  值:", (roleInfo.hitRate + roleInfo.hitRateAddition).ToString() + " [9c673e](" + GlobalFunc.caculateMingzhongRateValue(roleInfo.hitRate, roleInfo.hitRateAddition) + "%)", true);
		addAttribute("闪  避  值:", (roleInfo.duckRate + roleInfo.duckRateAddition).ToString() + " [9c673e](" + GlobalFunc.caculateShanbiRateValue(roleInfo.duckRate, roleInfo.duckRateAddition) + "%)", true);
		addAttribute("暴  击  值:", (roleInfo.volienceRate + roleInfo.volienceRateAddition).ToString() + " [9c673e](" + GlobalFunc.caculateBaojiRateValue(roleInfo.volienceRate, roleInfo.volienceRateAddition) + "%)", true);
		addAttribute("免  爆  值:", (roleInfo.avoid + roleInfo.avoidAddition).ToString() + " [9c673e](" + GlobalFunc.caculateMianbaoRateValue(roleInfo.avoid, roleInfo.avoidAddition) + "%)", true);
	}
}

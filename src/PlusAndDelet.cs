/*
 * Adds or subtracts baseNumber from the label's integer on click, and writes the result only when
 * it stays above zero.
 */
using UnityEngine;

public class PlusAndDelet : MonoBehaviour {
	public bool isPlus;
	public int baseNumber;
	public UILabel changeTxt;
	// Use this for initialization
	void Start () {
	
	}

	private void OnClick()
	{
		// int.Parse throws if the label does not hold an integer.
		int number = int.Parse(changeTxt.text);
		if(isPlus)
		{
			number += baseNumber;
		}
		else
		{
			number -= baseNumber;
		}

		if(number > 0)
		{
			changeTxt.text = number.ToString();
		}
	}
}

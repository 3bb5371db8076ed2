/*
 * Shows or hides runeWords and its children on each click of this object, starting hidden.
 */
using UnityEngine;


public class ShowRuneWords : MonoBehaviour
{
    public GameObject runeWords ;
    private bool ifShow ;
	// Use this for initialization
	void Start ()
	{
        ifShow = false;
        runeWords.SetActiveRecursively(ifShow);
	}

    void OnClick()
    {
        ifShow = !ifShow;
        runeWords.SetActiveRecursively(ifShow);
    }
} 

/*
 * Steps through a fixed array of dialog lines, one per click. Each line is shown with a freshly
 * added typewriter effect at ten characters per second.
 */
using UnityEngine;

public class Task_Dialog : MonoBehaviour {
    int index = 0;
    public UILabel DialogText;
    string[] npcText = new string[]{
        "你好,呵呵", "我是李明","我有一把", "呵呵呵呵呵呵呵呵好", "好贵啊,我太二了,今天没带钱", 
        "杀怪晒怪杀怪晒怪杀怪晒怪杀怪晒怪杀怪晒怪杀怪晒怪杀怪晒怪",
        "你好,呵呵", "我是李明二", "呵呵呵呵呵呵呵呵好", "好贵啊,我太二了,今天没带钱", 
        "杀怪晒怪杀怪晒怪杀怪晒怪杀怪晒怪杀怪晒怪杀怪晒怪杀怪晒怪"
    };

	// Use this for initialization
	void Start () {
        OnClick();
	}

    void OnClick()
    {
        if (index < npcText.Length)
        {
            DialogText.text = npcText[index];
            TypewriterEffect te = DialogText.GetComponent<TypewriterEffect>();
            // Replacing the effect component restarts the typing animation for the new text.
            if (te != null)
                Destroy(te);
            te = DialogText.gameObject.AddComponent<TypewriterEffect>();
            te.charsPerSecond = 10;
        }
        // index keeps growing past the end, so later clicks leave the last line in place.
        index++;
    }
}

using UnityEngine;

/// <summary>
/// Sits beside a dialog label; MyTypewriterEffect sets speakFinish when the whole line is shown
/// and PVE_Dialog clears it when it starts the next line.
/// </summary>
public class SpeakFinish : MonoBehaviour {

	public bool speakFinish = false;
}

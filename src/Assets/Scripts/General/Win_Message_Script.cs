using UnityEngine;

/*
 * This class calculates how many cannaries were gathered and picks an
 * appropriate Victory message to display to the player.
 */

public class Win_Message_Script : MonoBehaviour {

	#region -- Variables --

	public string[] allCannaries;	// for if the player collects all the cannaries 
	public string[] mostCannaries;	// for if the player collects some of the cannaries
	public string[] noCannaries;	// for if the player doesn't collect any cannaries

	private string[] winTextSelection;	// The container for one of the previously declared arrays to randomly pick a winMessage from

	#endregion

	// Use this for initialization
	void Start () {}

	// Update is called once per frame
	void Update () {}

	/*
	 * Selects one of the above arrays and randomly shows a victory message
	 * out of it
	 * 
	 * @param: total and current cannaries
	 */
	public void Victory(int tc, int cc) {
		// Assigns the different arrays to the winTextSelection array
		// based on the count of cannaries collected
		if(tc == cc) {
			// This is tested before cc == 0, so a level with no canaries (0 of 0) gets an
			// allCannaries message.
			winTextSelection = allCannaries;
		} else if(cc == 0) {
			winTextSelection = noCannaries;
		} else {
			winTextSelection = mostCannaries;
		}

		// Chooses a random message from the winTextSelection array
		guiText.text = winTextSelection[Mathf.FloorToInt(Random.Range(0, winTextSelection.Length))];
		// The int overload of Random.Range excludes its upper bound, so the index above stays
		// inside the chosen array. That array must not be empty.
		print(guiText.text);
	}
}

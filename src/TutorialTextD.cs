using UnityEngine;

public class TutorialTextD : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
		// Needs a GUIText component on this object.
		guiText.text = "YOU CAN\nBLOCK VALVES\nWITH BARRELS";
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

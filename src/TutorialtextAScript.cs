using UnityEngine;

public class TutorialtextAScript : MonoBehaviour {
	
	private string textString;

	// Use this for initialization
	void Start () {
		textString = "HOLD\nTO ROLL";
		
		// Needs a GUIText component on this object.
		guiText.text = textString;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

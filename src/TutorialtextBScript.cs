using UnityEngine;

public class TutorialtextBScript : MonoBehaviour {
	
	private string textString;

	// Use this for initialization
	void Start () {
	
		textString = "DRAG FROM\nCOALY TO\nJUMP";
		
		// Needs a GUIText component on this object.
		guiText.text = textString;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

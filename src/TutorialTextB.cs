using UnityEngine;

public class TutorialTextB : MonoBehaviour {
	
	private string textString;

	// Use this for initialization
	void Start () {
	
		textString = "HOLD AFTER\nJUMPING FOR\nMID-AIR CONTROL";
		
		// Needs a GUIText component on this object.
		guiText.text = textString;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

using UnityEngine;

public class TutorialCardSizer : MonoBehaviour {
	
	private Vector3 tempScale;

	// Use this for initialization
	void Start () {
		tempScale = transform.localScale;
		// Matches the card to the screen aspect. x 1 on 1920x1080 gives y about 1.78.
		tempScale.y = Screen.width * tempScale.x / Screen.height;
		transform.localScale = tempScale;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

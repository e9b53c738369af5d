/*
 * Places the clock GUITexture once at start. The object's x and y are read as fractions of the
 * screen, shifted by clockPlacement pixels and made centre-relative; for example, x 0.5 on an
 * 800-wide screen with no offset gives 0.
 */
using UnityEngine;

public class PlaceTimer : MonoBehaviour {
	
	public GUITexture clockUI;
	public Vector2 clockSize;
	public Vector2 clockPlacement;
	
	// Use this for initialization
	void Start () {
		clockUI.pixelInset = new Rect(transform.position.x*Screen.width + clockPlacement.x - Screen.width/2, 
		                              transform.position.y*Screen.height + clockPlacement.y - Screen.height/2, 
		                              clockSize.x,
		                              clockSize.y);
	}
	
	// Update is called once per frame
	void Update () {
	}
}

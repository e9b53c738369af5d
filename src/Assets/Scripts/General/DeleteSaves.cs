/*
 * On each click, raycasts from the main camera. Hitting YES wipes all PlayerPrefs and loads
 * NewMenu, and hitting NO loads LevelSelect; both reset Time.timeScale to 1 before loading.
 */
using UnityEngine;

public class DeleteSaves : MonoBehaviour {
	public Collider YES;
	public Collider NO;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetMouseButtonDown(0))
		{
			Ray cameraRay = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit theHitRaycast;
			Physics.Raycast(cameraRay, out theHitRaycast);
			
			if(theHitRaycast.collider == YES)
			{
				PlayerPrefs.DeleteAll();
				Time.timeScale = 1;
				Application.LoadLevel("NewMenu");
			}else if(theHitRaycast.collider == NO)
			{
				Time.timeScale = 1;
				Application.LoadLevel("LevelSelect");
			}
		}
	}
}

/*
 * Runs the main menu. Start reads saved preferences to choose a layout with or without the
 * cinematic button. Update raycasts each left click against the button colliders while the menu is
 * still. Back and Credits switch to a scroll state, in which Scroll lerps the screen between the
 * start and credits positions each frame until it finishes and input resumes.
 */
using UnityEngine;

public class MainMenuController : MonoBehaviour {
	public GameObject theScreen;

	public Collider buttonPlay;
	public Collider buttonBack;
	public Collider buttonCredits;
	public Collider deleteEverything;
	public Collider buttonCinematic;

	int timesClickedDeletAllButton = 0;

	string loadString;

	public Vector3 playButtonPos;
	public Vector3 creditsButtonPos;

	enum menuStates{still, 
					 scrollToCredits, 
					 scrollToMain}
	menuStates currentState = menuStates.still;

	public float speed;
	float timer;

	public Vector3 startPos;
	public Vector3 creditsPos;

	public Texture noCinematicTexture;

	// Use this for initialization
	void Start () {
		loadString = PlayerPrefs.GetString("LastLevelPlayed", "FirstTime");

		// When Rewatch is unset or zero, Play and Credits move to alternate positions and the
		// cinematic option is removed.
		if(PlayerPrefs.GetInt("Rewatch", 0) == 0)
		{
			buttonPlay.transform.localPosition = playButtonPos;
			buttonCredits.transform.localPosition = creditsButtonPos;

			// Once the collider is destroyed, the buttonCinematic check in Update is false, so
			// that branch never runs.
			Destroy(buttonCinematic);
			theScreen.renderer.material.mainTexture = noCinematicTexture;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(currentState == menuStates.still)
		{
			if(Input.GetMouseButtonDown(0))
			{
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit;
				Physics.Raycast(ray, out hit);

				if(hit.collider == buttonPlay)
				{
					Begin();
				}
				else if(hit.collider == buttonBack)
				{
					currentState = menuStates.scrollToMain;
					timer = 0;
				}
				else if(hit.collider == buttonCredits)
				{
					currentState = menuStates.scrollToCredits;
					timer = 0;
				}
				else if(hit.collider == deleteEverything)
				{
					timesClickedDeletAllButton++;
					// Wiping all prefs happens on the fourth click, not the first.
					if(timesClickedDeletAllButton > 3)
					{
						PlayerPrefs.DeleteAll();
						Application.LoadLevel(Application.loadedLevel);
					}
				}
				else if(buttonCinematic && hit.collider == buttonCinematic)
				{
					Application.LoadLevel("IntroAnimatic");
				}
			}
		}
		else if(currentState == menuStates.scrollToCredits)
		{
			Scroll(startPos, creditsPos);
		}
		else
		{
			Scroll(creditsPos, startPos);
		}
	}

	void Scroll(Vector3 o, Vector3 e)
	{
		// timer runs from 0 to 1 over 1/speed seconds; with speed 0.5 the scroll takes 2 seconds.
		timer += Time.deltaTime*speed;
		theScreen.transform.position = Vector3.Lerp(o, e, timer);
		if(timer >= 1)
		{
			currentState = menuStates.still;
		}
	}

	void Begin()
	{
		// "FirstTime" is the default when no LastLevelPlayed is saved, so a fresh install goes to
		// the intro first.
		if(loadString == "FirstTime")
		{
			Application.LoadLevel("IntroAnimatic");
		}
		else
		{
			Application.LoadLevel("LevelSelect");
		}
	}
}

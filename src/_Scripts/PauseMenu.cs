/*
 * Drives a pause overlay made of GUITexture buttons. Start hides the buttons, lays them out around
 * the screen centre and applies the saved music and SFX settings; Enable shows them again. Update
 * reacts to mouse releases by testing the cursor, made relative to the screen centre, against each
 * button's pixelInset. A hit then resumes, changes scene, restarts through THE_FSM, or toggles
 * sound. SFX muting walks every AudioSource in the scene except the SoundBoard's, and both sound
 * toggles are saved to PlayerPrefs.
 */
using UnityEngine;
using System.Collections.Generic;

public class PauseMenu : MonoBehaviour {
	
	public GUITexture mainMenuButton;
	
	public GUITexture restartButton;
	public GUITexture resumeButton;
	
	public GUITexture sfxButton;
	public GUITexture musicButton;
	public Texture musicOffTexture;
	public Texture sfxOffTexture;
	public Texture musicOnTexture;
	public Texture sfxOnTexture;
	
	public Vector2 mainMenuButtonSize;
	
	public Vector2 restartButtonSize;
	public Vector2 resumeButtonSize;
	
	public Vector2 sfxButtonSize;
	public Vector2 musicButtonSize;
	
	public float ySpacing;
	public float xSoundSpacing;
	public bool buttonsEnabled;
	
	public GameObject theFSM;

	public GameObject mouseReader;
	public GameObject soundBoard;

	public bool allSfxMuted;
	private List<AudioSource> allSFX;
	private AudioSource[] allSFXTemp;

	public bool levelSelectScreen;
	
	// Use this for initialization
	void Start () {
		Disable();
		allSfxMuted = false;
		// Buttons stack upward from the centre in steps of ySpacing: main menu at 2, restart at 1,
		// resume at 0. The two sound buttons sit side by side at -1, shifted by xSoundSpacing
		// either way. The -size/2 offset centres each button horizontally.
		mainMenuButton.pixelInset= new Rect(-mainMenuButtonSize.x/2f, 2*ySpacing, mainMenuButtonSize.x, mainMenuButtonSize.y);
		if (!levelSelectScreen){
			mouseReader= GameObject.Find("Main Camera");
			soundBoard = GameObject.Find("SoundBoard");
		}else{
			// On the level select screen no SoundBoard is looked up, so soundBoard has to be set
			// in the inspector for the music and SFX code to work.
			mouseReader= GameObject.Find("HUBPlayer");
		}
		restartButton.pixelInset= new Rect(-restartButtonSize.x/2f, 1*ySpacing, restartButtonSize.x, restartButtonSize.y);
		resumeButton.pixelInset= new Rect(-resumeButtonSize.x/2f, 0*ySpacing, resumeButtonSize.x, resumeButtonSize.y);
		sfxButton.pixelInset= new Rect(-sfxButtonSize.x/2f + xSoundSpacing, -1*ySpacing, sfxButtonSize.x, sfxButtonSize.y);
		musicButton.pixelInset= new Rect(-musicButtonSize.x/2f- xSoundSpacing, -1*ySpacing, musicButtonSize.x, musicButtonSize.y);
		theFSM = GameObject.Find("THE_FSM");
		// A stored 0 means music was off. MuteMusic is sent, and the button texture and stored
		// flag are then flipped together, exactly as a click on the music button does below.
		if (PlayerPrefs.GetInt("MusicOn", 1)==0){
			soundBoard.SendMessage("MuteMusic");
			if (musicButton.texture == musicOffTexture){
				musicButton.texture=musicOnTexture;
				PlayerPrefs.SetInt("MusicOn",1);
			}else{
				musicButton.texture=musicOffTexture;
				PlayerPrefs.SetInt("MusicOn",0);
			}
		}
		if (PlayerPrefs.GetInt("SFXOn", 1)==0){
			Mute();
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetMouseButtonUp(0) && buttonsEnabled){ //if a click, not a hold 
			if(CheckInRect(Input.mousePosition, resumeButton.pixelInset)){
				mouseReader.SendMessage("UnPause");
				Disable();
			}else if(CheckInRect(Input.mousePosition, mainMenuButton.pixelInset)){
					if (levelSelectScreen){
						Application.LoadLevel("NewMenu");
						// Time.timeScale is static and carries over to the loaded scene, so it is
						// set back to 1 here.
						Time.timeScale = 1;
					}else{
						Application.LoadLevel("LevelSelect");
						Time.timeScale = 1;
					}
			}else if(CheckInRect(Input.mousePosition, restartButton.pixelInset)){
				if (levelSelectScreen){
					// On the level select screen, the restart button loads a separate scene
					// instead of restarting a level.
					Application.LoadLevel("PlayThisToDeleteAllSaves");
				}else{
					// A level restart goes through THE_FSM's playerIsDead, the same message the
					// player sends on death, and then unpauses.
					theFSM.SendMessage("playerIsDead");
					Time.timeScale = 1;
					mouseReader.SendMessage("UnPause");
					Disable();
				}
			}else if(CheckInRect(Input.mousePosition, sfxButton.pixelInset)){
				if (!allSfxMuted){ //if sfx is on
					Mute();
				}else{ //sfx off
					UnMute();
				}
			}else if (CheckInRect(Input.mousePosition, musicButton.pixelInset)){
				soundBoard.SendMessage("MuteMusic");
				if (musicButton.texture == musicOffTexture){
					musicButton.texture=musicOnTexture;
					PlayerPrefs.SetInt("MusicOn",1);
				}else{
					musicButton.texture=musicOffTexture;
					PlayerPrefs.SetInt("MusicOn",0);
				}
			}
		}
	}

	void UnMute(){
		PlayerPrefs.SetInt("SFXOn",1);
		// The list is rebuilt on every call, so sources created since the last toggle are
		// included. The SoundBoard's source is skipped, which leaves music to the music button
		// alone.
		allSFX = new List<AudioSource>();
		allSFXTemp = FindObjectsOfType(typeof (AudioSource)) as AudioSource[];
		for (int i = 0 ; i < allSFXTemp.Length; i ++){
			if (allSFXTemp[i].audio != soundBoard.audio){
				allSFX.Add(allSFXTemp[i]);
			}
		}
		for (int i=0; i< allSFX.Count; i++){
			if (allSFX[i] != soundBoard.audio) {
				allSFX[i].mute = false;
			}
		}
		allSfxMuted = false;
		sfxButton.texture = sfxOnTexture;
	}
	/// <summary>
	/// Mirror of UnMute: stores SFXOn as 0 and mutes each non-SoundBoard source that exists at call
	/// time, so sources spawned later start unmuted.
	/// </summary>
	void Mute(){
		PlayerPrefs.SetInt("SFXOn",0);
		allSFX = new List<AudioSource>();
		allSFXTemp = FindObjectsOfType(typeof (AudioSource)) as AudioSource[];
		for (int i = 0 ; i < allSFXTemp.Length; i ++){
			if (allSFXTemp[i].audio != soundBoard.audio){
				allSFX.Add(allSFXTemp[i]);
			}
		}
		for (int i=0; i< allSFX.Count; i++){
			if (allSFX[i] != soundBoard.audio) {
				allSFX[i].mute = true;
			}
		}
		allSfxMuted = true;
		sfxButton.texture = sfxOffTexture;
	}

	bool CheckInRect(Vector2 v2, Rect R){ // calc so the rect works out the same for all screen sizes

		// Input.mousePosition starts at the bottom-left corner; subtracting half the screen makes
		// it relative to the centre, like the insets. For example, on an 800x600 screen a click at
		// (410, 320) becomes (10, 20), which falls inside resume's rect. The comparisons are
		// strict, so edge pixels miss.
		v2.x = v2.x - (Screen.width/2f);
		v2.y = v2.y - (Screen.height/2f);

		if (v2.x > R.x && v2.x < R.x + R.width){
			if (v2.y > R.y && v2.y <R.y +R.height){
				return true;
			}
		}
		return false;
	}
	void Disable(){
		mainMenuButton.enabled = false;
		sfxButton.enabled = false;
		musicButton.enabled = false;
		resumeButton.enabled = false;
		restartButton.enabled = false;
		// Clearing this flag makes Update ignore clicks on the hidden buttons.
		buttonsEnabled = false;
	}
	void Enable(){
		buttonsEnabled = true;
		mainMenuButton.enabled = true;
		sfxButton.enabled = true;
		musicButton.enabled = true;
		resumeButton.enabled = true;
		restartButton.enabled = true;
	}
}

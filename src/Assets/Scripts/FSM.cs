/*
 * Runs one level's game state, driven by Update and by messages other objects send it:
 * playerIsDead, thisPillarIsBroken, LevelWon, CanaryFreed and SaveCanary. Start counts the tagged
 * canaries, lays out one empty HUD icon for each, records the player's spawn point and builds one
 * PlayerPrefs key per canary from the level name and its index. Canaries already stored as saved
 * are then removed and counted. Canaries freed during play are only queued with SaveCanary, and
 * their keys are written to PlayerPrefs when LevelWon runs. Death counts down in the dead state
 * and then reloads the scene; loadNext loads the win screen.
 */
using UnityEngine;
using System.Collections.Generic;

public class FSM : MonoBehaviour {
	
	public enum gameState
	{
		playing,
		dead,
		loading,
		reset,
		won,
		loadNext
	}
	
	public gameState currentState;
	public Texture deathTexture;
	public Texture winTexture;
	public GameObject pillarType;
	public GameObject thePlayer;
	public GameObject theCamera;
	public GameObject playerEyes;
	private Quaternion eyeRotationStore;
	public List<Vector3> brokenPillarsPosition;
	public List<Quaternion> brokenPillarsRotation;
	public List<Vector3> brokenPillarsScale;
	private int pillarNumber;
	public float howLongItTakesToDie;
	private float timeLeftOfDeath;
	public Vector3 forceAddedAtDeath;
	Vector3[] barrelPositions;
	GameObject[] barrels;
	GameObject[] burnableStuff;
	GameObject[] oil;
	GameObject[] lantern;
	Vector3[] lanternPositions;
	Quaternion[] lanternRotations;
	Vector3 spawnPoint;
	GameObject soundBoard;
	public string nextLevel;
	//canaries
	private int totalCannaries;
	private int currentCannaries;
	public Texture canaryEmpty;
	public Texture canaryFull;
	private GUITexture[] canaryGUIs;
	public GUITexture blankCanaryGUI;
	private Vector3 canaryPos;
	public float canarySpacing;
	public float canaryHeight;
	GameObject[] canaries;
	string[] canarySaveStrings;
	int totalCanariesSaved;
	List<string> canarySavStringsToStore;
	
	public AudioClip whs;
	
	
	void Start () {
		
		// Running total across all levels; it is written back only by LevelWon.
		totalCanariesSaved=PlayerPrefs.GetInt("TotalCanariesSaved",0);
		
		// This count sizes canaryGUIs, and CanaryFreed indexes that array, so it must match the
		// canaries array found later in Start.
		totalCannaries = GameObject.FindGameObjectsWithTag("Canary").Length;
		
		
		canaryGUIs = new GUITexture[totalCannaries];
		
		
		canaryPos.y=canaryHeight;
		// Centres the row of icons on 0.5; with spacing 0.1 and 3 canaries, x starts at 0.5 -
		// 0.05*2 = 0.4, giving icons at 0.4, 0.5 and 0.6.
		canaryPos.x = 0.5f - (canarySpacing/2) * (totalCannaries - 1);
		
		for (int a =0; a<totalCannaries; a++)
		{
			canaryGUIs[a] = Instantiate(blankCanaryGUI,canaryPos,Quaternion.identity) as GUITexture;
			canaryGUIs[a].texture = canaryEmpty;	
			canaryPos.x += canarySpacing;
		}
		Time.timeScale = 1;
		soundBoard = GameObject.Find ("SoundBoard");
		thePlayer = GameObject.Find("The_Player");
		pillarNumber = 0;
		spawnPoint = thePlayer.transform.position;
		theCamera = GameObject.Find("Main Camera");
		timeLeftOfDeath = howLongItTakesToDie;
		playerEyes = GameObject.Find ("The_Player_Eyes_And_Feet");
		
		canarySavStringsToStore = new List<string>();
		
		canaries = GameObject.FindGameObjectsWithTag("Canary");
		canarySaveStrings = new string[canaries.Length];
		for(int a=0; a< canaries.Length; a++)
		{
			// The key is the level name plus "Canary" plus the index, the same format
			// HubController builds when it counts caught canaries.
			canarySaveStrings[a]=Application.loadedLevelName+"Canary"+a;
		}
		// Must run after canaries and canarySaveStrings are filled, since it indexes both.
		LoadCanaries();
		
	}
	
	void Update () {
		
		if (currentState == gameState.playing)
		{
		}
		else if (currentState == gameState.dead)
		{
			// While the body tumbles, the eyes object copies the player's rotation every frame.
			playerEyes.transform.rotation = thePlayer.transform.rotation;
			timeLeftOfDeath -= Time.deltaTime;
			if (timeLeftOfDeath <= 0)
			{
				currentState = gameState.loading;
				// The timer is refilled before leaving the state, so the next death waits the full
				// howLongItTakesToDie again.
				timeLeftOfDeath = howLongItTakesToDie;
			}
		}
		else if (currentState == gameState.loading)
		{
			// Reloading the current scene re-runs Start on everything, which resets every field
			// here.
			Application.LoadLevel(Application.loadedLevel);
		}
		else if (currentState == gameState.reset)	
		{
			
			theCamera.SendMessage("UnlockCamera");
			theCamera.SendMessage("GainControl");
			// Restores the freezes that keep the player upright and on the Z plane, which
			// playerIsDead removed.
			thePlayer.rigidbody.constraints = RigidbodyConstraints.FreezeRotationX | 
				RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezePositionZ;
			thePlayer.rigidbody.velocity = new Vector3(0,0,0);
			thePlayer.SendMessage("TimeToNotBeDead",spawnPoint);
			currentState = gameState.playing;
			// Puts back the rotation captured at death in playerIsDead.
			playerEyes.transform.rotation = eyeRotationStore;
			thePlayer.transform.rotation = eyeRotationStore;
		}
		else if (currentState == gameState.won)
		{
		}
		else if(currentState == gameState.loadNext)
		{
			Application.LoadLevel ("WinScreen");
		}
		
		
	}
	
	void playerIsDead()
	{
		// Plays the extra clip on about 4% of deaths.
		if(Random.Range(0f,1f)>0.96f)
		{
			soundBoard.audio.clip = whs;
			soundBoard.audio.pitch = 1.16f;
			soundBoard.audio.loop = false;
			soundBoard.audio.Play ();
			
		}
		thePlayer.SendMessage("TurnOffFire");
		theCamera.SendMessage("LoseControl");
		// Stored here so the reset state can restore it.
		eyeRotationStore = playerEyes.transform.rotation;
		currentState = gameState.dead;
		// Freeing every constraint lets the death force below tip and spin the body.
		thePlayer.rigidbody.constraints = RigidbodyConstraints.None;
		theCamera.SendMessage("LockCamera");
		thePlayer.rigidbody.AddForce(forceAddedAtDeath);
	}
	
	void thisPillarIsBroken (Transform thePillarInQuestion)
	{
		// pillarNumber always equals the length of the three parallel lists below, and
		// resetEachPillar relies on that when it indexes them.
		pillarNumber ++;
		print("Yup");
		brokenPillarsPosition.Add(thePillarInQuestion.position);
		brokenPillarsRotation.Add(thePillarInQuestion.rotation);
		brokenPillarsScale.Add(thePillarInQuestion.localScale);
		
		
	}
	void resetEachPillar ()
	{
		for (int i = 0; i < pillarNumber; ++i)
		{
			// Spawns a fresh pillarType at each recorded position and rotation, then empties the
			// record.
			Instantiate(pillarType, brokenPillarsPosition[i] , brokenPillarsRotation[i]);
		}
		pillarNumber = 0;
		brokenPillarsPosition.Clear();
		brokenPillarsRotation.Clear();
		brokenPillarsScale.Clear();
	}

	void ResetEachBarrel ()
	{
		// barrelPositions must be filled in the same order as barrels, since both use the same
		// index.
		for (int i = 0; i < barrels.Length; ++i)
		{
			barrels[i].rigidbody.velocity = new Vector3(0,0,0);
			barrels[i].SendMessage("TurnOffFire");	
			barrels[i].transform.position = barrelPositions[i];
		}
	}

	void ResetEachOil ()
	{
		for (int i = 0; i < oil.Length; ++i)
		{
			oil[i].SendMessage("TurnOffFire");
		}
	}

	void ResetEachLantern()
	{
		for (int i = 0; i < lantern.Length; ++i)
		{
			lantern[i].transform.localRotation = lanternRotations[i];
			lantern[i].rigidbody.useGravity = false;
			lantern[i].transform.position = lanternPositions[i];
			// Unlike the player, lanterns also freeze X position, which leaves only vertical
			// movement.
			lantern[i].rigidbody.constraints = (RigidbodyConstraints.FreezeRotationX |
			                                    RigidbodyConstraints.FreezeRotationY |
			                                    RigidbodyConstraints.FreezePositionZ |
			                                    RigidbodyConstraints.FreezePositionX);
		}
	}
	
	void ResetBurnables ()
	{
		for (int i = 0; i < burnableStuff.Length; ++i)
		{
			burnableStuff[i].SendMessage("TurnOffFire");
		}
	}
	
	void LevelWon ()
	{
		// The guard skips the save while the state is won; each other state sets loadNext, which
		// the next Update turns into loading the WinScreen scene.
		if (currentState != gameState.won)
		{
			currentState = gameState.loadNext;
			for (int i = 0 ; i < canarySavStringsToStore.Count; i++)
			{
				// Only now do the canaries freed this level become saved; dying reloads the scene
				// and drops the queue.
				PlayerPrefs.SetInt (canarySavStringsToStore[i],1);
			}
			
			PlayerPrefs.SetString ("LastLevelPlayed",Application.loadedLevelName);
			PlayerPrefs.SetInt ("TotalCanariesLastLevel",canaries.Length);
			
			PlayerPrefs.SetInt ("TotalCanariesSaved",totalCanariesSaved);
			// Flushes the PlayerPrefs values to storage right away.
			PlayerPrefs.Save();
		}
		
	}
	
	public void CanaryFreed()
	{
		// Icons fill left to right in call order, whichever canary was freed; more calls than
		// there are canaries would index past the end of canaryGUIs.
		canaryGUIs[currentCannaries].texture = canaryFull;
		currentCannaries++;
		totalCanariesSaved++;
	}
	public void SaveCanary(GameObject c)
	{
		// find the index of this c, and search the save strings for it
		for (int i=0; i<canaries.Length; i++)
		{
			if (canaries[i]==c)
			{
				// Matches by object reference; calling twice for the same canary queues its key
				// twice, which only rewrites the same value 1.
				canarySavStringsToStore.Add(canarySaveStrings[i]);			
			}
		}
		// Add that save string to a list of canaries saved this level to be saved when level won.
	}
	/// <summary>
	/// Canaries saved in an earlier win are destroyed and shown as full icons at load time.
	/// </summary>
	void LoadCanaries()
	{
		for(int i=0; i<canaries.Length; i++)
		{
			if (PlayerPrefs.GetInt(canarySaveStrings[i],0)==1)
			{
				Destroy(canaries[i]);
				CanaryFreed();
				totalCanariesSaved--; // already in the saved total
			}
		}
	}
}

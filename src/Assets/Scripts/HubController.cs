/*
 * Runs the level-select hub. The player spins the hub by dragging sideways and enters a level by
 * pressing and releasing on the same open door. Start counts caught canaries per level from
 * PlayerPrefs keys, opens doors whose thresholds the total meets and keeps only as many display
 * canaries per level as were caught. Update either plays the door transition (fade to black,
 * camera glide, then scene load) or turns mouse or first-touch input into start, middle and end
 * phases. A pause button stops Update until UnPause is received.
 */
using UnityEngine;

public class HubController : MonoBehaviour 
{
	bool mobileBuild;
	
	public float rotateSpeed;
	private float currentRotSpeed;
	private float rotationInput;
	private float rotationInputDelta;
	private float lastRotationInput;
	public float slowRotDownSpeed;
	
	public GameObject[] openDoorMeshes;
	public GameObject[] closedDoorMeshes;
	public int[] howManyToCollectForEachDoor;
	int canariesCaught;
	public int[] canariesInEachLevel;
	
	enum hubStates
	{
		slecting,
		entreing
	}
	hubStates currentState;
	
	public float maxSpeedSelectingWorksAt;
	
	enum touchType
	{
		none,
		start,
		middle,
		end
	}
	
	string[][] loadStrings;
	int[] canariesCaughtEachLevel;
	public string[] levelNames;
	
	public float radiusOfArea;
	
	bool thisIsADoorClickNotAStop;
	
	public GameObject[] canaries0;
	public GameObject[] canaries1;
	public GameObject[] canaries2;
	public GameObject[] canaries3;
	public GameObject[] canaries4;
	public GameObject[] canaries5;
	public GameObject[] canaries6;
	public GameObject[] canaries7;
	public GameObject[] canaries8;
	public GameObject[] canaries9;
	
	bool movingTowardsDoor;
	string loadThis;
	public float moveSpeed;
	public float moveTime;
	float moveClock;
	public GUITexture blackout;
	public float blackoutSpeed;
	Color tempCol;
	Vector3 tempPos;
	Vector3 moveTarget;
	Vector3 startRot;
	Vector3 startPos;
	public Transform theCamera;
	public Transform[] moveTargets;
	
	
	Collider doorCursorOnAtSwiprStart;
	touchType currentTouch = touchType.none;
	
	bool paused;
	public GUITexture pauseButton;
	public Vector2 pauseButtonSize;
	public GameObject pauseGroup;
	
	void Start () 
	{
		// Both sides are scaled by screen width, so a 0.1 by 0.1 setting on an 800-pixel-wide
		// screen makes an 80 by 80 pixel button.
		pauseButtonSize.x*=Screen.width;
		pauseButtonSize.y*=Screen.width;
		
		// pixelInset measures from the bottom-left corner, so this puts the button in the top-left
		// corner.
		pauseButton.pixelInset= new Rect (0,Screen.height-pauseButtonSize.y,pauseButtonSize.x,pauseButtonSize.y);
		
		currentState = hubStates.slecting;
		
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{	
			mobileBuild = true;
		}
		else
		{
			mobileBuild = false;
		}
		
		Time.timeScale = 1;
		
		canariesCaughtEachLevel = new int [levelNames.Length];
		loadStrings = new string[levelNames.Length][];
		for (int i = 0; i < levelNames.Length; ++i)
		{
			loadStrings[i] = new string[canariesInEachLevel[i]];
			// Replaces the array allocated on the line above.
			loadStrings[i] = GetLoadStrings(canariesInEachLevel[i],levelNames[i]);
			for (int j = 0; j < loadStrings[i].Length; ++j)
			{
				// Missing keys read as 0, so levels never won count no canaries.
				if (PlayerPrefs.GetInt(loadStrings[i][j]) == 1)
				{
					canariesCaughtEachLevel[i]++;
					canariesCaught++;
				}
			}
		}
		
		for (int i = 0; i < closedDoorMeshes.Length; ++i)
		{
			// Thresholds are checked against the total over all levels: with thresholds 0, 3 and 6
			// and 4 caught, the first two doors open.
			if (canariesCaught >= howManyToCollectForEachDoor[i])
			{
				closedDoorMeshes[i].renderer.enabled = false;
				openDoorMeshes [i].renderer.enabled = true;
			}
			else
			{
				closedDoorMeshes[i].renderer.enabled = true;
				openDoorMeshes [i].renderer.enabled = false;
			}
		}
		
		// Needs at least ten entries in levelNames and canariesInEachLevel, or these indices fall
		// outside canariesCaughtEachLevel.
		DestroyCanaries(canaries0, canariesCaughtEachLevel[0]);
		DestroyCanaries(canaries1, canariesCaughtEachLevel[1]);
		DestroyCanaries(canaries2, canariesCaughtEachLevel[2]);
		DestroyCanaries(canaries3, canariesCaughtEachLevel[3]);
		DestroyCanaries(canaries4, canariesCaughtEachLevel[4]);
		DestroyCanaries(canaries5, canariesCaughtEachLevel[5]);
		DestroyCanaries(canaries6, canariesCaughtEachLevel[6]);
		DestroyCanaries(canaries7, canariesCaughtEachLevel[7]);
		DestroyCanaries(canaries8, canariesCaughtEachLevel[8]);
		DestroyCanaries(canaries9, canariesCaughtEachLevel[9]);
		
		if (PlayerPrefs.GetInt("MusicOn",1)==0)
		{
			audio.mute = true;
		}
	}
	
	string[] GetLoadStrings(int c, string s)
	{
		string[] toret = new string[c];
		for(int i=0; i<c; i++)
		{
			toret[i]=s+"Canary"+i;
		}
		return toret;
	}
	
	/// <summary>
	/// Keeps the first canaryInt objects and destroys the rest: 5 objects with 2 caught loses
	/// indices 2, 3 and 4.
	/// </summary>
	void DestroyCanaries(GameObject[] canaryObj, int canaryInt)
	{
		int a = 0;
		for (int i = 0; i < canaryObj.Length; ++i)
		{
			a ++;
			if (a > canaryInt)
			{
				Destroy(canaryObj[i]);
			}
		}
	}
	
	void Update ()  {
		if (!paused){
			if (movingTowardsDoor)
			{
				tempCol=blackout.color;
				tempCol.a += blackoutSpeed * Time.deltaTime;
				blackout.color=tempCol;
				tempPos = theCamera.position;
				// moveClock is the Lerp fraction; Vector3.Lerp clamps it at 1, so the camera stops
				// at the target while the fade finishes.
				moveClock+= Time.deltaTime * moveSpeed;
				tempPos=Vector3.Lerp(startPos,moveTarget, moveClock);
				theCamera.position= tempPos;
				
				// With blackoutSpeed 0.5 and a start alpha of 0, the level loads after 2 seconds.
				if (tempCol.a >=1)
				{
					Application.LoadLevel(loadThis);
				}
			}

			else 
			{

				if (!mobileBuild)
				{
					if(Input.GetMouseButtonDown(0))
					{
						currentTouch = touchType.start;
					}
					else if (Input.GetMouseButton(0))
					{
						currentTouch = touchType.middle;
					}
					else if (Input.GetMouseButtonUp(0))
					{
						currentTouch = touchType.end;
					}
					else 
					{
						currentTouch = touchType.none;
					}
				}
				else
				{
					if(Input.touchCount>0)
					{
					// A Stationary or Canceled first touch matches no branch, so currentTouch
					// keeps last frame's value.
					if (Input.touches[0].phase == TouchPhase.Began)
						{
							currentTouch=touchType.start;
						}
					else if (Input.touches[0].phase == TouchPhase.Moved)
						{
							currentTouch=touchType.middle;
						}
					else if (Input.touches[0].phase == TouchPhase.Ended)
						{
							currentTouch=touchType.end;
						}
					}
					else
					{
						currentTouch=touchType.none;
					}
				
				}
				
				if (currentTouch == touchType.start)
				{
					if (Mathf.Abs( rotationInputDelta * currentRotSpeed )<=maxSpeedSelectingWorksAt)
					{
						Ray r = new Ray ();
						RaycastHit rayhet = new RaycastHit ();
						r = Camera.main.ScreenPointToRay( Input.mousePosition);
						r.direction *= radiusOfArea;
						Physics.Raycast(r, out rayhet);
						for (int i = 0; i < levelNames.Length; ++i)
						{
							if (rayhet.collider == openDoorMeshes[i].collider && 
							    rayhet.collider != null && openDoorMeshes[i].renderer.enabled)
							{
								thisIsADoorClickNotAStop = true;
								doorCursorOnAtSwiprStart = rayhet.collider;
								
								// Setting i past the end exits the loop, so later doors cannot
								// reset the flag to false after a hit.
								i=levelNames.Length;
							}
							else 
							{
								thisIsADoorClickNotAStop=false;
							}
						}
					}
					else
					{
						thisIsADoorClickNotAStop = false;
					}
					lastRotationInput = Input.mousePosition.x;
					currentRotSpeed = 0;
				}
				else if (currentTouch == touchType.middle)
				{
					rotationInput = Input.mousePosition.x; 
					// Dragging left gives a positive delta: moving from x 400 to 390 with
					// rotateSpeed 0.5 turns the hub 5 degrees that frame.
					rotationInputDelta = lastRotationInput - rotationInput; 
					lastRotationInput = rotationInput;
					currentRotSpeed = rotateSpeed;
				}
				else if (currentTouch == touchType.end)
				{
					// The pause button is checked before any door, and timeScale 0 also halts
					// motion driven by deltaTime.
					if (CheckInRect(Input.mousePosition, pauseButton.pixelInset) )
					{
						Time.timeScale = 0;
						paused = true;
						pauseGroup.SendMessage("Enable");
					}
					
					else if (thisIsADoorClickNotAStop)
					{
						Ray r = new Ray ();
						RaycastHit rayhet = new RaycastHit ();
						
						r = Camera.main.ScreenPointToRay( Input.mousePosition);
						r.direction *= radiusOfArea;
						Physics.Raycast(r, out rayhet);
						for (int i = 0; i < levelNames.Length; ++i)
						{
							// The release must land on the same open door collider as the press,
							// so a drag from one door to another loads nothing.
							if (rayhet.collider == openDoorMeshes[i].collider && 
							    rayhet.collider != null && openDoorMeshes[i].renderer.enabled &&
							    rayhet.collider == doorCursorOnAtSwiprStart)
							{
								movingTowardsDoor = true;
								startPos=theCamera.position;
								loadThis = levelNames[i];
								startRot = theCamera.position;
								
								moveTarget = moveTargets[i].position;
							}
						}
						
					}
				}
				// After release the last delta is kept while currentRotSpeed decays, giving
				// inertia; with rotateSpeed 1 and slowRotDownSpeed 2 the spin stops after 0.5
				// seconds.
				transform.Rotate(0,rotationInputDelta * currentRotSpeed,0);
				currentRotSpeed -= slowRotDownSpeed * Time.deltaTime;
				if (currentRotSpeed <= 0)
				{
					currentRotSpeed = 0;
				}
			}
		
		
		}
	}
	
	bool CheckInRect (Vector2 v2, Rect R)
	{
		// Strict comparisons leave the rectangle's edges outside.
		if (v2.x > R.x && v2.x < R.x+R.width &&
		v2.y > R.y && v2.y < R.y + R.height )
		{
			return true;
		}
		return false;
		
		
		
	}
	/// <summary>
	/// Undoes the pause branch in Update.
	/// </summary>
	void UnPause()
	{
		
		Time.timeScale = 1;
		paused = false;
	}
}

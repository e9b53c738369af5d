/*
 * Keeps a pair of eye meshes on the player and swaps both meshes together through a small state
 * machine. Normal eyes blink after a random delay, and a blink stays closed for blinkLengthTime.
 * GetHappy, Squint and Unsquint switch state from outside. Happy ends in a blink after happyTime,
 * while squint has no timer and lasts until Unsquint. backEye is this object's own MeshFilter and
 * frontEye is assigned separately.
 */
using UnityEngine;

public class StickEyesToCoal : MonoBehaviour {
	
	public Transform characterPosition;
	public Mesh normalEyeFront;
	public Mesh normalEyeBack;
	public Mesh closedEyeFront;
	public Mesh closedEyeBack;
	public Mesh squintEyeFront;
	public Mesh squintEyeBack;
	public Mesh happyEyeFront;
	public Mesh happyEyeBack;
	
	enum eyeState {normal, closed, squint, happy};
	eyeState currentState;
	
	public float maxBlinkTime;
	public float minBlinkTime;
	private float blinkTime;
	private float blinkClock;
	
	public float blinkLengthTime;
	private float blinkLengthClock;
	
	public MeshFilter frontEye;
	private MeshFilter backEye;
	
	public float happyTime;
	private float happyClock;
	
	//double blinks!
	private bool doubleBlink;
	public float doubleBlinkChance;
	public float doubleBlinkLengthTime;

	// Use this for initialization
	void Start () {
		characterPosition = GameObject.Find ("The_Player").transform;
		currentState = eyeState.normal;
		// The first blink comes after a random delay between minBlinkTime and maxBlinkTime.
		blinkTime = Random.Range (minBlinkTime, maxBlinkTime);
		backEye = gameObject.GetComponent<MeshFilter>();
	}
	
	void GetHappy() {
		currentState = eyeState.happy;
		backEye.mesh = happyEyeBack;
		frontEye.mesh = happyEyeFront;
	
	}
	
	// Update is called once per frame
	void Update () {
		// Follows the player every frame.
		transform.position = characterPosition.transform.position;
		
		if (currentState == eyeState.normal)
		{
			blinkClock += Time.deltaTime;
			
			if (blinkClock >= blinkTime)
			{
				if ((!doubleBlink) && (Random.Range (0f, 1f) <= doubleBlinkChance))
				{
					doubleBlink = true;	
				}
				// The next delay is drawn and the clock reset as the eyes close, so the next open
				// period is timed from zero.
				blinkTime = Random.Range (minBlinkTime, maxBlinkTime);
				blinkClock = 0;
				currentState = eyeState.closed;
				backEye.mesh = closedEyeBack;
				frontEye.mesh = closedEyeFront;
			}
			
			
		}
		else if (currentState == eyeState.closed)
		{
			blinkLengthClock += Time.deltaTime;
			
			// After blinkLengthTime the eyes reopen, and the closed clock is reset for the next
			// blink.
			if (blinkLengthClock >= blinkLengthTime)
			{
				currentState = eyeState.normal;
				backEye.mesh = normalEyeBack;
				frontEye.mesh = normalEyeFront;
				
				blinkLengthClock = 0;
			}
			
		}
		else if (currentState == eyeState.happy)
		{
			happyClock += Time.deltaTime;
			
			// Happiness ends through the closed state, so a blink plays before the eyes return to
			// normal.
			if (happyClock >= happyTime)
			{
				blinkTime = Random.Range (minBlinkTime, maxBlinkTime);
				blinkClock = 0;
				currentState = eyeState.closed;
				backEye.mesh = closedEyeBack;
				frontEye.mesh = closedEyeFront;
			
				blinkLengthClock = 0;
				happyClock = 0;
			}
			
		}
	}
	
	/// <summary>
	/// Update has no squint branch, so the squint stays until Unsquint.
	/// </summary>
	void Squint() {
		currentState = eyeState.squint;
		backEye.mesh = squintEyeBack;
		frontEye.mesh = squintEyeFront;
	}
	void Unsquint() {
		currentState = eyeState.normal;
		blinkTime = Random.Range (minBlinkTime, maxBlinkTime);
		blinkClock = 0;
		blinkLengthClock = 0;
		backEye.mesh = normalEyeBack;
		frontEye.mesh = normalEyeFront;
	}
	
	void ReverseDirection(float d)
	{
		// x is fixed at -1 and z is set to -d, so d=1 gives z=-1 and d=-1 gives z=1.
		transform.localScale = new Vector3(-1, 1, -d);	
	}
}

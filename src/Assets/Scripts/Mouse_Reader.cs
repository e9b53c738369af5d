/*
 * Turns mouse or first-touch input into player movement: pressing near the player and dragging
 * aims a jump whose impulse is worked out from the pointer position, while pressing elsewhere
 * rolls toward that half of the screen, and the pause and pan buttons are hit-tested in pixels.
 * Update reads input each frame and sets rollDirection, the aimed impulse and the squash state,
 * and FixedUpdate reads rollDirection to push the player. Grounded state is a counter raised and
 * lowered through CanThePlayerJump, which also switches rigidbody drag; FixedUpdate then uses drag
 * of 0 to tell air from ground. Start must run first, because it fills the dot array and finds
 * every scene object the other methods use. Squash and stretch hide the player renderer and show a
 * separate stretch mesh until they end.
 */
using UnityEngine;

public class Mouse_Reader : MonoBehaviour
{
	public float terminalVelocity;
	public bool mobileBuild;

	public float howFarYouCanTouchUnderColayBeforeRoll;

	public float minimumJumpElseCanceled;
	
	public GameObject targetDot;
	public int dotsBeforeApex;
	private int totalNumberOfDots;
	private int currentNumberOfDots;
	/// <summary>
	/// Holds totalNumberOfDots + 1 dots. PlaceDots never moves or shows index 0, but DestroyDots
	/// hides every entry, index 0 included.
	/// </summary>
	private GameObject[] targetDotsArray;	
	private GameObject targetDotsArrayTemp;
	public float intervalInSecondsBetweenEachDot;
	public int dotsAfterApex;
	public float changeInDotSizeAfterApex;
	public float dotSize;
	private bool playerHasCommitedToSwiping;

	public float rollSpeedMin;
	public float rollSpeedAcc;
	public float rollSpeedMax;
	/// <summary>
	/// Ramps from rollSpeedMin toward rollSpeedMax in FixedUpdate while the same roll direction is
	/// held.
	/// </summary>
	private float rollSpeed;
	public float rollSpeedInAir;
	/// <summary>
	/// -1 rolls left, 0 stops and 1 rolls right; Update sets it and FixedUpdate applies it.
	/// </summary>
	private int rollDirection;
	private int rollDirectionLastFrame;
	private bool paused;

	public float dragWhileGrounded;
	private float dragDistance;
	
	public float radiusOfDragCircle;
	
	private Vector2 dragDirection;
	private bool isSwiping;
	private float timeTillNextSwipe;
	
	public float clickRadiusAroundCoal;
	public float maxJumpRadiusAroundCoal;
	private float angleBetweenCoalAndMouse;
	private float angleToAddForceAt;
	private Vector2 vectorToAddForceAt;
	public float boostStrength;
	
	public GameObject thePlayer;

	public bool canGoBack;
	
	private float lengthOfSwipe;
	public float maxNudgeDistance;
	public float nudgeStrength;
	public float maxBoostPower;
	public float maxPlayerVelocity;
	public float minBoost;
	
	public float fractionYIsCancelledOutByIfPlayerSwipesInXDirectionWhileAtMax;	
	
	/// <summary>
	/// Count of grounded reports received through CanThePlayerJump; the player counts as grounded
	/// while it is above zero.
	/// </summary>
	private int canThePlayerJump;
	public float swipeDownBoost;
	
	public float minDistanceNeededToRecogniseASwipe;
	private Vector3 startPosition;
	private Vector3 endPosition;
	
	public bool playerInControl;

//SquashAndStretch

	public float stretchTime;
	public Vector2 squashAmount;
	public Vector2 stretchAmount;
	public float stretchNormaliser;

	private Vector2 squashAndStretchHolder;

	private float stretchTimeLeft;
	private bool isItSquashing;
	private bool isItStretching;
	private GameObject theStretcher;
	private GameObject stretchMesh;
	public float stretchReturnSpeed;
	private float stretchRotation;
	public float squashSpeed;
	
	private Vector2 mousePosOnWorld;
	private Vector2 lastMousePosOnWorld;
	private Vector2 mousePosOnWorldWithLimit;

	public GUITexture pauseButton;
	public Vector2 pauseButtonSize;
	public GUITexture panButton;
	public Vector2 panButtonSize;
	private bool freePanOn;
	/// <summary>
	/// Seconds since free pan was last switched off. Pan can only be switched on again once this
	/// reaches breakBetweenClicks, so the press that ends pan cannot turn it straight back on.
	/// </summary>
	private float clickBreak;
	public float breakBetweenClicks;

	public GameObject hands;
	public GameObject eyes;

	public GameObject pauseMenu;
	public Texture panTextureStart;
	public Texture panTextureEnd;

	private Vector2 inputPos;
	
	// Use this for initialization
	void Start ()
	{
		totalNumberOfDots = dotsAfterApex + dotsBeforeApex;
		targetDotsArray = new GameObject[totalNumberOfDots + 1];

		playerInControl = true;
	
		timeTillNextSwipe = 0;

		thePlayer = GameObject.Find("The_Player");
		
		SpawnDots();

		startPosition = thePlayer.transform.position;

		hands = GameObject.Find ("The_Player_Hands");

		// Both button sizes are stored as fractions of screen width, so both axes scale from the
		// width: (0.1, 0.1) on an 800×480 screen becomes 80×80 pixels.
		pauseButtonSize.x *= Screen.width;
		pauseButtonSize.y *= Screen.width;
		panButtonSize.x *= Screen.width;
		panButtonSize.y *= Screen.width;

		pauseButton = GameObject.Find("UI_Pause").guiTexture;
		// The pause button sits in the top-left corner and the pan button in the top-right;
		// CheckInRect later compares these insets directly with input pixel positions.
		pauseButton.pixelInset = new Rect(0, Screen.height - pauseButtonSize.y, pauseButtonSize.x, pauseButtonSize.y);
		panButton = GameObject.Find("UI_Pan").guiTexture;
		panButton.pixelInset = new Rect(Screen.width - panButtonSize.x, Screen.height - panButtonSize.y, panButtonSize.x, panButtonSize.y);

		pauseMenu = GameObject.Find("Pause_Group");

		eyes = GameObject.Find("The_Player_Eyes_And_Feet");

		clickBreak = breakBetweenClicks;

		theStretcher = GameObject.Find("The_Player/Stretcher");
		stretchMesh = GameObject.Find("The_Player/Stretcher/StretchMesh");


		// The platform check replaces whatever mobileBuild value was set in the inspector.
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			mobileBuild = true;
		}
		else
		{
			mobileBuild = false;
		}

	}
	
	/// <summary>
	/// Applies rolling once per physics step, using the direction Update chose.
	/// </summary>
	void FixedUpdate()
	{
		hands.SendMessage("GoToRoll", rollDirection);

		if (rollDirection != 0)
		{
			// Adds rollSpeedAcc per second and clamps at the maximum. With acc 4 and a step of
			// 0.02 s, the speed rises by 0.08 per step.
			if (rollSpeed + rollSpeedAcc * Time.deltaTime < rollSpeedMax)
			{
				rollSpeed += rollSpeedAcc * Time.deltaTime;	
			}
			else
			{
				rollSpeed = rollSpeedMax;
			}

			// This runs after the ramp, so any change of direction, including a start from 0,
			// makes the step use exactly rollSpeedMin.
			if (rollDirection != rollDirectionLastFrame)
			{
				rollSpeed = rollSpeedMin;
			}

			// Drag is 0 only while airborne, because CanThePlayerJump and Jump set it, so in the
			// air the separate rollSpeedInAir nudge is used.
			if (thePlayer.rigidbody.drag == 0)
			{
				hands.SendMessage("GoToAirNudge", rollDirection);
				thePlayer.rigidbody.AddForce(rollDirection * rollSpeedInAir, 0, 0, ForceMode.VelocityChange);
			}
			else
			{
				eyes.SendMessage("ReverseDirection", (float)rollDirection);
				// VelocityChange ignores mass, so rollSpeed is added straight to the velocity on
				// every step that a direction is held.
				thePlayer.rigidbody.AddForce(rollDirection * rollSpeed, 0, 0, ForceMode.VelocityChange);
			}
		}
		else
		{
			hands.SendMessage("GoToAirNudge", rollDirection);
		}

		// Stored after use so the next step can detect a direction change.
		rollDirectionLastFrame = rollDirection;

	}

	// Update is called once per frame
	void Update ()
	{
		// This is always true here. In the pan-button test it makes the mobile half require
		// mobileBuild to be true.
		bool canYouMultiClick = true;

		// Cleared every frame; the release branch below may send true later in the same frame.
		hands.SendMessage("CancelJump", false);
		
		// While paused no input is read at all, until UnPause clears the flag.
		if (paused == false)
		{

//MOUSE POSITION INIT

			if (!mobileBuild)
			{//computer mouse position
				mousePosOnWorld = ConvertScreenPositionToWorldPosition(new Vector2 (Input.mousePosition.x, Input.mousePosition.y));
				inputPos = Input.mousePosition;
			}
			else if (Input.touchCount > 0)
			{//touch position
				mousePosOnWorld = ConvertScreenPositionToWorldPosition(new Vector2(Input.touches[0].position.x, Input.touches[0].position.y));
				inputPos = Input.touches[0].position;
			}

			// While free pan is on, a press inside the pan rect switches it off, restores time and
			// restarts clickBreak at 0. On mobile only the Began phase counts, so a held touch
			// does not trigger it again.
			if (((Input.GetMouseButtonDown(0) && mobileBuild == false) || (Input.touchCount > 0 && mobileBuild == true)) && CheckInRect(inputPos, panButton.pixelInset) && freePanOn == true)
			{
				if ((mobileBuild && Input.touches[0].phase == TouchPhase.Began) || !mobileBuild)
				{
					Time.timeScale = 1;
					freePanOn = false;
					panButton.texture = panTextureStart;
					gameObject.GetComponent<Camera_Class>().FreePanOff();
					clickBreak = 0;
				}
				else if (clickBreak < breakBetweenClicks)
				{
					clickBreak += Time.deltaTime;
				}
			}
			else if (clickBreak < breakBetweenClicks)
			{
				clickBreak += Time.deltaTime;
			}

//BOOST CODE

			if (((Input.GetMouseButton(0) && mobileBuild == false) || (mobileBuild == true && Input.touchCount > 0 && Input.touches[0].phase != TouchPhase.Ended && Input.touches[0].phase != TouchPhase.Canceled)) && playerInControl)
			{//gold mouse button held down, or on mobile when mouse is down
				// Once a press starts near the player, the commit flag keeps this branch active,
				// so dragging beyond clickRadiusAroundCoal keeps aiming instead of starting a
				// roll.
				if (playerHasCommitedToSwiping || Vector2.Distance(mousePosOnWorld, new Vector2(thePlayer.transform.position.x, thePlayer.transform.position.y)) < clickRadiusAroundCoal)
				{//if you are committed already or click near enough
					hands.SendMessage("GoToPrepare", true);
					thePlayer.SendMessage("PreparationHum");
					rollDirection = 0;
					playerHasCommitedToSwiping = true;

					isSwiping = true;

					// Pulls the aim point onto a circle of radius maxJumpRadiusAroundCoal. With
					// radius 3, the player at (0,0) and the pointer at (6,8), the aim point
					// becomes (1.8, 2.4).
					if (Vector2.Distance(mousePosOnWorld, new Vector2(thePlayer.transform.position.x, thePlayer.transform.position.y)) > maxJumpRadiusAroundCoal)
					{//cap power here
						angleBetweenCoalAndMouse = Mathf.Atan2(mousePosOnWorld.y - thePlayer.transform.position.y, mousePosOnWorld.x - thePlayer.transform.position.x);
						mousePosOnWorldWithLimit.x = maxJumpRadiusAroundCoal * Mathf.Cos(angleBetweenCoalAndMouse) + thePlayer.transform.position.x;
						mousePosOnWorldWithLimit.y = maxJumpRadiusAroundCoal * Mathf.Sin(angleBetweenCoalAndMouse) + thePlayer.transform.position.y;
					}
					else
					{//just move here
						mousePosOnWorldWithLimit = mousePosOnWorld;
					}

					// The vertical impulse is mass·√(2·|g|·h), the launch speed needed to rise h,
					// which is the vertical gap to the aim point. From (0,0) to (1.8, 2.4) with g
					// −9.81 and mass 1, this gives 6.86.
					vectorToAddForceAt.y = Mathf.Sqrt(Mathf.Abs(-2 * Physics.gravity.y * (thePlayer.transform.position.y - mousePosOnWorldWithLimit.y))) * thePlayer.rigidbody.mass;

					// Dividing the horizontal gap by the time to apex (vy/|g|) makes the apex land
					// on the aim point. In the example, 1.8 / 0.70 gives 2.57. A pointer level
					// with the player gives vy 0, and the division then yields an infinite x that
					// the clamp below limits.
					vectorToAddForceAt.x = ((thePlayer.transform.position.x - mousePosOnWorldWithLimit.x) / (vectorToAddForceAt.y / thePlayer.rigidbody.mass / Physics.gravity.y)) * thePlayer.rigidbody.mass;

					if (vectorToAddForceAt.x > maxBoostPower)
					{
						vectorToAddForceAt.x = maxBoostPower;
					}
					else if (vectorToAddForceAt.x < -maxBoostPower)
					{
						vectorToAddForceAt.x = -maxBoostPower;
					}

					// The eyes face the horizontal direction of the aim; an x of exactly 0 counts
					// as left.
					if (vectorToAddForceAt.x > 0)
					{
						eyes.SendMessage("ReverseDirection", 1f);
					}
					else
					{
						eyes.SendMessage("ReverseDirection", -1f);
					}

					// Uses the unclamped pointer. Dropping too far below the player cancels the
					// aim and rolls toward the pressed screen half. While the pointer stays that
					// low, the commit flag brings each frame back here, so rolling continues.
					if (mousePosOnWorld.y < thePlayer.transform.position.y - howFarYouCanTouchUnderColayBeforeRoll)
					{//if you let go underneath the coal easily rolls
						vectorToAddForceAt = new Vector2 (0f, 0f);
						hands.SendMessage("GoToPrepare", false);
						EndSquash();
						DestroyDots();
						isSwiping = false;

						if (inputPos.x < Screen.width / 2f)
						{
							rollDirection = -1;
						}
						else
						{
							rollDirection = 1;
						}
					}
					else if (mousePosOnWorld.y < thePlayer.transform.position.y)
					{
						vectorToAddForceAt.y = 0f;
					}
					else if (canThePlayerJump > 0 && Mathf.Sqrt(vectorToAddForceAt.x * vectorToAddForceAt.x + vectorToAddForceAt.y * vectorToAddForceAt.y) >= minimumJumpElseCanceled)
					{
						PlaceDots(vectorToAddForceAt.x, vectorToAddForceAt.y);
						
						if (isItSquashing)
						{
							Squash(vectorToAddForceAt.x, vectorToAddForceAt.y);
						}
						else
						{
							StartSquash();
						}
					}
					else
					{
						EndSquash();
						DestroyDots();
					}
				}
				else if (CheckInRect(inputPos,pauseButton.pixelInset))
				{
					Time.timeScale = 0;
					paused = true;
					pauseMenu.SendMessage("Enable");
					thePlayer.SendMessage("StopSounds");
				}
				else if (CheckInRect(inputPos,panButton.pixelInset) && ((clickBreak >= breakBetweenClicks && !mobileBuild) || (clickBreak >= breakBetweenClicks && mobileBuild == canYouMultiClick && Input.touchCount > 0)))
				{
					if (freePanOn == false)
					{
						Time.timeScale = 0;
						panButton.texture = panTextureEnd;
						gameObject.GetComponent<Camera_Class>().FreePanOn();
						freePanOn = true;
					}
				}
				else
				{//if you click far away
					if (inputPos.x < Screen.width / 2f)
					{//click left
						rollDirection = -1;
						hands.SendMessage("GoToPrepare", false);
						thePlayer.SendMessage("StopSounds");
					}
					else
					{//click right
						rollDirection = 1;
						hands.SendMessage("GoToPrepare", false);
						thePlayer.SendMessage("StopSounds");
					}
				}
			}//end commit click
			else if (isSwiping)//if you release the mouse
			{
				rollDirection = 0;
				isSwiping = false;

				if (canThePlayerJump > 0)
				{//if you are on the ground

					EndSquash();

					if (Mathf.Sqrt(vectorToAddForceAt.x * vectorToAddForceAt.x + vectorToAddForceAt.y * vectorToAddForceAt.y) < minimumJumpElseCanceled)
					{
						vectorToAddForceAt.x = 0;
						vectorToAddForceAt.y = 0;
						hands.SendMessage("CancelJump", true);
						hands.SendMessage("GoToPrepare", false);
					}
					else
					{
						hands.SendMessage("GoToPrepare", false);
						hands.SendMessage("GoToJump", true);
						thePlayer.SendMessage("LeapSound");

						Jump(new Vector2(vectorToAddForceAt.x, vectorToAddForceAt.y));
					}

					DestroyDots();

						
				}

				playerHasCommitedToSwiping = false;
			}
			else
			{//when not holding the mouse, shut off rolling
				rollDirection = 0;
				playerHasCommitedToSwiping = false;
			}
			
			lastMousePosOnWorld = mousePosOnWorld;

			// Runs every frame after a Jump until the stretch timer runs out.
			if (isItStretching)
			{
				Stretch();
			}


		}
	}
	
	/// <summary>
	/// Grounded reports arrive as true or false. Counting them keeps the player grounded until
	/// every contact has left. LandSound plays only on the 0→1 change, and grounded drag is applied
	/// each time.
	/// </summary>
	private void CanThePlayerJump(bool canIt)
	{
		if (canIt)
		{
			hands.SendMessage("GoToJump", false);
			hands.SendMessage("GoToSmash", false);
			canThePlayerJump++;

			if (canThePlayerJump == 1)
			{
				thePlayer.SendMessage("LandSound");
			}

			thePlayer.rigidbody.drag = dragWhileGrounded;

		}
		else
		{
			canThePlayerJump--;
			// At zero the player is airborne: drag becomes 0 and the preview is hidden. The clamp
			// keeps extra false reports from driving the count below zero.
			if (canThePlayerJump <= 0)
			{
				thePlayer.rigidbody.drag = 0;
				EndSquash();
				DestroyDots();
				canThePlayerJump = 0;
			}
		}
	}

	/// <summary>
	/// Stops rolling. While control is off, the held-input branch is skipped, but a release after
	/// aiming still reaches the isSwiping branch.
	/// </summary>
	public void LoseControl()
	{
		playerInControl = false;
		rollDirection = 0;
	}

	public void GainControl()
	{
		playerInControl = true;
	}

	
	/// <summary>
	/// Rotates the stretcher to the impulse angle and scales it by the impulse magnitude over
	/// stretchNormaliser. An impulse of (3,4) with normaliser 10 and stretchAmount (0.5,0.5) gives
	/// a scale of (1.25, 0.75). The mesh copies the player's rotation so that only the parent
	/// distorts it.
	/// </summary>
	private void StartStretch(float xForce, float yForce)
	{
		isItStretching = true;
		stretchTimeLeft = stretchTime;
		float angle = Mathf.Atan2(yForce, xForce) * Mathf.Rad2Deg;
		float distance = Mathf.Sqrt(xForce * xForce + yForce * yForce);
		Vector2 squashAndStretchAmount = new Vector2(
		1 + distance / stretchNormaliser * stretchAmount.x,
		1 - distance / stretchNormaliser * stretchAmount.y);
		squashAndStretchHolder = squashAndStretchAmount;
		
		theStretcher.transform.rotation = Quaternion.identity;
		theStretcher.transform.Rotate(0, 0, angle);
		stretchMesh.transform.rotation = thePlayer.transform.rotation;
		theStretcher.transform.localScale = new Vector3(squashAndStretchAmount.x, squashAndStretchAmount.y, squashAndStretchAmount.x);
		stretchRotation = angle;
		
		thePlayer.renderer.enabled = false;
		stretchMesh.renderer.enabled = true;
		
	}
	
	/// <summary>
	/// Each frame moves the scale a stretchReturnSpeed fraction of the way back to 1, so 1.25 at
	/// 0.2 goes to 1.2 and then 1.16. The easing is per frame, while the timer counts seconds.
	/// </summary>
	private void Stretch()
	{
		stretchTimeLeft -= Time.deltaTime;
		squashAndStretchHolder.x += (1f - squashAndStretchHolder.x) * stretchReturnSpeed;
		squashAndStretchHolder.y += (1f - squashAndStretchHolder.y) * stretchReturnSpeed;
		
		theStretcher.transform.localScale = new Vector3(squashAndStretchHolder.x, squashAndStretchHolder.y, squashAndStretchHolder.x);
		stretchMesh.transform.rotation = thePlayer.transform.rotation;
		
		if (stretchTimeLeft <= 0)
		{
			EndStretch();
		}
		
	}
	
	private void EndStretch()
	{
		isItStretching = false;
		thePlayer.renderer.enabled = true;
		stretchMesh.renderer.enabled = false;
	}
	
	/// <summary>
	/// Ends any running stretch and resets the stretcher to an unrotated scale of 1, so squashing
	/// always starts from rest.
	/// </summary>
	private void StartSquash()
	{
		eyes.SendMessage("Squint");

		if (isItStretching)
		{
			EndStretch();
		}
		
		isItSquashing = true;
		
		thePlayer.renderer.enabled = false;
		stretchMesh.renderer.enabled = true;
		
		theStretcher.transform.rotation = Quaternion.identity;
		stretchMesh.transform.rotation = thePlayer.transform.rotation;
		
		squashAndStretchHolder.x = 1;
		squashAndStretchHolder.y = 1;
		
		theStretcher.transform.localScale =  new Vector3(1f, 1f, 1f);
	}
	
	/// <summary>
	/// Eases toward 1 + squashAmount.x·d/n in width and 1 − squashAmount.y·d/n in height, along
	/// world axes. With d 5, n 10, squashAmount (0.4,0.4) and squashSpeed 0.5, the first call moves
	/// from (1,1) to (1.1, 0.9).
	/// </summary>
	private void Squash(float xForce, float yForce)
	{
		float distance = Mathf.Sqrt(xForce * xForce + yForce * yForce);
		theStretcher.transform.rotation = Quaternion.identity;
		stretchMesh.transform.rotation = thePlayer.transform.rotation;

		
		
		squashAndStretchHolder.x += (1 + squashAmount.x * (distance / stretchNormaliser) - squashAndStretchHolder.x) * squashSpeed;
		squashAndStretchHolder.y += (1 - squashAmount.y * (distance / stretchNormaliser) - squashAndStretchHolder.y) * squashSpeed;
		
		theStretcher.transform.localScale = new Vector3(squashAndStretchHolder.x, squashAndStretchHolder.y, squashAndStretchHolder.x);
		
	}
	
	/// <summary>
	/// Leaves the stretch mesh showing if a stretch is still running.
	/// </summary>
	private void EndSquash()
	{
		isItSquashing = false;

		if (isItStretching == false)
		{
			thePlayer.renderer.enabled = true;
			stretchMesh.renderer.enabled = false;
		}

		eyes.SendMessage("Unsquint");
	}
	
	private void SpawnDots()//Instantiate all the trajectory dots
	{
		for (int i = 0; i <= totalNumberOfDots; i++)
		{
			targetDotsArray[i] = Instantiate(targetDot, transform.position, transform.rotation) as GameObject;
		}
	}
	
	/// <summary>
	/// Spaces dots by the time to the apex of the impulse alone (forceY/(m·|g|)) divided by
	/// dotsBeforeApex. Each dot then follows projectile motion from the player, starting at
	/// impulse/mass plus the current velocity. With forceY 6, mass 1, g −10 and 3 dots, the
	/// interval is 0.2 s.
	/// </summary>
	private void PlaceDots(float forceX, float forceY)//arrange the trajectory dots into a line
	{
		float newDotSize = dotSize;
		intervalInSecondsBetweenEachDot = -forceY / thePlayer.rigidbody.mass / Physics.gravity.y / dotsBeforeApex;
		
		for (int i = 1; i <= totalNumberOfDots; i++)//skip first dot to remove accuracy!
		{
			targetDotsArray[i].renderer.enabled = true;
			// Reset on every call so the shrinking below always starts from dotSize.
			targetDotsArray[i].transform.localScale = new Vector3(dotSize, dotSize, dotSize);

			Vector2 dotForce;
			
			dotForce.x = forceX / thePlayer.rigidbody.mass + thePlayer.rigidbody.velocity.x;
			dotForce.y = forceY / thePlayer.rigidbody.mass + thePlayer.rigidbody.velocity.y;

			// The 0.5 drop lowers each dot's height, and the check below raises any dot under the
			// player's height back up to it.
			targetDotsArray[i].transform.position = new Vector3(thePlayer.transform.position.x + dotForce.x * (i * intervalInSecondsBetweenEachDot),
				(thePlayer.transform.position.y + (dotForce.y * (i * intervalInSecondsBetweenEachDot) + Physics.gravity.y / 2 * (i * intervalInSecondsBetweenEachDot * (i * intervalInSecondsBetweenEachDot)))) - 0.5f,
				thePlayer.transform.position.z);
			
			if (targetDotsArray[i].transform.position.y < thePlayer.transform.position.y)//dont go under grd
			{
				targetDotsArray[i].transform.position = new Vector3(targetDotsArray[i].transform.position.x, thePlayer.transform.position.y, targetDotsArray[i].transform.position.z);
			}


			// Angle of the velocity at that dot's time. Subtracting 90 points each dot's up axis
			// along the path.
			float angle = Mathf.Atan2(dotForce.y + Physics.gravity.y * i * intervalInSecondsBetweenEachDot, dotForce.x) * Mathf.Rad2Deg;

			targetDotsArray[i].transform.rotation = Quaternion.identity;
			targetDotsArray[i].transform.Rotate(0, 0, angle - 90);
			
			// Shrinks cumulatively from dot dotsBeforeApex onward: with a factor of 0.8, the sizes
			// run dotSize·0.8, ·0.64 and so on.
			if (i >= dotsBeforeApex)
			{
				newDotSize *= changeInDotSizeAfterApex;
				targetDotsArray[i].transform.localScale = new Vector3(newDotSize, newDotSize, newDotSize);
			}
			
		}
	}
	
	private void DestroyDots()//hide dots
	{
		for (int i = 0; i <= totalNumberOfDots; i++)
		{
			targetDotsArray[i].renderer.enabled = false;
		}
	}
	
	/// <summary>
	/// Maps a screen pixel onto the z = 0 plane for a camera facing along z. The pixel's offset
	/// from the screen centre, as a fraction of the screen, is multiplied by the visible world size
	/// at distance |z|. With FOV 60 at z −10, the view is 11.55 units tall, so the top edge lies
	/// 5.77 above the camera.
	/// </summary>
	private Vector2 ConvertScreenPositionToWorldPosition(Vector2 screenVector)//convert from screen coords to 3d space coords
	{//begin trig voodoo!
		screenVector.y = screenVector.y - Screen.height / 2f;
		screenVector.x = screenVector.x - Screen.width / 2f;
		
		Vector2 worldSize;
		
		Vector2 fieldOfViewVector;//convert FOV to radians
		fieldOfViewVector.y = camera.fieldOfView * Mathf.Deg2Rad;
		// Horizontal FOV derived from the vertical FOV and the aspect ratio.
		fieldOfViewVector.x = 2 * Mathf.Atan(Mathf.Tan(fieldOfViewVector.y / 2) * camera.aspect);
		
		worldSize.y = 2 * Mathf.Abs(transform.position.z) * Mathf.Tan(fieldOfViewVector.y / 2);
		Vector2 proportionalScreenPositionWithoutScaling;
		proportionalScreenPositionWithoutScaling.y = screenVector.y / Screen.height;
		Vector2 finalVector;
		finalVector.y = worldSize.y * proportionalScreenPositionWithoutScaling.y + transform.position.y;
		
		worldSize.x = 2 * Mathf.Abs(transform.position.z) * Mathf.Tan(fieldOfViewVector.x / 2);
		proportionalScreenPositionWithoutScaling.x = screenVector.x / Screen.width;
		finalVector.x = worldSize.x * proportionalScreenPositionWithoutScaling.x + transform.position.x;
		
		return finalVector;
	}//end trig voodo

	/// <summary>
	/// The inequalities are strict, so a point exactly on an edge counts as outside.
	/// </summary>
	private bool CheckInRect(Vector2 v2, Rect R)
	{
		if (v2.x > R.x && v2.x < R.x + R.width
		    && v2.y > R.y && v2.y < R.y + R.height)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Restores normal time and lets Update read input again.
	/// </summary>
	private void UnPause()
	{
		Time.timeScale = 1;
		paused = false;
	}

	/// <summary>
	/// Sets airborne drag before applying the impulse. ForceMode.Impulse divides by mass, which is
	/// why Update multiplies by mass. Then tells Player_Velocity_Limits the x force and jump state,
	/// and starts the stretch.
	/// </summary>
	public void Jump(Vector2 v)
	{
		thePlayer.rigidbody.drag = 0;
		thePlayer.rigidbody.AddForce(v.x, v.y, 0, ForceMode.Impulse);
		thePlayer.GetComponent<Player_Velocity_Limits>().SetXForce(v.x);
		thePlayer.GetComponent<Player_Velocity_Limits>().inJump = true;
		StartStretch(v.x, v.y);
	}
}

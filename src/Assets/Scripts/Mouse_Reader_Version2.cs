/*
 * Turns mouse drags into forces on the player, inside FixedUpdate. While the button is held, it
 * keeps a running average of the step-to-step drag movement. On release it measures the straight
 * start-to-end distance. Drags shorter than the minimum do nothing, medium ones give a nudge, and
 * long ones give a speed-dependent boost plus a squash-and-stretch effect. Other objects switch
 * control with LoseControl and GainControl, and adjust jump permission through CanThePlayerJump.
 */
using UnityEngine;

public class Mouse_Reader_Version2 : MonoBehaviour
{
	Vector2 dragDirection;
	Vector2 dragPoint;
	Vector2 dragPointStore;
	int pointsRecorded;
	bool isSwiping;
	float timeTillNextSwipe;
	public float timeBetweenSwipes;
	float angleToAddForceAt;
	Vector2 vectorToAddForceAt;
	public float boostStrengthX;
	public float boostStrengthY;
	public GameObject thePlayer;
	public bool canGoBack;

	float lengthOfSwipe;
	public float maxNudgeDistance; //How long a swipe can be to be a nudge
	public float nudgeStrength;

	public float maxBoostPower;
	public float maxPlayerVelocity;
	float velocityDampeningConstant;

	public float minBoost;
	public float fractionYIsCancelledOutByIfPlayerSwipesInXDirectionWhileAtMax;
	int canThePlayerJump;

	public float minDistanceNeededToRecogniseASwipe;

	Vector3 startPosition;
	Vector3 endPosition;

	public bool playerInControl;

	public Transform theSquashParent;

	public float squashTime; //How long it takes for the player to squash and then stretch

	public float squashMax; //How flat it can get

	float squashTimeLeft;
	bool isItSquashing;
	public float squashDampener; //How much the force added should contribute to the squash

	Vector3 squashStore;

	// Use this for initialization
	void Start () 
	{
	
		playerInControl = true;
		// k is chosen so that k·v² + maxBoostPower reaches zero at maxPlayerVelocity. For example,
		// a maxBoostPower of 100 and a maxPlayerVelocity of 10 give k = -1, so v = 5 gives 75 +
		// minBoost.
		velocityDampeningConstant = -maxBoostPower/(maxPlayerVelocity * maxPlayerVelocity);
		timeTillNextSwipe = 0;

		thePlayer = GameObject.Find("The_Player"); //As far as I'm aware, it's the only gameobject that is called that
		thePlayer.SendMessage("SetMaxSpeed", maxPlayerVelocity);


		theSquashParent = GameObject.Find("SquashParent").transform;
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	void FixedUpdate()
	{


		if(isItSquashing)
		{
			SquashAndStretch(vectorToAddForceAt.x, vectorToAddForceAt.y);
		}

		if(playerInControl)
		{
			if(Input.touchCount > 0)
			{
			
			}

			if(Input.GetMouseButton(0))
			{

				isSwiping = true;
				if(pointsRecorded < 1)
				{
					dragPointStore = Input.mousePosition;
					pointsRecorded = 1;
					startPosition = dragPointStore;
				}
				else
				{
					dragPoint = Input.mousePosition;
					Debug.DrawLine(new Vector3(dragPoint.x/200 + transform.position.x - 4.4f, dragPoint.y/200 + transform.position.y - 2  , 0), new Vector3(dragPointStore.x/200 + transform.position.x - 4.4f, dragPointStore.y/200 + transform.position.y - 2, 0), Color.red, 10);
					// This is an incremental mean, (avg·n + delta)/(n+1). Because the press itself
					// counts as n = 1, the first delta is averaged with zero: a first delta of
					// (10,0) gives (5,0). Only the angle of the result is used later.
					dragDirection = (dragDirection * pointsRecorded + (dragPoint - dragPointStore))/(pointsRecorded + 1);
					dragPointStore = dragPoint;
					pointsRecorded ++;

				}
			}
			
			else if(isSwiping)
			{
				// The end position is the last sampled point, so it can trail the true release
				// point by up to one step.
				endPosition = dragPointStore;
				isSwiping = false;
				lengthOfSwipe = Mathf.Sqrt( (endPosition.x - startPosition.x) * (endPosition.x - startPosition.x)  +  (endPosition.y - startPosition.y) * (endPosition.y - startPosition.y)  );

				// A drag this short applies no force, but the state below is still reset.
				if(lengthOfSwipe < minDistanceNeededToRecogniseASwipe)
				{
				}
				else if(lengthOfSwipe > maxNudgeDistance)
				{
					
					// Swiping the way the player is already moving gives a boost that falls off
					// with speed squared. Swiping against the movement, or at zero velocity, gives
					// the full maxBoostPower. The result is clamped at zero.
					if(dragDirection.x > 0 && thePlayer.rigidbody.velocity.x > 0)
					{
						boostStrengthX = velocityDampeningConstant * (thePlayer.rigidbody.velocity.x * thePlayer.rigidbody.velocity.x) + maxBoostPower + minBoost;
					}
					else if(dragDirection.x < 0 && thePlayer.rigidbody.velocity.x < 0)
					{
						boostStrengthX = velocityDampeningConstant * (thePlayer.rigidbody.velocity.x * thePlayer.rigidbody.velocity.x) + maxBoostPower + minBoost;
					}
					else
					{
						boostStrengthX = maxBoostPower;
					}
					if(boostStrengthX < 0)
					{
						boostStrengthX = 0;
					}
				// Only the drag angle is used. x is scaled by the speed-dependent boost, while y
				// is always scaled by boostStrengthY.
				angleToAddForceAt = Mathf.Atan2(dragDirection.y, dragDirection.x);
				vectorToAddForceAt.x = Mathf.Cos(angleToAddForceAt) * boostStrengthX;
				vectorToAddForceAt.y = Mathf.Sin(angleToAddForceAt) * boostStrengthY;

			// This only checks positive x velocity against the limit.
			if(thePlayer.rigidbody.velocity.x > maxPlayerVelocity) //Stop overspeed
			{
				vectorToAddForceAt.x = 0;
			}
			if(canGoBack == false && vectorToAddForceAt.x < 0) //Stop going backwards
			{
				vectorToAddForceAt.x = 0;
			}
			// A count of zero means no upward force. Downward and sideways forces still apply.
			if(canThePlayerJump == 0 && vectorToAddForceAt.y > 0)
			{
				vectorToAddForceAt.y = 0;
			}
			thePlayer.rigidbody.AddForce(vectorToAddForceAt.x, vectorToAddForceAt.y, 0);
			StartSquash(vectorToAddForceAt.x, vectorToAddForceAt.y);
				}
				else
				{
					// A nudge uses the same angle, with nudgeStrength for x. It skips the
					// overspeed and backwards checks and does not squash.
					angleToAddForceAt = Mathf.Atan2(dragDirection.y, dragDirection.x);
					vectorToAddForceAt.x = Mathf.Cos(angleToAddForceAt) * nudgeStrength;
					vectorToAddForceAt.y = Mathf.Sin(angleToAddForceAt) * boostStrengthY;
					if(canThePlayerJump == 0 && vectorToAddForceAt.y > 0)
					{
						vectorToAddForceAt.y = 0;
					}
					thePlayer.rigidbody.AddForce(vectorToAddForceAt.x, vectorToAddForceAt.y, 0);
				}
				// Resetting here makes the next press start a new average from its own first
				// point.
				pointsRecorded = 0;
				dragPointStore = new Vector2(0,0);
				dragDirection = new Vector2(0,0);
			}
		}
	}

	/// <summary>
	/// This is a counter rather than a bool, so several sources can each grant and withdraw
	/// permission. Jumping is blocked only at zero.
	/// </summary>
	void CanThePlayerJump(bool canIt)
	{
		if(canIt)
		{
			canThePlayerJump ++;
		}
		else
		{
			canThePlayerJump --;
		}
	}

	void LoseControl()
	{
		playerInControl = false;
	}
	void GainControl()
	{
		playerInControl = true;
	}
	/// <summary>
	/// SquashParent is moved to the player and the player is made its child, so scaling the parent
	/// scales the player about its own position. The arguments are not used.
	/// </summary>
	void StartSquash(float xSquash, float ySquash)
	{
		theSquashParent.transform.position = thePlayer.transform.position;
		thePlayer.transform.parent = theSquashParent;
		isItSquashing = true;
		squashTimeLeft = squashTime;
	}
	/// <summary>
	/// For the first half of squashTime, the scale grows by |force|·squashDampener each step; for
	/// the second half, it shrinks by the same amount. x and y are then clamped to ±squashMax.
	/// Called from FixedUpdate, Time.deltaTime is the fixed step. For example, a squashTime of 0.4
	/// grows for 0.2 s.
	/// </summary>
	void SquashAndStretch(float xSquash, float ySquash)
		{
			xSquash = Mathf.Abs(xSquash);
			ySquash = Mathf.Abs(ySquash);
			squashTimeLeft -= Time.deltaTime;
			if(squashTimeLeft <= 0)
			{
				EndSquash();
			}
			else if(squashTimeLeft >= squashTime/2)
			{
				theSquashParent.transform.localScale += new Vector3(xSquash * squashDampener, ySquash * squashDampener, 0);
			}
			else
			{
				theSquashParent.transform.localScale -= new Vector3(xSquash * squashDampener, ySquash * squashDampener, 0);
			}
			squashStore = theSquashParent.transform.localScale;
			
			if(theSquashParent.transform.localScale.x > squashMax)
			{
				squashStore.x = squashMax;
			}
			else if(theSquashParent.transform.localScale.x < -squashMax)
			{
				squashStore.x = -squashMax;
			}
			if(theSquashParent.transform.localScale.y > squashMax)
			{
				squashStore.y = squashMax;
			}
			else if(theSquashParent.transform.localScale.y < -squashMax)
			{
				squashStore.y = -squashMax;
			}
			theSquashParent.transform.localScale = squashStore ;
		}
	/// <summary>
	/// Restores a scale of 1 and unparents the player, which ends the effect.
	/// </summary>
	void EndSquash()
	{
		theSquashParent.transform.localScale = new Vector3(1, 1, 1);
		isItSquashing = false;
		thePlayer.transform.parent = null;
	}
	void Presquash(float xSquash, float ySquash)
	{
		
	}
}

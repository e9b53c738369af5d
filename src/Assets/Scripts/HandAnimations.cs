/*
 * Relays the player's movement messages to Animator parameters and fires a periodic idle scratch.
 */
using UnityEngine;

public class HandAnimations : MonoBehaviour {
	
	enum animations
	{
	idle,
	scratch,
	rolling,
	hunch,
	shake,
	blast,
	air,
	land,
	smash	
	}
	
	animations currentAnimation;
	Animator animator;
	public float timeBetweenScratch;
	private float timeTillNextScratch;
	
	// Use this for initialization
	void Start ()
	{
		animator=GetComponent<Animator>();
		timeTillNextScratch = timeBetweenScratch;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// The timer equals timeBetweenScratch only on the first frame and on the frame after a
		// reset, so ScratchTime stays true for one frame; with 5 seconds it is set about every 5
		// seconds and cleared on the next frame.
		if (timeTillNextScratch==timeBetweenScratch)
		{
			animator.SetBool ("ScratchTime", false);
		}
		timeTillNextScratch-=Time.deltaTime;
		if (timeTillNextScratch<=0)
		{
			animator.SetBool ("ScratchTime", true);
			timeTillNextScratch= timeBetweenScratch;				
		}
		
	}
	
	void CancelJump (bool b)
	{
		animator.SetBool ("Cancel", b);
	}

	void GoToRoll (int n)
	{
		animator.SetInteger ("RollDir",n);
	}

	void GoToPrepare (bool b)
	{
		animator.SetBool ("Preparing", b);
	}
	
	void GoToJump (bool b)
	{
		animator.SetBool ("Jumping", b);
	}
	
	void GoToSmash (bool b)
	{
		animator.SetBool ("Smashing", b);
	}
	
	void GoToPush (bool b)
	{
		animator.SetBool ("TouchingBarrel", b);
	}
	
	void GoToAirNudge (int i)
	{
		// Compares against the rounded Z scale: with a scale of -1, input -1 gives -1, input 1
		// gives 1 and 0 gives 0.
		if (i==0)
		{
			animator.SetInteger ("FacingInAir", 0);
		}
		else if (i==Mathf.RoundToInt(transform.lossyScale.z))
		{
			animator.SetInteger ("FacingInAir",-1);
		}
		else 
		{
			animator.SetInteger ("FacingInAir",1);
		}
		
	}
}

/*
 * Player body logic that tracks ground contacts to tell the camera object whether jumping is
 * allowed. It also undoes moves that would pass through solid layers and plays dust and sound
 * effects. Ground objects go into currentlyTouching, with currentlyTouchingHowMany as its count,
 * and each removal sends CanThePlayerJump false. A jump that hits a wall side-on may turn into a
 * slide up, which zeroes x velocity. When the player then leaves the wall, a quadratic gives the
 * time until they clear its top, after which the stored x force is replayed as an impulse.
 */
using UnityEngine;
using System.Collections.Generic;

public class Player_Velocity_Limits : MonoBehaviour {
	public float fireVelocity;
	public GameObject theFSM;
	public GameObject playerController;
	public float returnSpeed;
	public float angleOfGroundThatCanBeJumpedOffOf;

	private List<GameObject> currentlyTouching;
	private int currentlyTouchingHowMany;
	private bool stillAlive;

	private Vector3 positionHolder;

	private Vector3 velocityHolder;

	private int layersToCheck;

	public AudioClip[] landingSound;
	public AudioClip[] leapSound;
	public AudioClip[] preparingToJump;

	public float groundedCheckTimeLength;
	private float groundedCheckTimeClock;

	public ParticleSystem dust;
	public float minMagnitudeToCreateDust;

	public GameObject hands;
	private GameObject eyes;

	public bool pushingBarrels;

	private Vector3 velocityOnWallHit;

	public bool inJump;

	private bool slidingUp;
	private float timeTillAboveWall;

	public bool aboutToBoostAtTopOfJump;

	private float xForceAtJump;

	private float metresAfterCollisionToCheck;

	private float yPosAtXMetresAfterCollision;

	private float heightTillAbovePlatform;

	// Use this for initialization
	void Start () {
		currentlyTouching= new List<GameObject>();
		stillAlive = true;
		theFSM = GameObject.Find("THE_FSM");
		playerController = GameObject.Find("Main Camera");
		// Layers 8, 4, 9, 11 and 12 are summed into a mask, which is then inverted, so the
		// linecast below hits every layer except those five.
		layersToCheck = 256; 
		layersToCheck += 16; 
		layersToCheck += 512; 
		layersToCheck += (1<<11); 
		layersToCheck += (1<<12);

		layersToCheck =~ layersToCheck;
		positionHolder = transform.position;
		eyes = GameObject.Find("The_Player_Eyes_And_Feet");
		hands = GameObject.Find("The_Player_Hands");

	}
	
	// Update is called once per frame
	void Update () {
		// Each frame a line is cast from the last accepted position to the current one; if it hits
		// anything, the player is put back, undoing a move through a collider. While dead, no
		// check runs and the held position simply follows.
		if (stillAlive && Physics.Linecast(positionHolder, transform.position, layersToCheck)){
			transform.position = positionHolder;
		}else{
			positionHolder = transform.position;
		}
		if (aboutToBoostAtTopOfJump) {

			timeTillAboveWall -= Time.deltaTime;
			// timeTillAboveWall is set in OnCollisionExit. When it runs out, constraints return to
			// frozen Z position and X/Y rotation, and the stored wall-hit force is applied.
			if (timeTillAboveWall <= 0){
				rigidbody.constraints =RigidbodyConstraints.FreezePositionZ| RigidbodyConstraints.FreezeRotationX| RigidbodyConstraints.FreezeRotationY;
				rigidbody.drag =0;
				AddForceAtTopOfPlatform();
				aboutToBoostAtTopOfJump = false;
			}
		}
		
	}
	void ObjectGotBurnt( GameObject g  ){
		// Each match drops the object from the ground list and sends CanThePlayerJump false,
		// regardless of other entries.
		for (int i = 0; i < currentlyTouching.Count; i++){
			if (g == currentlyTouching[i]){
				currentlyTouching.RemoveAt(i);
				playerController.SendMessage ("CanThePlayerJump", false);
				currentlyTouchingHowMany--;
			}
		}
	}
	

	 



	/// <summary>
	/// Predicts the drop over a horizontal distance: time is sx/ux, and y = uy*t + ay*t*t, with ay
	/// already halved by the caller. For example, uy 2, ux 4, sx 0.5 and ay -4.905 give t 0.125 and
	/// y of about 0.173. A ux of 0 gives a non-finite result.
	/// </summary>
	float WhereWillItBeOnTheYInXMetres(float uy, float sx, float ux, float ay){
		return ( uy* (sx/ ux) + ay* (sx / ux) * (sx / ux) );//sy/sx = (uy/ux) + ( (ay*st)/sx )
	}
	/// <summary>
	/// Kept so a later wall hit can replay this x force as an impulse at the wall top.
	/// </summary>
	public void SetXForce(float x){
		xForceAtJump = x;
	}

	private void GetHappy(){
		eyes.SendMessage("GetHappy");
	
	}
	void OnCollisionEnter(Collision collision){
		if (collision.gameObject.tag != "IgnorePlayerJump" && collision.gameObject.tag != "Lantern"){
			
			// && binds before ||, so a ButtonBottom always counts as ground. Other objects need a
			// normal whose x lies strictly within the threshold and a position below the player's
			// centre.
			if (collision.contacts[0].normal.x < angleOfGroundThatCanBeJumpedOffOf &&
			    collision.contacts[0].normal.x > -angleOfGroundThatCanBeJumpedOffOf &&
			    collision.gameObject.transform.position.y < transform.position.y ||
			    collision.gameObject.tag == "ButtonBottom") {
				
				playerController.SendMessage ("CanThePlayerJump", true);
				currentlyTouchingHowMany++;
				// The counter is kept equal to the list length and bounds the loops in
				// OnCollisionStay and OnCollisionExit.
				currentlyTouching.Add(collision.gameObject);
				
			}
			
			if (collision.relativeVelocity.y >= minMagnitudeToCreateDust && (collision.gameObject.tag == "Ground")){
				dust.transform.position = collision.contacts[0].point;
				dust.Play();
			}
		}
		if (collision.gameObject.tag == "MetalBarrel" || collision.gameObject.tag == "BurnableBarrel"){
			pushingBarrels = true;
			hands.SendMessage("GoToPush", pushingBarrels);
		}
		// Any object with a WoodSmash component receives the impact's relative velocity.
		if (collision.gameObject.GetComponent<WoodSmash>() != null){
			collision.gameObject.SendMessage("BreakUp", collision.relativeVelocity);
		}
		if (inJump) {
			// A normal with |x| above 0.9 is a near-vertical wall. inJump is cleared on such a
			// hit, so each jump runs this check at most once.
			if (Mathf.Abs(collision.contacts[0].normal.x) > .9f && !slidingUp) {
				velocityOnWallHit.x = xForceAtJump;
				inJump = false;
				if (xForceAtJump > 0) {
					metresAfterCollisionToCheck = .5f;
				} else {
					metresAfterCollisionToCheck = -.5f;
				}
				// Predicts the player's height half a unit past the wall in the jump direction,
				// from the impact's relative velocity and half of gravity.
				yPosAtXMetresAfterCollision = WhereWillItBeOnTheYInXMetres (
                    collision.relativeVelocity.y,metresAfterCollisionToCheck, collision.relativeVelocity.x, .5f *Physics.gravity.y);
 			// If a line along z through the predicted point hits nothing, the path clears there
 			// and the slide up begins; otherwise nothing changes.
 			if (!Physics.Linecast (new Vector3 (transform.position.x + metresAfterCollisionToCheck, transform.position.y + yPosAtXMetresAfterCollision, -1),
      new Vector3 (transform.position.x + metresAfterCollisionToCheck, transform.position.y + yPosAtXMetresAfterCollision,  1))) {
					velocityHolder = rigidbody.velocity;

					velocityHolder.x = 0; //you want it to always go that way obviously

					rigidbody.velocity = velocityHolder;
					rigidbody.drag = 0;
					slidingUp = true;
				}
			}
			
		}
	}
	
	
	void OnCollisionStay(Collision collision){
		if (collision.gameObject.tag != "IgnorePlayerJump" && collision.gameObject.tag != "Lantern"){
			// One clock field throttles this re-check for all colliders, and it advances once per
			// stay callback rather than once per frame.
			if (groundedCheckTimeClock >= groundedCheckTimeLength && collision.contacts.Length > 0){ //so the contacts arent 0 when you jump
				groundedCheckTimeClock = 0;
				for (int i = 0; i < currentlyTouchingHowMany; i ++){
					if (collision.gameObject == currentlyTouching[i]){

						// A contact that has become steep, or whose object now sits above the
						// player, stops counting as ground; ButtonBottom is the exception.
						if ( collision.contacts[0].normal.x > angleOfGroundThatCanBeJumpedOffOf || 
							collision.contacts[0].normal.x < -angleOfGroundThatCanBeJumpedOffOf ||
							collision.gameObject.transform.position.y > transform.position.y){

							if (collision.gameObject.tag != "ButtonBottom"){
								currentlyTouching.RemoveAt(i);
								playerController.SendMessage ("CanThePlayerJump", false);
								currentlyTouchingHowMany--;
							}
						
						}
					}
				}
			}
			groundedCheckTimeClock += Time.deltaTime;
		}		
	}
	void OnCollisionExit(Collision collision){
		if (collision.gameObject.tag != "IgnorePlayerJump" && collision.gameObject.tag != "Lantern"){
			for (int i = 0; i < currentlyTouchingHowMany; i ++){
				if (collision.gameObject == currentlyTouching[i]){
					currentlyTouching.RemoveAt(i);
					playerController.SendMessage ("CanThePlayerJump", false);
					currentlyTouchingHowMany--;
				}
			}
		}
		if (collision.gameObject.tag == "MetalBarrel" || collision.gameObject.tag == "BurnableBarrel"){
			pushingBarrels = false;
			hands.SendMessage("GoToPush", pushingBarrels);
		}
		// The slide up is resolved when the player leaves the wall. While still rising, a 1.6-unit
		// vertical line up from the wall's own position checks that nothing is stacked on it.
		if (slidingUp) {
			if (rigidbody.velocity.y > 0){
			
				if (!Physics.Linecast (new Vector3(collision.collider.transform.position.x, collision.collider.transform.position.y, collision.collider.transform.position.z),
   new Vector3(collision.collider.transform.position.x, collision.collider.transform.position.y+1.6f, collision.collider.transform.position.z))){
					//one is one block up plus 20% of the ones block up

				
					heightTillAbovePlatform = collision.collider.transform.position.y - transform.position.y + .5f;
					
					// Solves 0.5*g*t^2 + vy*t - h = 0 for the time to rise h, where h runs from
					// the player to half a unit above the wall's centre. For example, vy 5 and h 1
					// with g -9.81 have roots near 0.27 s and 0.75 s. A NaN result applies the
					// boost at once; otherwise Update waits out the time.
					timeTillAboveWall = MathsFunctions.QuadraticEquation(Physics.gravity.y* .5f, rigidbody.velocity.y, -heightTillAbovePlatform, 1);
					if (float.IsNaN(timeTillAboveWall)){
						
						rigidbody.constraints =RigidbodyConstraints.FreezePositionZ| RigidbodyConstraints.FreezeRotationX| RigidbodyConstraints.FreezeRotationY;
						rigidbody.drag = 0;
						AddForceAtTopOfPlatform(); //now its back to dropping down
					}else{
						aboutToBoostAtTopOfJump = true;
					}
					slidingUp = false;
				}
			}else{ //when player is going down and hits a wall
				// Falling along the wall cancels the slide without the boost; only the constraints
				// are reset.
				slidingUp = false;
				rigidbody.constraints =RigidbodyConstraints.FreezePositionZ| RigidbodyConstraints.FreezeRotationX| RigidbodyConstraints.FreezeRotationY;
			}
		}
	}
	
	private void AddForceAtTopOfPlatform(){
		rigidbody.AddForce(velocityOnWallHit, ForceMode.Impulse);
	}
	private void TimeToDie(){ //so there isnt just a huge load of death states when you get recycled
		// With stillAlive false, Update skips the linecast check while dead.
		stillAlive = false;
		theFSM.SendMessage("playerIsDead");
	}
	private void TimeToNotBeDead(Vector3 spawnPoint){
		positionHolder =spawnPoint; //so it gives it a bit of time to go there before calculating spawn point problems
		transform.position = spawnPoint;
		stillAlive = true;

	}
	private void Smash(){
		
	}
	void PreparationHum(){
		// A float range up to Length-0.1, floored, gives an index from 0 to Length-1; with 3
		// clips, 0 to 2.9 floors to 0, 1 or 2. The clip arrays must not be empty.
		PlayThisClipIfNothingElseIsOn(preparingToJump[Mathf.FloorToInt(Random.Range(0,preparingToJump.Length-.1f))]);
	}
	void LeapSound(){
		audio.Stop (); //just in case its still playing	
		PlayThisClipIfNothingElseIsOn(leapSound[Mathf.FloorToInt(Random.Range(0,leapSound.Length-.1f))]);
	}
	void LandSound(){
		audio.Stop ();  //just in case its still playing
		PlayThisClipIfNothingElseIsOn(landingSound[Mathf.FloorToInt(Random.Range(0,landingSound.Length-.1f))]);
	}
	/// <summary>
	/// Nothing plays while any clip is playing, so the preparation hum never cuts in; the leap and
	/// land sounds stop the source first so theirs always start.
	/// </summary>
	void PlayThisClipIfNothingElseIsOn( AudioClip a){
		if (!audio.isPlaying){
			audio.clip = a;
			audio.Play ();
		}
	}
	void StopSounds(){
		audio.Stop();
	}
	


}

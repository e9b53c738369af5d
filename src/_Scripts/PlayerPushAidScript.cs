/*
 * Helps the player shove a rigidbody and settles it onto buttons. Collision callbacks track
 * contact with a ButtonBottom and with the player, switch drag to match, and start a grace timer
 * when the player lets go; Update counts that timer down and mutes the audio below minVelForSound.
 * While on a button and free of the player, the object eases toward the button's x. Player contact
 * low enough pushes it away from the player, and side contact with other surfaces knocks it back
 * horizontally.
 */
using UnityEngine;

public class PlayerPushAidScript : MonoBehaviour {
	public Vector3 forceOnPush;
	private Vector3 negativeForceOnPush;
	private bool recentlyTouchedPlayer;
	private bool touchingButton;

	private bool touchingPlayer;
	public float dragWhileOnButton;
	public float normalDrag;

	public float maxHeightUnderCoaly;

	public float bounceHeightNearButton;
	public float lockSpeed;
	private Vector3 tempPos;

	private float howLongSinceTouchedByPlayerClock;
	public float howLongSinceTouchedByPlayerTime;

	private Vector2 playerPos;
	private Vector2 buttonPos;

	public float bounceOffWallSpeed;
	public float minVelForSound;

	public AudioSource audioSource;
	// Use this for initialization
	void Start () {
		// Only x is mirrored, so pushes from either side share the same y and z components.
		negativeForceOnPush = new Vector3(-forceOnPush.x, forceOnPush.y, forceOnPush.z);
	}
	
	// Update is called once per frame
	void Update () {
		if (rigidbody.velocity.magnitude >= minVelForSound){
			audioSource.mute =false;
		}else{
			audioSource.mute = true;
		}
		if (recentlyTouchedPlayer && !touchingPlayer ){
			if (howLongSinceTouchedByPlayerClock <= 0){
				recentlyTouchedPlayer = false;
			}else{
				howLongSinceTouchedByPlayerClock -= Time.deltaTime;
			}
		}
	}
	
	void OnCollisionEnter(Collision other){
		if (other.gameObject.tag=="ButtonBottom"){
			touchingButton = true;
			buttonPos = new Vector2(other.transform.position.x, other.transform.position.y);
			
		}
		if (other.gameObject.tag == "Player"){
			touchingPlayer = true;	
			// The grace clock is reloaded on each new player contact but counts down only after
			// the player leaves.
			howLongSinceTouchedByPlayerClock = howLongSinceTouchedByPlayerTime;
			playerPos = new Vector2(other.transform.position.x, other.transform.position.y);
		}
		// Higher drag applies only while on a button with no player contact; a touch from the
		// player restores normal drag.
		if (touchingButton && !touchingPlayer){
			rigidbody.drag = dragWhileOnButton;
		}else{
			rigidbody.drag = normalDrag;
		}
	}
	void OnCollisionExit(Collision other){
		if (other.gameObject.tag == "Player"){
			recentlyTouchedPlayer = true;
			touchingPlayer = false;
		}
		if (other.gameObject.tag=="ButtonBottom"){
			touchingButton = false;
		}

		if (touchingButton && !touchingPlayer){
			rigidbody.drag = dragWhileOnButton;
		}else{
			rigidbody.drag = normalDrag;
		}
	}
	void OnTriggerEnter(Collider other){
		if (touchingButton && !touchingPlayer){
			rigidbody.drag = dragWhileOnButton;
		}else{
			rigidbody.drag = normalDrag;
		}

	}
	void OnTriggerExit(Collider other){

	}
	void OnCollisionStay(Collision other){
		if (other.gameObject.tag=="ButtonBottom" && !touchingPlayer && !recentlyTouchedPlayer){
			
			tempPos = transform.position;
			// Each physics step moves lockSpeed of the remaining x gap. For example, a gap of 1
			// with lockSpeed 0.2 moves 0.2, then 0.16.
			tempPos.x += (other.transform.position.x - tempPos.x)*lockSpeed;
			// The step is kept only if it heads from the player's last contact point toward the
			// button, so the easing never pulls back toward the pushing side.
			if ((tempPos.x > transform.position.x && buttonPos.x > playerPos.x) || 
			    (tempPos.x < transform.position.x && buttonPos.x < playerPos.x)) {
				transform.position= tempPos;
			}
		}
		if (other.gameObject.tag == "Player"){
			
			// Only contact below maxHeightUnderCoaly above this object's centre pushes; higher
			// player contact is ignored.
			if (other.gameObject.transform.position.y < transform.position.y + maxHeightUnderCoaly){
				
				if (other.transform.position.x > transform.position.x){
					rigidbody.AddForce(negativeForceOnPush);
				}else{
					rigidbody.AddForce(forceOnPush);
				}

			}
		}else if (other.gameObject.tag != "ButtonBottom" && other.gameObject.tag != "Player" && other.gameObject.tag != "WoodenBridge" && other.gameObject.tag != "IgnorePlayerJump"){
			// Contact within half a unit vertically of the centre counts as side contact. The sign
			// of the x gap picks the direction, and VelocityChange adds bounceOffWallSpeed
			// regardless of mass; an exact x match gives no push.
			if (other.gameObject.transform.position.y > transform.position.y -.5f ){
				if (other.gameObject.transform.position.y < transform.position.y +.5f){
					//if its on above the wheel and on a surface up close to the surface
						float bounceOffWallSpeeds = transform.position.x - other.gameObject.transform.position.x;
						if (bounceOffWallSpeeds > 0){
							bounceOffWallSpeeds = 1;
						}else if (bounceOffWallSpeeds < 0){
							bounceOffWallSpeeds = -1;
						}
						bounceOffWallSpeeds *= bounceOffWallSpeed;
						rigidbody.AddForce(bounceOffWallSpeeds, 0, 0, ForceMode.VelocityChange);
				}
			}
		}
		
	}
}

/*
 * Runs a primed explosive. StartCountDown arms a timer, and each frame Update counts it down,
 * swaps the clock texture, plays the warning sounds and burns the fuse. At zero, Explode shakes
 * the camera, pushes the player, shatters the boulder into flying chunks, spawns particles and
 * destroys both objects.
 */
using UnityEngine;

public class tnt : MonoBehaviour {

	public GameObject playerController;
	public GameObject explosionParticles;
	public GameObject brokenBoulders;
	public GameObject boulder;
	private Rigidbody[] tempChunks;
	public Vector3 explodePower;

	private bool primed;
	public float howLongItCountsDownBeforeExplosion;
	private float timeLeftTillExplosion;	// must explode by the time the clock ticks 00:00;
	public GameObject countDownClock;
	public GameObject thePlayer;
	public float blastRadius, blastStrength, blastFallOff;

	public Texture[] clockNumbers = new Texture[3];

	public AudioClip[] countDownSound = new AudioClip[5];
	public bool sound1Played;
	public bool sound2Played;

	public GameObject fuse;

	public FinalRockScript endLevelRock;
	public AudioSource tntFuseSource;

	private PauseMenu pm;


	// Use this for initialization
	void Start () {
		// Start expects an object named "Pause_Group" with a PauseMenu on it.
		pm = GameObject.Find ("Pause_Group").GetComponent<PauseMenu> ();
		
		if(pm.allSfxMuted){
			GetComponent<AudioSource>().mute = true;
		}
		
		
		playerController = GameObject.Find("Main Camera");
		thePlayer = GameObject.Find ("The_Player");
	}
	
	// Update is called once per frame
	void Update () {
		if(primed){
			timeLeftTillExplosion -= Time.deltaTime;

			// With a countdown of 3, clockNumbers[2] shows until 2 seconds remain, [1] shows from
			// 2, [0] shows from 1, and at 0 the charge explodes.
			if(timeLeftTillExplosion <= 0.0f){
				audio.clip = countDownSound[3];
				audio.Play();
				Explode();
			}else if (timeLeftTillExplosion <= 1.0f){
				countDownClock.renderer.material.mainTexture = clockNumbers[0];

				// The flags make each warning sound start once instead of restarting every frame.
				if(sound2Played == false){
					audio.clip = countDownSound[2];
					audio.Play ();
					sound2Played = true;
				}
			}else if (timeLeftTillExplosion <= 2.0f){
				countDownClock.renderer.material.mainTexture = clockNumbers[1];

				if(sound1Played == false){
					audio.clip = countDownSound[1];
					audio.Play ();
					sound1Played = true;
				}
			}

			fuse.SendMessage("Burn");
		}
	}

	private void StartCountDown(){
		// Calls made while already primed are ignored, so the timer is not reset.
		if(primed == false){
			tntFuseSource.Play();
			sound1Played = false;
			sound2Played = false;
			audio.clip = countDownSound[0];
			audio.Play();
			countDownClock.renderer.enabled = true;
			countDownClock.renderer.material.mainTexture = clockNumbers[2];
			primed = true;
			timeLeftTillExplosion = howLongItCountsDownBeforeExplosion;
		}
	}

	private void Explode(){
		if(endLevelRock != null){
			// This uses the parent's position, so the charge needs a parent whenever endLevelRock
			// is set.
			endLevelRock.Explosion(transform.parent.position);
		}
		


		playerController.SendMessage("Shake");
		// The impulse pushes the player along negative x only, by blastStrength.
		thePlayer.rigidbody.AddForce(new Vector3(-blastStrength,0,0),ForceMode.Impulse);

		GameObject brokenChunks = Instantiate(brokenBoulders, boulder.transform.position, boulder.transform.rotation) as GameObject;
		tempChunks = brokenChunks.GetComponentsInChildren<Rigidbody>();
		foreach(Rigidbody rChunk in tempChunks){
			// Each axis gets an independent random speed. With explodePower.x of 4, for example, x
			// falls between -4 and 4.
			rChunk.velocity = new Vector3(Random.Range(-explodePower.x,explodePower.x),Random.Range(-explodePower.y,explodePower.y),Random.Range(-explodePower.z,explodePower.z));
		}

		Instantiate(explosionParticles, boulder.transform.position, transform.rotation);

		Destroy(gameObject);
		Destroy(boulder);
	}
}

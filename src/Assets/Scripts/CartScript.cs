/*
 * Handles a mine cart that, once OkGO has been received, reacts to the player's first touch. It
 * plays a win sound and a coal burst, moves frontEye to layer 0, locks its own Y/Z movement and
 * rotation, and turns on its ConstantForce. From then on, Update pins the player's x to the cart's
 * x each frame so the player rides along.
 */
using UnityEngine;

public class CartScript : MonoBehaviour {
	public Vector3 forceOnWin;
	Vector3 playerPosHolder;
	public Vector3 initialBump;
	bool firstHit;
	GameObject player;
	bool readyToRoll;

	public ParticleSystem coalBurst;
	GameObject frontEye;

	public AudioClip winSound;
	AudioSource soundBoard;
	// Use this for initialization
	void Start () 
	{
		soundBoard = GameObject.Find("SoundBoard").audio;
		// While firstHit is true, player is still unset, and Update skips the code that uses it.
		firstHit = true;
		frontEye = GameObject.FindGameObjectWithTag("FrontEye");
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(!firstHit)
		{
			playerPosHolder = player.transform.position;
			playerPosHolder.x = transform.position.x;
			player.transform.position = playerPosHolder;
		}
	}
	void OkGO()
	{
		readyToRoll = true;
	}
	void OnCollisionEnter(Collision other)
	{
		if(other.gameObject.tag == "Player" && readyToRoll && firstHit)
		{
			soundBoard.clip = winSound;
			soundBoard.Play();
			// Layer 0 is Unity's Default layer.
			frontEye.layer = 0;
			firstHit = false;
			rigidbody.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
			constantForce.enabled = true;
			player = other.gameObject;
			coalBurst.Play();
		}
	}
}

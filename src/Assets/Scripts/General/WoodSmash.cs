/*
 * Swaps a wooden object for its broken version. BreakUp reports this transform to the FSM-tagged
 * object, spawns the chunk prefab at the same pose, moves each chunk with the player's velocity,
 * sends "Smash" to the player, then destroys the original. It needs the references that Start
 * looks up.
 */
using UnityEngine;

public class WoodSmash : MonoBehaviour {

	public GameObject brokenWoodSwitchTo;
	private GameObject thePlayer;
	private Rigidbody[] tempChunks;
	private GameObject theFSM;
	public float explodePower;

	// Use this for initialization
	void Start () {
		thePlayer = GameObject.FindGameObjectWithTag("Player");
		theFSM = GameObject.FindGameObjectWithTag("FSM");
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	private void BreakUp(Vector3 sentVel){
		theFSM.SendMessage("thisPillarIsBroken",transform);

		GameObject brokenChunks = Instantiate(brokenWoodSwitchTo, transform.position, transform.rotation) as GameObject;
		tempChunks = brokenChunks.GetComponentsInChildren<Rigidbody>();
		foreach(Rigidbody rChunk in tempChunks){
			// Every chunk gets the same velocity. For example, a player velocity of (2,0,0) with
			// explodePower 3 gives each chunk (6,0,0).
			rChunk.velocity = thePlayer.rigidbody.velocity*explodePower;
		}

		thePlayer.SendMessage("Smash");

		Destroy(gameObject);
	}

}

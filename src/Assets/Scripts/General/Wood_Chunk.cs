/*
 * Gives a debris chunk a randomized lifetime, counts it down each frame and destroys the chunk
 * when it runs out, while keeping the player's collider from hitting it.
 */
using UnityEngine;

public class Wood_Chunk : MonoBehaviour {

	private Rigidbody thePlayer;
	
	public float timeToDisapear;
	private float timeLeftTillGone;
	public float randomElementToDisapearing;

	// Use this for initialization
	void Start () {
		thePlayer = GameObject.FindGameObjectWithTag("Player").rigidbody;
		// Lifetime is timeToDisapear plus up to ±randomElementToDisapearing. For example, 5 and 1
		// give between 4 and 6 seconds.
		timeLeftTillGone = timeToDisapear+Random.Range(-randomElementToDisapearing, randomElementToDisapearing);
	}
	
	// Update is called once per frame
	void Update () {
		timeLeftTillGone -= Time.deltaTime;
		if(timeLeftTillGone <= 0.0f){
			Destroy(gameObject);
		}

		Physics.IgnoreCollision(thePlayer.collider, collider);
	}

	private void playerLocation(Rigidbody r){
		thePlayer = r;
	}
}

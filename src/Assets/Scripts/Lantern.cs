using UnityEngine;

public class Lantern : MonoBehaviour {
	bool fallen = false;
	public ParticleSystem[] fireParticles;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		//detect when thing stops falling and remove its physics
		if(fallen){
			// Physics is removed only once all three velocity axes read exactly zero; destroying
			// this script last stops further checks.
			if(rigidbody.velocity.y == 0){
			if(rigidbody.velocity.x == 0){
			if(rigidbody.velocity.z == 0){
				Destroy(rigidbody);
				Destroy(collider);
				Destroy(this);
			}}}
		}
	}

	void OnCollisionEnter(Collision collision){
		if(collision.gameObject.tag == "Player"){
			rigidbody.useGravity = true;
			Physics.IgnoreCollision(collider, collision.gameObject.collider);
		}
	}

	void OnTriggerEnter(Collider collision){
		if(collision.gameObject.tag == "Oil"){
			audio.Play();
			collision.gameObject.SendMessage("SetOnFire");
			// Assigning replaces any earlier constraints, leaving only Z frozen.
			rigidbody.constraints = RigidbodyConstraints.FreezePositionZ;
			fallen = true;
			for(int i = 0; i < fireParticles.Length; i++){
				fireParticles[i].Stop();
				fireParticles[i].Clear();
			}
		}
	}
}

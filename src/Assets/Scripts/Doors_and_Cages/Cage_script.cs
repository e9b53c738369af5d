/*
 * Sends ReleaseIt to the caged canary and opens the door when the player touches it; if the canary
 * is gone by then, any collision snaps the door open.
 */
using UnityEngine;

public class Cage_script : MonoBehaviour {
	public GameObject Canary;
	public CageDoorScript door;
	// Use this for initialization
	void Start () {
		if(Canary==null){
			Destroy(this);
			return;
		}
		Physics.IgnoreCollision(collider, Canary.collider);
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void OnCollisionEnter(Collision other){
		if(Canary==null){
			door.AlreadyOpen();
			Destroy(this);
		}
		else if(other.gameObject.tag=="Player")
		{
			Canary.SendMessage("ReleaseIt");
			door.OpenUp();
			Destroy(this);
			}
	}
}

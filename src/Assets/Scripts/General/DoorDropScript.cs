using UnityEngine;

public class DoorDropScript : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// Gravity stays off until the parent's collider stops being a trigger; then it drops once
		// and this script removes itself.
		Physics.IgnoreCollision(collider, transform.parent.collider);
		rigidbody.useGravity = false;
	}
	
	// Update is called once per frame
	void Update () {
		// Requires a parent with a collider and checks every frame.
		if(!transform.parent.collider.isTrigger){
			rigidbody.useGravity = true;
			Destroy(this);
		}
	}
}

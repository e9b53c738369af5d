/*
 * Carries the player in: Start removes control and sets the cart's velocity, and Update keeps the
 * player's x on the cart's. Hitting the buffer slows the cart, launches the player and returns
 * control before it removes its constant force and itself.
 */
using UnityEngine;

public class EntryCartScript : MonoBehaviour {
	private GameObject player;
	private Mouse_Reader playerController;
	private Vector3 tempPos;
	public Vector3 startVel;
	public Vector3 launchVel;
	public float endDrag;
	private GameObject frontEye;
	// Use this for initialization
	void Start () {
		player = GameObject.Find("The_Player");
		playerController = GameObject.Find("Main Camera").GetComponent<Mouse_Reader>();
		playerController.LoseControl();
		rigidbody.velocity = startVel;
		frontEye = GameObject.FindGameObjectWithTag("FrontEye");
	}
	
	// Update is called once per frame
	void Update () {
		tempPos = player.transform.position;
		tempPos.x = transform.position.x;
		player.transform.position = tempPos;
	}
	
	void OnTriggerExit(Collider other){
		if(other.tag=="MinecartEntrance"){
			// Once the cart has left, the entrance trigger becomes solid and frontEye moves to
			// layer 14.
			other.collider.isTrigger = false;
			frontEye.layer = 14;
		}
	}
	
	void OnCollisionEnter(Collision col){
		if(col.gameObject.tag=="MinecartEntranceBuffer"){
			rigidbody.drag =endDrag;
			player.rigidbody.AddForce(launchVel, ForceMode.VelocityChange);
			playerController.GainControl();
			Destroy(constantForce);
			Destroy(this);
		}
	}
}

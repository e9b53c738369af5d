/*
 * A trigger that, when the player enters, takes away input, starts the cart, launches the player
 * and pans the camera.
 */
using UnityEngine;

public class JumpIntoCartScript : MonoBehaviour {
	
	public GameObject theCart;
	Vector2 jumpForceForCart;
	public float forceMultiplier;
	public Transform cameraTarget;
	Mouse_Reader playerController;
	Camera_Class cameraControl;
	public float timeToPan;
	public float easeIn;
	public float easeOut;
	
	// Use this for initialization
	void Start () 
	{
		theCart = GameObject.Find ("minecart");
		
		// The main camera object carries both the input and camera components used here.
		playerController = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Mouse_Reader>();
		cameraControl = playerController.GetComponent<Camera_Class>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	void OnTriggerEnter(Collider other)
	{
		if (other.tag=="Player")
		{
			playerController.LoseControl();
			
			theCart.SendMessage ("OkGO");
			
			// The force is the player's offset from the cart times the multiplier: 2 right and 1
			// above with 100 gives a force of 200, 100, 0.
			jumpForceForCart = new Vector2 ( (other.transform.position.x-theCart.transform.position.x)*forceMultiplier, (other.transform.position.y-theCart.transform.position.y)*forceMultiplier);
			// Zeroing velocity first keeps earlier motion out of the launch.
			other.rigidbody.velocity =Vector3.zero; 
			other.rigidbody.AddForce( new Vector3 (jumpForceForCart.x, jumpForceForCart.y,0));
			
			cameraControl.MoveTo(cameraTarget.transform.position,timeToPan,easeIn,easeOut, other.gameObject);
			cameraControl.StartPanningAtEnd();
		}
	}
}

/*
 * Moves toward a point given by GoHereCanaries; once the player enters its trigger, it takes away
 * control, parents the player to itself and rises while fading in the blackout texture. The
 * victory scene loads after the fade is opaque and its own clip has finished.
 */
using UnityEngine;

public class CanarySwarmScript : MonoBehaviour {
	public enum states{waiting, flyingToPoint, carrying};
	private states currentState;
	private Vector3 targetPoint;
	public float speed;
	public float upwardSpeed;
	public Mouse_Reader controller;
	private Vector3 tempPos;
	private Transform player;
	public GUITexture blackout;
	public float blackoutSpeed;
	private Color tempCol;
	public AudioSource soundBoard;
	// Use this for initialization
	void Start () {
		currentState = states.waiting;
	}
	
	// Update is called once per frame
	void Update () {
		if(currentState==states.flyingToPoint)
		{
			// Closes a fixed share of the remaining gap each frame, so it slows near targetPoint;
			// speed 2 at 0.02 s covers 4% per frame.
			transform.position+=(targetPoint-transform.position)*(speed*Time.deltaTime);
		}else if(currentState==states.carrying){
			tempPos = transform.position;
			tempPos.y+=upwardSpeed*Time.deltaTime;
			transform.position=tempPos;
			player.localPosition = Vector3.zero;
			
			tempCol = blackout.color;
			tempCol.a+=blackoutSpeed*Time.deltaTime;
			blackout.color = tempCol;
			
			if(blackout.color.a>=1&&!audio.isPlaying){
				Application.LoadLevel("FinalVictoryScreen");
			}
		}		
	}
				
	void OnTriggerEnter(Collider other){
		if(other.tag=="Player"){
			soundBoard.Stop();
			audio.Play();
			currentState = states.carrying;
			controller.LoseControl();
			other.transform.parent = transform;
			other.rigidbody.useGravity = false;
			other.collider.enabled = false;
			player = other.transform;
			other.renderer.enabled = true;
		}
	}
	
	void GoHereCanaries(Vector3 pos){
		currentState = states.flyingToPoint;
		targetPoint = pos;
	}
}

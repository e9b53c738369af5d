using UnityEngine;

/// <summary>
/// Shows tutorial images while the player is inside this trigger. Leaving destroys the image and
/// this object, so each tutorial shows once per level load.
/// </summary>
public class tutorialMessage : MonoBehaviour {

	//the image this script is taking control of
	public GameObject linkedImage;
	public GameObject linkedImage2;
	public GameObject linkedImage3;

	//this area is for if the image is supposed to run a flipbook of images.
	public bool animated;
	public Texture[] frames;		//the array holding the images.
	private int currentFrame;		//counter to keep track of what frame it is at
	public float framesPerSecond;	//how quickly the frames will be shown.
	private float framCounter;

	public enum tutorialTypes{roll,jump,jumpAndRoll,lantern}
	//these are the varouse tutorials and are used in the update and enter/exit functions.
	public tutorialTypes thisTut;
	

	private float handMoveDistance;
	public float handMoveSpeed;
	private GameObject player;
	public float imageDistanceInFront;
	private float animationStageCounter;
	//1. how long to delay between the images
	//2. how long to hold the second frame
	//3. when to reset the process.
	public float[] stageLength;

	public Vector3 imageStart;
	public Vector3 distanceFromPlayer;

	public float trailTime;

	// Use this for initialization
	void Start () {
		imageStart = linkedImage.transform.position;
	}
	
	// Update is called once per frame
	void Update () {

		//this will animate the image if it needs to be
		if(animated == true){
			framCounter += Time.deltaTime;
			// Resetting the counter to zero drops leftover time, so frames change slightly slower
			// than framesPerSecond. A framesPerSecond of 0 makes the limit infinite, and the frame
			// never advances.
			if(framCounter > 1.0f/framesPerSecond){
				framCounter = 0.0f;
				currentFrame ++;
				if(currentFrame >= frames.Length){
					currentFrame = 0;
				}

				linkedImage.renderer.material.mainTexture = frames[currentFrame];
				if(linkedImage2 !=null){
					linkedImage2.renderer.material.mainTexture = frames[currentFrame];
				}

			}
		}


		//this is where the code for the varous tutorials begin

		if(thisTut == tutorialTypes.jump && linkedImage.renderer.enabled){
			// stageLength needs at least three rising values, and player must have been set on
			// enter. Example {0.5, 1.5, 2.5}: rest on frames[1] until 0.5 s, slide with a trail
			// until 1.5 s, stop the trail until 2.5 s, then restart.
			if(animationStageCounter > stageLength[2]){
				animationStageCounter = 0.0f;
				handMoveDistance = 0.0f;
			}else if(animationStageCounter > stageLength[1]){
				linkedImage.GetComponent<TrailRenderer>().time = 0.0f;
				linkedImage.renderer.material.mainTexture = frames[1];
			}else if(animationStageCounter > stageLength[0]){
				// The hand moves equally in x and y, diagonally up-right, at handMoveSpeed units
				// per second.
				linkedImage.transform.position = new Vector3(player.transform.position.x + handMoveDistance, player.transform.position.y + handMoveDistance, player.transform.position.z + imageDistanceInFront);
				handMoveDistance += handMoveSpeed * Time.deltaTime;
				linkedImage.renderer.material.mainTexture = frames[0];
				linkedImage.GetComponent<TrailRenderer>().time = trailTime;
			}else{
				linkedImage.renderer.material.mainTexture = frames[1];
				linkedImage.transform.position = new Vector3(player.transform.position.x, player.transform.position.y, player.transform.position.z + imageDistanceInFront);
			}
			animationStageCounter += Time.deltaTime;

		}else if(thisTut == tutorialTypes.jumpAndRoll && linkedImage.renderer.enabled){
			//code for the jump and roll tutorial
			if(animationStageCounter > stageLength[2]){
				animationStageCounter = 0.0f;
				handMoveDistance = 0.0f;
			}else if(animationStageCounter > stageLength[1]){
				linkedImage.GetComponent<TrailRenderer>().time = 0.0f;
				linkedImage.renderer.material.mainTexture = frames[1];
			}else if(animationStageCounter > stageLength[0]){
				linkedImage.transform.position = new Vector3(player.transform.position.x + handMoveDistance, player.transform.position.y + handMoveDistance, player.transform.position.z + imageDistanceInFront);
				handMoveDistance += handMoveSpeed * Time.deltaTime;
				linkedImage.renderer.material.mainTexture = frames[0];
				linkedImage.GetComponent<TrailRenderer>().time = trailTime;
			}else{
				linkedImage.renderer.material.mainTexture = frames[1];
				linkedImage.transform.position = new Vector3(player.transform.position.x, player.transform.position.y, player.transform.position.z + imageDistanceInFront);
			}
			animationStageCounter += Time.deltaTime;

			//the second half of this tutorial is a single static picture and is handeled in the exit/entered functions


		}else if(thisTut == tutorialTypes.lantern && linkedImage.renderer.enabled){
			linkedImage.transform.position = player.transform.position + distanceFromPlayer;
		}else if(thisTut == tutorialTypes.roll){
			animationStageCounter += Time.deltaTime;
			if(animationStageCounter >= stageLength[1]){
				linkedImage.renderer.enabled = true;
				linkedImage2.renderer.enabled = false;
				animationStageCounter = 0f;
				
			}else if(animationStageCounter >= stageLength[0]){
				linkedImage.renderer.enabled = false;
				linkedImage2.renderer.enabled = true;
			}
		}

	}

	void OnTriggerEnter(Collider other) {
		if(other.gameObject.tag !="Player"){
			return;
		}
		// Only the player gets past the tag check. The first image shows for every tutorial type.
		linkedImage.renderer.enabled = true;
		//this is where the check for which tutorial to initate is done.
		if(thisTut == tutorialTypes.roll){
			
		}else if(thisTut == tutorialTypes.jump){
			// Jump and lantern need player set here before Update can place the image.
			linkedImage.transform.position = new Vector3(other.transform.position.x, other.transform.position.y, other.transform.position.z + imageDistanceInFront);
			player = other.gameObject;
		}else if(thisTut == tutorialTypes.jumpAndRoll){
			linkedImage2.renderer.enabled = true;
			linkedImage3.renderer.enabled = true;
			player = other.gameObject;
		}else if(thisTut == tutorialTypes.lantern){
			player = other.gameObject;
        }

	}

	void OnTriggerExit(Collider other) {
		if(other.gameObject.tag =="Player"){
			linkedImage.renderer.enabled = false;
			// Destroying this object ends the tutorial for good. Showing it again takes a level
			// reload.
			Destroy(linkedImage);
			Destroy(this.gameObject);
		}

		
	}
}

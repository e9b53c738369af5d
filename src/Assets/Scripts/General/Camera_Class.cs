using UnityEngine;

public class Camera_Class : MonoBehaviour {
	//See if we're on mobile device
	bool OnMobile = false;
	
	//transform of player
	public Transform thePlayer;
	//inspector displacement numbers
	public float yDisplacer;
	public float xFractionDisplacer;
	public float maxXDisplacer;
	public float xDisplacer;
	public float zDisplacer;
	
	//inspector displacement numbers
	private float zDisplacerExtra;
	public float zDisplacerExtraConstant;
	public float zDisplacerExtraRate;
	
	//inspector values
	public float scrollTime;
	
	//State of the camera (0 = following player, 1 = locked, 2 = shaking)
	public enum cameraState{followingPlayer, locked, shaking, panning, startPan, freePan, freePanSwitch, freePanBackToPlayer};
	public cameraState currentState = cameraState.followingPlayer;
	
	//Shake values
	public float cameraShakeTimeLength;
	public Vector3 cameraShakeStrength;
	public float cameraShakeSpeedInitial;
	public float cameraShakeSpeedDecreaseRate;
	
	//these are internal
	private float cameraShakeSpeed;
	private float cameraShakeTimeLeft;
	private Vector3 currentShakeVector;
	private bool shakePositiveX;
	private bool shakePositiveY;
	private bool shakePositiveZ;
	
	//target position during camera panning
	private Vector3 targetPosition;
	
	//how long it takes to complete the pan
	private float timeToCompletePan;
	
	//move speed that eases in
	private float moveSpeedEasein;
	
	//move speed that eases out
	private float moveSpeedEaseOut;
	
	//internal vars
	private Vector3 moveSpeed;
	private Vector3 cameraPosTemp;
	
	//camera target
	private GameObject objectToLookAtWhenPanning;
	
	//position the camera is looking at
	private Vector3 whereItsLooking;
	private Vector2 whereItsLooking2;
	private Vector3 whereItWillLook;
	
	//rotation speed
	private Vector3 rotationSpeed;
	
	//internal var
	private float howLongItsBeenPanning = 0;
	
	//the list of targets for the camera
	private GameObject[] tempListOfTargets;
	private GameObject[] listOfTargets;
	private GameObject[] listOfFocusPoints;
	
	//list of times to get to each target
	private float[] timeBetweenTargets;
	
	//list of times at each target
	private float[] timeAtTargets;
	
	//internal vars
	public float timeToGetToPlayer = 0f;
	private float clockBetweenTargets = 0f;
	private int currentPanTarget = 0;
	private bool panTargetAquired;
	
	//stuff for freepanning
	private Vector2 scrollInputCurrent;
	private Vector2 scrollInputLastFrame;
	private Vector3 scrollTempCameraPos;
	public float scrollSpeed;
	private Vector3 scrollPosBeforeLeaving;
	
	//object that the camero should look at
	public GameObject startLookingHere;
	
	//camera focus point
	private GameObject cameraPanFinalFocus;
	
	//references to player controller classes
	private Mouse_Reader playerController;
	
	//bounding box of where the player can pan to.
	//THE MAXES
	private Vector2 screenPanMaxes;
	
	//THE MINS
	private Vector2 screenPanMins;
	
	//the visualisation of the bounding box
	 private Transform panMaxBox;

	// Use this for initialization
	void Start () {
		//work out if we're on mobile using their build settings
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer){
			OnMobile = true;
		}else{
			OnMobile = false;
		}
		
		// Requires a "PanLimit" object. Its position ± half its scale bounds free panning, e.g. x
		// 10 with scale 20 gives 0..20.
		panMaxBox = (GameObject.Find("PanLimit")).transform;
		
		screenPanMaxes.x = panMaxBox.position.x + (panMaxBox.localScale.x/2);
		screenPanMaxes.y = panMaxBox.position.y + (panMaxBox.localScale.y/2);
		
		screenPanMins.x = panMaxBox.position.x - (panMaxBox.localScale.x/2);
		screenPanMins.y = panMaxBox.position.y - (panMaxBox.localScale.y/2);
		
		//assign player controller
		playerController = gameObject.GetComponent<Mouse_Reader>();
		
		//work out whats the current player
		thePlayer = GameObject.Find("The_Player").transform;
		
		//find the current level's list of targets
		tempListOfTargets = GameObject.FindGameObjectsWithTag("CameraMark");
		//make a list to order them from the temp list
		listOfTargets = new GameObject[tempListOfTargets.Length];
		
		//for all temp targets
		for(int i=0; i<tempListOfTargets.Length;i++){
			//find the order
			int j = tempListOfTargets[i].GetComponent<Camera_Mark_Script>().order;
			//assign the target object to its correct place on the main list
			listOfTargets[j] = tempListOfTargets[i];
		}
		
		//start behind the player
		transform.position = new Vector3(thePlayer.position.x+xDisplacer, thePlayer.position.y+yDisplacer, thePlayer.position.z+zDisplacer);
		
		listOfFocusPoints = new GameObject[listOfTargets.Length];
		timeAtTargets = new float[listOfTargets.Length];
		timeBetweenTargets = new float[listOfTargets.Length];
		
		panTargetAquired = false;
		
		//for all targets, create internal array of parameters to achieve the pan
		for(int i=0; i<listOfTargets.Length; i++){
			listOfFocusPoints[i] = listOfTargets[i].gameObject.GetComponent<Camera_Mark_Script>().focusPoint;
			timeAtTargets[i] = listOfTargets[i].gameObject.GetComponent<Camera_Mark_Script>().timeToStayHere;
			timeBetweenTargets[i] = listOfTargets[i].gameObject.GetComponent<Camera_Mark_Script>().timeToGetHere;
		}
		// Pan targets are consumed in order from index 0.
		currentPanTarget = 0;
	}
	
	// Update is called once per frame
	void Update () {
		//if Im following the player, update my position to theirs
		if (currentState == cameraState.followingPlayer || currentState == cameraState.shaking){
			// Moves 1/zDisplacerExtraRate of the way toward |player
			// x-velocity|*zDisplacerExtraConstant each frame, pulling the camera back at speed.
			// Example: constant 0.5, rate 10, vx 4 gives a target of 2 and 0.2 on the first frame.
			// The rate must be non-zero.
			zDisplacerExtra += ((Mathf.Abs(thePlayer.rigidbody.velocity.x)*zDisplacerExtraConstant)-zDisplacerExtra) / zDisplacerExtraRate;
			transform.position = new Vector3(thePlayer.position.x+xDisplacer, thePlayer.position.y+yDisplacer, thePlayer.position.z+zDisplacer-zDisplacerExtra);
		}
	
		//if im shaking, handle all vals in here
		if (currentState==cameraState.shaking){
			currentShakeVector.x = WorkOutHowMuchItShakesThisFrame(shakePositiveX,currentShakeVector.x,cameraShakeStrength.x);
			currentShakeVector.y = WorkOutHowMuchItShakesThisFrame(shakePositiveY,currentShakeVector.y,cameraShakeStrength.y);
			currentShakeVector.z = WorkOutHowMuchItShakesThisFrame(shakePositiveZ,currentShakeVector.z,cameraShakeStrength.z);
			
			// Each axis climbs by cameraShakeSpeed until it reaches ±strength, then reverses.
			// Example: strength 2, speed 0.5 gives 0.5, 1, 1.5, 2, then down.
			shakePositiveX = WorkOutWhichDirectionTheShakeIsThisFrame(shakePositiveX,currentShakeVector.x,cameraShakeStrength.x);
			shakePositiveY = WorkOutWhichDirectionTheShakeIsThisFrame(shakePositiveY,currentShakeVector.y,cameraShakeStrength.y);
			shakePositiveZ = WorkOutWhichDirectionTheShakeIsThisFrame(shakePositiveZ,currentShakeVector.z,cameraShakeStrength.z);
			
			transform.Rotate(currentShakeVector);
			
			cameraShakeTimeLeft -= Time.deltaTime;
			if (cameraShakeTimeLeft<=0){
				currentState=cameraState.followingPlayer;
				// Rotate accumulates, so the rotation is reset when the shake ends.
				camera.transform.rotation = Quaternion.identity;
			}
			
			// Multiplied every frame; a rate below 1 damps the shake.
			cameraShakeSpeed *= cameraShakeSpeedDecreaseRate;
		}else if(currentState==cameraState.panning){
			MoveCamera();
		}else if (currentState==cameraState.startPan){
			// Called every frame while the scripted pan runs.
			playerController.LoseControl();
			if(!panTargetAquired){
				howLongItsBeenPanning = 0;
				
				if(currentPanTarget<listOfTargets.Length){//if we're not at the last pan target yet
				//work out if were ready to head to the next target
					if(clockBetweenTargets>=timeAtTargets[currentPanTarget]){
						// Later legs start looking from the previous focus point. The first snaps
						// to startLookingHere.
						if(currentPanTarget>0)//if this isnt the first target, look at where it should be from the start of the pan
							whereItsLooking = listOfFocusPoints[currentPanTarget-1].transform.position;
						else{
							whereItsLooking = startLookingHere.transform.position;
							transform.LookAt(whereItsLooking);
						}	
					
						// The last mark and its focus are moved to the player's follow position,
						// so the pan ends where following resumes.
						if(currentPanTarget==listOfTargets.Length-1){
							cameraPanFinalFocus = GameObject.Find("Camera_Pan_Marker_Final_Focus");
							cameraPanFinalFocus.transform.position = new Vector3(thePlayer.position.x+xDisplacer, thePlayer.position.y+yDisplacer, thePlayer.position.z);
							listOfTargets[listOfTargets.Length-1].transform.position = new Vector3(thePlayer.position.x+xDisplacer, thePlayer.position.y+yDisplacer, thePlayer.position.z+zDisplacer);
							listOfFocusPoints[listOfFocusPoints.Length-1] = cameraPanFinalFocus;
						}	
						
						MoveTo(listOfTargets[currentPanTarget].transform.position, timeBetweenTargets[currentPanTarget], 0f, 0f, listOfFocusPoints[currentPanTarget]);
						
						// The mark's trigger reports arrival by sending NextPanTarget back to this
						// camera.
						listOfTargets[currentPanTarget].collider.enabled=true;
						currentPanTarget++;
						panTargetAquired = true;
						clockBetweenTargets=0;
					}else{
						clockBetweenTargets+=Time.deltaTime;
					}
				}
				
			}else{
				MoveCamera();
			}
		}else if(currentState==cameraState.freePanSwitch)
		{
			gameObject.GetComponent<Mouse_Reader>().LoseControl();
			currentState = cameraState.freePan;
			// Seeds the drag origin in world coordinates so the first free-pan frame does not
			// jump.
			scrollInputLastFrame = ConvertScreenPositionToWorldPosition(Input.mousePosition);
		}else if(currentState==cameraState.freePan)
		{
			/*Camera scroll code, 
			 * modified for isometric from perspective view, using opposite x and y inputs, and constrained by max x and y of camera frame
			 * 
			 * (in porting to worldspace from screenspace, worked out the new offset was the opposite
			 * of the screen offset multiplied by the inverse of the ratio of the current zoom)
			 */
			
			//if the mouse is pressed
			if (Input.GetMouseButton(0) && !OnMobile || OnMobile && Input.touchCount>0){
				if(OnMobile){
					if(Input.touches[0].phase == TouchPhase.Moved){
						scrollInputCurrent = Input.touches[0].position;
						
						scrollInputCurrent = Input.mousePosition;
						//undo screen co-ords with world co-ords
						scrollInputCurrent = ConvertScreenPositionToWorldPosition(scrollInputCurrent);
						
						scrollTempCameraPos = transform.position;
						
						scrollPosBeforeLeaving = transform.position;
						
						scrollTempCameraPos.x -= (scrollInputCurrent.x - scrollInputLastFrame.x)*scrollSpeed;
						scrollTempCameraPos.y -= (scrollInputCurrent.y - scrollInputLastFrame.y)*scrollSpeed;
						
						// The move is rejected entirely if either axis would leave the open
						// PanLimit box.
						if(scrollTempCameraPos.x<screenPanMaxes.x&&
							scrollTempCameraPos.y<screenPanMaxes.y&&
							scrollTempCameraPos.x>screenPanMins.x&&
							scrollTempCameraPos.y>screenPanMins.y)
							transform.position = scrollTempCameraPos;
					}
					scrollInputLastFrame = Input.mousePosition;
				}else{					
					scrollInputCurrent = Input.mousePosition;
					//undo screen co-ords with world co-ords
					scrollInputCurrent = ConvertScreenPositionToWorldPosition(scrollInputCurrent);
						
					scrollTempCameraPos = transform.position;
						
					scrollPosBeforeLeaving = transform.position;
						
					scrollTempCameraPos.x -= (scrollInputCurrent.x - scrollInputLastFrame.x)*scrollSpeed;
					scrollTempCameraPos.y -= (scrollInputCurrent.y - scrollInputLastFrame.y)*scrollSpeed;
						
					if(scrollTempCameraPos.x<screenPanMaxes.x&&
						scrollTempCameraPos.y<screenPanMaxes.y&&
						scrollTempCameraPos.x>screenPanMins.x&&
						scrollTempCameraPos.y>screenPanMins.y)
						transform.position = scrollTempCameraPos;						
				}
					
			}
			
			//cleanup desktop navigation
			if(!OnMobile)
			{
				// On desktop the drag origin is the current mouse position, converted to world
				// space below against the camera's new position.
				scrollInputLastFrame = Input.mousePosition;
			}
				//convert screen position to world position
			scrollInputLastFrame = ConvertScreenPositionToWorldPosition(scrollInputLastFrame);
		}else if (currentState==cameraState.freePanBackToPlayer){
			currentState=cameraState.followingPlayer;
			gameObject.GetComponent<Mouse_Reader>().GainControl();
		}
	}
	
	void PanLimit(){
		if(currentState==cameraState.freePan)
		transform.position = Vector3.zero;
	}
	
	void LockCamera(){
		currentState = cameraState.locked;
	}
	
	void UnlockCamera(){
		currentState = cameraState.followingPlayer;
	}
	
	public void FreePanOn(){
		currentState=cameraState.freePanSwitch;
	}
	
	public void FreePanOff(){
		currentState=cameraState.freePanBackToPlayer;
	}
	
	void Shake(){
		cameraShakeSpeed=cameraShakeSpeedInitial;
		cameraShakeTimeLeft = cameraShakeTimeLength;
		currentState=cameraState.shaking;
	}
	
	/// <summary>
	/// maxShake is not used here; direction changes come from
	/// WorkOutWhichDirectionTheShakeIsThisFrame.
	/// </summary>
	public float WorkOutHowMuchItShakesThisFrame(bool isPositive, float currentShake, float maxShake){
		if (isPositive){
			currentShake += cameraShakeSpeed;
		}else{
			currentShake -= cameraShakeSpeed;
		}
		
		return currentShake;
	}
	
	public bool WorkOutWhichDirectionTheShakeIsThisFrame(bool isPositive, float currentShake, float maxShake){
		if (currentShake>=maxShake){
			isPositive = false;
		}
		if(currentShake<=-maxShake){
			isPositive = true;
		}
		return isPositive;
	}
	
	/// <summary>
	/// Sent by Camera_Mark_Script on arrival. Once past the last target, control returns and
	/// rotation resets.
	/// </summary>
	void NextPanTarget(){
		if(currentPanTarget<listOfTargets.Length){
			panTargetAquired = false;
		}else{
			playerController.GainControl();
			currentState = cameraState.followingPlayer;
			camera.transform.rotation = Quaternion.identity;
		}
	}
	
	public void StartPanningAtEnd(){
		currentState = cameraState.panning;
		// Only x and y of the look point come from the screen centre; z keeps its previous value.
		whereItsLooking2 = ConvertScreenPositionToWorldPosition(new Vector2(Screen.width/2f, Screen.height/2f));
		whereItsLooking.x = whereItsLooking2.x;
		whereItsLooking.y = whereItsLooking2.y;
	}
	
	/// <summary>
	/// timeToPan must be above zero. Speeds are distance/time, e.g. 10 units over 2 s gives 5 per
	/// second. easeIn and easeOut are only stored.
	/// </summary>
	public void MoveTo(Vector3 position, float timeToPan, float easeIn, float easeOut, GameObject focusPoint){
		targetPosition = position;
		timeToCompletePan = timeToPan;
		moveSpeedEasein = easeIn;
		moveSpeedEaseOut = easeOut;
		
		moveSpeed.x = (targetPosition.x-transform.position.x)/timeToCompletePan;
		moveSpeed.y = (targetPosition.y-transform.position.y)/timeToCompletePan;
		moveSpeed.z = (targetPosition.z-transform.position.z)/timeToCompletePan;
		
		howLongItsBeenPanning = 0;
		
		objectToLookAtWhenPanning = focusPoint;
		
		rotationSpeed.x = (objectToLookAtWhenPanning.transform.position.x-whereItsLooking.x)/timeToCompletePan;
		rotationSpeed.y = (objectToLookAtWhenPanning.transform.position.y-whereItsLooking.y)/timeToCompletePan;
		rotationSpeed.z = (objectToLookAtWhenPanning.transform.position.z-whereItsLooking.z)/timeToCompletePan;
		
	}
	
	void MoveCamera(){
		howLongItsBeenPanning+=Time.deltaTime;
		if(howLongItsBeenPanning<=timeToCompletePan)
		{
			cameraPosTemp = transform.position;
			cameraPosTemp.x+=moveSpeed.x*Time.deltaTime;
			cameraPosTemp.y+=moveSpeed.y*Time.deltaTime;
			cameraPosTemp.z+=moveSpeed.z*Time.deltaTime;
			transform.position = cameraPosTemp;
			
			whereItsLooking.z+=rotationSpeed.z*Time.deltaTime;
			whereItsLooking.y+=rotationSpeed.y*Time.deltaTime;
			whereItsLooking.x+=rotationSpeed.x*Time.deltaTime;
			// The look speed is recomputed so the remaining gap closes in the remaining time,
			// keeping the view on target even if the focus moves.
			rotationSpeed.x = (objectToLookAtWhenPanning.transform.position.x-whereItsLooking.x)/(timeToCompletePan-howLongItsBeenPanning);
			rotationSpeed.y = (objectToLookAtWhenPanning.transform.position.y-whereItsLooking.y)/(timeToCompletePan-howLongItsBeenPanning);
			rotationSpeed.z = (objectToLookAtWhenPanning.transform.position.z-whereItsLooking.z)/(timeToCompletePan-howLongItsBeenPanning);
			transform.LookAt(whereItsLooking);
		}else{
			// Past the pan time, the camera snaps exactly to the target and focus.
			transform.LookAt(objectToLookAtWhenPanning.transform.position);
			transform.position = targetPosition;
		}
	}
	
	//only converts 2D co-ords (z will be ignored)	
	private Vector2 ConvertScreenPositionToWorldPosition(Vector2 screenVector){
		//move the origin to the centre of the screen
		screenVector.y-=(Screen.height/2f);
		screenVector.x-=(Screen.width/2f);
		
		//create new vectors
		Vector2 targetPlaneheightWidth;
		Vector2 worldSpaceVector;
		Vector2 screenSpaceVector;
		Vector2 fovModifiers;
		
		//grab the current camera's FOV and convert it to radians
		fovModifiers.y = camera.fieldOfView*Mathf.Deg2Rad;
		//work out how far to the side the field of view reaches, acording to the aspect ratio
		fovModifiers.x = 2*Mathf.Atan(Mathf.Tan(fovModifiers.y/2)*camera.aspect);
		
		// Visible height at the z=0 plane is 2*|z|*tan(fov/2). Example: fov 60, z -10 gives about
		// 11.55, so the top edge maps about 5.77 above camera y. This assumes the camera faces
		// along z.
		targetPlaneheightWidth.y = (2*Mathf.Abs(transform.position.z)*Mathf.Tan(fovModifiers.y/2));
		screenSpaceVector.y = screenVector.y/Screen.height;
		worldSpaceVector.y = (targetPlaneheightWidth.y*screenSpaceVector.y)+transform.position.y;
		
		targetPlaneheightWidth.x = (2*Mathf.Abs(transform.position.z)*Mathf.Tan(fovModifiers.x/2));	
		screenSpaceVector.x = screenVector.x/Screen.width;
		worldSpaceVector.x = (targetPlaneheightWidth.x*screenSpaceVector.x)+transform.position.x;
		
		return worldSpaceVector;
	}
}

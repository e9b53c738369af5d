/*
 * Drives a caged canary. Before it is freed, it looks happy or sad, either by whether its blocking
 * object has been destroyed or, if none was set, by how close the player is, and it plays matching
 * tweets. ReleaseIt starts a flight that NextTarget steps through: the start markers in order, a
 * timed circle around the player, then the end markers, with the first one moved above the player.
 * After the last end marker it destroys itself. A marker is reached when the canary enters its
 * trigger, which calls NextTarget; during the circle, Update calls NextTarget every frame.
 */
using UnityEngine;

public class CanaryScript : MonoBehaviour {
	public GameObject objectBlockingCanary;
	bool breakageBasedHappiness;
	public float distanceAwayFromCoalyBeforeItsHappyIfNoObject;
	public Transform[] travelMarkersStart;
	public Transform[] travelMarkersEnd;
	public float timeAroundCoaly;
	float clockAroundCoaly;
	public float marksPerLoop;
	public float heightAboveCoalyWhenLooping;
	public float radiusAroundCoaly;
	float currentRotationPoint;
	bool flying;
	public float speed;
	Vector3 currentVelocity;
	int currentMark;
	int currentEndMark;
	GameObject player;
	bool looping;
	public float heightEndMarkGoesAbovePlayer;
	public float loopSpeed;
	FSM The_FSM;
	Animator animator;
	float sighClock;
	public float sighTime;

	public Mesh happyEyes;
	public Mesh normalEyes;
	public Mesh sadEyes;
	public MeshFilter eyes;

	public AudioClip[] happyTweets;
	public AudioClip[] sadTweets;
	public AudioClip[] freedTweets;
	AudioClip[] tweets;
	// Use this for initialization
	void Start () 
	{
		animator = GetComponent<Animator>();
		tweets = sadTweets;
		The_FSM = GameObject.FindGameObjectWithTag("FSM").GetComponent<FSM>();
		player = GameObject.Find("The_Player");
		// The canary passes through the player.
		Physics.IgnoreCollision(collider, player.collider);
		if(objectBlockingCanary == null)
		{
			breakageBasedHappiness = false;
		}
		else
		{
			breakageBasedHappiness = true;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(flying)
		{
			if(looping)
			{
				NextTarget();
			}
			Fly();
			tweets = freedTweets;
			Debug.DrawRay(transform.position, currentVelocity, Color.red, 10);
		}
		else if(breakageBasedHappiness && objectBlockingCanary == null || !breakageBasedHappiness && Vector3.Distance(transform.position, player.transform.position) <= distanceAwayFromCoalyBeforeItsHappyIfNoObject)
		{
			animator.SetBool("Happy", true);
			eyes.mesh = normalEyes;
			tweets = happyTweets;
		}
		else
		{
			tweets = sadTweets;
			animator.SetBool("Happy", false);
			eyes.mesh = sadEyes;
			sighClock += Time.deltaTime;
			// Sigh is set true for a single frame every sighTime seconds, and false on the frames
			// in between.
			if(sighClock >= sighTime)
			{
				sighClock = 0;
				animator.SetBool("Sigh", true);
			}
			else
			{
				animator.SetBool("Sigh", false);
			}
		}
		if(!audio.isPlaying)
		{
			// The int Random.Range never returns tweets.Length, so the index stays in range as
			// long as the current array is not empty.
			audio.clip = tweets[Random.Range(0, tweets.Length)];
			audio.Play();
		}
	}
	void Fly()
	{
		// The velocity is added once per frame and is not scaled by deltaTime, so speed is
		// measured in units per frame.
		FakeAddVelocity(currentVelocity);
		// Turns the transform's forward axis to point against the direction of travel.
		transform.LookAt(transform.position - currentVelocity);
	}
	void SendMarkAbovePlayer(Transform mark)
	{
		mark.transform.position = new Vector3(player.transform.position.x, player.transform.position.y + heightEndMarkGoesAbovePlayer, player.transform.position.z);
	}
	/// <summary>
	/// Returns a vector of length speed that points along the target offset. sin(atan2(y,
	/// horizontal)) gives y/|t|, and cos(atan2(sqrt(z²+y²), x)) gives x/|t|. z takes the remaining
	/// magnitude with the sign of target.z. For example, a target of (3,0,4) with speed 1 gives y
	/// 0, x 0.6 and z sqrt(1-0.36) = 0.8.
	/// </summary>
	Vector3 FindSpeedToTarget(Vector3 target)
	{
		Vector3 result;
		float angleBetweenYandHypotenuse = Mathf.Atan2(target.y, Mathf.Sqrt(target.x * target.x + target.z * target.z));
		result.y = Mathf.Sin(angleBetweenYandHypotenuse) * speed;

		float angleBetweenZandXandYHypot = Mathf.Atan2(Mathf.Sqrt(target.z * target.z + target.y * target.y),target.x);
		result.x = Mathf.Cos(angleBetweenZandXandYHypot) * speed;

		if(target.z != 0)
		{
			result.z = Mathf.Sqrt(speed * speed - result.x * result.x - result.y * result.y);
		}
		else
		{
			result.z = 0;
		}

		if(target.z < 0)
		{
			result.z = -result.z;
		}

		return result;
	}
	/// <summary>
	/// Returns a point on a circle of radius radiusAroundCoaly around the player, at a fixed height
	/// above it. t·loopSpeed is the angle in radians, so an angle of 0 puts the point on the
	/// player's +x side.
	/// </summary>
	Vector3 FindNextTargetInLoop(float t)
	{
		t *= loopSpeed;
		Vector3 result;

		result.y = player.transform.position.y + heightAboveCoalyWhenLooping;
		result.x = player.transform.position.x + Mathf.Cos(t)* radiusAroundCoaly;
		result.z = player.transform.position.z + Mathf.Sin(t) * radiusAroundCoaly;
		return result;
	}
	/// <summary>
	/// Notifies the FSM and switches the canary to its freed, happy look. Setting flying and aiming
	/// at the first marker starts the flight, and any start marker with PutMarkNearCamera is sent
	/// to the camera.
	/// </summary>
	void ReleaseIt()
	{
		The_FSM.CanaryFreed();

		The_FSM.SaveCanary(this.gameObject);
		animator.SetBool("Freed", true);
		eyes.mesh = happyEyes;
		player.SendMessage("GetHappy");
		flying = true;
		NextTarget();
		for(int i = 0; i < travelMarkersStart.Length; i ++)
		{
			if(travelMarkersStart[i].GetComponent<PutMarkNearCamera>())
			{
				travelMarkersStart[i].GetComponent<PutMarkNearCamera>().GoToCam();
			}
		}
	}
	void FakeAddVelocity(Vector3 vel)
	{
		transform.position += vel;
	}
	void NextTarget()
	{
		if(currentMark < travelMarkersStart.Length)
		{
			currentVelocity = FindSpeedToTarget(travelMarkersStart[currentMark].localPosition - transform.localPosition);
			Debug.DrawLine(travelMarkersStart[currentMark].localPosition, transform.position, Color.blue, 10f);
			// Enabling the marker's collider lets the canary's entry into it be detected.
			travelMarkersStart[currentMark].collider.enabled = true;
			currentMark ++;
		}
		else if(currentMark == travelMarkersStart.Length)
		{
			collider.enabled = false;
			currentMark ++;
			NextTarget();
			looping = true;
		}
		else if(clockAroundCoaly < timeAroundCoaly)
		{
			currentVelocity = FindSpeedToTarget(FindNextTargetInLoop(currentRotationPoint) - transform.position);
			Debug.DrawLine(FindNextTargetInLoop(currentRotationPoint), transform.position, Color.blue, 10f);
			// The angle grows by deltaTime·speed on each call and is then scaled by loopSpeed
			// inside FindNextTargetInLoop.
			currentRotationPoint += Time.deltaTime * speed;
			clockAroundCoaly += Time.deltaTime;
			// When the circle time is up, the first end marker is moved above the player. The
			// recursive call then takes the end-marker branch, because the clock is now at or past
			// timeAroundCoaly. IgnoreCollision is applied again because disabling a collider
			// resets its ignore pairs.
			if(clockAroundCoaly >= timeAroundCoaly)
			{
				looping = false;
				SendMarkAbovePlayer(travelMarkersEnd[0]);
				NextTarget();
				collider.enabled = true;
				Physics.IgnoreCollision(collider, player.collider);
			}
		}
		else if(currentEndMark < travelMarkersEnd.Length)
		{
			currentVelocity = FindSpeedToTarget(travelMarkersEnd[currentEndMark].localPosition - transform.localPosition);
			Debug.DrawLine(travelMarkersEnd[currentEndMark].localPosition, transform.position, Color.blue, 10f);
			travelMarkersEnd[currentEndMark].collider.enabled = true;
			currentEndMark ++;
		}
		else
		{
			// Reaching past the last end marker destroys the canary.
			Destroy(this.gameObject);
		}
	}
}

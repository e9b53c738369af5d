/*
 * Tracks the fire state of a burnable object. It lights when SetOnFire is called, either directly
 * or after a slow burn built up through lasting contact. It spreads fire to tagged neighbours
 * through SendMessage, is put out by water, and, if wooden, burns out into brokenModel. While
 * beingWet is set, it can neither be lit nor spread fire. Bridge chunks receive wet, dry and fire
 * messages from Bridge_Script and report their own ignition back to it.
 */
using UnityEngine;

public class Burnable_Object_Script : MonoBehaviour {
	public bool onFire;
	public float howLongItTakesToLight;
	float timeLeftToLight;
	public bool wooden;
	public float burnOutTimeLength;
	float howLongLeftToBurnOut;
	float materialColour;
	public float burnSpeed;
	public GameObject brokenModel;
	GameObject cam;
	
	bool touchingPlayer;
	bool touchingAButton;
	GameObject buttonItsTouching;

	public ParticleSystem fireParticles;
	public ParticleSystem fireGlow;
	public ParticleSystem smokeParticles;
	public ParticleSystem steam;
	public bool beingWet;

	GameObject player;

	bool slowBurn;

	public AudioClip soundIgnite;
	public AudioClip soundBurn;
	public AudioSource audioSource;
	// Use this for initialization
	void Start () 
	{
		player = GameObject.Find("The_Player");
		cam = GameObject.FindGameObjectWithTag("MainCamera");
		// The burn-out countdown starts full and only runs down while the object is burning.
		howLongLeftToBurnOut = burnOutTimeLength;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Only wooden objects count down and break. Other objects can burn without end.
		if(onFire && wooden)
		{
			howLongLeftToBurnOut -= Time.deltaTime;
		if(howLongLeftToBurnOut <= 0)
		{
			
			
				Instantiate(brokenModel, transform.position, transform.localRotation);

				// Before the object is destroyed, the button it rests on is told to Unpress and
				// the player is told it burnt. Without this, both would go on acting as if the
				// object were still there.
				if(touchingAButton)
				{
					buttonItsTouching.SendMessage("Unpress");
				}
				if(touchingPlayer)
				{
					player.SendMessage("ObjectGotBurnt",this.gameObject);
				}
			audio.Stop();
			Destroy(this.audioSource);
			Destroy(this.gameObject);
			}
		}

		//Check we have a burning sound
		if(audioSource != null && onFire == true)
		{
			// Once the ignite clip stops playing, the looping burn clip takes over.
			if(!audioSource.isPlaying)
			{
				audioSource.clip = soundBurn;
				audioSource.Play();
				audioSource.loop = true;
			}
		}

		if(slowBurn == true)
		{
			SlowBurning();
		}
	}
	void OnCollisionEnter(Collision collision)
	{
		if(collision.gameObject.tag == "Player")
		{
			touchingPlayer = true;
		}
		// Touching a tagged neighbour while burning and dry lights it at once. The player also
		// counts as a neighbour here.
		if(collision.gameObject.tag == "Burnable" || collision.gameObject.tag == "Player")
		{
			if(onFire == true && beingWet == false)
			{
				collision.gameObject.SendMessage("SetOnFire");
			}
		}
		if(collision.gameObject.tag == "BurnableBarrel")
		{
			if(onFire == true && beingWet == false)
			{
				collision.gameObject.SendMessage("SetOnFire");
			}
		}
		if(collision.gameObject.tag == "WoodenBridge")
		{
			if(onFire == true && beingWet == false)
			{
				collision.gameObject.SendMessage("SetOnFire");
			}
		}
	}
	void OnCollisionExit(Collision collision)
	{
		if(collision.gameObject.tag == "Player")
		{
			touchingPlayer = false;
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if(other.tag == "ButtonTop")
		{
			touchingAButton = true;
			buttonItsTouching = other.gameObject;
		}
	}
	void OnTriggerExit(Collider other)
	{
		if(other.tag == "ButtonTop")
		{
			touchingAButton = false;
		}
		else if(other.gameObject.tag == "Water")
		{
			// beingWet clears 0.1 s after leaving water. While the object is inside burning water,
			// OnTriggerStay keeps putting the fire out and setting beingWet.
			Invoke("StopBeingWetNow", 0.1f);
		}
	}
	void StopBeingWetNow()
	{
		beingWet = false;
	}
	/// <summary>
	/// Lasting contact only starts a slow burn on the neighbour. That neighbour lights once its own
	/// timer reaches howLongItTakesToLight.
	/// </summary>
	void OnCollisionStay(Collision collision)
	{
		if(collision.gameObject.tag == "Burnable")
		{
			if(onFire && !beingWet)
			{
				collision.gameObject.SendMessage("SlowBurn");
			}
		}
		if(collision.gameObject.tag == "BurnableBarrel")
		{
			if(onFire && !beingWet)
			{
				collision.gameObject.SendMessage("SlowBurn");
			}
		}
		if(collision.gameObject.tag == "WoodenBridge")
		{
			if(onFire && !beingWet)
			{
				collision.gameObject.SendMessage("SlowBurn");
			}
		}
	}
	void OnTriggerStay(Collider other)
	{
		// Water is checked first, so a burning object inside water is put out instead of spreading
		// fire to the other tags. A TNT object only starts its countdown when this object is
		// burning.
		if(other.gameObject.tag == "Water" && onFire)
		{
			TurnOffFire();
			beingWet = true;
		}
		else if(other.gameObject.tag == "Oil" || other.gameObject.tag == "Burnable" || other.gameObject.tag == "Player" || other.gameObject.tag == "BurnableBarrel" || other.gameObject.tag == "WoodenBridge")
		{
			if(onFire && !beingWet)
			{
				other.gameObject.SendMessage("SetOnFire");
			}
		}
		else if(other.gameObject.tag == "TNT" && onFire)
		{
			other.gameObject.SendMessage("StartCountDown");
		}
	}

	/// <summary>
	/// Nothing resets timeLeftToLight, so time spent slow-burning adds up across separate contacts.
	/// TurnOffFire only clears the slowBurn flag.
	/// </summary>
	void SlowBurn()
	{
		if(beingWet == false)
		{
			slowBurn = true;
		}
	}
	void SlowBurning()
	{
		timeLeftToLight += Time.deltaTime;
		if(timeLeftToLight >= howLongItTakesToLight)
		{
			SetOnFire();
		}
	}
	void SetOnFire()
	{
		print (Time.timeSinceLevelLoad);
		// Because of this guard, repeated calls do nothing, including the SetOnFire broadcast that
		// comes back from a parent bridge.
		if(onFire == false && !beingWet)
		{
			if(audioSource != null)
			{
			audioSource.clip = soundIgnite;
			audioSource.Play();
			}
			onFire = true;
			TurnParticlesOn(fireGlow);
			TurnParticlesOn(smokeParticles);
			TurnParticlesOn(fireParticles);

			//Burn the bridge
			if(transform.parent != null)
			{
				// Only a child of a Bridge_Script object reports ignition. The bridge then
				// broadcasts SetOnFire to all of its chunks.
				if(transform.parent.GetComponent<Bridge_Script>() != null)
				{
					transform.parent.SendMessage("IsOnFire");
				}
				
			}
		}
	}
	void TurnOffFire()
	{
		onFire = false;
		slowBurn = false;
		TurnParticlesOff(fireGlow);
		TurnParticlesOff(smokeParticles);
		TurnParticlesOff(fireParticles);
		if(audioSource != null)
		{
			audioSource.Stop();
		}
		
		// Putting the fire out always starts the steam particles.
		TurnParticlesOn(steam);
	}

	void GetWet()
	{
		beingWet = true;
	}
	void GetDry()
	{
		beingWet = false;
	}

	void TurnParticlesOff(ParticleSystem p)
	{
		if(p != null)
		{
			// Clear removes the particles already showing, so the effect stops at once instead of
			// fading out.
			p.Clear();
			p.Stop();
		}
	}
	void TurnParticlesOn(ParticleSystem p)
	{
		if(p != null)
		{
			p.Clear();
			p.Play();
		}
	}
	void OnDestroy()
	{
		if(transform.parent != null)
		{
			// Destroys a LineRenderer on the parent, the first one GetComponent finds. When a
			// bridge chunk is destroyed, this takes down that bridge's rope.
			Destroy(transform.parent.GetComponent<LineRenderer>());
		}
	}
}

/*
 * Grows an oil drop from zero size toward targetSize, then lets it fall once growthTime has
 * passed. On its first trigger contact with anything except a valve, it may leave a puddle or oil
 * a barrel, then strips its collider, rigidbody and renderer, plays the splash and destroys itself
 * once the sound stops.
 */
using UnityEngine;

public class Oil_Drop_Script : MonoBehaviour
{
	//scale when formed
	public float growthTime;
	private float growthClock;
	public float growthSpeed;
	public Vector3 targetSize;
	private Vector3 tempScale;

	//drop when it hits

	public GameObject oil;
	private Vector3 whereToPlaceOil;
	public LayerMask layerMasker;

	public AudioClip splashSound;

	private bool tagToDestroy;

	private PauseMenu pm;
	private bool muted;

	// Use this for initialization
	void Start ()
	{
		pm = GameObject.Find ("Pause_Group").GetComponent<PauseMenu>();
		if (pm.allSfxMuted)
		{
			audio.mute = true;
			muted = true;
		}

		transform.localScale = Vector3.zero;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (tagToDestroy == false)
		{
			tempScale = transform.localScale;
			// Eases a growthSpeed fraction of the remaining distance each frame.
			tempScale += (targetSize - tempScale) * growthSpeed;
			transform.localScale = tempScale;

			growthClock += Time.deltaTime;

			if (growthClock >= growthTime)
			{
				rigidbody.useGravity = true;
			}
		}
		else
		{
			// While muted the clip never plays, so the object is destroyed on the next frame.
			if (audio.isPlaying == false)
			{
				Destroy(gameObject);
			}
		}
	}

	void OnTriggerStay(Collider other)
	{
		if (tagToDestroy == false)
		{
			if (other.tag == "Ground")
			{
				RaycastHit hit;
				// Casts one unit upward from the ground's y at the drop's x. A hit on layerMasker
				// means a platform is already there, and no puddle is spawned.
				Physics.Linecast(new Vector3(transform.position.x, other.transform.position.y, transform.position.z), new Vector3(transform.position.x, other.transform.position.y + 1, transform.position.z), out hit, layerMasker);
				Debug.DrawLine(new Vector3(transform.position.x, other.transform.position.y, transform.position.z), new Vector3(transform.position.x, other.transform.position.y + 1, transform.position.z), Color.red, 10);

				if (hit.collider == null)
				{
					//no platform here
					SpawnPuddle();
				}
			}
			else if (other.tag == "MetalBarrel")
			{
				other.tag = "BurnableBarrel";
				other.SendMessage("OilUp");
			}

			// Valve contacts are ignored, so touching one does not consume the drop.
			if (other.tag != "Valve")
			{
				Destroy(collider);
				Destroy(rigidbody);
				Destroy(renderer);
				audio.clip = splashSound;
				if (!muted)
				{
					audio.Play();
				}
				tagToDestroy = true;
			}
		}
	}

	private void SpawnPuddle()
	{
		whereToPlaceOil.x = transform.position.x;
		// Snaps to just below the next whole unit: a y of 3.2 becomes 3.51.
		whereToPlaceOil.y = Mathf.Ceil(transform.position.y) - 0.49f;
		whereToPlaceOil.z = transform.position.z;

		Instantiate(oil, whereToPlaceOil, Quaternion.identity);
	}

}

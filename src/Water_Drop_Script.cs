/*
 * A drop grows from zero towards targetSize and starts falling after growthTime. On touching
 * Ground or Player it plays a splash and strips its physics and visuals. It destroys itself once
 * the sound ends.
 */
using UnityEngine;

public class Water_Drop_Script : MonoBehaviour {
	
	public float growthTime;
	private float growthClock;
	public float growthSpeed;
	public Vector3 targetSize;
	private Vector3 tempScale;
	
	public AudioClip splash;
	
	private bool destroSoon;
	private PauseMenu pm;

	// Use this for initialization
	void Start () {
		// Needs an object named Pause_Group that has a PauseMenu.
		pm = GameObject.Find ("Pause_Group").GetComponent<PauseMenu>();
		
		if (pm.allSfxMuted)
		{
			audio.mute = true;	
		}
		transform.localScale = Vector3.zero;
	}
	
	// Update is called once per frame
	void Update () {
		if (destroSoon){
			if (!audio.isPlaying)
			{
				Destroy (gameObject);
			}
		}
		else
		{
		tempScale = transform.localScale;
		// Each frame closes a fixed fraction of the remaining gap. With growthSpeed 0.1 growing
		// from 0 to 1, the scale goes 0.1, 0.19, 0.271, and the rate depends on frame rate.
		tempScale += (targetSize - tempScale) * growthSpeed;
		transform.localScale = tempScale;
		
		growthClock += Time.deltaTime;
		
		if (growthClock >= growthTime){rigidbody.useGravity = true;}
		}
		
	}
	
	void OnTriggerStay(Collider other)
	{
		if (other.tag == "Ground" || other.tag == "Player")
		{
			destroSoon = true;
			audio.clip = splash;
			audio.Play();
			// Removing the collider stops further trigger calls from replaying the splash.
			Destroy (rigidbody);
			Destroy (collider);
			Destroy (renderer);
		}
	}
}

/*
 * Plays the start clip once, then loops the burning clip, and snaps the flame to the transform
 * handed over by FollowMe every frame.
 */
using UnityEngine;

public class Flame_scirpt : MonoBehaviour {

	private Transform followThis;
	public AudioClip fireOnAudio;
	public AudioClip fireStartAudio;
	
	void Start () 
	{
		
		audio.clip = fireStartAudio;
		audio.Play();
	}
	
	void Update () 
	{
		// Once the start clip finishes, the looping clip takes over.
		if(!audio.isPlaying)
		{
			audio.clip = fireOnAudio;
			audio.Play ();
			audio.loop = true;
		}
		
		// FollowMe must have supplied a target before this runs.
		transform.position = followThis.position;
		
	}
	
	void OnTriggerStay(Collider other)
	{
		if (other.gameObject.tag == "Oil")
		{

		}
		else if (other.gameObject.tag == "Burnable")
		{

		}
		else if (other.gameObject.tag == "Player")
		{

		}
		else if (other.gameObject.tag == "BurnableBarrel")
		{

		}
	}
	
	void FollowMe (Transform t)
	{
		followThis = t;
	}
}

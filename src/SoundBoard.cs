using UnityEngine;

public class SoundBoard : MonoBehaviour {

	public bool muted;
	public AudioClip[] normalMusic;

	
	// Use this for initialization
	void Start () 
	{
		// The int overload of Random.Range excludes Length, so any clip can play. normalMusic
		// needs at least one clip.
		audio.clip = normalMusic[Random.Range(0, normalMusic.Length)];
		audio.Play();
		if (muted) { audio.enabled = false; }
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void win() {
	
	}
	/// <summary>
	/// Toggles the music by enabling or disabling the AudioSource.
	/// </summary>
	void MuteMusic()
	{
		if (!muted)
		{
			muted = true;
			audio.enabled = false;
		}
		else
		{
			muted = false;
			audio.enabled = true;
		}
	}
}

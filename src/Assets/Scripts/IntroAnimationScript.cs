/*
 * Plays a timed slideshow on this renderer, then leaves for the tutorial on first viewing and for
 * the menu afterwards.
 */
using UnityEngine;

public class IntroAnimationScript : MonoBehaviour {
	
	public Texture[] textures;
	public float[] timing;
	public AudioClip[] audioToPlay;
	private float clock =0;
	private int currentFrame=0;
	
	// Use this for initialization
	void Start () 
	{
		float f = 0;
		// Turns durations into end times: 2, 3 and 1 become 2, 5 and 6.
		for (int i =0; i <timing.Length; i++)
		{
			f+=timing[i];
			timing[i]=f;
		}
		
		renderer.material.mainTexture = textures[currentFrame];
	}
	
	// Update is called once per frame
	void Update () 
	{
		
		clock += Time.deltaTime;
		if (clock >= timing[currentFrame])
		{
			currentFrame ++;
			if (currentFrame < textures.Length)
			{
				renderer.material.mainTexture=textures[currentFrame];
			}
			else
			{
				// The Rewatch flag is stored here, so only the first completed viewing goes to the
				// tutorial.
				if (PlayerPrefs.GetInt("Rewatch",0)==0)
				{
					PlayerPrefs.SetInt("Rewatch",1);
					PlayerPrefs.SetString ("LastLevelPlayed","IntroAnim");
					Application.LoadLevel("tutorial");
				}
				else Application.LoadLevel("NewMenu");
			}
		}
	}
}

/*
 * Win screen built from saved PlayerPrefs. It counts which canaries of the last level were saved,
 * hides the rest, and shows and reports the count. It finds the level after the last one in levels
 * and checks whether the total canaries saved meet that level's requirement. Clicks in the bottom
 * band load the next level on the right half (or briefly show a refusal) and LevelSelect on the
 * left half.
 */
using UnityEngine;

public class WinScreenScript : MonoBehaviour {
	
	public GameObject[] canaries;
	
	private string lastLevelPlayed;
	private string canaryLoadString;
	private int totalCanariesLastLevel;
	private int caughtCanariedLastLevel;
	
	public Win_Message_Script WMS;
	
	public GUIText canariesCaughtText;
	public float minClickHeight;

	
	
	private string nextLevel;
	public string[] levels;
	
	public GameObject nextLevelButton;
	private bool canGoNextLevel;
	public int[] canariesToGetToNextLevel;
	private int totalCanaries;
	
	public float timeForNextButtonTOGoBack;

	// Use this for initialization
	void Start () 
	{
		
		canGoNextLevel = true;
		
		lastLevelPlayed = PlayerPrefs.GetString ("LastLevelPlayed");
		
		for (int i = 0; i < canaries.Length; i++)
		{
			canaryLoadString = lastLevelPlayed + "Canary" + i;
			// The key is the level name + "Canary" + index. A missing or zero value means that
			// canary was not caught.
			if (PlayerPrefs.GetInt(canaryLoadString, 0) == 0)
			{
				Destroy (canaries[i]);
			}
			else
			{
				caughtCanariedLastLevel ++;
			}
		}
		
		totalCanariesLastLevel = PlayerPrefs.GetInt("TotalCanariesLastLevel");
		canariesCaughtText.text = caughtCanariedLastLevel + "/" + totalCanariesLastLevel + "\nCanaries" + "\nSaved";
		
		WMS.Victory (totalCanariesLastLevel, caughtCanariedLastLevel);
		
		
		// The loop stops at Length-1 so levels[i+1] stays in range. If the last level is final or
		// not listed, nextLevel stays null.
		for (int i = 0; i < levels.Length - 1; i++)
		{
			if (lastLevelPlayed == levels[i])
			{
				nextLevel = levels[i+1];
			}
		}
		
		
		
		totalCanaries = PlayerPrefs.GetInt("TotalCanariesSaved", 0);
		print (totalCanaries);
		
		for (int i = 0; i < levels.Length; i++)
		{
			
			print (levels[i]+"   "+lastLevelPlayed);
			
			// canariesToGetToNextLevel is indexed in step with levels, so it needs at least as
			// many entries.
			if ((levels[i] == lastLevelPlayed) && 
				(totalCanaries < canariesToGetToNextLevel[i]))
			{
				print (totalCanaries + "    " + canariesToGetToNextLevel[i]);
				canGoNextLevel = false;
			}
		}
		
		
		// MusicOn defaults to 1, so music plays unless it was saved as 0.
		if (PlayerPrefs.GetInt("MusicOn", 1) == 0)
		{
			audio.mute = true;	
		}
		
	}
	
	// Update is called once per frame
	void Update () {
	
		if (Input.GetMouseButtonUp (0))
		{
			Vector3 pos = Input.mousePosition;
			
			// minClickHeight is a fraction of screen height measured from the bottom. 0.2 on a
			// 1000-pixel screen accepts clicks at y≤200.
			if (pos.y <= minClickHeight * Screen.height)
			{
				if (Input.mousePosition.x > Screen.width / 2f)
				{
					if (canGoNextLevel)
					{
						Application.LoadLevel (nextLevel);
					}
					else
					{
						nextLevelButton.guiText.text = "NOT ENOUGH\nCANARIES";
						// The refusal text reverts after timeForNextButtonTOGoBack seconds.
						Invoke("ChangeTextBack", timeForNextButtonTOGoBack);
					}
				}
				else
				{
					Application.LoadLevel("LevelSelect");
				}
			}
		}
		
	}
	
	private void ChangeTextBack()
	{
		nextLevelButton.guiText.text = "NEXT LEVEL";
	}
}

/*
 * Drives a vertical column of water tiles under a valve. It raycasts down and spawns one tile per
 * whole unit of distance to the first hit, telling each tile its index. It rebuilds the column
 * whenever the hit object vanishes or moves horizontally. Buttons call Activate and Deactivate to
 * count presses and switch every tile and splash effect. Tiles call TurnOffUnder and TurnOnUnder
 * to hide or show water below a barrel, and SendSplashHere to move the splash.
 */
using UnityEngine;

public class ValveScript : MonoBehaviour {
	
	/// <summary>
	/// Water is on at counts 0 and 2 and off at count 1: the first Activate turns it off and the
	/// second turns it on.
	/// </summary>
	private int connectedButtonsPressed;
	
	private GameObject[] waterTiles;
	private int waterLength;
	
	public GameObject waterPrefab;
	
	public Material[] materialList;
	public GameObject sideA;
	public GameObject sideB;
	
	private GameObject hitObject;
	private Vector3 hitObjectPos;
	
	public ParticleSystem waterSplash;
	public ParticleSystem waterSplash2;
	
	private bool isItOn;
	private Vector3 splashPos;
	
	/// <summary>
	/// Holds the index of the highest blocking tile. waterTiles.Length means nothing is blocked.
	/// </summary>
	private int blockedOffAt;
	
	void OnAwake ()
	{
	}

	// Use this for initialization
	void Start () {
		isItOn = true;
		audio.Play();
		
		CheckWaterPath();
	}
	
	// Update is called once per frame
	void Update () {
		
		// Only x is compared, so the hit object moving vertically does not rebuild the column.
		if (hitObject == null || hitObject.transform.position.x != hitObjectPos.x)
		{
			for (int i = 0; i < waterTiles.Length; i++)
			{
				Destroy (waterTiles[i]);
			}
			
			CheckWaterPath();
		}
		
	}
	
	void CheckWaterPath()
	{
		RaycastHit hit;
		
		Physics.Raycast (transform.position, Vector3.down, out hit);
		
		// A hit 4.7 units down gives 4 tiles, placed at y-1 to y-4.
		waterLength = Mathf.FloorToInt(hit.distance);
		
		waterTiles = new GameObject[waterLength];
		
		// With no hit the distance is 0 and the array is empty. hitObject stays null, so Update
		// rebuilds every frame.
		if (hit.collider == null)
		{
			hitObject = null;
			return;
		}
		hitObject = hit.collider.gameObject;
		hitObjectPos = hitObject.transform.position;
		
		
		for (int i = 0; i < waterLength; i++)
		{
			waterTiles[i] = Instantiate (waterPrefab, new Vector3(transform.position.x, transform.position.y - i + -1, transform.position.z), transform.rotation) as GameObject;
			
			waterTiles[i].GetComponent<Water_tile_script>().KnowParent(gameObject, i);
			
			// While the valve is off, newly built tiles start off too.
			if (!isItOn)
			{
				waterTiles[i].SendMessage("TurnOff");
				audio.Stop();
			}
		}
		
		waterSplash.transform.position = hit.point;
		splashPos = hit.point;
		blockedOffAt = waterTiles.Length;
		
	}
	
	void Activate(Material m)
	{
		connectedButtonsPressed ++;
		
		if (connectedButtonsPressed > 1)
		{
			for (int i = 0; i < waterLength; i++)
			{
				waterTiles[i].SendMessage("TurnOn");
				if (!audio.isPlaying) {audio.Play();}
			}
			isItOn = true;
			waterSplash.Play();
			waterSplash2.Play();
		}
		else
		{
			for (int i = 0; i < waterLength; i++)
			{
				waterTiles[i].SendMessage("TurnOff");
				audio.Stop();
			}
			isItOn = false;
			waterSplash.Stop();
			waterSplash2.Stop();
		}
		
	}
	
	void TurnOffUnder(int blockedOne)
	{
		// Only a block higher up (a lower index) replaces the current one. Tiles from that index
		// down are hidden.
		if (blockedOne < blockedOffAt)
		{
			blockedOffAt = blockedOne;
			
			if (isItOn)
			{
				for (int i = blockedOne; i < waterLength; i++)
				{
					waterTiles[i].SendMessage("IsBlocked");
				}
			}
		}
	}
	
	void TurnOnUnder(int blockedOne)
	{
		// Only the tile recorded as the block can clear it. Clearing resets to unblocked and
		// restores the splash to the raycast point.
		if (blockedOne == blockedOffAt)
		{
			blockedOffAt = waterTiles.Length;
			if (isItOn)
			{
				for (int i = blockedOne; i < waterLength; i++)
				{
					waterTiles[i].SendMessage("Unblocked");
				}
			}
			waterSplash.transform.position = splashPos;
		}
	}
	
	void SendSplashHere(Vector3 v)
	{
		waterSplash.transform.position = v;
	}
	
	void Deactivate(Material m)
	{
		connectedButtonsPressed--;
		
		if (connectedButtonsPressed == 1)
		{
			for (int i = 0; i < waterLength; i++)
			{
				waterTiles[i].SendMessage("TurnOff");
				audio.Stop();
			}
			isItOn = false;
			waterSplash.Stop();
			waterSplash2.Stop();
		}
		else
		{
			for (int i = 0; i < waterLength; i++)
			{
				waterTiles[i].SendMessage("TurnOn");
				if (!audio.isPlaying) {audio.Play();}
			}
			isItOn = true;
			waterSplash.Play();
			waterSplash2.Play();
		}
	}
}

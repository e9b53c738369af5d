/*
 * One unit of a valve's water column, which scrolls its texture while on. A barrel entering its
 * trigger makes it the blocking tile: it clones itself into a visual-only child and tells the
 * valve to hide the tiles from its index down. Each frame it then stretches that child to the
 * barrel and reports the splash point. KnowParent must be called before any trigger, and the valve
 * drives TurnOn, TurnOff, IsBlocked and Unblocked by message.
 */
using UnityEngine;

public class Water_tile_script : MonoBehaviour {

	public bool isItOn;
	private Vector2 currentOffset;
	public float scrollSpeed;
	
	private GameObject parentValve;
	private int myNumber;
	
	private bool isThisTheOneBeingBlocked;
	private GameObject childOfWater;
	private Collider hitingThisBarrel;
	
	// Use this for initialization
	void Awake () {
		// Awake runs during Instantiate, before the valve's KnowParent and TurnOff calls, so it
		// cannot overwrite them the way Start would.
		isItOn = true;
	}
	
	void InheritFromValve(bool b)
	{
		isItOn = b;
	}
	
	// Update is called once per frame
	void Update () {
		
		if (isItOn) 
		{
			currentOffset.y += scrollSpeed * Time.deltaTime;
			renderer.material.mainTextureOffset = currentOffset;
		}
		else if (isThisTheOneBeingBlocked)
		{
			float r;
			if (hitingThisBarrel.GetComponent<CapsuleCollider>() != null)
			{
				r = hitingThisBarrel.GetComponent<CapsuleCollider>().radius;
			}
			else
			{
				r = hitingThisBarrel.GetComponent<SphereCollider>().radius;
			}
			
			float c = transform.position.x - hitingThisBarrel.transform.position.x;
			// With radius 0.5 and the barrel centred under the tile (c=0), the child is 0.5 tall.
			float height = Mathf.Sqrt((r * r) + (c * c));
			
			Vector3 localS = childOfWater.transform.localScale;
			localS.y = Mathf.Abs (height);
			childOfWater.transform.localScale = localS;
			
			Vector3 childPos = (childOfWater.transform.position);
			
			// Keeps the child's top at the tile's top (y+0.5). A height of 0.5 puts its centre at
			// y+0.25.
			childPos.y = transform.position.y + 0.5f - (0.5f * localS.y);
			
			Vector3 barrelHitHeight = new Vector3(childOfWater.transform.position.x, childOfWater.transform.position.y - childOfWater.transform.localScale.y/2, childOfWater.transform.position.z);
			
			parentValve.SendMessage("SendSplashHere", barrelHitHeight);
			
			childOfWater.transform.position = childPos;
			
			// Texture tiling is the inverse of the stretch, so a height of 0.5 gives tiling 2.
			Vector2 s = new Vector2(1 , 1 / localS.y);
			
			childOfWater.renderer.material.mainTextureScale = s;
			
			currentOffset.y += scrollSpeed * Time.deltaTime;
			
			childOfWater.renderer.material.mainTextureOffset = currentOffset;
		}
	
		// Wraps the scroll offset back into 0..1.
		if (currentOffset.y >= 1) { currentOffset.y = 0; }
	}
	
	void OnTriggerStay(Collider other)
	{
		if (other.tag == "BurnableBarrel" || other.tag == "MetalBarrel")
		{
			// The barrel must carry Burnable_Object_Script, and a burning barrel does not block.
			// The blocking tile also receives IsBlocked, which clears isItOn, so it does not clone
			// again on later frames.
			if ((isItOn) && (!other.GetComponent<Burnable_Object_Script>().onFire))
			{
				isThisTheOneBeingBlocked = true;
				
				childOfWater = Instantiate (gameObject, transform.position, transform.rotation) as GameObject;
				// The clone copies this script and collider. Removing them leaves only a visual.
				Destroy (childOfWater.collider);
				Destroy (childOfWater.GetComponent<Water_tile_script>());
				childOfWater.renderer.enabled = true;
				
				hitingThisBarrel = other;
				
				parentValve.SendMessage("TurnOffUnder", myNumber);
			}
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		if (other.tag == "BurnableBarrel" || other.tag == "MetalBarrel")
		{
			// Only the blocking tile reports the barrel leaving.
			if (isThisTheOneBeingBlocked)
			{
				isThisTheOneBeingBlocked = false;
				parentValve.SendMessage("TurnOnUnder", myNumber);
				Destroy (childOfWater);
			}
		}
	}
	
	void IsBlocked()
	{
		isItOn = false;
		renderer.enabled = false;
		// Hidden tiles lose the Water tag until Unblocked or TurnOn restores it.
		tag = "Untagged";
	}
	
	void Unblocked()
	{
		isItOn = true;
		renderer.enabled = true;
		tag = "Water";
	}
	
	public void KnowParent(GameObject _parentValve, int _myNumber)
	{
		parentValve = _parentValve;
		myNumber = _myNumber;
	}
	
	void TurnOff()
	{
		isItOn = false;
		renderer.enabled = false;
		
		if (isThisTheOneBeingBlocked)
		{
			// Switching off also drops any barrel child.
			Destroy (childOfWater);
			isThisTheOneBeingBlocked = false;
		}
		
		tag = "Untagged";
	}
	
	void TurnOn()
	{
		isItOn = true;
		renderer.enabled = true;
		tag = "Water";
	}
	
	void OnDestroy()
	{
		// Removes the child when the valve rebuilds the column.
		Destroy (childOfWater);
	}
}

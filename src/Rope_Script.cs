/*
 * Hangs a spawned load from this object by a rope drawn with line renderers. When Burn is given a
 * height, the rope splits into an upper piece (ropeB) and a lower piece (rope), and the load is
 * released to fall. Each frame the ends of both pieces move away from the burn point. Start must
 * run before Burn, because it spawns the load and takes the LineRenderer from ropeBox. Once both
 * pieces have burned past their ends, Update destroys both renderers and this component.
 */
using UnityEngine;

public class Rope_Script : MonoBehaviour {
	
	private GameObject thePlayer;
	private LineRenderer rope;
	public LineRenderer ropeB;
	public GameObject theLoad;
	public GameObject ropeBox;
	public float ropeWidth;
	public float ropeWidthBurnt;
	public float burnSpeed;
	public float burnAcceleration;
	private float distanceToBox;
	private RaycastHit hit;
	private bool burning;
	private Vector3 ropeAEnd;
	private Vector3 ropeBEnd;
	private float ropeAYDifference;
	
	public GameObject boxOrBarrelGoesHere;
	
	// Use this for initialization
	void Start () {
		// The field first holds a placement marker, and only its position is used. It is replaced
		// by a new instance of boxOrBarrelGoesHere at that spot.
		theLoad = Instantiate (boxOrBarrelGoesHere, theLoad.transform.position, Quaternion.identity) as GameObject;
		theLoad.rigidbody.useGravity = false;
		burning = false;
		
		thePlayer = GameObject.Find ("The_Player");
		
		rope = ropeBox.GetComponent<LineRenderer>();
		rope.SetPosition(0, transform.position);
		rope.SetPosition(1, theLoad.transform.position);
		rope.SetWidth(ropeWidth, ropeWidth);
		
		distanceToBox = Vector3.Distance(transform.position, theLoad.transform.position);
		
		ropeBox.transform.localScale = new Vector3 (ropeWidth, distanceToBox, ropeWidth);
		// The box is centred halfway between the anchor and the load, which assumes the load hangs
		// straight below.
		ropeBox.transform.position = new Vector3 (transform.position.x, transform.position.y - (distanceToBox / 2), transform.position.z);
		// Kinematic and without gravity, the load hangs still until Burn.
		theLoad.rigidbody.isKinematic = true;
	}
	
	// Update is called once per frame
	void Update () {
		if (burning)
		{
			// The burn speeds up over time, so both pieces shrink faster each frame.
			burnSpeed += burnAcceleration * Time.deltaTime;
			
			if (ropeBEnd.y < transform.position.y)
			{
				ropeBEnd.y += burnSpeed * Time.deltaTime;
			}
			
			if (ropeAEnd.y > theLoad.transform.position.y)
			{
				// The difference starts negative (see Burn) and grows by burnSpeed*dt, so the
				// lower end moves down from the burn point towards the load.
				ropeAYDifference += burnSpeed * Time.deltaTime;
				ropeAEnd.y = theLoad.transform.position.y - ropeAYDifference;
			}
			
			ropeB.SetPosition(1, ropeBEnd);
			rope.SetPosition(0, ropeAEnd);
			rope.SetPosition(1, theLoad.transform.position);
			
			// Cleanup waits until the upper end has passed the anchor and the lower end has passed
			// the load.
			if (ropeBEnd.y > transform.position.y)
			{
				if (ropeAEnd.y < theLoad.transform.position.y)
				{
					Destroy (ropeB);
					Destroy (rope);
					Destroy (this);
				}
			}
		}
	}
	
	void Burn(float hitSpot)
	{
		ropeB.SetPosition(0, transform.position);
		ropeBEnd = new Vector3 (transform.position.x, hitSpot, transform.position.z);
		ropeB.SetPosition(1, ropeBEnd);
		ropeB.SetWidth(ropeWidth, ropeWidthBurnt);
		
		// The lower end is stored relative to the load so it can follow the falling load. With the
		// load at y=2 and hitSpot 5, the difference is -3 and the end starts at 2-(-3)=5.
		ropeAYDifference = theLoad.transform.position.y - hitSpot;
		ropeAEnd = new Vector3 (transform.position.x, theLoad.transform.position.y - ropeAYDifference, transform.position.z);
		rope.SetPosition(0, ropeAEnd);
		rope.SetPosition(1, theLoad.transform.position);
		
		rope.SetWidth(ropeWidthBurnt, ropeWidth);
		burning = true;
		theLoad.rigidbody.useGravity = true;
		theLoad.rigidbody.isKinematic = false;
	}
}

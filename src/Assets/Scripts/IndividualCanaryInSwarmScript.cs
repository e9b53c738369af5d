/*
 * Flies one swarm canary at a fixed speed and redirects it at random when it nears the edge of its
 * area or hits something.
 */
using UnityEngine;

public class IndividualCanaryInSwarmScript : MonoBehaviour {
	
	public float speed;
	public float maxDistance;
	// Use this for initialization
	void Start () 
	{
		rigidbody.velocity = RandomiseSpeed(0,360,0,360);
		// Points the forward axis opposite the velocity.
		transform.LookAt(transform.position - rigidbody.velocity);
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Looks one second of travel ahead: if that point is maxDistance or more from the parent's
		// origin, a new heading is picked.
		if (Vector3.Distance(transform.localPosition + rigidbody.velocity, Vector3.zero)>=maxDistance)
		{
			float angle1, angle2, angle3, angle4;
			angle1 = Mathf.Atan2( transform.localPosition.x, transform.localPosition.z)-45;
			angle2 = Mathf.Atan2( transform.localPosition.z, transform.localPosition.x)+45;
			angle3 = Mathf.Atan2( transform.localPosition.y, 
			                     MathsFunctions.Pythag(transform.position.z, transform.position.x)) +45;
			
			angle4 = Mathf.Atan2( MathsFunctions.Pythag( transform.position.z, transform.position.x),
			                     transform.position.y)-45;
			
			rigidbody.velocity = RandomiseSpeed (angle1, angle2, angle3, angle4);
			transform.LookAt(transform.position - rigidbody.velocity);
									
			
		}
	}
	void OnCollisionEnter(Collision other)
	{	
		Transform currentParent = transform.parent;
		
		// Parenting to the object hit for a moment gives localPosition relative to it; the
		// original parent is restored before the velocity changes.
		transform.parent =other.transform;
		float angle1, angle2, angle3, angle4;
		angle1 = Mathf.Atan2( transform.localPosition.x, transform.localPosition.z)-45;
		angle2 = Mathf.Atan2( transform.localPosition.z, transform.localPosition.x)+45;
		angle3 = Mathf.Atan2( transform.localPosition.y, 
		                     MathsFunctions.Pythag(transform.position.z, transform.position.x)) +45;
		
		angle4 = Mathf.Atan2( MathsFunctions.Pythag( transform.position.z, transform.position.x),
		                     transform.position.y)-45;
		
		transform.parent=currentParent;
		rigidbody.velocity = RandomiseSpeed(angle1, angle2, angle3, angle4);
		
		transform.LookAt(transform.position - rigidbody.velocity);
		
	}
	
	/// <summary>
	/// Builds a velocity of length speed from two random angles: y takes sin of the first, and cos
	/// of the first is split into x and z by the second. Mathf.Sin and Cos read the angles as
	/// radians.
	/// </summary>
	Vector3 RandomiseSpeed(float a1, float a2, float b1, float b2)
	{
		Vector3 toReturn;
		float verticalAngle = Random.Range(a1,a2);
		float horizontalAngle = Random.Range(b1,b2);
		
		
		
		toReturn.y = Mathf.Sin(verticalAngle) * speed;
		float howManyFromShadow = Mathf.Cos(verticalAngle) * speed; 
		toReturn.x = Mathf.Sin(horizontalAngle) * howManyFromShadow;
		toReturn.z = Mathf.Cos(horizontalAngle) * howManyFromShadow;
		
		return toReturn;
	}
	
}

/*
 * Runs the debris left behind when a wooden object burns out. Its pieces ignore the player from
 * the start. After timeTillCollidersAreGone, each piece loses its rigidbody and collider. After
 * timeTillItsAllGone, the pieces are destroyed one at a time, starting from the last, and finally
 * the whole object is destroyed.
 */
using UnityEngine;

public class BrokenWoodScript : MonoBehaviour 
{
	public GameObject[] colliders;
	public float timeTillCollidersAreGone;
	public float timeTillItsAllGone;
	float timeSinceBroken;
	int gameObjectToDestroy;
	public float pauseBetweenColliderDeletion;
	bool collidersGone;
	GameObject player;
	PauseMenu pm;
	void Start () 
	{
		pm = GameObject.Find("Pause_Group").GetComponent<PauseMenu>();
		if(pm.allSfxMuted == true)
		{
			audio.mute = true;
		}

		player = GameObject.Find("The_Player");
		for(int i = 0; i < colliders.Length; i ++)
		{
			// The pieces can never collide with the player.
			Physics.IgnoreCollision(colliders[i].collider, player.collider);
		}
		gameObjectToDestroy = colliders.Length - 1;
	}

	void Update () 
	{
		timeSinceBroken += Time.deltaTime;
		if(timeSinceBroken > timeTillItsAllGone)
		{
			Destroy(colliders[gameObjectToDestroy]);
			gameObjectToDestroy --;
			// Rewinding the timer by the pause means the next piece goes
			// pauseBetweenColliderDeletion seconds later. For example, a limit of 5 and a pause of
			// 0.5 remove pieces at 5, 5.5, 6 and so on.
			timeSinceBroken -= pauseBetweenColliderDeletion;
			if(gameObjectToDestroy < 0)
			{
				Destroy(this.gameObject);
			}
		}
		else if(timeSinceBroken > timeTillCollidersAreGone && !collidersGone)
		{
			collidersGone = true;
			for(int i = 0; i < colliders.Length; i ++)
			{
				Destroy(colliders[i].rigidbody);
				Destroy(colliders[i].collider);
			}
		}
	}
}

using UnityEngine;

public class BrokenWoodScript : MonoBehaviour 
{
	public GameObject[] colliders;
	public float timeTillCollidersAreGone;
	public float timeTillItsAllGone;
	float timeLeftTillCollidersAreGone;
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
		for(int jjj = 0; jjj < colliders.Length; jjj ++)
		{
			Physics.IgnoreCollision(colliders[jjj].collider, player.collider);
		}
		gameObjectToDestroy = colliders.Length - 1;
	}

	void Update () 
	{
		timeLeftTillCollidersAreGone += Time.deltaTime;
		if(timeLeftTillCollidersAreGone > timeTillItsAllGone)
		{
			Destroy(colliders[gameObjectToDestroy]);
			gameObjectToDestroy --;
			timeLeftTillCollidersAreGone -= pauseBetweenColliderDeletion;
			if(gameObjectToDestroy < 0)
			{
				Destroy(this.gameObject);
			}
		}
		else if(timeLeftTillCollidersAreGone > timeTillCollidersAreGone && !collidersGone)
		{
			collidersGone = true;
			for(int h = 0; h < colliders.Length; h ++)
			{
				Destroy(colliders[h].rigidbody);
				Destroy(colliders[h].collider);
			}
		}
	}
}

/*
 * When the player enters this trigger, shows a tutorial message and freezes time. A press followed
 * by a release resumes time, destroys the trigger collider so it cannot fire again, and hides the
 * message tutTime seconds later.
 */
using UnityEngine;

public class NewTutorialScriot : MonoBehaviour
{
	public GUIText tutMessage;
	private bool OnMobile;
	private bool tutOn;

	/// <summary>
	/// A release counts only after a press has been seen, so a press started before the message
	/// appeared is ignored.
	/// </summary>
	private bool clickStarted;

	public float tutTime;

	// Use this for initialization
	void Start ()
	{
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			OnMobile = true;
		}
		else
		{
			OnMobile = false;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (tutOn)
		{
			if (OnMobile == true)
			{
				if (Input.touchCount > 0)
				{
					if (Input.touches[0].phase == TouchPhase.Ended && clickStarted)
					{
						PlayItAgain();
					}
					else if (Input.touches[0].phase == TouchPhase.Began)
					{
						clickStarted = true;
					}
				}
			}
			else
			{
				if (Input.GetMouseButtonUp(0) && clickStarted)
				{
					PlayItAgain();
				}
				else if (Input.GetMouseButtonDown(0))
				{
					clickStarted = true;
				}
			}
		}
	}
	
	void OnTriggerEnter (Collider other) 
	{
		if (other.tag == "Player")
		{
			tutOn = true;
			tutMessage.enabled = true;
			Time.timeScale = 0;
		}
	}

	private void PlayItAgain()
	{
		Time.timeScale = 1;
		tutOn = false;
		// Time has just been restored to 1, so the scaled Invoke delay actually runs.
		Invoke("TurnOffCard", tutTime);
		Destroy(collider);
		
	}

	private void TurnOffCard()
	{
		tutMessage.enabled = false;
	}
}

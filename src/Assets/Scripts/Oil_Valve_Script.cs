/*
 * Drips a new drop from nozzleEnd every dripTime seconds while on. The on state comes from a count
 * of pressed buttons: exactly one turns it on, while none or several turn it off.
 */
using UnityEngine;

public class Oil_Valve_Script : MonoBehaviour
{
	public float dripTime;
	private float dripClock;
	public GameObject drip;
	private bool isItOn;
	public Transform nozzleEnd;

	private int connectedButtonsPressed;
	public Material[] materialList;
	public GameObject sideA;
	public GameObject sideB;

	// Use this for initialization
	void Start ()
	{
		isItOn = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (isItOn)
		{
			dripClock += Time.deltaTime;

			if (dripClock >= dripTime)
			{
				Instantiate(drip, nozzleEnd.position, nozzleEnd.localRotation);
				// Resetting to 0 discards any time beyond dripTime.
				dripClock = 0;
			}
		}
	}

	void Activate (Material m)
	{
		// For example, one press turns it on, a second turns it off, and releasing one of them
		// turns it back on.
		connectedButtonsPressed++;
		
		if (connectedButtonsPressed > 1)
		{
			isItOn = false;
		}
		else
		{
			isItOn = true;
		}
	}

	void Deactivate (Material m)
	{
		connectedButtonsPressed--;

		if (connectedButtonsPressed == 1)
		{
			isItOn = true;
		}
		else
		{
			isItOn = false;
		}
	}
}

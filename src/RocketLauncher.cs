/*
 * Button handlers that spawn a red, green or blue rocket prefab and give it a first target below y
 * = -3: left, centre or right.
 */
using UnityEngine;

public class RocketLauncher : MonoBehaviour 
{
	public GameObject rocketRed;
	public GameObject rocketGreen;
	public GameObject rocketBlue;
	private GameObject r_Red;
	private GameObject r_Green;
	private GameObject r_Blue;

	public void BtnRocketRedStart()
	{
	    r_Red = Instantiate(rocketRed);
		// A target below y = -3 keeps the rocket parked, because RocketMove's Explosion returns
		// early there, so the rocket waits for a touch above that line.
		r_Red.GetComponent<RocketMove>().targetRocket = new Vector3(-2, -4.4f, 0);
	}

	public void BtnRocketGreenStart()
	{
		r_Green = Instantiate(rocketGreen);
		r_Green.GetComponent<RocketMove>().targetRocket = new Vector3(0, -3.15f, 0);
	}

	public void BtnRocketBlueStart()
	{
		r_Blue = Instantiate(rocketBlue);
		r_Blue.GetComponent<RocketMove>().targetRocket = new Vector3(2, -4.4f, 0);
	}
}

/*
 * Turns the object each frame so its up axis points at lookObj, keeping only rotation about z.
 */
using UnityEngine;

public class RotationToTarget : MonoBehaviour 
{
	public Transform lookObj;
	[Tooltip ("Если стоит галочка, то объект смотрит на мяч, если иначе, то указать на какой объект смотреть")]
	public bool lookForBall = true;

	private Vector3 distantion;
	private Quaternion rotation;

	void Start ()
	{
		// With lookForBall set, the object named Ball is found once at Start and replaces any
		// assigned target; otherwise lookObj must be assigned.
		if (lookForBall) lookObj = GameObject.Find ("Ball").transform;
	}
	
	void Update ()
	{
		distantion =  lookObj.position - transform.position;	
		rotation = Quaternion.FromToRotation(transform.up, distantion);
		rotation.y = 0;
		rotation.x = 0;
		transform.Rotate(rotation.eulerAngles, Space.World);
	}
}

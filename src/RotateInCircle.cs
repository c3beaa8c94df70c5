/*
 * Moves the object round a circle of the given radius about its starting position at speedRotation
 * degrees per second. At angle 0 it sits radius units to the right of that position, and at a
 * speed of 30 one lap takes 12 seconds.
 */
using UnityEngine;

public class RotateInCircle : MonoBehaviour 
{
	public float radius = 0.8f;
	public int speedRotation = 30;

	private Quaternion rt;
	private Vector3 v_radius;
	private Vector3 center;
	private float currentRotation;

	void Start () 
	{
		v_radius = new Vector3(radius, 0, 0f);
		center = transform.position;
	}
	
	void Update () 
	{
		currentRotation += Time.deltaTime * speedRotation;
		if (currentRotation > 360) currentRotation = 0;
		rt.eulerAngles = new Vector3(0, 0, currentRotation);
		transform.position = center + rt * v_radius;
	}
}

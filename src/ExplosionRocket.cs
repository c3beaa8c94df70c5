/*
 * Drives a rocket explosion. On Start it notifies OnRocketExplosion subscribers, schedules its own
 * removal after the particle lifetime, and shakes the camera. For rockets that are not green,
 * Update also grows the circle collider from 0 toward maxRadiusExplosion.
 */
using System.Collections;
using UnityEngine;

public class ExplosionRocket : MonoBehaviour
{
	public float maxRadiusExplosion = 1.8f;
	public float speedExplosion = 2f;
	public float tremorAmplitude = 0.04f;
	public bool isGreenRocket;
	private CircleCollider2D cc2d;
	private float radius;	

	public delegate void ClickAction();
	public static event ClickAction OnRocketExplosion;

	void Start () 
	{
		OnRocketExplosion();
		Destroy(gameObject, GetComponent<ParticleSystem>().startLifetime);
		if (isGreenRocket) 
		{
		  StartCoroutine("FuncCameraTremor");
		}
		else
		{
		  cc2d = GetComponent<CircleCollider2D>();
		  cc2d.radius =  0;
		  StartCoroutine("FuncCameraTremor");
		}
	}

	void Update () 
	{
		if (isGreenRocket) return;
		if (!cc2d) return;
		// Each frame closes a fixed share of the gap: speed 2 at deltaTime 0.016 covers about
		// 3.2%, so the radius nears 1.8 but never exactly reaches it.
		cc2d.radius = Mathf.Lerp(cc2d.radius, maxRadiusExplosion , Time.deltaTime * speedExplosion);
	}

	// Тряска камеры
	IEnumerator FuncCameraTremor ()
	{
		Vector3 camera_pos = Camera.main.transform.position;
		// Seven fixed steps of offset around the saved camera position, after which the saved
		// position is put back.
		for (int i = 0; i <=6; i++)
		{
			Camera.main.transform.position = camera_pos + new Vector3 (Random.Range(-tremorAmplitude, tremorAmplitude), Random.Range(-tremorAmplitude, tremorAmplitude), 0);
			yield return new WaitForFixedUpdate();
		}
		Camera.main.transform.position = camera_pos;
	}
}

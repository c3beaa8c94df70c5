/*
 * Keeps a small ball moving at a constant speed and stops its bounces from going flat along one
 * axis. It removes the ball when it enters a trigger named "Down". After enough collisions it
 * instead fades the ball out and then destroys it.
 */
using UnityEngine;
using System.Collections;

//----------------------------------------------------------------
// Скрипт маленького шара, 
// контролируемого меня скоростью +Vector2 velocity_direction
// и при столкновении выставляет новые координаты, как бы
// раскидывая шарики в разные стороны

public class BallGenerateSmall : MonoBehaviour {

	bool isBlock = false;
	public Vector2 velocity_direction = new Vector2 (3, 3);
	Rigidbody2D rb = null;

	float speedBall;
	float xv;
	float yv;

	public int collisionForAutoDestruct = 8;
	
	void Start () {

		rb = GetComponent<Rigidbody2D> ();
		// The speed is the mean of the absolute components, so the default (3, 3) gives 3.
		speedBall = (Mathf.Abs(velocity_direction.x) + Mathf.Abs(velocity_direction.y)) / 2;
		rb.velocity = velocity_direction;
	}

	public void OnTriggerEnter2D(Collider2D col)
	{
		if (col.name == "Down") {
			Destroy (gameObject);
		}
	}

	public void OnCollisionEnter2D(Collision2D collision)
	{
		if (isBlock)
				return;

		// This compares the value from before the decrement, so with 8 the collisions see 8, 7, …,
		// 0, -1. The tenth collision starts the fade, and isBlock then ignores any further ones.
		if (collisionForAutoDestruct-- < 0) {
				isBlock = true;
				StartCoroutine(DestroyBall());
		}
	}

	public void OnCollisionExit2D(Collision2D collision)
	{
		// Rounding turns any component under 0.5 in size into 0, which is then replaced by a
		// positive speedBall/2. For example, (2.7, 0.3) at speed 3 becomes (3, 1.5), which is
		// normalized and scaled to about (2.68, 1.34).
		xv = Mathf.Round (rb.velocity.x);
		yv = Mathf.Round (rb.velocity.y);
		if (xv == 0) {
			xv = speedBall / 2;
		}

		if (yv == 0) {
			yv = speedBall / 2;
		}
		rb.velocity = speedBall * new Vector2 (xv, yv).normalized;

	}
	
	IEnumerator DestroyBall()
	{
		// затухание плавное
		int i = 255;
		// i goes 255, 252, …, 3, which is 85 passes of two fixed steps each, before the object is
		// destroyed.
		while(i > 0) {
			GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, (byte)i);
			yield return new WaitForFixedUpdate();
			GetComponent<ParticleSystem>().startColor = new Color32(255, 255, 255, (byte)i);
			yield return new WaitForFixedUpdate();
			i-=3;
		}
		yield return null;
		Destroy (gameObject);
	}

}

/*
 * Steers a rocket toward a target point and then explodes it. Update follows the latest touch
 * above y = -3, eases the position toward the target, turns or spins the sprite, and calls
 * Explosion once it arrives. OnTriggerEnter2D calls Explosion on brick hits; the green rocket does
 * so only after countDestructBick of them. Explosion reads newY from the last Update and refuses
 * to fire near the launch area.
 */
using UnityEngine;

public class RocketMove : MonoBehaviour 
{
	public Vector3 targetRocket;
	private Vector3 tmpTargetRocket;
	public float speed;
	public GameObject rocketExplosion;
	public bool RocketGreen;	
	public string decription = "Взрываться если скорость ракеты 0";
	public bool nullSpeedExplosion = true;
	public string decription1 = "Если ракета зеленая, то галочка";
	public string decription2 = "Сколько уничтожить объектов зел. ракетой";
	public string decription3 = "Потом она взорвется";
	/// <summary>
	/// Green rockets count down by one per BrickDestroy hit and explode at 0, so with 20 they
	/// explode on the 20th hit.
	/// </summary>
	public int countDestructBick = 20;

	private float magnitude;
	private float newX;
	private float newY;
	private float zAxis;
	private float targetXpos;
	private float targetYpos;
	private Vector3 distantion;
	private bool isExpolion = false;
	private Quaternion rotation;
	
	void Start () 
	{	
		zAxis = transform.position.z;
	}

	public void OnTriggerEnter2D(Collider2D col)
	{
		// Only colliders with FxForBrick on themselves or a parent count; anything else is
		// ignored.
		if (col.transform.GetComponentInParent<FxForBrick>() == null) 
		{
			return;
		}
		if (RocketGreen)
		{
			if (col.gameObject.GetComponent<BrickDestroy>()) countDestructBick--;
			if (countDestructBick <= 0) Explosion ();
		}
		else
		{
		 	Explosion ();
		}
	}
	
	void Explosion ()
	{
		// No explosion happens while the rocket is at or below y = -3, the launch zone; later
		// calls can still fire.
		if (newY <= -3) return;
		// Set before the colliders are disabled, so Update's arrival check does not explode the
		// rocket again during the 0.1 s before it is destroyed.
		isExpolion = true;
			if (GetComponent<BoxCollider2D>()) GetComponent<BoxCollider2D>().enabled = false;
			if (GetComponent<CircleCollider2D>()) GetComponent<CircleCollider2D>().enabled = false;
			Instantiate( rocketExplosion, transform.position, Quaternion.identity );
			Destroy(gameObject, 0.1f);	
	}
	
	void Update () 
	{
		// Координаты ракет
		if (Input.touchCount > 0)
		{
			// The touch count gates the read, but the point itself comes from Input.mousePosition;
			// taps at or below y = -3 are ignored.
			tmpTargetRocket = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			if (tmpTargetRocket.y > -3) targetRocket = tmpTargetRocket;
		}
		targetRocket.z = 0;
		// Targets are clamped to y ≤ 4.28.
		if (targetRocket.y > 4.28f) targetRocket.y = 4.28f;

		// Each frame closes a share of the gap equal to deltaTime * speed, and the z value from
		// Start is kept.
		newX = Mathf.Lerp(transform.position.x, targetRocket.x, Time.deltaTime * speed);
		newY = Mathf.Lerp(transform.position.y, targetRocket.y, Time.deltaTime * speed);
		transform.position = new Vector3(newX, newY, zAxis);

		// Вращения
		distantion =  targetRocket - transform.position;	
		if (!RocketGreen)
		{
		  // Only the z part of the turn toward the target is kept, so the rocket turns in the
		  // screen plane.
		  rotation = Quaternion.FromToRotation(transform.up, distantion);
		  rotation.y = 0;
		  rotation.x = 0;
		  transform.Rotate(rotation.eulerAngles, Space.World);
		}
		else
		{
		  // The spin rate grows with distance: 1 unit away gives 200 degrees per second.
		  magnitude = (targetRocket - transform.position).magnitude * 200;
		  transform.localRotation *= Quaternion.Euler(0, 0, Time.deltaTime * magnitude); // Вращение зеленой ракеты с учетом расстояния для цели
		}
		distantion.z = 0;

		// Arrival is judged in x and y only, within 0.1.
		if (distantion.magnitude <= 0.1f && !isExpolion && nullSpeedExplosion) 
		{
			Explosion();
		}
	}
}

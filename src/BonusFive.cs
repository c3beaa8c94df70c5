/*
 * Spawns a burst of small balls when a ball or rocket hits this bonus. Start creates BallCount
 * copies of BallSmallObject at the point captured in Awake, gives each a diagonal velocity and the
 * hit limit, and picks the icon. On a hit, OnTriggerEnter2D starts BonusFiveHide, which shrinks
 * and destroys the bonus, and BallExplode, which activates the stored copies one per frame after a
 * short delay. The ballCreate array is the state that Start and BallExplode share, so Start must
 * have filled it before a hit can arrive. While idle, TremorBonus shakes the sprite from time to
 * time.
 */
using System.Collections;
using UnityEngine;

public class BonusFive : MonoBehaviour
{
	[Range(2, 4)]
    public int BallCount = 2;
	[Range(3, 7)]
    public int BallSpeed = 3;
	public string a = "Сколько мячей бонус должен сгенерировать";
	[Range(3, 100)]
	public int CollisionAutoDestroy = 9;
	public string b = "Количество ударов мячом, после чего он уничтожится";
	public string a1 = "Кол-во мячей автоматически меняет иконку бонуса";
	/// <summary>
	/// Indexed by BallCount minus 2: two balls use element 0, three use element 1, four use element
	/// 2.
	/// </summary>
	public Sprite[] iconBallBonus = new Sprite[3];
	public BallGenerateSmall BallSmallObject;



	private Vector3 bonus_pos;
	private AudioSource soundBonus;
	/// <summary>
	/// Sized for the largest BallCount, 4; only the first BallCount slots are filled.
	/// </summary>
	private BallGenerateSmall[] ballCreate = new BallGenerateSmall[4];
	private Vector2 startBallPos;
	/// <summary>
	/// Uniform scale shared with the hide animation; a hit bumps it to 0.7 before it shrinks.
	/// </summary>
	private float scaleXYZ = 0.5f;
	private float speed = 2f;
	private float impulseTremor = 0.02f;
	public bool isTremor = true;

	public void Awake() 
	{
		// The spawn point for every ball, taken before any tremor moves the object.
		startBallPos = transform.position;
	}

	private void Start ()
	{
		soundBonus = GetComponent<AudioSource>();
		if (isTremor) StartCoroutine( TremorBonus () );
        switch (BallCount)
		{
			case 2:
				ballCreate[0] = Instantiate (BallSmallObject, startBallPos, Quaternion.identity);
				ballCreate[1] = Instantiate (BallSmallObject, startBallPos, Quaternion.identity);
				GetComponent<SpriteRenderer>().sprite = iconBallBonus[0];
				// Each ball gets its own diagonal: with BallSpeed 3, slot 0 moves (-3, 3) up-left
				// and slot 1 moves (3, 3) up-right; three and four balls add (3, -3) and (-3, -3).
				ballCreate[0].velocity_direction = new Vector2 (-BallSpeed, BallSpeed);
				ballCreate[0].collisionForAutoDestruct = CollisionAutoDestroy;
				
				ballCreate[1].velocity_direction = new Vector2 ( BallSpeed, BallSpeed);
				ballCreate[1].collisionForAutoDestruct = CollisionAutoDestroy;
			break;
			case 3:
				ballCreate[0] = Instantiate (BallSmallObject, startBallPos, Quaternion.identity);
				ballCreate[1] = Instantiate (BallSmallObject, startBallPos, Quaternion.identity);
				ballCreate[2] = Instantiate (BallSmallObject, startBallPos, Quaternion.identity);
				GetComponent<SpriteRenderer>().sprite = iconBallBonus[1];
				ballCreate[0].velocity_direction = new Vector2 (-BallSpeed, BallSpeed);
				ballCreate[0].collisionForAutoDestruct = CollisionAutoDestroy;

				ballCreate[1].velocity_direction = new Vector2 ( BallSpeed, BallSpeed);
				ballCreate[1].collisionForAutoDestruct = CollisionAutoDestroy;

				ballCreate[2].velocity_direction = new Vector2 ( BallSpeed, -BallSpeed);
				ballCreate[2].collisionForAutoDestruct = CollisionAutoDestroy;
			break;
			case 4:
				ballCreate[0] = Instantiate (BallSmallObject, startBallPos, Quaternion.identity);
				ballCreate[1] = Instantiate (BallSmallObject, startBallPos, Quaternion.identity);
				ballCreate[2] = Instantiate (BallSmallObject, startBallPos, Quaternion.identity);
				ballCreate[3] = Instantiate (BallSmallObject, startBallPos, Quaternion.identity);
				GetComponent<SpriteRenderer>().sprite = iconBallBonus[2];
				ballCreate[0].velocity_direction = new Vector2 (-BallSpeed, BallSpeed);
				ballCreate[0].collisionForAutoDestruct = CollisionAutoDestroy;

				ballCreate[1].velocity_direction = new Vector2 ( BallSpeed, BallSpeed);
				ballCreate[1].collisionForAutoDestruct = CollisionAutoDestroy;

				ballCreate[2].velocity_direction = new Vector2 ( BallSpeed, -BallSpeed);
				ballCreate[2].collisionForAutoDestruct = CollisionAutoDestroy;

				ballCreate[3].velocity_direction = new Vector2 (-BallSpeed, -BallSpeed);
				ballCreate[3].collisionForAutoDestruct = CollisionAutoDestroy;
			break;
		}
	}

	public void OnTriggerEnter2D(Collider2D col)
	{
		// Only the main ball (exact name), spawned small balls, or anything whose name contains
		// rocket in any case can trigger it; disabling the collider next makes the hit count once.
		if (col.name == "Ball" || col.gameObject.name.Contains("BallSmall") || col.name.ToLower().Contains("rocket")) 
		{
			GetComponent<BoxCollider2D>().enabled = false;
			scaleXYZ += 0.2f;
			StartCoroutine ( BonusFiveHide () );
			StartCoroutine ( BallExplode () );
		}
	}

    IEnumerator BallExplode ()
	{
		// After a 0.3 s pause, each case yields one frame before each SetActive, so the balls
		// appear one per frame in slot order.
		yield return new WaitForSeconds(0.3f);
		switch (BallCount)
		{
			case 2:
				yield return null;
					ballCreate[0].gameObject.SetActive(true);
				yield return null;
					ballCreate[1].gameObject.SetActive(true);
			break;
			case 3:
				yield return null;
					ballCreate[0].gameObject.SetActive(true);
				yield return null;
					ballCreate[1].gameObject.SetActive(true);
				yield return null;
					ballCreate[2].gameObject.SetActive(true);
			break;
			case 4:
				yield return null;
					ballCreate[0].gameObject.SetActive(true);
				yield return null;
					ballCreate[1].gameObject.SetActive(true);
				yield return null;
					ballCreate[2].gameObject.SetActive(true);
				yield return null;
					ballCreate[3].gameObject.SetActive(true);
			break;
		}
	}

	IEnumerator BonusFiveHide ()
	{
		yield return null;
		soundBonus.Play();
		while (true)
		{
			// The scale shrinks exponentially: with deltaTime 0.02 the factor is 0.06, so each
			// step keeps 94% of the scale, and from 0.7 it falls below 0.01 after about 69 steps.
			scaleXYZ = Mathf.Lerp(scaleXYZ, 0f, Time.deltaTime * speed * 1.5f);
			transform.localScale = new Vector3(scaleXYZ, scaleXYZ, scaleXYZ);
			if (scaleXYZ < 0.01f) break;
			yield return new WaitForFixedUpdate ();
		}
		yield return null;
		Destroy(gameObject);
	}

	// Дрожание бонуса
	private IEnumerator TremorBonus ()
	{
        
        while (true)
		{
			// Random.Range with ints excludes the top value, so the pauses last 4 to 7 seconds.
			yield return new WaitForSeconds(Random.Range(4, 8)); // через какое время - случайное число
			bonus_pos = transform.position;
			// 21 fixed steps of jitter within ±impulseTremor around the position saved just
			// before; the exact position is then restored, so the offsets never accumulate.
			for (int i = 0; i <= 20; i++)
			{
				transform.position = bonus_pos + new Vector3(Random.Range(-impulseTremor, impulseTremor), Random.Range(-impulseTremor, impulseTremor), 0);
				yield return new WaitForFixedUpdate();
			}
			transform.position = bonus_pos;
		}
	}
}

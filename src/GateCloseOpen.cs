/*
 * A bonus that closes two side gates for a timed period. A hit on the trigger sets the shared
 * BonusCenterWork.GateStatusCloseOpen flag, which blocks further hits until this object is
 * destroyed, then shrinks the bonus and slides the gates inward. GatesCloses starts
 * BonusTimerTikTak, which fades in and drains a timer image and then starts GatesOpen. That
 * coroutine slides the gates back out and destroys the object, and OnDestroy clears the flag.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GateCloseOpen : MonoBehaviour 
{
	private float scaleXYZ = 0.5f;
	private float speed = 2f;
	/// <summary>
	/// The gates sit at x = ±6 when open and ±2.47 when closed; the left gate uses the negated
	/// value.
	/// </summary>
	private float posX_open = 6;
    private float posX_close = 2.47f;
	private AudioSource soundBonus;
	private GameObject BonusTimerYellow;
	private Image img_timer;
	private Transform GateLeft;
	private Transform GateRight;

	public void Awake ()
	{
     	// These lookups go by exact object name, so the objects must exist and be active when
     	// Awake runs.
     	BonusTimerYellow = GameObject.Find ("Bonus-4-Timer");
		GateLeft = GameObject.Find("yelow-closes-left").transform;
		GateRight = GameObject.Find("yelow-closes-right").transform;
	}

	void Start ()
	{
		soundBonus = GetComponent<AudioSource>();
		img_timer = BonusTimerYellow.GetComponent<Image>();
		// The timer stays fully transparent until the bonus is hit.
		img_timer.color = new Color32(255, 255, 255, 0);

		GateLeft.position = new Vector3 (-posX_open, GateLeft.position.y, GateLeft.position.z);
		GateRight.position = new Vector3 (posX_open, GateRight.position.y, GateRight.position.z);
	}
	
	// Если мяч попадает в бонус
	public void OnTriggerEnter2D(Collider2D col)
	{
		if (BonusCenterWork.GateStatusCloseOpen) return;
		BonusCenterWork.GateStatusCloseOpen = true;
		scaleXYZ += 0.2f;
		StartCoroutine ( DecreaseBonus() );
		StartCoroutine ( GatesCloses () );
	}

	IEnumerator DecreaseBonus ()
	{
		while (true)
		{
			scaleXYZ = Mathf.Lerp(scaleXYZ, 0f, Time.deltaTime * speed * 1.5f);
			transform.localScale = new Vector3(scaleXYZ, scaleXYZ, scaleXYZ);
			if (scaleXYZ < 0.01f) break;
			yield return new WaitForFixedUpdate ();
		}
	}	

	IEnumerator GatesOpen ()
	{
		while (true)
		{
			posX_close =  Mathf.Lerp(posX_close, posX_open, Time.deltaTime * speed);
			GateLeft.position = new Vector3 (-posX_close, GateLeft.position.y, GateLeft.position.z);
			GateRight.position = new Vector3 (posX_close, GateRight.position.y, GateRight.position.z);
			// Stops within 0.1 of the open position, after which the bonus removes itself.
			if (posX_close > 5.9f) break;
			yield return new WaitForFixedUpdate();
		}
		Destroy(gameObject);
	}

	public void OnDestroy ()
	{
		BonusCenterWork.GateStatusCloseOpen = false;
	}
	
	IEnumerator GatesCloses ()
	{
		yield return null;
		soundBonus.Play();
		StartCoroutine ( BonusTimerTikTak() );
		
		// The lerp below overwrites posX_open; saving both ends and restoring them afterwards lets
		// GatesOpen move from 2.47 back toward 6.
		float tmpX_open = posX_open;
		float tmpX_close = posX_close;

		while (true)
		{
			posX_open = Mathf.Lerp(posX_open, posX_close, Time.deltaTime * speed);
			GateLeft.position = new Vector3 (-posX_open, GateLeft.position.y, GateLeft.position.z);
			GateRight.position = new Vector3 (posX_open, GateRight.position.y, GateRight.position.z);
			// A lerp toward 2.47 only approaches it, so the loop stops once it is within 0.01 of
			// the closed position.
			if (posX_open < 2.48f) break;
			yield return new WaitForFixedUpdate();
		}
		posX_open = tmpX_open;
		posX_close = tmpX_close;
	}

	IEnumerator BonusTimerTikTak ()
	{
		// Alpha rises from 0 to 159 over 160 fixed steps; then the fill drains by 0.001 per step,
		// about 1000 steps, before the gates reopen.
		for (int i = 0; i < 160; i++)
		{
			img_timer.color = new Color32(255, 255, 255, (byte)i);
			yield return new WaitForFixedUpdate ();
		}
		for (float count = 1; count > 0.001f; count -= 0.001f)
		{
			img_timer.fillAmount = count;
			yield return new WaitForFixedUpdate();
		}
		img_timer.color = new Color32(255, 255, 255, 0);
		img_timer.fillAmount = 1f;
		StartCoroutine ( GatesOpen () );
	}
}

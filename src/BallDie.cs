/*
 * Runs on the trigger zone that the ball leaves when it is lost. Entering the zone plays a sound.
 * Leaving it puts Bita and Ball back at their start positions and sends BallInitiall to Bita. It
 * then either uses up a life or, once no lives remain, hides both and shows MessageBoxUI a second
 * later. Every loss also shakes the CameraTremor object. Lives are shown by three Images: sprite
 * index 1 marks a life left and index 0 a spent one.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class BallDie : MonoBehaviour {

	public GameObject Bita;
	public GameObject Ball;
	public GameObject CameraTremor;
	public GameObject BallsLives;
	/// <summary>
	/// Captured once in Start, so every reset returns Bita and Ball to where they stood when the
	/// scene began.
	/// </summary>
	Vector3 temp_Bita;
	Vector3 temp_Ball;
	public GameObject MessageBoxUI;

	public Image ball_1;
	public Image ball_2;
	public Image ball_3;
	public Sprite[] spriteBalls;
	public int balls  = 3;
	

	void Start () {
		temp_Bita = Bita.GetComponent<Transform>().position;
		temp_Ball = Ball.GetComponent<Transform>().position;
		BallLivesConvert(balls);
	}

	void Update () {
	}

	public void OnTriggerEnter2D(Collider2D col)
	{
		if (col.name == "Ball") {		
		GetComponent<AudioSource> ().Play ();
		}
	}

	public void OnTriggerExit2D(Collider2D col)
	{
		if (col.name == "Ball") {
			Bita.GetComponent<Transform>().position = temp_Bita;

			Ball.GetComponent<Transform>().position = temp_Ball;
			Ball.GetComponent<Rigidbody2D> ().isKinematic = true;
			Ball.GetComponent<Rigidbody2D> ().isKinematic = false;
			Bita.gameObject.SendMessage ("BallInitiall");
			// Lives are checked before the decrement. With balls = 3, losses take it to 2, then 1,
			// then 0, and only the fourth loss ends the game.
			if(balls <= 0) {
				Bita.SetActive(false);
				Ball.SetActive(false);
				Invoke("SetVisibleMessagBox", 1);
			} else {
				BallLivesConvert(--balls);
			}

			StartCoroutine("FuncCameraTremor");
		}
	}
	
	IEnumerator FuncCameraTremor() {
		Vector3 camera_pos = CameraTremor.GetComponent<Transform>().position;
		// i runs 0..7, which gives eight random offsets of up to 0.1 in x and y, one per fixed
		// step. The saved position is then restored exactly.
		for(int i=0; i <= 7; i++) {
			CameraTremor.GetComponent<Transform>().position = camera_pos 
				+ new Vector3(Random.Range(-0.1f,0.1f),Random.Range(-0.1f,0.1f), 0);
			yield return new WaitForFixedUpdate();
		}
		CameraTremor.GetComponent<Transform>().position = camera_pos;
	}

	void SetVisibleMessagBox() {
		MessageBoxUI.SetActive(true);
	}

	/// <summary>
	/// Only values 0 to 3 change the icons; any other value leaves them as they were. spriteBalls
	/// needs at least two entries.
	/// </summary>
	void BallLivesConvert(int m_ball) {
		switch(m_ball) {
				case 0:
				ball_1.sprite = spriteBalls[0];
				ball_2.sprite = spriteBalls[0];
				ball_3.sprite = spriteBalls[0];
				break;
				case 1:
				ball_1.sprite = spriteBalls[1];
				ball_2.sprite = spriteBalls[0];
				ball_3.sprite = spriteBalls[0];
				break;
				case 2:
				ball_1.sprite = spriteBalls[1];
				ball_2.sprite = spriteBalls[1];
				ball_3.sprite = spriteBalls[0];
				break;
				case 3:
				ball_1.sprite = spriteBalls[1];
				ball_2.sprite = spriteBalls[1];
				ball_3.sprite = spriteBalls[1];
				break;
		}
	}
}

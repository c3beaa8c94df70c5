/*
 * Moves this object sideways by the first touch or by the Horizontal axis, and clamps it inside
 * the camera's visible width. Until launch it carries the ball along at its x. A launch comes from
 * the Jump button or from btnLauncherBall. BallInitiall returns to the not-launched state. The
 * launcher button fades out on launch and fades back in on reset.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class BitaClamp : MonoBehaviour {

	public GameObject ball = null;
	public GameObject btn_LauncherBall = null;

	public int SpeedMove = 1;

	float xMove;

	Vector3 playerPosition;
	float posX;

	bool ballActive = false;
	bool touchJump = false;
	Ray rayForTouch;
	RaycastHit2D hitTouchPos;

	// границы
	float borderClamp;

	void Start () {
	
		// Orthographic size times the aspect ratio gives the visible half-width; the collider's
		// half-extent is subtracted so its edges stay on screen. For example, size 5 at 16:9 gives
		// 8.89, and a half-extent of 1 gives a clamp of ±7.89.
		float height = Camera.main.orthographicSize;
		float width = height * Screen.width / Screen.height;
		float halfWidth = GetComponent<BoxCollider2D>().bounds.extents.x;
		borderClamp = width - halfWidth;
	}

	public void btnLauncherBall() {
		if (!ballActive) touchJump = true;
	}

	public void FixedUpdate() {
	
	}

	void Update () {
		if (Input.touchCount > 0) 
		{
			rayForTouch = Camera.main.ScreenPointToRay( Input.GetTouch(0).position ); 
			// A touch only moves the object when its world y is at or below -3.72.
			if(rayForTouch.origin.y <= -3.72f) transform.position = new Vector3(rayForTouch.origin.x, transform.position.y, transform.position.z);
		} else {
			xMove = 0;
		}
		
		// движение клавишами
		xMove = (Input.GetAxis ("Horizontal") * Time.deltaTime) * SpeedMove + xMove;
		// xMove is zeroed only when there is no touch, so while a touch is held the keyboard term
		// adds onto the previous frame's value.
		transform.Translate (xMove, 0, 0);

		posX = Mathf.Clamp (transform.position.x, -borderClamp, borderClamp);
		transform.position = new Vector3 (posX,
		                                  transform.position.y,
		                                  transform.position.z);
		
		if (Input.GetButtonDown("Jump") || touchJump) {		
			if(!ballActive) {
				// A non-interactable button blocks the launch and also skips the ball-follow for
				// this frame. touchJump stays set, so the launch is tried again on each later
				// frame.
				if(btn_LauncherBall.GetComponent<Button>().interactable == false) {
					return;
				}
				StartCoroutine("StartHidenButtonLauncherBall", true);
				touchJump = false;
				ballActive = true;
				float speedBall = ball.GetComponent<GetSpeedBall>().currentSpeedBall;
				// (2, 4) normalized is about (0.447, 0.894), scaled by currentSpeedBall.
				ball.GetComponent<Rigidbody2D> ().velocity = new Vector2 (2.0f, 4.0f).normalized * speedBall;
			}
		}	

		if (ballActive == false){
			ball.transform.position = new Vector3 (posX,
           										ball.transform.position.y,
        										ball.transform.position.z);
		}
	}

	void BallInitiall()
	{
		ballActive = false;
		StartCoroutine("StartHidenButtonLauncherBall", false);
	}

	/// <summary>
	/// Alpha steps by 10, so the loops stop at 5 or 250; the final assignment sets exactly 0 or
	/// 255.
	/// </summary>
	IEnumerator StartHidenButtonLauncherBall(bool setHidenOrVisible)
	{
		Image btn = btn_LauncherBall.GetComponent<Image>();
		if (setHidenOrVisible) {
			for(int i=255; i >= 0; i-=10) {
				btn.color = new Color32(255, 255, 255, (byte)i);
				yield return new WaitForFixedUpdate();
			}
			btn.color = new Color32(255, 255, 255, 0);

		} else {
			for(int i=0; i <= 255; i+=10) {
				btn.color = new Color32(255, 255, 255, (byte)i);
				yield return new WaitForFixedUpdate();
			}
			btn.color = new Color32(255, 255, 255, 255);

		}

	}


}

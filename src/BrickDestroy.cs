/*
 * Handles hits on a brick from the ball, small balls and rockets. While more than one hit is left,
 * a hit swaps in a sprite from a randomly chosen set, pulses the scale, awards ScoresForCollision
 * and counts down. On the last hit the brick disables its collider, awards ScoresForDestroy,
 * shrinks, and is destroyed with an effect or a fade. Bricks with a group number get a per-group
 * layer and spawn GroupExplosion on it. The static ManagerGroupDestroyer.GroupDestroyerNum array
 * marks a group as busy so repeated hits don't spawn more explosions while the flag is set. Rocket
 * triggers go through the same logic as collisions; other triggers take a separate path.
 */
using UnityEngine;
using System.Collections;

//------------------------------------------------------------------
// Скрипт разрушения кирпичиков
// если GroupNumberDestroy > 0 то идет формирование группы кирпичиков 
// если не равно 0 и попадает шарик попадает в них, 
// то включается каскадная анимация с одновременным уничтожением всех кирпичиков

public class BrickDestroy : MonoBehaviour {

	/// <summary>
	/// Stops a second last-hit from scoring and starting the destroy coroutines again.
	/// </summary>
	bool is_destroyed;
	[Header("Сколько надо раз ударить для разрушения объекта")]
	[Range(1, 5)]
	public int number_collision_destroy = 1;
	[Header("Префаб который создает эффект взрыва")]
	public GameObject		FX_Explosion;	
	public GameObject		GroupExplosion;
	[Range(0, 18)]
	[Header("Номер группы от 1 до 18 , кирпичики с одинаковым")]
	[Header("если 0 , значит кирпичик обычный вне группы")]
	[Header("номером будут уничтожатся одновременно")]
	public  int 		GroupNumberDestroy;
	GameObject 	prefabCreated;
	float 		impulseTremor;
	GameObject 	scores;
	GameObject 	BlocksDestructible;
	Vector3 		brick_pos;
	int 		brick_group_num;
	public int 		ScoresForCollision = 5;
	public int 		ScoresForDestroy = 14;
	public float 	minImpulseTremor = 0.02f;
	public float	maxImpulseTremor = 0.05f;
	float speed = 2;

	// --
	public Sprite[] spriteDestroy;
	Sprite 		[] spritesBrick;
	int 			iCountSpr;
	float 			scaleXYZ;
	bool			isAnimator = false;
	int 			brickAnimateGroup;
	bool blockingAnimation = false;

	public void Awake()
	{
		// Picks a prefix from 1 to 4, since the int Random.Range excludes its maximum. It then
		// collects the sprites whose names start with, for example, "3-" into four slots, so at
		// most four may match.
		if (spriteDestroy.Length > 0) {	// если в инспекторе указан массив спрайтов
			isAnimator = true;
			brickAnimateGroup = Random.Range(1, 5);
			spritesBrick = new Sprite[4];
			iCountSpr = 0;
			foreach (Sprite s in spriteDestroy) {
				if (s.name.StartsWith (brickAnimateGroup + "-")) {
					spritesBrick [iCountSpr] = s;
					iCountSpr++;
				}
			}
		}

		if(GroupNumberDestroy > 0){
			// Group 7 goes to layer "GDestroy-7"; these layers must exist in the project.
			gameObject.layer = LayerMask.NameToLayer("GDestroy-" + GroupNumberDestroy);
		}
	}

	void Start () {
		scores = GameObject.Find("Scores");
		BlocksDestructible = GameObject.Find("Blocks");
		// сохраняем позицию кирпича на первцом старте
		brick_pos = GetComponent<Transform>().position;
	}

	/// <summary>
	/// A rocket is ignored while its group is flagged busy. Any other trigger is treated as a plain
	/// hit without the group explosion.
	/// </summary>
	public  void OnTriggerEnter2D(Collider2D col)
	{
		if(!is_destroyed) {
			// если попала ракета
			if(col.tag == "Rocket") {
				// если группа кирпичиков уже уничтожается - то выход
				if(ManagerGroupDestroyer.GroupDestroyerNum[GroupNumberDestroy] == GroupNumberDestroy
				   && GroupNumberDestroy != 0) {
					return;
				}
				ReactionOnCollision("Rocket");
				return;
			}

			if(number_collision_destroy > 1) {
				if(isAnimator) {
					// The sprite index is 5 minus the remaining hits, taken before the decrement:
					// 5 selects index 0 and 2 selects index 3.
					switch(number_collision_destroy) {
							case 2:
								gameObject.GetComponent<SpriteRenderer>().sprite = spritesBrick[3];
								break;
							case 3:
								gameObject.GetComponent<SpriteRenderer>().sprite = spritesBrick[2];
								break;
							case 4:
								gameObject.GetComponent<SpriteRenderer>().sprite = spritesBrick[1];
								break;
							case 5:
								gameObject.GetComponent<SpriteRenderer>().sprite = spritesBrick[0];
								break;
					}
				}
				// Prevents overlapping pulses; hits during a pulse still score and count down.
				if(blockingAnimation == false) {
					StartCoroutine(DecIncBrick());
				}
				
				scores.SendMessage("ScoreSet", ScoresForCollision);
				number_collision_destroy --;
			} else {
			if(!is_destroyed) {
				GetComponent<Collider2D>().enabled = false;
				scores.SendMessage("ScoreSet", ScoresForDestroy);
				is_destroyed = true;
				StartCoroutine(BrickScaledecrease());
				StartCoroutine(DestroyBrick());
			}
		}
		}
	}

	/// <summary>
	/// Reacts on collision exit and passes only the other object's name.
	/// </summary>
	public void OnCollisionExit2D(Collision2D col)
	{
		ReactionOnCollision (col.gameObject.name);
	}

	void ReactionOnCollision(string objNameCollision)
	{
		if(objNameCollision == "Ball" || objNameCollision.Contains("BallSmall") || objNameCollision == "Rocket") {
			// для островков
			if(number_collision_destroy > 1) {
				// A grouped brick with hits left does not count down; it only spawns the group
				// explosion.
				if(GroupNumberDestroy != 0 && GroupExplosion != null) {
					// если группа кирпичиков уже уничтожается - то выход
					if(ManagerGroupDestroyer.GroupDestroyerNum[GroupNumberDestroy] == GroupNumberDestroy) {
						return;
					}
					// Marks the group busy. ShortPause clears the mark after 3 s for rockets or
					// 0.01 s otherwise, so the group can explode again later.
					ManagerGroupDestroyer.GroupDestroyerNum[GroupNumberDestroy] = GroupNumberDestroy;
					prefabCreated = Instantiate(GroupExplosion, transform.position, Quaternion.identity);
					prefabCreated.layer = LayerMask.NameToLayer("GDestroy-" + GroupNumberDestroy);
					if(objNameCollision == "Rocket"){
						StartCoroutine(ShortPause(3));
					} else {
						StartCoroutine(ShortPause(0.01f));
					}
				} else {
					if(isAnimator) {
						switch(number_collision_destroy) {
								case 2:
									gameObject.GetComponent<SpriteRenderer>().sprite = spritesBrick[3];
									break;
								case 3:
									gameObject.GetComponent<SpriteRenderer>().sprite = spritesBrick[2];
									break;
								case 4:
									gameObject.GetComponent<SpriteRenderer>().sprite = spritesBrick[1];
									break;
								case 5:
									gameObject.GetComponent<SpriteRenderer>().sprite = spritesBrick[0];
									break;
						}
					}
					if(blockingAnimation == false) {
						StartCoroutine(DecIncBrick());
					}
					scores.SendMessage("ScoreSet", ScoresForCollision);
					number_collision_destroy --;
				}
			} else
			// для обычных кирпичей
			if(!is_destroyed) {
				// Same last-hit sequence as the trigger path, followed by the group or sound
				// handling below.
				GetComponent<Collider2D>().enabled = false;
				scores.SendMessage("ScoreSet", ScoresForDestroy);
				is_destroyed = true;
				StartCoroutine(BrickScaledecrease());
				StartCoroutine(DestroyBrick());
				// делаем взрыв для островка
				if(GroupNumberDestroy != 0 && GroupExplosion != null) {
					// если группа кирпичиков уже уничтожается - то выход
					if(ManagerGroupDestroyer.GroupDestroyerNum[GroupNumberDestroy] == GroupNumberDestroy) {
						return;
					}
					// On a grouped brick's last hit the mark is set here, but ShortPause is not
					// started.
					ManagerGroupDestroyer.GroupDestroyerNum[GroupNumberDestroy] = GroupNumberDestroy;
					prefabCreated = Instantiate(GroupExplosion, transform.position, Quaternion.identity);
					prefabCreated.layer = LayerMask.NameToLayer("GDestroy-" + GroupNumberDestroy);
				} else {
				// для обычных кирпичиков звуковой эффект
				BlocksDestructible.SendMessage("SoundDestroyBrick", SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}
	
	/// <summary>
	/// Resets the group's slot to 0, which the busy checks read as free.
	/// </summary>
	IEnumerator ShortPause(float timePaused)
	{
		yield return new WaitForSeconds(timePaused);
		ManagerGroupDestroyer.GroupDestroyerNum[GroupNumberDestroy] = 0;
	}


	/// <summary>
	/// Assumes a base scale of 0.5. It lerps toward 0 until below 0.3, then lerps from 0.3 toward
	/// 0.8 until above 0.49, and finally snaps back to 0.5.
	/// </summary>
	IEnumerator DecIncBrick()
	{	
		blockingAnimation = true;

		scaleXYZ = 0.5f;
		while(true) {
			scaleXYZ = Mathf.Lerp(scaleXYZ, 0, Time.deltaTime * speed * 1.5f);
			gameObject.transform.localScale = new Vector3(scaleXYZ,scaleXYZ,scaleXYZ);
			if(scaleXYZ < 0.3f) {
				break;
			}
			yield return new WaitForFixedUpdate();
		}
		scaleXYZ = 0.3f;
		while(true) {
			scaleXYZ = Mathf.Lerp(scaleXYZ, 0.8f, Time.deltaTime * speed * 1.5f);
			gameObject.transform.localScale = new Vector3(scaleXYZ,scaleXYZ,scaleXYZ);
			if(scaleXYZ > 0.49f) {
				break;
			}
			yield return new WaitForFixedUpdate();
		}
		gameObject.transform.localScale = new Vector3(0.5f,0.5f,0.5f);
		blockingAnimation = false;
	}

	/// <summary>
	/// Makes four random offsets within ±0.04 around the position saved in Start, then restores it.
	/// </summary>
	IEnumerator TremorBrick() {
		impulseTremor = 0.04f;
		for(int i=0; i <= 3; i++) {
			GetComponent<Transform>().position = brick_pos 
				+ new Vector3(Random.Range(-impulseTremor,impulseTremor),Random.Range(-impulseTremor,impulseTremor), 0);
			yield return new WaitForFixedUpdate();
			}
		GetComponent<Transform>().position = brick_pos;
	}

	/// <summary>
	/// When FX_Explosion is set, the effect is destroyed after 1 s and the brick after one more
	/// frame. Otherwise alpha fades from 255 in steps of 8 over 32 fixed steps.
	/// </summary>
	IEnumerator DestroyBrick()
	{
		if(FX_Explosion) {
			var fx = Instantiate(FX_Explosion, transform.position,transform.rotation);
			Destroy(fx, 1);
		}else {
			for(int i = 255; i >= 0; i-=8) {
				GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, (byte)i);
				yield return new WaitForFixedUpdate();
			}
		}

		yield return null;
		Destroy (gameObject);
	}

	/// <summary>
	/// Runs alongside DestroyBrick; when FX_Explosion is set, the brick is destroyed after a frame,
	/// so this shrink barely starts.
	/// </summary>
	IEnumerator BrickScaledecrease()
	{	
		scaleXYZ = 0.5f;
		while(true) {
			scaleXYZ = Mathf.Lerp(scaleXYZ, 0, Time.deltaTime * speed * 1.5f);
			gameObject.transform.localScale = new Vector3(scaleXYZ,scaleXYZ,scaleXYZ);
			if(scaleXYZ < 0.01f) {
				break;
			}
			yield return new WaitForFixedUpdate();
		}
	}
}

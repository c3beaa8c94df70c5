/*
 * A pickup that reacts once to an object named "Ball", or one whose name contains "BallSmall" or
 * "rocket" in any case. On that first hit it raises the static OnBonusTrigger event with its
 * BonusColor, then shrinks itself to nothing and destroys its GameObject.
 */
using System.Collections;
using UnityEngine;

public class Bonus : MonoBehaviour
{
    public delegate void ClickAction(string colorRocket);
    public static event ClickAction OnBonusTrigger;
    private AudioSource soundBonus;
    public string BonusColor = "Red";
    private bool triggerBlock = false;
    private float scaleXYZ = 0.5f;
    private float speed = 2.0f;
    private void Start()
    {
        soundBonus = GetComponent<AudioSource>();
    }
   
    public void OnTriggerEnter2D(Collider2D col)
    {
        if (triggerBlock == true)
            return;
        if (col.name == "Ball" || col.gameObject.name.Contains("BallSmall") || col.name.ToLower().Contains("rocket"))
        {
            // The flag and the disabled collider together keep later overlaps from raising the
            // event again.
            triggerBlock = true;
            GetComponent<CircleCollider2D>().enabled = false;
            // The scale first jumps from 0.5 to 0.7 so the pickup visibly pops before it shrinks.
            scaleXYZ = scaleXYZ + 0.2f;
            StartCoroutine("DecreaseBonus");
            OnBonusTrigger(BonusColor);
        }
    }
    // Корутина после столкновения бонуса и мяча, исчезает бонус объект!
    private IEnumerator DecreaseBonus()
    {
        yield return null;
        soundBonus.Play();
        while (true)
        {
            // Each step moves the scale toward zero by a fraction of Time.deltaTime times 3; for
            // example, if Time.deltaTime is 0.02, each step keeps 94 percent of the scale.
            scaleXYZ = Mathf.Lerp(scaleXYZ, 0f, Time.deltaTime * speed*1.5f);
            transform.localScale = new Vector3(scaleXYZ, scaleXYZ, scaleXYZ);

            if (scaleXYZ < 0.01f)
            {
                break;
            }
            yield return new WaitForFixedUpdate();
        }

        Destroy(gameObject);
    }
}

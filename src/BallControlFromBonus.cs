using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class BallControlFromBonus : MonoBehaviour
{
    /// <summary>
    /// Данный класс работает с BitaClamp 
    /// в Start()
    /// </summary>
    private Collider2D ballCollider;
    private Rigidbody2D rb;
    private Vector2 vel;
    private Button btnStartBall;
    private int countStartRocket;
    public Vector2 velo;
    private Vector2 savePositionBall;
    private void Start()
    {
        ExplosionRocket.OnRocketExplosion += RocketIsExploded;
        countStartRocket = 0;
        // вытасквиваем от классов из атрибутов класса обьект Мяч
        rb = GetComponent<BitaClamp>().ball.GetComponent<Rigidbody2D>();
        ballCollider = GetComponent<BitaClamp>().ball.GetComponent<Collider2D>();
        btnStartBall = GetComponent<BitaClamp>().btn_LauncherBall.GetComponent<Button>();
    }
    public void OnDestroy()
    {
        ExplosionRocket.OnRocketExplosion -= RocketIsExploded;
    }
    // Срабатывает кнопка btnFire
    public void btnLaunchRocket()
    {
        countStartRocket++;
        SetStatusBall(true);
    }
    // Срабатывает по событию ExplosionRocket при взрыве снаряда
    public void RocketIsExploded()
    {
        countStartRocket--;
        SetStatusBall(false);
    }
    // Устанавливаем состояние Ball
    private void SetStatusBall(bool status)
    {
        if (status == true)
        {
            
            if (rb.isKinematic == false)
            {
                savePositionBall = rb.position;
                btnStartBall.interactable = false;
                vel = rb.velocity;
                ballCollider.enabled = false;
                rb.isKinematic = true;
                StartCoroutine(SmallPaused());
            }
        }
        if (status == false)
        {
            if (countStartRocket == 0)
            {
                btnStartBall.interactable = true;
                ballCollider.enabled = true;
                rb.isKinematic = false;
                rb.position = savePositionBall;
                rb.velocity = vel;
            }
        }
    }
    // Задержка на кадры, для того чтобы rb прекратил отшлепывание от rocket
    // Помогаает избежать ошибки падания шара с Ball.position
    private IEnumerator SmallPaused()
    {
        yield return null;
        yield return null;
        yield return null;
        rb.velocity = Vector2.zero;
        rb.position = savePositionBall;
    }
   
}

using System.Collections;
using UnityEngine;

/// <summary>
/// Raises the ball speed by stepAddSpeed on every bounce, up to maxSpeedBall, and re-aims the ball
/// after paddle hits.
/// </summary>
public class GetSpeedBall : MonoBehaviour
{
    public float currentSpeedBall;

    public float minSpeedBall = 5f;
    public float maxSpeedBall = 8f;
    public float stepAddSpeed = .003f;
    private float bounceAddSpeed;
    private Rigidbody2D rb;
    private AudioSource soundBall;
    private float xv;
    private float yv;
    private bool isTriggered;

    public void Start()
    {
        currentSpeedBall = minSpeedBall;
        rb = GetComponent<Rigidbody2D>();
        soundBall = GetComponent<AudioSource>();
    }

    //коллайдер определеяет скорость и направление в момент выхода из других коллайдеров
    public void OnCollisionExit2D(Collision2D col)
    {
        // Ignores further exits until the queued correction has run, so several contacts in one
        // frame adjust the ball only once.
        if (isTriggered)
        { return; }
        isTriggered = true;
        StartCoroutine(StartCorrectBall(col));
    }

    IEnumerator StartCorrectBall(Collision2D col)
    {
        // Waits one frame so the bounce velocity from physics is settled before it is read.
        yield return null; //используем паузу, чтобы корректировать положение мяча

        soundBall.Play(); // воспроизводим звук столкновения

        //время для добавления скорости - оно больше нуля если есть столкновение
        bounceAddSpeed += stepAddSpeed;
        // For example, after 100 bounces the speed is 5 + 0.3 = 5.3. The cap of 8 is reached after
        // 1000 bounces.
        currentSpeedBall = minSpeedBall + bounceAddSpeed; //при каждом оттокнонии увеличиваем скорость

        //если достигли пика скорости - ограничиваем максимумом
        if (currentSpeedBall > maxSpeedBall)
        {
            currentSpeedBall = maxSpeedBall;
        }

        //xv - скорость по оси х
        //yv - скорость по оси у

        //округляем позиции мяча по оси х  и у, значения у нас уже устоялись после останова мяча
        //про округление -
        //округляет выражение x до ближайшего целого числа. Например, Round(7.6) округлит до 8; Round(100/3) округлит до 33.
        float xv = Mathf.Round(rb.velocity.x);
        float yv = Mathf.Round(rb.velocity.y);

        if (col.gameObject.name == "Bita")// если бита
        {
            var bita = col.transform; // если столкновение было с объектом биты, то получаем биту
            var offset = transform.position.x - bita.position.x;

            // Hits more than 0.4 from the paddle centre aim the ball by offset, for example 0.6 to
            // the right gives xv 1.8, and the vertical part is forced upward.
            if (Mathf.Abs(offset) > .4f)
            {
                xv = offset * 3; // направление зависит от точки удара по бите
                yv = Mathf.Abs(yv); //чтобы было по модулю положительное число, не зависимо от тона, исправляет будущую ошибку
            }
        }

        // A zero component becomes half the speed, so the ball never moves purely horizontally or
        // vertically. It keeps the ball's direction on that axis, upward after a paddle hit.
        if (xv == 0)
        { xv = Mathf.Sign(rb.velocity.x) * currentSpeedBall / 2; }

        if (yv == 0)
        { yv = (col.gameObject.name == "Bita" ? 1 : Mathf.Sign(rb.velocity.y)) * currentSpeedBall / 2; }

        // xv and yv give only the direction. The length is always the clamped speed.
        rb.velocity = Mathf.Clamp(currentSpeedBall, minSpeedBall, maxSpeedBall) * new Vector2(xv, yv).normalized;// чтобы мяч не достигал отметки ,=0
        //ограничит скорость - выровняет - будет всегда движение по прямой
        isTriggered = false;
    }
}

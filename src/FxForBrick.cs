using System.Collections;
using UnityEngine;

/// <summary>
/// Every 3.5 s plays sparkles at a point on a random active child collider. Every 15 s schedules
/// one spotlight sweep from right to left.
/// </summary>
public class FxForBrick : MonoBehaviour
{
	//минимальная и максимальная позиция спотлайта от -X до +X
    public float minimum = -7;
    public float maximum = 7;
    //скорость перемещения спотлайта (блика)
    public float speed = 1.5f;
    //позиция тригера
    private float posTriger;
    //префаб с частицами
    public GameObject particlesPrefab;
    //коллайдер всех кубиков
    private Collider2D[] ManyChildsCollider;
    //кол-во детей объекта брика
    private int n_childs;
    // случайный кубик из ManyChildsCollider
    private int rndParticle;
    //получаем коллайдер детей
    private Collider2D childCollider;
    //получаем центирирующую позицию коллайдера
    private Vector2 centerCollider;
    //рассчитываем направление для коллайдера
    private Vector2 directionForCollider;
    //получаем информацию о геометрии обьекта - точка столкновения и направления столкновения
    private RaycastHit2D hitInfo;
    //экземпляр объекта с частицами
    private GameObject particlesObj;
    /// <summary>
    /// случайная позиция для запуска вычисления рейкаста
    /// </summary>
    private Vector2 randPosition;
    //выставляем temp слой для кубика
    private int tempLayer;
    /// <summary>
    /// маска слоя
    /// </summary>
    private int layerMask;
    //спотлайт, который потом будет перемещаться из стороны в сторону
    public Transform SpotLightEffect;

    void Start()
    {
        // Lerp never reaches the edge, so the sweep stops 0.2 short of it. With maximum 7 the
        // right stop is at 6.8, and the left stop is at -6.8.
        posTriger = maximum - .2f;

        //создаем префаб с параметрами
        particlesObj = GameObject.Instantiate(particlesPrefab);
        //устанавливаем его в игровой объект
        particlesObj.transform.SetParent(transform);
        //позиционируем его по отношению объекта с коллайдером по отношению родительского объекта
        particlesObj.transform.localPosition = particlesPrefab.transform.position;
       
        InvokeRepeating("RandomStarOnBrick", 0, 3.5f); //тут будут появляться звезды
        //запуск эффекта проливания прожектором
        InvokeRepeating("StartLightEffect", 0, 15);
    }

    private void TimerSec() //просто вывод времени
    {
        Debug.Log(Time.time);
    }

    /// <summary>
    /// Each sweep begins after a random delay of 0 to 5 seconds.
    /// </summary>
    private void StartLightEffect()
    { Invoke("RandomMoveSpotlight", Random.Range(0, 5f)); }

    /// <summary>
    /// старт передвижения Спотлайта
    /// </summary>
    private void RandomMoveSpotlight()
    {
        StartCoroutine("PingPongLight");
    }

    /// <summary>
    /// крутим спотлайт влево-вправо
    /// </summary>
    /// <returns></returns>
    private IEnumerator PingPongLight()
    {
        while (true)
        {
            //перемещаем спотлайт вправо
            SpotLightEffect.position = new Vector3(Mathf.Lerp(SpotLightEffect.position.x, maximum,
                Time.deltaTime * speed * Random.Range(1, 2f)), SpotLightEffect.position.y, SpotLightEffect.position.z);
            if (SpotLightEffect.position.x > posTriger)
            {
                SpotLightEffect.position = new Vector3(maximum, SpotLightEffect.position.y, SpotLightEffect.position.z);
                break;
            }

            yield return new WaitForFixedUpdate();
        }

        while (true)
        {
            //двигаем спотлайт влево
            SpotLightEffect.position = new Vector3(Mathf.Lerp(SpotLightEffect.position.x, minimum,
                Time.deltaTime * (speed / Random.Range(1, 2f))), SpotLightEffect.position.y, SpotLightEffect.position.z);
            if (SpotLightEffect.position.x < -posTriger) //если достигли края, то выключаем цикл
            {
                SpotLightEffect.position = new Vector3(minimum, SpotLightEffect.position.y, SpotLightEffect.position.z);
                break;
            }

            yield return new WaitForFixedUpdate();
        }

       
    }

    /// <summary>
    /// активируем частицы на случайном кубике
    /// </summary>
    void RandomStarOnBrick()
    {
        // The float maximum selects the float overload for x, so x is any value from -4 to 4, not
        // only whole numbers.
        randPosition = new Vector2(Random.Range(-4, 4f), Random.Range(-2.5f, 5.5f)); //случайная позиция для рейкаста

        // получаем случайный кубик из родительского объекта
        //параметр false - говорит, что не будет включать в список неактивные коллайдеры
        ManyChildsCollider = GetComponentsInChildren<Collider2D>(false);
        n_childs = ManyChildsCollider.Length; //узнаем их сколько
        if (n_childs == 0) //если детей больше не осталось, то ничего делать не нужнo
        { return; }

        rndParticle = Random.Range(0, n_childs); //берем случайный кубик
        childCollider = ManyChildsCollider[rndParticle];

        //если колайдер выключен, ничего не делаем
        if (!childCollider.enabled)
        { return; }

        //перед запуском рейкаста - выставляем ребенку отдельный слой, чтобы луч попал только в него
        tempLayer = childCollider.gameObject.layer; //запоминаем прежний слой для кубика
        // Layer 8 and the mask 1 << 8 make the ray hit only this child, as long as no other
        // collider sits on layer 8. The old layer is restored right after the cast.
        childCollider.gameObject.layer = 8; //выставляем кубику слой 8, по которому идет рейкаст

        //конвертируем в (2Д вектор) центр коллайдера
        centerCollider = childCollider.bounds.center;
        directionForCollider = centerCollider - randPosition; //направление к центру случайного дочернего кубика (выполняем рейкаст)

        layerMask = 1 << 8; //маска только для слоя 8
        // On a miss, hitInfo.point is (0, 0), so the sparkles play there.
        hitInfo = Physics2D.Raycast(randPosition, directionForCollider, Mathf.Infinity, layerMask); //если рейкаст попал на кубик, то получаем кубик
        
        childCollider.gameObject.layer = tempLayer; //после попадания на кубик, возвращаем его слой, что бы видны были тени и играла физика для него

        //задаем позицию частицам
        particlesObj.transform.position = new Vector3(hitInfo.point.x, hitInfo.point.y,
            particlesObj.transform.position.z); //устанавливаем позицию между точкой столкновения между кубиком и лучем

        particlesObj.GetComponent<ParticleSystem>().Play(); // запуск эффекта на случайном кубике
    }

    void SoundDestroyBrick()
    {
        GetComponent<AudioSource>().Play();
    }
}

using System.Collections;
using UnityEngine;

/// <summary>
/// Collapses every child onto the start point, keeps only the first n_except + 1 children visible,
/// then spreads all of them back to their saved positions. The spread starts after
/// timeStartAnimation, or on a ball or rocket contact when ColliderEnabled is set.
/// </summary>
public class ExpandBricks : MonoBehaviour
{
    [Tooltip("Через сколько сек. запустить анимацию")]
    public float timeStartAnimation;
    [Tooltip("Стартовая позиция, можно указать пустой GameObject, если None(null) - то старт будет от родител. объекта")]
    public Transform startPosition;
    [Tooltip("Старт анимации при касании родительского объекта (Collider2D)")]
    public bool ColliderEnabled;
    [Tooltip("Вращать объект? Если скрипт RotateObject добавлен, то он должен быть не активным, т.е. снята галочка")]
    public bool RotateEnabled;
    [Tooltip("Иконка для свернутого объекта, если её нет, то будут видны в куче свернутые объекты")]
    public GameObject IconForExpand;
    [Tooltip("Потрясывать периодически объект?")]
    public bool isTremor = true;

    private AudioSource sfx;
    private Transform[] t_bricks;
    private Vector3[] v_bricks;
    private Vector3 parent;
    private int num_childs;
    private int i;
    /// <summary>
    /// Children with index up to n_except, here 0 and 1, stay visible while collapsed. All others
    /// are hidden until the expansion.
    /// </summary>
    private int n_except = 1;
    private Vector3 bonus_pos;
    private bool isExpanded;
    private float impulseTremor = 0.02f;

    private void Start()
    {
        bonus_pos = transform.position;
        if (isTremor)
        {
            StartCoroutine(TremorBonus()); //запускаем подрагивание объекта
        }

        sfx = GetComponent<AudioSource>();
        // Repeats every 5 seconds from the first frame, until this object is destroyed.
        InvokeRepeating("AutoDestroyParent", 0, 5f); // запуск автоуничтожения родительского объек, если в нем не осталось детей типа кубиков

        if (startPosition == null)
        { startPosition = transform; } //если не указана стартовая позиция, то берем позицию текущего объекта

        parent = startPosition.position; //получаем позицию родительского объекта (того, что нужно расширить)
        num_childs = transform.childCount; //узнаем сколько имеется детей
        t_bricks = new Transform[num_childs]; //создаем массив (у) из детей текущего объекта
        v_bricks = new Vector3[num_childs];// создаем массив (т) для призвольных позиций
        //перебираем всех детей
        foreach (Transform brick in transform)
        {
            // запускаем запоминание текущей позиции ребенка и устанавливаем ему позицию (родителя)
            t_bricks[i] = brick;// получаем позиции одного из детей
            v_bricks[i] = brick.position;   // фиксируем позиции у детей
            // Only x and y move to the start point. Each child keeps its own z depth.
            brick.position = new Vector3(parent.x, parent.y, brick.position.z); // перемещаем ребенка(ов) в центр родителя
            //убираем видимость у их после для расширения
            if (i > n_except)
            { brick.gameObject.SetActive(false); } //убираем видимость со всез детей, кроме тех, что оставили
            // Stacked children get no collisions until ExpandAnimate turns their colliders back
            // on.
            if (brick.GetComponent<Collider2D>())
            { brick.GetComponent<Collider2D>().enabled = false; } //убираем коллайдер для всех детей, что есть в комплекте
            i++;
        }

        //запускаем анимацию разворота
        var col = GetComponent<Collider2D>();
        // With a collider and ColliderEnabled, the expansion waits for OnTriggerEnter2D. Otherwise
        // the collider is switched off and the expansion is scheduled directly.
        if (col && ColliderEnabled) //если коллайдер существует у всего бонуса и включен старт по касанию, то записываем свойства его как триггер
        {
            col.enabled = true;
            col.isTrigger = true; //устанавливаем то, что он триггер, т.е. пройдет сквозь него объект с коллайдером на нем
        }
        else
        {
            if (col) //если у бонуса коллайдер есть
            { GetComponent<Collider2D>().enabled = false; } // отключаем его т.к. нам не нужно столкновение при старте анимации

            Invoke("StartExpandAnimate", timeStartAnimation); //оживляем анимацию
        }
    }

    private IEnumerator TremorBonus()
    {
        while (true)
        {
            // The integer overload is used, so the pause is a whole 4 to 7 seconds, because the
            // maximum is exclusive.
            yield return new WaitForSeconds(Random.Range(4, 8));
            // Once expanded, the loop ends, so the tremor no longer snaps the object back to
            // bonus_pos.
            if (isExpanded) break;
            // Jitters for 21 physics steps, each offset up to ±impulseTremor (0.02) from the saved
            // position.
            for (int i = 0; i <= 20; i++)
            {
                GetComponent<Transform>().position = bonus_pos +
                new Vector3(Random.Range(-impulseTremor, impulseTremor), Random.Range(-impulseTremor, impulseTremor), 0);

                yield return new WaitForFixedUpdate();
            }
            GetComponent<Transform>().position = bonus_pos;
        }
    }
    private void AutoDestroyParent()
    {
        //если родительский объект не содержит детей с кубиками, то уничтожаем его
        if (GetComponentsInChildren<Transform>(true).Length == n_except + 2) //если осталась только фейк иконка, то уничтожаем ее
        { Destroy(this.gameObject); } // сам бонус + n_except
    }

    public void OnTriggerEnter2D(Collider2D col)
    {
        //если столкнулся с мячом или битой или ракетой
        //анимацию запускаем при обнаружении колизия 
        if (col.name == "Ball" || col.gameObject.name.Contains("BallSmall") || col.name.ToLower().Contains("rocket"))
        {
            if (sfx)
            { sfx.Play(); } // если звук есть

            // Removing the collider means later contacts cannot schedule the expansion a second
            // time.
            Destroy(GetComponent<Collider2D>()); //уничтожаем физ. коллайдер родительского объекта           
            Invoke("StartExpandAnimate", timeStartAnimation); //оживляем анимацию
        }
    }

    private void StartExpandAnimate()
    {
        //скрываем фейковую иконку расширения - чтоб не мешала
        Invoke("IconDeactivation", .5f);
        StartCoroutine(ExpandAnimate()); //запускаем подпрограмму - анимация кубиков-детей (разворот их в сторону)
    }

    private void IconDeactivation()
    {
        if (IconForExpand)
        {
            IconForExpand.SetActive(false); //если меняется иконка на кубик, то делаем ее невидимой
        }
    }

    private IEnumerator ExpandAnimate()
    {
        isExpanded = true;
        // i is the field used in Start and is reset here, so the same first children are skipped
        // as were left visible.
        i = 0;
        foreach (Transform child in transform) //делаем видимими всех кубиков
        {
            if (i > n_except)
            { child.gameObject.SetActive(true); } //делаем всех детей видимыми
            i++;
            // One child is shown per physics step.
            yield return new WaitForFixedUpdate();
        }

        //выполняем плавное перемещение детей из точки to в позиции from
        int watched = Mathf.Clamp(num_childs - 1, 0, 3);
        while (Vector3.Distance(t_bricks[watched].position, v_bricks[watched]) > 0.005f)//тот самый 4ый кубик (или последний, если их меньше), если он был близок, то остальные тоже близки
        {
            for (int i = 0; i < num_childs; i++) //выполняем перебор всех детей из массива
            {
                //расширяем кубики с 1-го кубка (обычный) для всех остальных
                t_bricks[i].position = Vector3.Lerp(t_bricks[i].position, v_bricks[i], Time.deltaTime * 3);
            }
            yield return new WaitForFixedUpdate();
        }
        // Lerp only approaches the target, so every child is snapped to its exact position.
        for (int i = 0; i < num_childs; i++) //выставляем финальные позиции для всех детей
        {
            t_bricks[i].position = v_bricks[i];
        }
        yield return new WaitForFixedUpdate();

        //активируем физику для кубика родителя
        foreach (Transform child in transform) //заново включаем коллайдеры для детей родителя (т.к. мы их их отключили ранее)
        {
            if (child.GetComponent<Collider2D>())
            { child.GetComponent<Collider2D>().enabled = true; } //включаем моментально время коллайдер
            yield return new WaitForFixedUpdate();
        }

        //запускаем функцию поворота бонуса - сам родитель из которого выходят кубики
        if (GetComponent<RotateObject>() && RotateEnabled)
        {
            GetComponent<RotateObject>().enabled = true;
        }
    }
}

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;

public class MovingCycled : MonoBehaviour
{
	[Tooltip("Если нет галочки, то текущий объект (перемещается/исчезает) плавно 1 раз и больше не возвращается")]
	[Header("Перемещать/скрывать объект циклично?")]
	public bool isCycled = false;
	
	[Tooltip("Если 0, то бесконечно раз будет перемещаться или исчезать, при работе в бесконечность в окне будет видно возрастающее отрицательное значение, это нормально")]
	[Header("Сколько раз перемещать или исчезать?")]
	public int numberTimes;
    
	[Tooltip("Если цикл движения(или исчезновения) НЕ бесконечный, то когда он закончится нужно ли удалить объект, по умолчанию false - т.е. не удалять объект")]
	[Header("Когда цикл закончится, удалить объект?")]
	public bool CycleEndDestroyed = false;
	
	[Header("Перемещать до цели?")]
	[Tooltip("Если указана цель (любой или пустой объект) то текущий объект будет перемещен к цели, в противном случае будет выбрана случайная область за пределами игрового поля")]
    public Transform movingToTarget;
    
	private Vector3 OrigObjPos;
	private Vector3 RandomPos;
	
	[Header("Сколько удерживать в исходном месте?")]
	[Tooltip("Сколько секунд удерживать объект на исходном месте (координата при старте игры), прежде чем он переместится в другую точку")]
	public float delayOnScreen = 5f;
	
	[Header("Сколько удерживать в другом месте?")]
	[Tooltip("Сколько секунд удерживать объект после перемещения в случайную или указанную точку ( или сделать невидимым на энное время)")]
	public float delayOffScreen = 5f;
	
	[Tooltip("Если стоит галочка, то объект перемещается, если нет, то плавно делается прозрачным или видимым")]
	[Header("Перемещать или плавно скрывать?")]
	public bool MovingOrSmoothTransparency = true;

	[Tooltip("Если стоит галочка, то у объекта(ов) коллайдер никогда не отключается, т.е. например мяч будет отталкиваться от объекта когда он двигается или стоит")]
	[Header("Не отключать коллайдер при движении?")]
	public bool ColliderSet = true;

	[Tooltip("С какой скоростью перемещать объект, по умолчанию скорость равна 3")]
	[Header("Скорость перемещения")]
	public float movingSpeed = 3f;
	
	[Header("Автоудаление родит. объекта")]
	[Tooltip("Сколько в родительском объекте должно оставаться объектов прежде чем он будет уничтожен, по умолчанию = 1")]
	public int autoDestrNumObj = 1;
	
	private Vector2[] walls = new Vector2[3];

    void Start()
    {
        if (!MovingOrSmoothTransparency) { if (delayOnScreen < 0.6f) { delayOnScreen = 0.6f; } if (delayOffScreen < 0.6f) { delayOffScreen = 0.6f; } }
	    OrigObjPos = transform.position;
	    StartCoroutine(MovingStart()); // Первый, обычный запуск еще не зацикленной, анимации
	}
	
	IEnumerator MovingStart()
	{
	  while (true)
	   {
		float screenScale = 1.5f;// Частичное увеличение экрана - чтобы случайные координаты отличались от тех, что в центре экрана. Если нужно, то можно удалить эту переменную
		
		walls[0]= new Vector3(-4 * screenScale, Random.Range(0f, 5.6f * screenScale), 0); // случайная (на левой стороне) координата
		walls[1]= new Vector3(Random.Range(-4 * screenScale, 4 * screenScale), 7.5f * screenScale, 0); // случайная (вверху) координата
		walls[2]= new Vector3(4 * screenScale, Random.Range(0f, 5.6f * screenScale), 0); // случайная (на правой стороне) координата
		RandomPos = walls[Random.Range(0, 3)]; // выбор координаты на любой из 3-ех сторон 
		
		// Если есть цель, то движение до цели
		if (movingToTarget) { RandomPos = movingToTarget.position; }
		
		numberTimes--;
		
		// 1. ПЕРВАЯ ЗАДЕРЖКА ПЕРЕД ДВИЖЕНИЕМ 
		yield return new WaitForSeconds(delayOnScreen);
			
		// Если установлена галочка неиспользования коллайдеров, то коллайдеры перед началом движения или прозрачности выключаются 
		if (!ColliderSet) { foreach (Collider2D col in GetComponentsInChildren<Collider2D>(true)) { col.enabled = false; } }
			
		// ПЕРЕМЕЩЕНИЕ
		if (!MovingOrSmoothTransparency)
		{
	      foreach (SpriteRenderer spr in GetComponentsInChildren<SpriteRenderer>()) {
	        StartCoroutine(SpriteTransparencyOFF(spr)); 
	       yield return new WaitForFixedUpdate();
	       }
		}
		   else
		  {
	       while (Vector3.Distance(transform.position, RandomPos) > 0.005f)
			{
	          transform.position = Vector3.Lerp(transform.position, RandomPos, (Time.deltaTime * movingSpeed));
	          yield return new WaitForFixedUpdate(); 
			}
		  } 
		  	// Уничтожение объекта, если нужно
			if (!isCycled) { Destroy(gameObject, 0.6f); }
			
			// 2. ВТОРАЯ ЗАДЕРЖКА ПЕРЕД ВОЗВРАЩЕНИЕМ В ИСХОДНОЕ ПОЛОЖЕНИЕ
			yield return new WaitForSeconds(delayOffScreen);
	   // ВОЗВРАЩЕНИЕ НАЗАД
		    if (!MovingOrSmoothTransparency)
				{
		      foreach (SpriteRenderer spr in GetComponentsInChildren<SpriteRenderer>()) {
				 StartCoroutine(SpriteTransparencyON(spr));
		       yield return new WaitForFixedUpdate();
		       }
			}
			   else
			  {
			   while (Vector3.Distance(transform.position, OrigObjPos) > 0.005f)
			    {
				 transform.position = Vector3.Lerp(transform.position, OrigObjPos, (Time.deltaTime * movingSpeed));
				 yield return new WaitForFixedUpdate();
				}
			  }
			  transform.position = OrigObjPos; // После цикла, фиксируем объект в оригинальной позиции
			// Если установлена галочка неиспользования коллайдеров, то коллайдеры после завершения движения или прозрачности включаются 
			if (!ColliderSet) { foreach (Collider2D col in GetComponentsInChildren<Collider2D>(true)) { col.enabled = true;  } }
	
	      if (numberTimes == 0) { break;}
		  // Если остался последний кирпич (или шайба или ...) - то уничтожить родительский объект
		  if (GetComponentsInChildren<Transform>(true).Length == autoDestrNumObj) { Destroy(gameObject); } // autoDestrNumObj по умолчанию = 1
		}
		// После цикла, если нужно именно скрыть
		if (CycleEndDestroyed) { StartCoroutine(CycleOffAndDestroy()); }
		
	}
	
	IEnumerator SpriteTransparencyOFF(SpriteRenderer spr)
	{
	 float r = spr.color.r; float g = spr.color.g; float b = spr.color.b;
      for (float i=1;i>= 0;i-= 0.03f) // Можно 0.01f но медленнее
	  {
	   if (spr) { spr.color = new Color (r, g, b, i);  }
       yield return new WaitForFixedUpdate();
      }
	  if (spr) { spr.color = new Color(r, g, b, 0f); }
	}

	IEnumerator SpriteTransparencyON(SpriteRenderer spr)
	{
	 float r = spr.color.r; float g = spr.color.g; float b = spr.color.b;
      for (float i=0;i <= 1;i+= 0.03f)
	  {
	   if (spr) { spr.color = new Color (r, g, b, i);  }
       yield return new WaitForFixedUpdate();
      }
	  if (spr) { spr.color = new Color (r, g, b, 1f);  }
	}
	
	// Делает объект невидимым и уничтожает его
	IEnumerator CycleOffAndDestroy()
	{
	 yield return new WaitForSeconds(delayOnScreen);
	 	
	  foreach (SpriteRenderer spr in GetComponentsInChildren<SpriteRenderer>())
	   {
	    StartCoroutine(SpriteTransparencyOFF(spr)); 
	    yield return new WaitForFixedUpdate();
	   }
	 Destroy(gameObject, 0.6f);
	}

}

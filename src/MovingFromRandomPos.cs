/*
 * Starts the object at one of three random edge points, or at fromTarget, with its Collider2D off,
 * then glides it back to where it stood and turns the collider on again. Without ReactOnDestroy
 * the return begins after TimeStartMoving seconds. With it, CheckCountBricks polls every 3 seconds
 * and starts the return once rootObject has fewer BrickDestroy components than numBricks and no
 * "bonus-" child, or once rootObject is gone.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class MovingFromRandomPos : MonoBehaviour
{
	[Header("Через сколько сек. запустить анимацию")]
	 public int TimeStartMoving;
	
	[Header("У чекбокса есть подсказка")]
	[Tooltip("Ниже все данные учитываются если стоит галочка, описание: запускать анимацию, если в родительском объекте количество вложенных объектов после уничтожения стало меньше указанного кол-ва.")]
	 public bool ReactOnDestroy;
	 
	 [Header("Родительский объект с кирпичиками")]
	 public Transform rootObject;
	 [Tooltip("Если кирпичиков стало меньше указанного то запуск анимации, если есть бонусы в род. объекте, то пока все не будут собраны анимация не запустится")]
	 public int numBricks = 1;

	[Header("Точка откуда начинать движение")]
	[Tooltip("Если указана цель, то движение будет от неё, вместо случайной выбранной позиции")]
    public Transform fromTarget;
    
	 private Vector3 OrigObjPos;
     private Vector3 RandomStartPos;
	
     private Transform[] trf;
     private bool isBonus = false;
     private Vector2[] walls = new Vector2[3];

    public void Start()
    {
	 OrigObjPos = transform.position;
	   // The collider stays off until ExpandAnimate has put the object back in place.
	   if (GetComponent<Collider2D>()) { GetComponent<Collider2D>().enabled = false; }
	 
	    float screenScale = 1.5f;
	    // With screenScale 1.5 the points are x = -6 or 6 with y in 0..8.4, or y = 11.25 with x in
	    // -6..6.
	    walls[0]= new Vector3(-4 * screenScale, Random.Range(0f, 5.6f * screenScale), 0);
		walls[1]= new Vector3(Random.Range(-4 * screenScale, 4 * screenScale), 7.5f * screenScale, 0);
		walls[2]= new Vector3(4 * screenScale, Random.Range(0f, 5.6f * screenScale), 0);
		// The int overload of Random.Range excludes its upper bound, so the index is 0, 1 or 2.
		RandomStartPos = walls[Random.Range(0, 3)];
	 
	   if (fromTarget) { transform.position = fromTarget.position;} 
	    else { transform.position = RandomStartPos; }
	 
	   if (ReactOnDestroy)
	   {
		if (rootObject == null) { Debug.LogError("В GameObject name: " + gameObject.name + " - Не указан родительский объект (rootObject)"); return; }
		// The first call comes at once, then one every 3 seconds.
		InvokeRepeating("CheckCountBricks", 0, 3);
	   }
	    else { StartCoroutine(ExpandAnimate(TimeStartMoving)); }
	}
	
	void CheckCountBricks()
	{
	  // A destroyed rootObject compares equal to null in Unity, so its loss also starts the
	  // return.
	  if (rootObject == null) { StartCoroutine(ExpandAnimate(TimeStartMoving)); return;}
	  
	   // Проверка наличия бонусов в родительском объекте
	   trf = rootObject.GetComponentsInChildren<Transform>(true);
		isBonus = false;
	    // Inactive descendants count too, so any "bonus-" object still under rootObject holds the
	    // animation back.
	    foreach (Transform child in trf) { if (child.gameObject.name.StartsWith("bonus-")) { isBonus = true; break; } }
		
	      if (rootObject.GetComponentsInChildren<BrickDestroy>(true).Length < numBricks && !isBonus) // если детей стало меньше на указанное кол-во, запускается движение сюда
		   {
		    StartCoroutine(ExpandAnimate(TimeStartMoving));
		   }
	}

	IEnumerator ExpandAnimate(int time)
	{
	  yield return new WaitForSeconds(time);
	  while (Vector3.Distance(transform.position, OrigObjPos) > 0.005f)
			{
	          // Each step covers a fixed share of the remaining gap, so the motion eases out. With
	          // deltaTime 0.02 that share is 6%, and the loop stops within 0.005 units.
	          transform.position = Vector3.Lerp(transform.position, OrigObjPos, (Time.deltaTime * 3));
	          yield return new WaitForFixedUpdate(); 
			}
	     transform.position = OrigObjPos;
		 	 if (GetComponent<Collider2D>()) { GetComponent<Collider2D>().enabled = true; }
	}
}

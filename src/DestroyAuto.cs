using UnityEngine;
using System.Collections;

//--------------------------------------------------------------------
// Скрипт уничтоения
// если в AutoDestroyOffScreen  = true  - то происходит удаление, если
// объект выходит за границы видимости (проверка в CheckCountObjects())
// если AutoDestroyOffScreen  = false - то проверяется коичество кирпичиков
// в (родительском объекте rootObject), если они закончились(или их ровно numBricks)
// то вызывается скрипт плавного исчезовения (coroutine SpriteTransparencyOFF) и удаляется 
// с задержкой (timeOut)

public class DestroyAuto : MonoBehaviour {

	[Header("Контролируемый родительский объект")]
	public GameObject rootObject;
	[Header("Через сколько меня удалить")]
	public float timeOut;

	[Tooltip("Объект будет удален если координата по Y стала более 20 с положительным или отрицательным значением")]
	[Header("Удалить объект если Y > 4.6")]
	public bool AutoDestroyOffScreen = false;

	Transform[] trf;
	[Tooltip("Если кирпичиков стало меньше указанного то запуск анимации, если есть бонусы в род. объекте, то пока все не будут собраны анимация не запустится")]
	public int numBricks = 1;
	bool isBonus = false;
	
	void Start () {
		InvokeRepeating ("CheckCountObjects", 0.0f, 3.0f);
	}

	void CheckCountObjects()
	{
		if (AutoDestroyOffScreen) {
				// удалить если уже стало не видно (находится за границей сцены)
				if (Mathf.Abs (transform.position.y) > 4.6) {
						Destroy (gameObject);
				}
				return;
		}

		if(rootObject == null) {
			StartCoroutine(StartHideAndDestroy());
			return;
		}

		trf = rootObject.GetComponentsInChildren<Transform>(true);
		
		isBonus = false;
		foreach(Transform o in trf) {
			if(o.gameObject.name.StartsWith("bonus-")){
				isBonus = true;
				break;
			}
		}
		
		if(rootObject.GetComponentsInChildren<BrickDestroy>(true).Length < numBricks && isBonus == false) {
			StartCoroutine(StartHideAndDestroy());
		}
	}
	
	IEnumerator StartHideAndDestroy() 
	{
		CancelInvoke ("CheckCountObjects");
		yield return new WaitForSeconds (timeOut);
		
		foreach (var col in GetComponentsInChildren<Collider2D>(true)) {
			col.enabled = false;
		}
		
		int i = GetComponentsInChildren<SpriteRenderer> ().Length;
		foreach (SpriteRenderer spr in GetComponentsInChildren<SpriteRenderer>()) {
			i--;
			StartCoroutine(SpriteTransparencyOFF(spr));
			if(i <= 0) {
				Destroy(gameObject, 0.5F);
			}
			yield return new WaitForFixedUpdate();
		}
		
		Destroy (gameObject, 2.0F);
	}

	IEnumerator SpriteTransparencyOFF(SpriteRenderer spr) {
		float r = spr.color.r;
		float g = spr.color.g;
		float b = spr.color.b;
		// затухание плавное
		for(float i = 1f; i >= 0; i-=0.03f) {
			if(spr) spr.color = new Color(r, g, b, i);
			yield return new WaitForFixedUpdate();
		}
		if(spr) spr.color = new Color(r, g, b, 0);
	}
}

using UnityEngine;
using System.Collections;

//--------------------------------------------------------------------
// Включает на сцене объект, как только в родительском объекте
// rootObject закончились(или их ровно numBricks) кирпичики, 
// что свидетельствует о разрушении всех кирпичей на группа сцене

public class EnabledAuto : MonoBehaviour {
	
	[Header("Контролируемый родительский объект")]
	public GameObject rootObject;
	[Header("Родительский объект который надо включить")]
	public GameObject rootEnabledObject;
	[Header("Через сколько его включить")]
	public float timeOut;
	[Tooltip("Если кирпичиков стало меньше указанного то включить объект")]
	public int numBricks = 1;

	public void Awake()
	{
		if (rootEnabledObject.activeSelf) {rootEnabledObject.SetActive (false);}
	}

	void Start () {
		InvokeRepeating ("CheckCountObjects", 0.0f, 1.0f);
	}
	
	void CheckCountObjects()
	{
		if (rootEnabledObject == null) {
			Destroy (this);
			return;
		}

		if(rootObject == null) {
			rootEnabledObject.SetActive(true);
			return;
		}
		
		if(rootObject.GetComponentsInChildren<Transform>(true).Length - 1 < numBricks) {
			StartCoroutine(EnableAfterTimeOut());
		}
	}
	
	IEnumerator EnableAfterTimeOut() 
	{
		yield return new WaitForSeconds (timeOut);
		rootEnabledObject.SetActive(true);
	}
}

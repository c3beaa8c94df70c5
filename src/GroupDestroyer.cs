using UnityEngine;

public class GroupDestroyer : MonoBehaviour
{
    //объект, который будет взрываться 
	private CircleCollider2D cc2d;
    /// <summary>
    /// радиус взрыва
    /// </summary>
	private float radius;

    //максисальный радиус взрыва
	public float maxRadiusExplosion = 1.8f;
    //скорость увеличения взрыва
	public float speedExplosion = 2f;
    //время автоуничтожения
    public float timeAutoDestroyer = 3f;
    /// <summary>
    /// The collider grows from radius 0 toward maxRadiusExplosion, and the object removes itself
    /// after timeAutoDestroyer seconds.
    /// </summary>
    private void Start()
	{
		Destroy (gameObject, timeAutoDestroyer); //Автоуничтожения
		cc2d = GetComponent<CircleCollider2D> (); //получение компонента
		cc2d.radius = 0; //присваивание радиуса, равного 0
	}
		
    /// <summary>
    /// выполняем плавное наполнение объекта - для взрыва
    /// </summary>
    public void FixedUpdate()
	{
		// Each physics step closes Time.deltaTime * speedExplosion of the gap, for example 4% at
		// 0.02 s. The radius approaches 1.8 but never quite reaches it.
		cc2d.radius = Mathf.Lerp(cc2d.radius, maxRadiusExplosion, Time.deltaTime * speedExplosion);
	}
}

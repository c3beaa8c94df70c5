/*
 * Spins the object about z at tmpSpeed degrees per second. Start can first turn it to a random
 * angle, then schedules StartAllRandom to run at once and every RunEveryNSeconds. That method sets
 * tmpSpeed to RotationSpeed plus a random extra and, if enabled, flips its sign with even odds.
 */
using UnityEngine;

public class RotateObject : MonoBehaviour 
{
    public float RotationSpeed = 15;
    public bool RandomDirectionRotation = false;
	public string a = "Если true - то периодически менять направление вращения";
    public float AddRandomSpeed = 0; // Добавляет скорости в рандомном диапазоне от 0 до AddRandomSpeed
    public string b = "Периодически менять скорость в случайном дипазоне от 0 до указаного значения";
	public int RunEveryNSeconds = 10; // По истичении n секунд, запустить случайную смену скорости и/или направления вращения
    public bool startRandomRotation = true;
    public string c = "Если true - то перед стартом повернуть на случайный угол";
    private float tmpSpeed;
    
	void Start () 
	{
        if (startRandomRotation) transform.Rotate (new Vector3 (0f, 0f, Random.Range(0f, 360f)));
        tmpSpeed = RotationSpeed;
		InvokeRepeating("StartAllRandom", 0f, RunEveryNSeconds);
	}

    public void Update()
    {
        transform.localRotation *= Quaternion.Euler(0, 0, Time.deltaTime * tmpSpeed);
    }

    void StartAllRandom()
    {
        // Example: RotationSpeed 15 with AddRandomSpeed 10 gives 15 to 25 degrees per second,
        // while AddRandomSpeed 0 keeps exactly 15.
        tmpSpeed = RotationSpeed + Random.Range(0f, AddRandomSpeed);
        if (RandomDirectionRotation)
        {
            // The int overload excludes 2, so this picks 0 or 1.
            if (Random.Range(0, 2) == 0) tmpSpeed = -tmpSpeed;
        }
    }
}

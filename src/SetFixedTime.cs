using UnityEngine;

/// <summary>
/// Time settings are global and persist across scene loads, so this object saves them on Start and
/// restores them when destroyed.
/// </summary>
public class SetFixedTime : MonoBehaviour
{
    private float temp_fixedDeltaTime; //запоминаем старую установку fixedDeltaTime
    private float temp_maximumDeltaTime; //запоминаем стар. установку maximumDeltaTime

    public float numFixedTime = .1f; //кол-во дельты, с которым будем работать

    private void Start()
    {
        temp_fixedDeltaTime = Time.fixedDeltaTime; //запомнили стар. установку
        temp_maximumDeltaTime = Time.maximumDeltaTime; //запомнили стар. установку
    
        // 0.1 s means 10 physics steps per second. maximumDeltaTime is saved here but not changed.
        Time.fixedDeltaTime = numFixedTime; //устанавливаем новую дельту на данной сцене
    }

    public void btn_SetFixedTime()
    {
        Time.fixedDeltaTime = numFixedTime; //устанавливаем новую дельту в состояние в начале сцены
    }

    public void btn_UnSetFixedTime()
    {
        Time.fixedDeltaTime = temp_fixedDeltaTime; //выводим кол-во в первоначальное состояние
        Time.maximumDeltaTime = temp_maximumDeltaTime;
    }

    public void OnDestroy()
    {
        Time.fixedDeltaTime = temp_fixedDeltaTime; //гарантированно возвращаем первоначальные установки при уничтожении
        Time.maximumDeltaTime = temp_maximumDeltaTime;
    }
}

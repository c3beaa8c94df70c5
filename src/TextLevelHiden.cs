using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the number of the level that starts, then hides itself.
/// SceneLoadControl sets currentLevel in its Awake.
/// </summary>
public class TextLevelHiden : MonoBehaviour
{
    public int currentLevel; //номер текущего уровня
    public float timeHide = 2f; //через сколько сек. скрыть надпись

    private void Start()
    {
        GetComponent<Text>().text = "Level " + currentLevel; //выводим номер уровня
        Invoke("HideLevelText", timeHide);
    }

    private void HideLevelText()
    {
        gameObject.SetActive(false); //скрываем надпись
    }
}

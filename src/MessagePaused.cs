using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// обработка паузы на экране
/// </summary>
public class MessagePaused : MonoBehaviour
{
    /// <summary>
    /// кнопка Пауза - основная кнопка из контроллера - даем ей значения работы
    /// </summary>
    public void Paused()
    {
        // A scale of 0 stops FixedUpdate and scaled-time waits, while Update keeps running.
        Time.timeScale = 0f; //ставим паузу
    }

    /// <summary>
    /// кнопка продолжения игры
    /// </summary>
    public void UnPaused()
    {
        Time.timeScale = 1f; //снимаем паузу
    }

    /// <summary>
    /// кнопка рестарта игры
    /// </summary>
    public void RestartLevel()
    {
        // timeScale is global and survives scene loads, so it is reset first or the reloaded scene
        // would start paused.
        Time.timeScale = 1f;

        SceneManager.LoadScene(SceneManager.GetActiveScene().name); //получаем текущую активную сцену
    }

    /// <summary>
    /// кнопка выхода на главный экран
    /// </summary>
    public void Quit()
    {
        Time.timeScale = 1f;
        SceneManager.LoadScene("StartGame"); //переходим к начальной сцене
    }
}

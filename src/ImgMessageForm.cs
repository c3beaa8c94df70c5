using UnityEngine;
using UnityEngine.SceneManagement;

public class ImgMessageForm : MonoBehaviour
{
    /// <summary>
    /// перезапускаем текущий уровень
    /// </summary>
    public void LevelNeedRestart()
    {
        // Reloads the active scene by name. Time.timeScale is not touched here.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name); // загружаем текущую активную сцену
    }

    /// <summary>
    /// переходим в главное меню
    /// </summary>
    public void MainMenuNeedLoaded()
    {
        SceneManager.LoadScene("StartGame"); //переходим к начальной сцене
    }
}

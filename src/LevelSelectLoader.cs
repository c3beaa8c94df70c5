using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Receives the level clicked in LevelSelect: saves it as the current level and loads the game.
/// </summary>
public class LevelSelectLoader : MonoBehaviour
{
    private void Start()
    {
        LevelSelect.OnClicked += LevelLoad;
    }

    public void OnDestroy()
    {
        LevelSelect.OnClicked -= LevelLoad;
    }

    public void LevelLoad(int lvl)
    {
        PlayerPrefs.SetInt("LevelSetCurrent", lvl); //запоминаем выбранный уровень
        PlayerPrefs.Save();
        SceneManager.LoadScene("core"); //загружаем игру
    }
}

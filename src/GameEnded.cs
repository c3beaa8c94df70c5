using UnityEngine;
using UnityEngine.SceneManagement;

public class GameEnded : MonoBehaviour
{
    /// <summary>
    /// Loads the start scene by name, so "StartGame" must be in the build scene list.
    /// </summary>
    public void btnGameEnded()
    {
        SceneManager.LoadScene("StartGame"); //переходим к начальной сцене
    }
}

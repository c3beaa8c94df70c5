using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelComplete : MonoBehaviour
{
    public GameObject msgGameEnded; //сообщение по достижению конца игры
    public GameObject stvorkiHide; // для отключения всего экрана после достижения сообщения что вся игра пройдена

    public Scores getCurrentScore; //получаем объект с подсчитанными очками
    public Text score; // компонент текста
    public BallDie getCurrentBalls; // получаем объект с подсчитанными кол-вом шаров
    public Image stars; //компонент с картинкой для звезд
    public Sprite[] spriteStars; // массив картинок из атласа картоки (5 штук, нумерация с 0-4)

    private int[] starsLvl; // смотрим какие звезды остались с других уровней
    private int numScore;

    [Header("Сколько всего уровней в игре")]
    [Tooltip("Указывается сколько всего уровней доступны, это нужно для того, что бы по окончании прохождения последнего уровня появилось сообщение, что игра вся пройдена")]
    public int AllLevelsInGame = 30; //указывается сколько всего уровней есть в игре

    private int LevelNumberCurrent = 1; //ставим значение по умолчанию (1 уровень при построении игры)

    private void Start()
    {
        //получаем текущий уровень, который будет из PlayerPrefs, если его не будет, то 1-й будет по умол.
        LevelNumberCurrent = PlayerPrefs.HasKey("LevelSetCurrent") ? PlayerPrefs.GetInt("LevelSetCurrent") : LevelNumberCurrent;
        numScore = getCurrentScore.scores; //получаем память объекта Scores
        score.text = "Your score: " + numScore; //устанавливаем текстовой компонент в этот текст            

        //сохраняем очки в памяти:
        PlayerPrefs.SetInt("KeyScores", numScore);
        PlayerPrefs.Save(); //сохраняем

        //получаем список картинок для звезд
        stars.sprite = spriteStars[getCurrentBalls.balls];

        //запоминаем сколько получено звезд на данный уровень и открываем следующий (если он еще закрыт)
        //массив получен из Memory_Sets\LevelSelect
        starsLvl = PlayerPrefsX.GetIntArray("starsFromLevel", -1, 100); //получуем обратно коллекцию кол-ва звезд для уровней
        // Index LevelNumberCurrent - 1 is this level and index LevelNumberCurrent is the next. The
        // next level is unlocked with 0 stars only if it was still locked, so LevelNumberCurrent
        // must stay at 99 or below.
        starsLvl[LevelNumberCurrent - 1] = getCurrentBalls.balls; //устанавливаем полученные для текущего уровня
        if (starsLvl[LevelNumberCurrent] < 0)
        { starsLvl[LevelNumberCurrent] = 0; }
        PlayerPrefsX.SetIntArray("starsFromLevel", starsLvl);//устанавливаем звезды для выбора уровней в памяти
    }

    /// <summary>
    /// запускам следующий уровень
    /// </summary>
    public void StartNextLevel()
    {
        Invoke("NextLevel", 2f);
    }

    private void NextLevel()
    {
        // The counter is saved before the last-level check, so after the final level it holds
        // AllLevelsInGame + 1.
        PlayerPrefs.SetInt("LevelSetCurrent", LevelNumberCurrent + 1);
        PlayerPrefs.Save(); // сохраняем статус(запись) уровня в память

        // After the last level, the end message is shown instead of loading "core".
        if (LevelNumberCurrent == AllLevelsInGame)
        {
            msgGameEnded.SetActive(true);
            stvorkiHide.SetActive(false);
        }
        else
        {
            SceneManager.LoadScene("core");
        }
    }
}

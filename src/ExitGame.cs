using UnityEngine;

public class ExitGame : MonoBehaviour
{
    public GameObject msgExitGame;
    public GameObject msgSettingPanel;
    public GameObject levelSelect;
    public GameObject btnStart;
    public GameObject btnSetting;
    public GameObject figureShow;

    RectTransform rt;

    private void Start()
    {
        rt = levelSelect.GetComponent<RectTransform>();
    }

    /// <summary>
    /// Escape, which is also the phone back button, is handled in order: close settings, else hide
    /// the level selector, else ask about exiting. Each return keeps one press from triggering two
    /// steps.
    /// </summary>
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && msgSettingPanel.activeSelf) // если нажата клавиша выход и вызов сообщений, и при этом panelsetting активен и вкл. картинка фигуры - нажатие на телефонеи кнопка назад
        {
            btnStart.SetActive(true); //отображаем кнопку запуска
            btnSetting.SetActive(true);
            msgSettingPanel.SetActive(false);
            figureShow.SetActive(true);
            return;
        }

        if (Input.GetKeyDown(KeyCode.Escape))  // если нажата клавиша выход и вызов сообщений, то получим true
        {
            // The selector counts as shown at y 0 and is hidden at y 600, the same offsets
            // LevelSelect uses.
            if (rt.anchoredPosition.y == 0) // если panel с выбором уровней отображается(те =0), то сверни ее назад
            {
                rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, 600);
                btnStart.SetActive(true);
                btnSetting.SetActive(true);
                figureShow.SetActive(true);
                return;
            }
        }

        if (Input.GetKeyDown(KeyCode.Escape)) //проверяем еще и если даже нажата клавиша выхода из игры
        {
            // This only shows the confirmation. Quitting happens in BtnExitGame.
            msgExitGame.SetActive(true);  //поставим светофор на ответ        
        }
    }

    /// <summary>
    /// кнопка выхода из игры
    /// </summary>
    public void BtnExitGame()
    {
        // Application.Quit has no effect in the editor.
        Application.Quit();  //выход из игры
    }
}

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds pages of level buttons from saved stars, locks unopened levels, and eases the scroll
/// panel onto the nearest page whenever it is not being dragged.
/// </summary>
public class LevelSelect : MonoBehaviour
{
    [Range(1, 24)]
    [Header("Кол-во уровней на 1 стр.")]
    public int NumberLevel = 24; //количество уровней на одной панели - желательно, проверить выравнивание
    [Range(1, 99)]
    [Header("Всего уровней игры доступно")]
    public int n_Levels = 60;  //всего уровней для выбора

    public GameObject scrollPanel; //панель - скролинг, у нее от вложенный 1-й GameObject с вложенными 2-мя

    public delegate void ClickAction(int lvl);
    /// <summary>
    /// Subscribers receive the 1-based level number of the pressed button.
    /// </summary>
    public static event ClickAction OnClicked;

    [Header("Префаб Grid для кнопок-уровней")]
    public GameObject prefab_Grid;
    private GameObject[] GridForLevels; //создаем массив объектов для грида
    public GameObject prefab_LevelBtn; //префаб для кнопок уровня
    private GameObject[] btnLevel;//объект кнопки уровня
    private Image imgSetStar; //выставленный уже спрайт
    public Sprite[] spriteStars; //весь массив спрайтов для сета звездами

    /// <summary>
    /// переменная хранит в себе текущий уровень для присваивания кнопки для выбора уровня
    /// </summary>
    private int numLevel;

    /// <summary>
    /// присваивается при старте программы, при запуска панели уровней
    /// </summary>
    private string[] numLvlListener;
    private int[] tempLvl; //т.к. получаем список уровней лишними (т.к. у нас объект динамист) - обрезаем лишние символы
    private int[] starsLvl;

    private RectTransform panel; //компонент с позициям панели
    private float[] distance;
    private float minDistance; //минимальное растояние
    private bool dragging; //тасаем панель или выбираем куда бы переместиться, если не тасаем (false)
    private int minButtonNum; //номер панели, что показать
    private int GridLength; //длина наших панелей (моментальная)

    [Header("Промежуток между панелями выбора уровней")]
    public int GridDistance = 320; //растояние между гридами панелей
    private float newX;
    private Vector2 newPosition;

    //событие запускается при запуске формы
    private void Start()
    {
        //позицию локальную устанавливаем в координаты, где будет видно что они будут отключены - невидимы
        GetComponent<RectTransform>().localPosition = new Vector3(0, 600, 0);

        //джоким панели только, т.к. кнопки будут внутри - будут добавляться
        GridForLevels = new GameObject[n_Levels / NumberLevel + 1]; //узнаем кол-во панелей по кол-ву детей на 1 панель и общее кол-во детей
        for (int i = 0; i <= n_Levels / NumberLevel; i++)
        {
            GridForLevels[i] = Instantiate(prefab_Grid); //призводство клонов (gridforlevels-из грида) + 1 - чтобы не попадало исключения (т.к. стоит <= длина стоит, а отсчет от 0 идет)
            //индекс * кол-во гридов - это современный эквивалент, что даст для следующей панельки растояние (320 получается между панелями)
            GridForLevels[i].GetComponent<RectTransform>().position = new Vector2((i * GridDistance), 0);
            GridForLevels[i].name = "Levels-" + (i + 1); //присваиваем имя панели (для примера)
            GridForLevels[i].transform.SetParent(scrollPanel.transform, false); //делаем панели детьми scrollPanel
        }

        //получаем кол-во звезда для каждого уровня- происходит только 1 раз при запуске игры,
        //потом добавляем в прогресс 1,2,3 звезды + для только законченного уровня
        starsLvl = PlayerPrefsX.GetIntArray("starsFromLevel", -1, 100); //100 - кол-во уровней,указываем больше, что бы под них заиграли значения
        // The first level is always unlocked, with 0 stars.
        if (starsLvl[0] < 0) //если первого уровня нет, значит создаем его, остальные уже созданы, см. LevelComplete.cs(стр.~45)
        {
            starsLvl[0] = 0; //открываем первый уровень
            PlayerPrefsX.SetIntArray("starsFromLevel", starsLvl);
        }

        //создание кнопок с уровнями, которыми можно нажать
        btnLevel = new GameObject[n_Levels]; //создаем массив кнопок, n_levels - кол-во уровней
        for (int i = 0; i <= n_Levels - 1; i++)
        {
            numLevel = i + 1; //запоминаем уровень для него
            btnLevel[i] = Instantiate(prefab_LevelBtn); //создаем кнопку, нужен тип GameObject , см. переменную btnLevel
            // Button i goes on page i / NumberLevel, so level 25 (i = 24) is the first button of
            // the second page.
            btnLevel[i].transform.SetParent(GridForLevels[i / NumberLevel].transform, false); //делаем кнопку данной панели (2 параметром разница между месту под объект полученный позиции и реальным положением значений на панели)

            //Подготавливаем необходимые данные
            btnLevel[i].name = "level";  //присваиваем каждой кнопке новое имя (удобнее для работы)
            btnLevel[i].name += numLevel; // обращаемся к номеру текущего уровня данной кнопки и добавляем в имя кнопки

            //фон кнопки
            imgSetStar = btnLevel[i].transform.GetChild(1).GetComponent<Image>(); //получаем 2-ой спрайт - это будет цветной фон (1-й - это графика контура для кнопки)
            // The star count indexes the sprite array directly. Locked levels (-1) use sprite 0.
            imgSetStar.sprite = starsLvl[i] < 0 ? spriteStars[0] : spriteStars[starsLvl[i]]; // если нет звезд отображаем нулевой спрайт - ничего нет, иначе ставлю нужный спрайт
            //прокидываем текст для кнопки
            btnLevel[i].transform.GetChild(2).GetComponent<Text>().text = string.Empty + numLevel;

            //отключаем кнопку для взаимодействия (они становятся не активными), если уровень еще не открыт
            btnLevel[i].transform.GetChild(3).GetComponent<Button>().interactable = starsLvl[i] < 0 ? false : true;//т.к. 4 элемент отвечает за класс Button                      

            // обращаемся к дочернему объекту внутри btnLevel, получаем его компонент Button и переменной присваиваем
            //добавляем ему событие нажатия-функция из клиента - добавляем стандартное событие для кнопки
            int n_lvl = numLevel; //передаем свежий номер текущего уровня
            btnLevel[i].transform.GetChild(3).GetComponent<Button>().onClick.AddListener(() => OnClicked(n_lvl)); //событие нажатия
        }

        CalculateValue();
    }

    public void OnDestroy()
    {
        for (int i = 0; i <= n_Levels - 1; i++)
        {
            // Uses the same bound as the creation loop, so every created button is cleared.
            btnLevel[i].transform.GetChild(3).GetComponent<Button>().onClick.RemoveAllListeners(); //удаляем события от кнопки
        }
    }

    private void CalculateValue()
    {
        GridLength = GridForLevels.Length; //узнаем сколько имеется в панелей
        distance = new float[GridLength];// присваиваем массив длиной со всеми объектами-панелями значений растояния
        panel = scrollPanel.GetComponent<RectTransform>(); //получаем компонент с позициям панели
    }

    private void Update()
    {
        // Measures each page's distance from world x 0. The smallest distance marks the page in
        // view.
        for (var i = 0; i < GridForLevels.Length; i++)
        { distance[i] = Mathf.Abs(0 - GridForLevels[i].transform.position.x); }
        minDistance = Mathf.Min(distance); //получаем минимально число расстояния

        for (int i = 0; i < GridForLevels.Length; i++) //определяем минимальный путь к кнопке по минимальной дистанции
        {
            // The nearest page is recorded only while dragging. Otherwise minButtonNum keeps its
            // last value or the one set by the arrow buttons.
            if (minDistance == distance[i] && dragging)
            { minButtonNum = i; } //при перетаскивании запоминаем ближайшую панель
        }

        if (!dragging)
        { LerpToGrid(minButtonNum * -GridDistance); } //перемножаем кол-во минимально пути на растояние для панелей - дает следующую панель или предыдущую для переключения
    }

    /// <summary>
    /// выполняем плавное перемещение для панели
    /// </summary>
    /// <param name="position">устанавливаемые координаты, куда идти</param>
    private void LerpToGrid(float position)
    {
        // Each frame closes Time.deltaTime * 5 of the gap, about 1/12 at 60 fps, so it approaches
        // the target without landing on it exactly.
        newX = Mathf.Lerp(panel.anchoredPosition.x, position, Time.deltaTime * 5f); //(от точки, в какую, скорость) - перемещение от нынешнего x к заданному, где он станет = x
        newPosition = new Vector2(newX, panel.anchoredPosition.y); //устанавливаем новую позицию
        panel.anchoredPosition = newPosition; //начинаем перемещение панели к new
    }

    /// <summary>
    /// зажимаем панель для тасания
    /// </summary>
    public void StartDrag()
    { dragging = true; }

    /// <summary>
    /// отпускаем панель, но она продолжается до следующего объекта
    /// </summary>
    public void EndDrag()
    { dragging = false; }

    /// <summary>
    /// метод для нажатия кнопки перемещения панели влево, чтобы он везде работал
    /// </summary>
    public void BtnLeftMovingPanel()
    {
        minButtonNum--; //уменьшаем кол-во минимально пути для кнопки 
        // Clamps to valid page indices. Clearing dragging lets Update move the panel to this page.
        minButtonNum = Mathf.Clamp(minButtonNum, 0, GridForLevels.Length - 1); //фиксируем нижнее и верхнее значения - чтобы не выходила за те
        dragging = false;
    }

    /// <summary>
    /// метод для нажатия кнопки перемещения панели вправо, чтобы он везде работал
    /// </summary>
    public void BtnRightMovingPanel()
    {
        minButtonNum++; //увеличиваем кол-во минимально пути для кнопки
        minButtonNum = Mathf.Clamp(minButtonNum, 0, GridForLevels.Length - 1); //фиксируем нижнее и верхнее значения - чтобы не выходила за те
        dragging = false;
    }

    /// <summary>
    /// устанавливаем видимость для контролов наших выбора уровней
    /// </summary>
    /// <param name="isVisible">активен объект на экране</param>
    public void SetVisibleOrGone(bool isVisible)
    {
        // Position 0 shows the selector and y 600 hides it, the same offsets ExitGame checks.
        if (isVisible)
        {
            GetComponent<RectTransform>().localPosition = Vector3.zero;
        }
        else
        {
            GetComponent<RectTransform>().localPosition = new Vector3(0, 600, 0);
        }
    }
}

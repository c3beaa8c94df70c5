using System.Collections;
using UnityEngine;

/// <summary>
/// Follows the first touch point and spawns triangles, circles and quads in turns under
/// ParentForFigures.
/// </summary>
public class MagnetBrick : MonoBehaviour
{
    public GameObject ParentForFigures; //объект родитель для всех фигур
    /// <summary>
    /// сколько всего фигур в тройках появится
    /// </summary>
    public int generateAllsFigure = 100;
    /// <summary>
    /// Треугольник
    /// </summary>
    public GameObject triangle;
    /// <summary>
    /// Круг
    /// </summary>
    public GameObject circle;
    /// <summary>
    /// Квадрат
    /// </summary>
    public GameObject quad;

    private void Start()
    {
        //генерируем фигуры
        StartCoroutine("GenerateFigure");
    }

    private void Update()
    {
        if (Input.touchCount > 0)//если есть касание пользователя на телефоне
        {
            transform.position = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position); //получаем позицию магнита
        }
    }

    private IEnumerator GenerateFigure()
    {
        // With 100 figures the loop runs 100 / 3 = 33 rounds, or 99 figures.
        int rounds = generateAllsFigure / 3; //получаем треть от всего кол-ва фигур

        for (int i = 0; i < rounds; i++)
        {
            // Waits about 0.03 s plus at least one frame between spawns.
            yield return new WaitForSeconds(.03f); 
            yield return null;

            Instantiate(triangle, new Vector3(Random.Range(-.5f, .5f), 6 + Random.Range(-.5f, .5f), 3f), Quaternion.identity).transform.SetParent(ParentForFigures.transform,false);

            yield return new WaitForSeconds(.03f);
            yield return null;
            Instantiate(circle, new Vector3(Random.Range(-.5f, .5f), 6 + Random.Range(-.5f, .5f), 3f), Quaternion.identity).transform.SetParent(ParentForFigures.transform, false);

            yield return new WaitForSeconds(.03f);
            yield return null;
            Instantiate(quad, new Vector3(Random.Range(-.5f, .5f), 6 + Random.Range(-.5f, .5f), 3f), Quaternion.identity).transform.SetParent(ParentForFigures.transform, false);
        }
    }
}

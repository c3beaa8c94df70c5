using UnityEngine;

/// <summary>
/// закешируем порядок решения кубиков по сценам
/// </summary>
public class ManagerGroupDestroyer : MonoBehaviour
{
    /// <summary>
    /// массив с кол-вом разбитых кубиков по группам
    /// </summary>
    public static int[] GroupDestroyerNum = new int[19];

    private void Start()
    {
        // The static array outlives scene loads. Recreating it here zeroes the group counts for
        // each scene.
        GroupDestroyerNum = new int[19];
    }
}

using UnityEngine;

/// <summary>
/// Arrays in PlayerPrefs: an int array is kept as one string of comma-separated numbers.
/// </summary>
public static class PlayerPrefsX
{
    public static void SetIntArray(string key, int[] intArray)
    {
        PlayerPrefs.SetString(key, string.Join(",", intArray));
    }

    /// <summary>
    /// The saved array, or defaultSize copies of defaultValue when nothing is saved under the key.
    /// </summary>
    public static int[] GetIntArray(string key, int defaultValue, int defaultSize)
    {
        if (!PlayerPrefs.HasKey(key))
        {
            int[] array = new int[defaultSize];
            for (int i = 0; i < defaultSize; i++) array[i] = defaultValue;
            return array;
        }
        return System.Array.ConvertAll(PlayerPrefs.GetString(key).Split(','), int.Parse);
    }
}

/*
 * Picks a level number from saved prefs or a debug override, then loads the scene named
 * LevelAdditives- plus that number on top of the current one. Once loading ends, it passes this
 * scene's win message, ball and spotlight to components on the loaded scene's first root object.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoadControl : MonoBehaviour 
{
	[Tooltip ("Для отладки, указать число загружаемого уровня, или 0 если по умолчанию")]
	[Header ("К переменной есть подсказка")]
    public int DebugLoadNumLevel;
	private int LevelNumberCurrent;
	private string LevelName = "LevelAdditives-";
	[Header ("Описание переменных в самом скрипте")]
	public GameObject MessageYouWin;
	public GameObject Ball;
	public Transform SpotLightFX;
	public TextLevelHiden LevelText;

	private GameObject rootGameObject;
	private Scene sceneInfo;

	public void Awake ()
	{
	 	// Without the saved key the number stays 0; a positive DebugLoadNumLevel overrides both,
	 	// so a value of 3 loads LevelAdditives-3.
	 	LevelNumberCurrent = PlayerPrefs.HasKey ("LevelSetCurrent") ? PlayerPrefs.GetInt ("LevelSetCurrent") : LevelNumberCurrent;
		if (DebugLoadNumLevel > 0) LevelNumberCurrent = DebugLoadNumLevel;
		LevelText.currentLevel = LevelNumberCurrent; //Text Level Number
		LevelName += LevelNumberCurrent;
		StartCoroutine ( StartLoadLevel() );
	}
	IEnumerator StartLoadLevel ()
	{		
		yield return SceneManager.LoadSceneAsync (LevelName, LoadSceneMode.Additive);
		sceneInfo = SceneManager.GetSceneByName (LevelName);
        // Runs only after the load finishes; the first root object must carry both YouWin and
        // FxForBrick.
        rootGameObject = sceneInfo.GetRootGameObjects()[0];
		rootGameObject.GetComponent<YouWin>().MessageYouWin = MessageYouWin;
		rootGameObject.GetComponent<YouWin>().Ball = Ball;
		rootGameObject.GetComponent<FxForBrick>().SpotLightEffect = SpotLightFX;
	}
}

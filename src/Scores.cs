using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Scores : MonoBehaviour 
{
	public int scores;
	private int add_score;
	public string scr_text = "Score: ";

	void Start ()
	{
		scores = PlayerPrefs.HasKey("KeyScores") ? PlayerPrefs.GetInt("KeyScores") : 0;
		gameObject.GetComponent<Text>().text = scr_text + scores.ToString("000000");
	}	
	void Update ()
	{
	
	}

	public void ScoreSet(int m_score)
	{
		add_score = m_score;
		StartCoroutine ( "SmoothAddScore" );
	}

	IEnumerator SmoothAddScore ()
	{
	 	for (int i = scores; i <= scores + add_score; i++)
		{
			gameObject.GetComponent<Text>().text = scr_text + i.ToString("000000");
			yield return new WaitForSeconds(0.03f);
		}
		scores += add_score;
	}
}

/*
 * Shows the score as six zero-padded digits, so 42 reads Score: 000042, starting from the value
 * saved under the KeyScores pref.
 */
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
		scores += m_score;
		add_score += m_score;
		// add_score equals m_score only when no count-up was pending, so just one SmoothAddScore
		// runs; points added during it only lengthen the loop.
		if (add_score == m_score) StartCoroutine ( "SmoothAddScore" );
	}

	IEnumerator SmoothAddScore ()
	{
	 	// Counts the display up one point per 0.03 s: adding 5 to 100 shows 95 through 99, then
	 	// 100.
	 	for (; add_score > 0; add_score--)
		{
			gameObject.GetComponent<Text>().text = scr_text + (scores - add_score).ToString("000000");
			yield return new WaitForSeconds(0.03f);
		}
		gameObject.GetComponent<Text>().text = scr_text + scores.ToString("000000");
	}
}

/*
 * Adds points to score and shows the new total in the linked GUI text.
 */
using UnityEngine;

[System.Serializable]
public class characterData : MonoBehaviour {
	public int score = 0;
	public GameObject linkToGUI;
	
	void addScore(int points)
	{
		score += points;
		linkToGUI.guiText.text = "SCORE: " + score;
	}
}

/*
 * Survives level loads and counts a death once no Player-tagged object has existed for over 3
 * seconds. With 2 lives, the first two deaths reload level 3 and the third shows gameOver.
 */
using UnityEngine;


[System.Serializable]
public class gameFlowHandler : MonoBehaviour {
	
	private int livesRemaining = 2;
	
	private bool activated = false;
	
	public float restartDelay = 0;
	
	void Awake()
	{
		DontDestroyOnLoad(transform.gameObject);
		
		StartGame();
	}
	
	void Update()
	{
		if(GameObject.FindWithTag("Player") == null)
		{
			restartDelay += Time.deltaTime;
			
			if(restartDelay > 3)
			{
				playerDeath();
				restartDelay = 0;
			}	
		}
	}
	
	void StartGame()
	{
		activated = true;
		
		livesRemaining = 2;
	}
	
	void EndGame()
	{
	
	}
	
	void RestartLevel()
	{
		Debug.Log("Reloading");
		
		Application.LoadLevel(3);
	}
	
	void GameOver()
	{
		GameObject.Find("gameOver").guiTexture.enabled = true;
	}
	
	void playerDeath()
	{
		livesRemaining--;
		
		if(livesRemaining >= 0)
			RestartLevel();
		else
			GameOver();
	}
	
}

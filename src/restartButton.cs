/*
 * Clicking this object's collider loads the scene with build index level.
 */
using UnityEngine;

public class restartButton : MonoBehaviour {

	public int level;

	void OnMouseDown()
	{
		Debug.Log("restarted the level");
		Application.LoadLevel(level);
	}

}

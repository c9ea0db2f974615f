/*
 * Destroys its game object SecsUntilDeath seconds after it starts.
 */
using UnityEngine;

[System.Serializable]
public class DieOnSeconds : MonoBehaviour {
	public int SecsUntilDeath;
	
	void Start()
	{
		Destroy(gameObject, SecsUntilDeath);	
	}
}

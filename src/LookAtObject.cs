/*
 * Turns this object every frame to face transformSource.
 */
using UnityEngine;


[System.Serializable]
public class LookAtObject : MonoBehaviour {
	
	public Transform transformSource; 

	void Update () {
		transform.LookAt(transformSource);
	}
}

/*
 * Moves the rigidbody's centre of mass to the negated amnt offsets.
 */
using UnityEngine;

[System.Serializable]
public class bottomHeavy : MonoBehaviour {
	
	public float amntX;
	public float amntY;
	public float amntZ;
	
	void Start () 
	{
		rigidbody.centerOfMass = new Vector3(-amntX, -amntY, -amntZ);
	}	
}

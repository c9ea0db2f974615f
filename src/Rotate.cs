using UnityEngine;

public class Rotate : MonoBehaviour {

	public float rx;
	public float ry;
	public float rz;
	
	// Update is called once per frame
	void Update () {
		
		// Degrees per frame, so speed follows frame rate: 1 at 60 fps is 60°/s.
		transform.Rotate(rx, ry, rz);
		
	}
}

using UnityEngine;
using System.Collections;

[System.Serializable]
public class ShotBuilder : MonoBehaviour {
	public int shotType;
	
	public GameObject shotPrefab1;
	public GameObject shotPrefab2;
	public GameObject shotPrefab3;
	public GameObject shotPrefab4;
	
	public AudioClip shootSound1;
	public AudioClip shootSound2;
	public AudioClip shootSound3;
	
	public int SecsUntilDeath;
	
	public float shotSpeed;
	
	public float distFromChar = -1.1f;
	
	private bool ready = true;
	private float coolDown = 0;
	
	private float angleAdjust = 9.5f;
	
	
	void Update () 
	{
		// ready is cleared inside buildShot, so only one coroutine runs until its cooldown ends.
		if(ready)
			StartCoroutine(buildShot());
	}
	
	
	/// <summary>
	/// Receives the current weapon through a MessageArgs out-field, as a SendMessage target.
	/// </summary>
	void getCurrentWeapon(MessageArgs args)
	{
		args.intData = shotType;
	}
	
	
	void changeShot(int newShot)
	{
		shotType = newShot;
		Debug.Log("shotType: " + shotType);
	}
	
	IEnumerator  buildShot()
	{
		// DAMAGE VALUES
		var lightDamage = 1;
		var heavyDamage = 2;
		
		// ready is false from here until the wait at the end: the shot's firing rate, or none
		// on a frame with no button held.
		ready = false;
		coolDown = 0;
		
		var shotDir = -1;

		// Combined ACTIONS
		if(Input.GetButton("Jump") && Input.GetButton("Fire1"))
			shotDir = 7; 
		else if(Input.GetButton("Jump") && Input.GetButton("Fire3"))
			shotDir = 1;
		else if(Input.GetButton("Fire2") && Input.GetButton("Fire3"))
			shotDir = 3;
		else if(Input.GetButton("Fire1") && Input.GetButton("Fire2"))
			shotDir = 5;
		// SINGLE ACTIONS
		else if(Input.GetButton("Jump"))
			shotDir = 0;
		else if(Input.GetButton("Fire3"))
			shotDir = 2;
		else if(Input.GetButton("Fire2"))
			shotDir = 4;
		else if(Input.GetButton("Fire1"))
			shotDir = 6;		
		
		// PERFORM STEPS to make a shot here
		
		if(shotDir >= 0)
		{
			// BLANK playerShot instance to work with in this function:
			playerShot newShot = null; 
			
			// shotType outside 0..3 leaves newShot null, and the shotID read below then throws.
			switch (shotType)
			{
			case 0:						
				newShot = new playerShot(shotPrefab1, shootSound1, (int)shotSpeed, 10, lightDamage, 1, false, .17f, 0, gameObject);
				break;
			case 1:
				newShot = new playerShot(shotPrefab2, shootSound1, (int)shotSpeed, 10, lightDamage,  5, true, .22f, 1, gameObject);
				break;
			case 2:
				newShot = new playerShot(shotPrefab3, shootSound1, (int)shotSpeed, 10, lightDamage,  1, false, .07f, 2, gameObject);
				break;
			case 3:
				newShot = new playerShot(shotPrefab4, shootSound1, (int)shotSpeed, 10, heavyDamage,  1, false, .3f, 3, gameObject);
				break;
			}
			
			// 0-7 is Up right down left, and combinations of all
			
			/* 0 - UP
			 * 1 - UP-RIGHT
			 * 2 - RIGHT
			 * 3 - DOWNS-RIGHT
			 * 4 - DOWN
			 * 5 - DOWN-LEFT
			 * 6 - LEFT
			 * 7 - UP-LEFT:
			 */ 
			
			var basDir = 0;
			
			switch (shotDir)
			{
			case 0:
				basDir = 0;
				break;
			case 1:
				basDir = 315;
				break;
			case 2:
				basDir = 270;
				break;
			case 3:
				basDir = 225;
				break;
			case 4:
				basDir = 180;
				break;
			case 5:
				basDir = 135;
				break;
			case 6:
				basDir = 90;
				break;
			case 7:
				basDir = 45;
				break;
			default:					
				break;
			}
			
			// Shot type 3 fires backwards relative to the chosen direction.
			if(newShot.shotID == 3)
				basDir += 180;
			
			for (var i = 0; i < newShot.numBullets; i++)
			{			
				// yforce
				var yForce = 0;
				
				if(newShot.shotID == 3)
				{
					yForce = -5;
				}		
				
				var degreesBetween = 18;
				var spread = (newShot.numBullets) * degreesBetween;
				// The bullets are centred on the direction: 5 bullets at 18 degrees span 90, so
				// start = basDir + 90 + 9.5 - 45.
				var start = basDir + 90 + angleAdjust - spread / 2;
				
				if(start < 0)
					start = 360 + start;
				
				// preTheta is wrapped once, so it stays in 0..360 only while spread stays under
				// 360.
				var preTheta = start + i * degreesBetween;
				
				if(preTheta >= 360)
					preTheta -= 360;
				
				
				var theta = Mathf.Deg2Rad * preTheta;
				
				var R = distFromChar;
				
				// distFromChar is negative, so the offset is mirrored; the -x, -z placement and
				// the negated force below undo that.
				var x = R * (Mathf.Cos(theta));
				var z = R * (Mathf.Sin(theta));
				
				// Turn Basic placement of bullet
				newShot.shotInstances[i].transform.Translate (new Vector3( -x, 0,  -z), Space.World); 
				
				// Move it slightly up
				newShot.shotInstances[i].transform.Translate (Vector3.up * 0.8f, Space.World); 
				
				preTheta -= 90;
				if(preTheta > 180)
					preTheta = -180 - (180 - preTheta);
				newShot.shotInstances[i].transform.eulerAngles = new Vector3(0, -1 * preTheta  , 0);
				
				newShot.shotDirections[i] = new Vector3 (x, yForce, z);
				newShot.shotDirections[i] = newShot.shotDirections[i].normalized;
			}
			
			for(var i = 0; i < newShot.numBullets;  i++)
			{
				Vector3 shotDir3 = new Vector3 ((-1) *  newShot.shotDirections[i].x, (-1) * newShot.shotDirections[i].y,  (-1) * newShot.shotDirections[i].z);						
				// Uses the builder's shotSpeed, not the shot's myShotSpeed.
				newShot.shotInstances[i].rigidbody.AddForce(shotDir3 * shotSpeed, ForceMode.Impulse);
				
				// Destroy the shot after a few seconds
				Destroy (newShot.shotInstances[i], newShot.lifeTime);
				
				
				// Only play the sound once						
				if(i == 0)
					AudioSource.PlayClipAtPoint(newShot.mySound, transform.position, .1f);
				
				
				// Ignore collisions for bullet and player
				Physics.IgnoreCollision(newShot.shotInstances[i].collider, gameObject.collider);
			}
			
			coolDown = newShot.firingRate;			
		}
		
		yield return new WaitForSeconds (coolDown);
		ready = true;			
	}
}

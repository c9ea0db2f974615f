/*
 * Holds one volley's settings: prefab, sound, bullet count, damage, firing rate and lifetime. The
 * constructor spawns every bullet at once, so creating an instance puts objects into the scene
 * before anything launches them.
 */
using UnityEngine;

[System.Serializable]
public class playerShot {  
	public GameObject myPrefab;
	public AudioClip mySound;
	public float myShotSpeed;
	public int numBullets;
	public int myDamage;
	public float myForce;
	public int shotID;
	public GameObject currentPlayer;
	
	public GameObject [] shotInstances;
	
	public bool isSpread = false;
	public Vector3[] shotDirections;
	public float firingRate;
	
	public float lifeTime;
	
	public playerShot(GameObject pFab, AudioClip snd, int spd, float time, int dmg, int nmBull, bool spread, float fRate, int ID, GameObject plyr)
	{
		myPrefab = pFab;
		mySound = snd;
		myShotSpeed = spd;
		numBullets = nmBull;
		myDamage = dmg;
		shotID = ID;
		isSpread = spread;
		firingRate = fRate;
		lifeTime = time;
		currentPlayer = plyr;
		
		// Both arrays are sized nmBull; numBullets must match them, since instantiateBullets and the
		// firing loops index by it.
		shotInstances = new GameObject[nmBull];
		shotDirections = new Vector3[nmBull];
		
		instantiateBullets();
	}
	
	public virtual void instantiateBullets()
	{
		Vector3 vect = new Vector3(); 
		
		for(var i=0;i<numBullets;i++)
		{
			// Each bullet starts at the player's position and rotation with a zero direction;
			// ShotBuilder.buildShot then places, aims and launches it.
			shotInstances[i] = (GameObject)Object.Instantiate(myPrefab, currentPlayer.transform.position, currentPlayer.transform.rotation);
			shotDirections[i] = vect;
		}		
	}
}

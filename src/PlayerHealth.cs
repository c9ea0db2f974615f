/*
 * Tracks the player's life, writes it to the linked GUI text every frame, and runs the death
 * sequence once it reaches zero. Each collision with an Enemy-tagged object goes through takeHit,
 * which applies a knockback impulse and removes 10 life, so 10 hits empty the default 100.
 */
using UnityEngine;


[System.Serializable]
public class PlayerHealth : MonoBehaviour {
	public int life = 100;
	public int maxLife = 100;
	
	public GameObject explosionPrefab;
	
	public GameObject linkToGUI;
	
	public float collisionForce;
	
	public AudioClip dieSound;
	public AudioClip getHitSound;
	
	void Update () 
	{
		linkToGUI.guiText.text = "LIFE: " + life;
		
			if(life <= 0)
				DeathEvent();
	}
	
	void DeathEvent()
	{
		life = 0;
		
		linkToGUI.guiText.text = "LIFE: " + life;
	
		GameObject explosionCopy = (GameObject)Instantiate (explosionPrefab, transform.position, transform.rotation);
		Destroy( explosionCopy, 1); 	
		
		Debug.Log("YOU DIED!!");
	
	
		// Destroy takes effect after the current frame, so the sound and the youLose and restart
		// textures below can still use this object's position.
		Destroy(gameObject);
		
		AudioSource.PlayClipAtPoint(dieSound, transform.position, 1f);
		
		GameObject youLose = GameObject.Find("youLose");
		
		youLose.guiTexture.enabled = true;
		
		GameObject restart = GameObject.Find("restart");
		
		restart.guiTexture.enabled = true;
		
		Destroy(youLose, 5);
		
	}
	
	void OnCollisionEnter(Collision collision) 
	{
		if(collision.gameObject.CompareTag("Enemy")) 
		{
			takeHit(collision.gameObject);
		}
	}
	
	
	void healLife()
	{
		life = maxLife;
	}
	
	void takeHit(GameObject enemy)
	{
		// Knockback on contact
		Vector3 knockback = enemy.transform.forward * collisionForce;
		knockback.y = knockback.y + 0.2f;
		rigidbody.AddForce(knockback, ForceMode.Impulse);
		
		AudioSource.PlayClipAtPoint(getHitSound, transform.position, 1f);
		
		life -= 10;
	}
}

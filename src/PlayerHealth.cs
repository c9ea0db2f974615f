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
		
			// Death is checked here each frame, not in takeHit.
			if(life <= 0)
				DeathEvent();
	}
	
	void DeathEvent()
	{
		life = 0;
		
		linkToGUI.guiText.text = "LIFE: " + life;
	
		GameObject thismyExplosionCopy11 = (GameObject)Instantiate (explosionPrefab, transform.position, transform.rotation);
		Destroy( thismyExplosionCopy11, 1); 	
		
		Debug.Log("YOU DIED!!");
	
	
		// Destroy is deferred to frame end, so transform is still readable in the calls below.
		Destroy(gameObject);
		
		AudioSource.PlayClipAtPoint(dieSound, transform.position, 1f);
		
		GameObject go = null;
		go = GameObject.Find("youLose");
		
		go.guiTexture.enabled = true;
		
		GameObject go2 = null;
		go2 = GameObject.Find("restart");
		
		go2.guiTexture.enabled = true;
		
		Destroy(go, 5);
		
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
		Vector3 dir2 = enemy.transform.forward * collisionForce;
		// Small upward lift on the enemy-forward knockback.
		dir2.y = dir2.y + 0.2f;
		rigidbody.AddForce(dir2, ForceMode.Impulse);
		
		AudioSource.PlayClipAtPoint(getHitSound, transform.position, 1f);
		
		life -= 10;
	}
}

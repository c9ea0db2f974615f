/*
 * On a Player-tagged trigger entry, spawns the particle prefab, plays a sound, removes this pickup
 * and sends addScore(1) to the player.
 */
using UnityEngine;

public class powerUps : MonoBehaviour {

	public GameObject paricleEffectPrefab;

	public AudioClip powerUpSound;

	void OnTriggerEnter(Collider collision) {

		Debug.Log("COLLISION");

		if(collision.gameObject.CompareTag("Player"))
		{

			Debug.Log("YOU FOUND A SEED.");
		
		
		GameObject myObject = (GameObject) Instantiate(paricleEffectPrefab, transform.position, transform.rotation);

		// Destroy takes effect at frame end, so transform is still readable below.
		Destroy(gameObject);

		AudioSource.PlayClipAtPoint(powerUpSound, transform.position,1.0F);
			
			collision.gameObject.SendMessage("addScore",1);

		}


	}
}

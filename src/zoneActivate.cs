/*
 * Runs a one-shot zone event on the first Player-tagged trigger entry: swaps materials on
 * zoneID-tagged objects, activates zoneID_reveal-tagged ones, drops specialEventObject, plays
 * sounds and enables eventCamera. Setting ready lets the next Update start returnToNormal, which
 * disables the camera 3.5 seconds later.
 */
using UnityEngine;
using System.Collections;

public class zoneActivate : MonoBehaviour {

	public GameObject paricleEffectPrefab;

	public AudioClip zoneSound;

	public string zoneID;

	public string zoneID_reveal;

	public Material swapMaterial1;
	public Material swapMaterial2;
	public Material swapMaterial3;

	public AudioClip rumbleSound;

	public Camera eventCamera;

	public GameObject specialEventObject;

	/// <summary>
	/// Blocks repeat triggers during the delay before this object is destroyed.
	/// </summary>
	bool activated = false;

	bool ready;

	// Update is called once per frame
	void Update () {


		if(ready)
			StartCoroutine(returnToNormal());

	}


	void OnTriggerEnter(Collider collision)
	{


		if(collision.gameObject.CompareTag("Player") && !activated)
		{

			Debug.Log ("You Activated " +zoneID);
		
		
			activated = true;

			changeZoneTextures();

			specialEvents();


			gameObject.SetActiveRecursively(false);
			// Re-enables only this object so Update and the coroutine keep running.
			gameObject.active = true;

			// Five seconds outlasts the 3.5-second wait in returnToNormal, so the camera is
			// switched off first.
			Destroy(gameObject, 5);




			AudioSource.PlayClipAtPoint(zoneSound, transform.position,1.0F);

			ready = true;
			switchCamera();

		}


	}


		
	public void changeZoneTextures()
	{

		GameObject[] zones = GameObject.FindGameObjectsWithTag(zoneID);

		foreach (GameObject obj in zones) {

			Debug.Log ("obj.renderer.materials.Length:" +obj.renderer.materials.Length);


			var mats  = obj.renderer.materials;



			// Only the first three material slots are replaced; any further slots keep their
			// materials.
			for(int i=0; i<obj.renderer.materials.Length; i++)
			{

				
				if(i==0)
					mats[i] = swapMaterial1;
				if(i==1)
					
					mats[i] = swapMaterial2;
				
				if(i==2)
					
					mats[i] = swapMaterial3;



			}

			obj.renderer.materials = mats;

		}


		GameObject[] revealGroup = GameObject.FindGameObjectsWithTag(zoneID_reveal);


		Debug.Log (revealGroup.Length);
		foreach (GameObject revealObj in revealGroup) {

			Debug.Log (revealObj.name);
			revealObj.SetActiveRecursively(true);

		}



	}




	public void specialEvents()
	{

		specialEventObject.rigidbody.useGravity = true;

		specialEventObject.rigidbody.isKinematic = false;

		Destroy(specialEventObject, 8);

		AudioSource.PlayClipAtPoint(rumbleSound, transform.position,2.0F);

	}


	public void switchCamera()
	{

		eventCamera.active = true;

	}


	IEnumerator returnToNormal()
	{



			// Cleared before waiting so later Updates do not start another coroutine.
			ready=false;
			yield return new WaitForSeconds(3.5f);

			eventCamera.active =false;




	}

}

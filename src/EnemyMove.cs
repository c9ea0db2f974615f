using UnityEngine;
using System.Collections;

[System.Serializable]
public class EnemyMove : MonoBehaviour {
	
	public Transform transformSource; 
	
	public float maxSpeed;
	public float moveForce;
	
	private bool grounded = true;

	private bool ready = true;
	
	
	public bool peopleSeeker = false;

	public bool useSimpleMove = false;
	public bool isFlying = false;
	
	void Start()
	{
		// Prefers "human" and falls back to "Player"; Update retries while no target exists.
		if(peopleSeeker)
		{
			GameObject tar = GameObject.FindGameObjectWithTag("human");	
			
			if(!tar)
				tar = GameObject.FindGameObjectWithTag("Player");
			
			if(tar)
				transformSource = tar.transform;
		}
	}
	
	
	void Update () 
	{
		if(transformSource)
		{
			if(ready)
			{
				// setDir, setDirAvoiding and setDirFlying clear ready until their wait ends, so only one
				// aiming coroutine runs; movement still applies every frame.
				if(isFlying)
					StartCoroutine(setDirFlying());
				else if(useSimpleMove)
					StartCoroutine(setDir());
				else
					StartCoroutine(setDirAvoiding());
					
			}
			
			moveForward();
		}
		else
		{
			if(peopleSeeker)
			{
				var tar = GameObject.FindGameObjectWithTag("human");	
				
				if(!tar)
					tar = GameObject.FindGameObjectWithTag("Player");
					
				if(tar)
					transformSource = tar.transform;
			}	
		}	
	}
	
	void setTarget(GameObject targetObj)
	{
		if(targetObj != null)
			transformSource = targetObj.transform;
	}
	
	
	void moveForward()
	{
		// Flying enemies skip grounding, so they keep thrust in the air.
		if(grounded || isFlying ) // same as grounded
		{
			// FORCE CODE FOR ICE/SLIDING
			
			if(rigidbody.velocity.magnitude > maxSpeed)
				rigidbody.velocity = rigidbody.velocity.normalized * maxSpeed;
			
			
			// Unlike the player, this thrust is scaled by deltaTime.
			Vector3 Mv =  transform.forward * moveForce * Time.deltaTime;
			
			// getting rid of velocity from collisions on the x/z
			if(!isFlying)
			{
				// Pitch and roll are zeroed so ground enemies push level along the forward
				// direction.
				Vector3 angles = transform.eulerAngles;
				angles.x = 0;
				transform.eulerAngles = angles;
				angles = transform.eulerAngles;
				angles.z = 0;
				transform.eulerAngles = angles;
			}
			
			rigidbody.velocity = rigidbody.velocity + Mv;
		}
	}
	
	IEnumerator  setDir()
	{
		ready = false;
		
		RaycastHit hit = new RaycastHit();
		
		// GROUNDING
		if(Physics.Raycast(transform.position, -transform.up, out hit, .8f))
			grounded = true;
		else if(!Physics.Raycast(transform.position, -transform.up, out hit, .8f) && grounded == true)
			grounded = false;
		
		if(grounded || isFlying)
		{
			// Zeroing horizontal velocity after aiming stops sideways sliding at each 0.3 s
			// retarget.
			transform.LookAt(transformSource);
			
			// getting rid of velocity from collisions on the x/z
			Vector3 vel = rigidbody.velocity;
			vel.x = 0;
			rigidbody.velocity = vel;
			vel = rigidbody.velocity;
			vel.z = 0;
			rigidbody.velocity = vel;
		}
		
		// AI needs to move fast and not delay
		yield return new WaitForSeconds (0.3f);
		
		ready = true;
	}
	
	IEnumerator setDirAvoiding()
	{
		ready = false;
		
		Vector3 dir = transformSource.position - transform.position;
		
		dir = dir.normalized;
		RaycastHit hit = new RaycastHit();
		
		bool blocked = false;

		Vector3 adjustedPosition = transform.position;
		// Raised 0.4 so obstacle rays clear the ground.
		adjustedPosition.y += .4f;
		
		// GROUNDING
		if(Physics.Raycast(transform.position, -transform.up, out hit, .8f))
			grounded = true;
		else if(!Physics.Raycast(transform.position, -transform.up, out hit, .8f) && grounded == true)
			grounded = false;
		
		if(grounded || isFlying)
		{
			// Surrounding hit
			if(Physics.Raycast(adjustedPosition, transform.forward, out hit, 20)
				&& hit.transform != transform
				&& hit.transform != transformSource 
				&& hit.collider.tag != "Enemy")
				{
					blocked = true;
				
					// Normal vector adjust adds prediction and reduces turning   
					dir += hit.normal *  50.0f;
				}
				
			Vector3 leftRayCast = adjustedPosition;
			Vector3 rightRayCast = adjustedPosition;
			
			// Side rays are offset along the enemy's own right.
			leftRayCast -= transform.right;
			rightRayCast += transform.right;
			
			if(blocked)
			{
				if(Physics.Raycast(leftRayCast, transform.forward, out hit, 10)
					&& hit.transform != transform
					&& hit.transform != transformSource )
				{
					Debug.DrawLine(leftRayCast, hit.point, Color.red);
					dir += hit.normal *  50.0f;
				}
				
				
				if(Physics.Raycast(rightRayCast, transform.forward, out hit, 10)
					&& hit.transform != transform
					&& hit.transform != transformSource )
				{
					Debug.DrawLine(rightRayCast, hit.point, Color.red);
					dir += hit.normal *  50.0f;
				}
			}
			
			Quaternion rot =  Quaternion.LookRotation(dir);
			
			// Turns halfway toward the avoidance direction each step; if nothing blocks, LookAt
			// below overrides it.
			transform.rotation = Quaternion.Slerp(transform.rotation, rot, .5f);
			
			if(!blocked)
				transform.LookAt(transformSource);
			
			// Each retarget keeps a third of the velocity, which damps overshoot.
			rigidbody.velocity = rigidbody.velocity / 3f;
		}
		// AI needs to move fast and not delay
		yield return new WaitForSeconds (0.3f);
		
		ready = true;
	}
	
	IEnumerator setDirFlying()
	{
		ready = false;
		
		if(grounded || isFlying)
		{
			transform.LookAt(transformSource);
		}
		
		
		// AI needs to move fast and not delay
		yield return new WaitForSeconds (0.2f);
		
		ready = true;
	}
}

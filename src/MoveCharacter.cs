/*
 * Turns keyboard axis input into eight-way movement for the character, either by moving the
 * transform directly or by pushing its rigidbody. moveWithForce picks the path each frame. Both
 * paths get an input angle from Atan2, snap the yaw to one of eight 45-degree headings and track
 * grounded with a short downward raycast. In move2D grounded sets the acceleration; in move3D it
 * controls gravity and damping, and whether input applies at all.
 */
using UnityEngine;
using System;

[System.Serializable]
public class MoveCharacter : MonoBehaviour {
	
	// horizontal input state:
	private int buttonStateH   = 0;
	
	// setup for smooth movement and retain grounding:
	private float inputScale = 6.0f;
	/// <summary>
	/// move3D enforces this cap at the start of each call, so speed added later in the same frame
	/// can exceed it until the next call.
	/// </summary>
	public float maxSpeed = 5.5f;
	public float moveForce = 20;
	private bool using3D = false;

	private bool grounded = true;
	
	// for the sensor to take effect on movement
	private bool ready = true;
	
	// flat speed
	private float velocity2D = 0.0f;
	
	public bool moveWithForce;
	
	void Start ()
	{
		Debug.Log("USING 3D:   " + using3D);
	}
	
	
	void Update () 
	{
		if(moveWithForce)
		{
			if(ready)
				move3D();
		}
		else
			move2D();
	}
	
	
	void checkGrounding()
	{
	}
	
	/// <summary>
	/// Translates in world space straight from the raw axes; the snapped yaw only turns the model.
	/// Below the 0.1 deadzone nothing changes, velocity2D included.
	/// </summary>
	void move2D()
	{
		// Keyboard input:
		buttonStateH = (int)Input.GetAxisRaw("Horizontal"); 
		// Atan2(x, y) below measures from the vertical axis toward the horizontal, in -180..180
		// degrees: input (1, 0) gives 90 and picks yaw 90, and (0, -1) gives 180.
		float moveV = Input.GetAxisRaw("Vertical"); 
		
		// Calc movement directional angle on input
		Vector2 char_dir = new Vector2(buttonStateH, moveV);
		
		// calc transform angle on input
		float trans_angle = Mathf.Atan2 (char_dir.x, char_dir.y) * 180/Mathf.PI;
		
		int offset = 0;
		
		// only movement if player is actually moving (0.1 for deadzone)
		if(char_dir.magnitude > 0.1f)
		{
		
		// AVAILABLE DIRECTIONS
		
		// Turn character object so it aligns with the direction of movement, then move
		
		// DOWN-RIGHT (0 - 19')
		if (trans_angle >= 0  && trans_angle < 20 )
			{
				// -y is MOVING DOWN-RIGHT
				transform.eulerAngles = new Vector3(0, 0 + offset , 0);
			}			
		// RIGHT (20 - 64')
		else if (trans_angle >= 20  && trans_angle < 65 )
			{
					transform.eulerAngles = new Vector3(0, 45 + offset , 0);
			}
		// UP-RIGHT (65 - 114)		
		else if (trans_angle >= 65  && trans_angle < 115 )
			{
					transform.eulerAngles = new Vector3(0, 90 + offset , 0);
			}
		// UP (115 - 159)
		else if (trans_angle >= 115  && trans_angle < 160 )
			{
					transform.eulerAngles = new Vector3(0, 135 + offset , 0);
			}
			
		// UP-LEFT (160 - 180)		
		else if (trans_angle >= 160  && trans_angle <= 180 )
			{
					transform.eulerAngles = new Vector3(0, 180 + offset , 0);
			}
		// LEFT (-155 to -180)
		else if(trans_angle <= -155  && trans_angle > -180 ) 
			{
					transform.eulerAngles = new Vector3(0, 180 + offset , 0);
			}
		// UP-LEFT (-110 to -155)
		else if (trans_angle <= -110  && trans_angle > -155 ) 
			{
					transform.eulerAngles = new Vector3(0, 225 + offset , 0);
			}
		// UP (-65 to -110)
		else if (trans_angle <= -65  && trans_angle > -110 ) 
			{
					transform.eulerAngles = new Vector3(0, 270 + offset , 0);
			}
		// UP-RIGHT (-20 to -65)
		else if (trans_angle <= -20  && trans_angle > -65 ) 
			{
					transform.eulerAngles = new Vector3(0, 315 + offset , 0);
			}
		// RIGHT (-20 to 0)
		else if (trans_angle < 0  && trans_angle > -20 ) 
			{
					transform.eulerAngles = new Vector3(0, 0 + offset , 0);
			}
				
				// Grounded ends up true exactly when a ray 0.8 units straight down from the pivot
				// hits something.
				if(Physics.Raycast(transform.position, -transform.up, .8f))
					grounded = true;
				else if(grounded == true)
					grounded = false;
				
				
				// From 0, velocity2D reads 0.3, 0.6 and 0.9 on grounded frames, then clamps to 1
				// on the fourth; each airborne frame keeps 95% of it.
				if(grounded)
					velocity2D += 0.3f;
				else
					velocity2D *= 0.95f;
				
				if(velocity2D > 1)
					velocity2D = 1;
				if(velocity2D < 0)
					velocity2D = 0;
				
				
				if(trans_angle < 0)
					trans_angle = 360+ trans_angle;
				
				// Input (1, 0) at full ramp moves 6 units per second; (1, 1) moves 6 on each axis,
				// about 8.5 overall.
				transform.Translate(new Vector3(buttonStateH * inputScale * Time.deltaTime* velocity2D , 0.0f, moveV * inputScale * Time.deltaTime* velocity2D), Space.World);
			}
		}
		
		/// <summary>
		/// The yaw table is turned 180 degrees from move2D because the push runs along -forward:
		/// input (0, 1) gives yaw 180 and a push toward +z.
		/// </summary>
		void move3D()
		{
			if(rigidbody.velocity.magnitude > maxSpeed)
				rigidbody.velocity = rigidbody.velocity.normalized * maxSpeed;
			
			ready = true;
			
			// While the 0.6-unit ray hits, gravity is off and the body is raised 0.05 each frame,
			// holding it near the surface.
			if(Physics.Raycast(transform.position, -transform.up, .6f))
			{
				grounded = true;
				rigidbody.useGravity = false;
				
				Vector3 pos = transform.position;
				pos.y = transform.position.y + .05f;
				transform.position = pos;
			}
			else if(grounded == true)
			{
				// Runs only on the frame grounded turns false: all constraints are cleared,
				// gravity returns, and x/z linear and angular velocity drop to two thirds, so (3,
				// 0, 1.5) becomes (2, 0, 1).
				grounded = false;
				rigidbody.constraints = RigidbodyConstraints.None;
				rigidbody.useGravity = true;
				
				Vector3 vel = rigidbody.velocity;
				vel.x = rigidbody.velocity.x / 1.5f;
				rigidbody.velocity = vel;
				vel = rigidbody.velocity;
				vel.z = rigidbody.velocity.z / 1.5f;
				rigidbody.velocity = vel;
				
				Vector3 angVel = rigidbody.angularVelocity;
				angVel.x = rigidbody.angularVelocity.x / 1.5f;
				rigidbody.angularVelocity = angVel;
				angVel = rigidbody.angularVelocity;
				angVel.z = rigidbody.angularVelocity.z / 1.5f;
				rigidbody.angularVelocity = angVel;
			}
			
			// Keyboard input:
			buttonStateH = (int)Input.GetAxisRaw("Horizontal"); 
			float moveV = Input.GetAxisRaw("Vertical"); 
			
			// Calc movement directional angle on input
			Vector2 char_dir = new Vector2(buttonStateH, moveV);
			
			// calc transform angle on input
			float trans_angle = Mathf.Atan2 (char_dir.x, char_dir.y) * 180/Mathf.PI;
			
			if(char_dir.magnitude > 0 && grounded == true)
			{
				// AVAILABLE DIRECTIONS
				
				// Turn character object so it aligns with the direction of movement, then move
				
				// DOWN-RIGHT (0 - 19')
				if (trans_angle >= 0  && trans_angle < 20 )
				{
					// -y is MOVING DOWN-RIGHT
					transform.eulerAngles = new Vector3(0, 180 , 0);
				}			
				// RIGHT (20 - 64')
				else if (trans_angle >= 20  && trans_angle < 65 )
				{
					transform.eulerAngles = new Vector3(0, 225  , 0);
				}
				// UP-RIGHT (65 - 114)		
				else if (trans_angle >= 65  && trans_angle < 115 )
				{
					transform.eulerAngles = new Vector3(0, 270  , 0);
				}
				// UP (115 - 159)
				else if (trans_angle >= 115  && trans_angle < 160 )
				{
					transform.eulerAngles = new Vector3(0, 315 , 0);
				}
				
				// UP-LEFT (160 - 180)		
				else if (trans_angle >= 160  && trans_angle <= 180 )
				{
					transform.eulerAngles = new Vector3(0, 0 , 0);
				}
				// LEFT (-155 to -180)
				else if(trans_angle <= -155  && trans_angle > -180 ) 
				{
					transform.eulerAngles = new Vector3(0, 0  , 0);
				}
				// UP-LEFT (-110 to -155)
				else if (trans_angle <= -110  && trans_angle > -155 ) 
				{
					transform.eulerAngles = new Vector3(0, 45 , 0);
				}
				// UP (-65 to -110)
				else if (trans_angle <= -65  && trans_angle > -110 ) 
				{
					transform.eulerAngles = new Vector3(0, 90 , 0);
				}
				// UP-RIGHT (-20 to -65)
				else if (trans_angle <= -20  && trans_angle > -65 ) 
				{
					transform.eulerAngles = new Vector3(0, 135  , 0);
				}
				// RIGHT (-20 to 0)
				else if (trans_angle < 0  && trans_angle > -20 ) 
				{
					transform.eulerAngles = new Vector3(0, 180 , 0);
				}
				
				var moveFactor = Mathf.Max(Mathf.Abs(char_dir.x), Mathf.Abs(char_dir.y));
				
				// Input magnitude times 4, capped at 1: readings of 0.25 or more push at full
				// moveForce, and 0.1 pushes at 0.4.
				moveFactor = Mathf.Min(char_dir.magnitude, 1);
				moveFactor = Mathf.Min(moveFactor * 4, 1);
				
				Vector3 Mv =  transform.forward * -moveForce * moveFactor;
				
				rigidbody.velocity = rigidbody.velocity + Mv;
		}
		
		ready = true;
	}
}

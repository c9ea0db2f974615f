/*
 * Each frame, casts a ray downward from a point ahead of and above the object and tilts the object
 * toward the slope it hits, or straightens it when over flat ground or airborne.
 */
using UnityEngine;

public class rotator : MonoBehaviour {



	void Update () {


		RaycastHit hit;
		Vector3 surface_normal = new Vector3();

	

		bool touchingGround = false;




		// Ray starts 0.3 units forward and 0.5 up along local axes, points world-down and reaches
		// 1.5 units.
		if((Physics.Raycast(transform.position+ transform.forward *.3f +transform.up *.5f, -Vector3.up, out hit, 1.5f)))
		{

			Debug.DrawLine(transform.position, hit.point, Color.red);
			surface_normal = hit.normal;

			touchingGround = true;

			Debug.Log("HIT" +hit.collider.name+ "   ANGLE X: " + surface_normal.x+ "   ANGLE Z: "+surface_normal.z+ "  ANGLE Y: " + surface_normal.y);


		}

		

	

		if(touchingGround)
		{

			// Only a normal with exactly zero x and z counts as flat; any slight tilt takes the
			// slope branch.
			if(surface_normal.x==0 && surface_normal.z==0)
			{
				if(transform.localEulerAngles!=Vector3.zero)
				{
					Debug.Log("ZEROING CHAR");
					transform.localEulerAngles = Vector3.zero;
				}
			}
			else
			{

				// Subtracting the normal's share of forward leaves a direction lying along the
				// slope surface.
				var slopeForward = transform.forward - Vector3.Dot(transform.forward, surface_normal)*surface_normal;

				var newRotation = Quaternion.LookRotation(slopeForward, surface_normal);
				
				transform.rotation = Quaternion.Slerp(transform.rotation, newRotation, Time.deltaTime*2);
				
				var newEuler = transform.localEulerAngles;
				newEuler.y = 0; 
				// Vector3.Slerp clamps t to 1, so this sets the local y angle straight to zero.
				transform.localEulerAngles = Vector3.Slerp(transform.localEulerAngles, newEuler,2);


			}

		}
		else
		{

			Debug.Log ("IN THE AIR");
			transform.localEulerAngles = Vector3.Slerp(transform.localEulerAngles, Vector3.zero,20);


		}
	}
}

/*
 * Drives a police gun with a two-point LineRenderer laser. Awake fetches the LineRenderer and
 * gives it two vertices and a green-to-red colour gradient. Update redraws the beam every frame.
 * Fire raycasts forward up to range, pushes any rigidbody it hits, and aims the impact particles
 * along the surface normal.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
[RequireComponent (typeof(LineRenderer))]
public class PoliceGun : MonoBehaviour
{
	public float range = 20f;
	public ParticleEmitter particles;
	public float rateOfFire = 0f;
	private float timeSinceShot = 0f;
	private object laser;

	public void Awake ()
	{
		if (particles) {
			// Particles are released by hand with Emit in Fire, so continuous emission is switched
			// off.
			particles.emit = false;
		}

		this.laser = this.GetComponent (typeof(LineRenderer));
		UnityRuntimeServices.Invoke (this.laser, "SetVertexCount", new object[] { 2 }, typeof(MonoBehaviour));
		UnityRuntimeServices.Invoke (this.laser, "SetColors", new object[] {
			Color.green,
			Color.red
		}, typeof(MonoBehaviour));
	}

	public void Update ()
	{
		UnityRuntimeServices.Invoke (this.laser, "SetPosition", new object[] {
			0,
			this.transform.position
		}, typeof(MonoBehaviour));
		// The far end keeps this object's x and y but fixes world z at 50, so the beam runs
		// parallel to the z axis.
		UnityRuntimeServices.Invoke (this.laser, "SetPosition", new object[] {
			1,
			new Vector3 (this.transform.position.x, this.transform.position.y, 50)
		}, typeof(MonoBehaviour));
	}

	public void Fire ()
	{
		Vector3 direction = this.transform.TransformDirection (Vector3.forward);
		RaycastHit hit = default(RaycastHit);
		if (Physics.Raycast (this.transform.position, direction, out hit, this.range)) {
			if (hit.rigidbody) {
				// Applying the force at the hit point means off-centre hits also add spin.
				hit.rigidbody.AddForceAtPosition (10 * direction, hit.point);
				MonoBehaviour.print ("Applied force");
			}

			if (particles) {
				// Turns the emitter so its up axis matches the surface normal, spraying particles
				// away from the surface.
				this.particles.transform.rotation = Quaternion.FromToRotation (Vector3.up, hit.normal);
				particles.Emit ();
			}
		}
	}

	public void Main ()
	{
	}

	public PoliceGun ()
	{
		this.timeSinceShot = 0f;
	}
}

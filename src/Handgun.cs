/*
 * Runs a gun held by the player: it aims a sight marker along a raycast, fires hitscan shots and
 * grenades, and drives a grapple hook. Update counts down the fire cooldown, draws a line from the
 * gun to the grapple transform, colours and places the sight, and cancels any grapple on movement
 * input. FireGrapple steps through states over repeated calls: latch onto a rigidbody, start
 * grappling, then release. While grappling, FixedUpdate reels a non-kinematic target toward the
 * gun, or carries the player's parent toward a kinematic target's hit point (tgPos).
 */
using System;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(LineRenderer))]
[AddComponentMenu("Mouse/Hand Gun")]
public class Handgun : MonoBehaviour
{
	public float gunRange = 100f;

	public float gunPower = 20f;

	public Transform grapple;

	public GameObject grenade;

	public Transform sight;

	public ParticleEmitter sparks;

	public ParticleEmitter blood;

	public float grappleRange = 100f;

	public bool grappling = false;

	public Rigidbody grappleRigidbody;

	public float fireRate;

	public Vector3 tgPos;

	/// <summary>
	/// Counts down without a floor in Update; Fire only checks whether it is still above zero.
	/// </summary>
	private float fireTimer;

	public virtual void Start()
	{
		sparks.emit = false;
		blood.emit = false;
		grapple = transform.Find("Grapple");
		((LineRenderer)GetComponent(typeof(LineRenderer))).SetColors(Color.black, Color.black);
		((LineRenderer)GetComponent(typeof(LineRenderer))).SetVertexCount(2);
		((LineRenderer)GetComponent(typeof(LineRenderer))).SetWidth(0.1f, 0.1f);
	}

	public virtual void Update()
	{
		fireTimer -= Time.deltaTime;
		((LineRenderer)GetComponent(typeof(LineRenderer))).SetPosition(0, transform.position);
		((LineRenderer)GetComponent(typeof(LineRenderer))).SetPosition(1, grapple.position);
		// Needs a MouseStats on the parent; the sight only moves while that says the handgun is
		// out.
		if (sight && ((MouseStats)transform.parent.GetComponent(typeof(MouseStats))).currentWeapon == "Handgun")
		{
			RaycastHit hitInfo = default(RaycastHit);
			// Bit 2 inverted: the ray hits every layer except layer 2, Unity's Ignore Raycast
			// layer.
			int layerMask = 1 << 2;
			layerMask = ~layerMask;
			if (Physics.Raycast(transform.position, transform.forward, out hitInfo, gunRange, layerMask))
			{
				// Green marks any hit; it is overwritten with red below when the hit object has a
				// rigidbody.
				sight.renderer.material.SetColor("_Emission", Color.green);
				sight.renderer.material.SetColor("_SpecColor", Color.green);
				sight.renderer.material.SetColor("_Color", Color.green);
				if (hitInfo.rigidbody)
				{
					sight.renderer.material.SetColor("_SpecColor", Color.red);
					sight.renderer.material.SetColor("_Color", Color.red);
					sight.renderer.material.SetColor("_Emission", Color.red);
				}
				// Stops 0.8 units short of the hit so the sight dot sits in front of the surface, and
				// at the gun when the surface is nearer than that.
				sight.transform.position = transform.position + transform.forward * Mathf.Max(hitInfo.distance - 0.8f, 0f);
				// Placed in world space first, then local x is zeroed so the marker stays on its
				// parent's x = 0 plane.
				Vector3 sightPosition = sight.localPosition;
				sightPosition.x = 0f;
				sight.localPosition = sightPosition;
			}
			else
			{
				// No hit: with gunRange 100 the sight floats 99.2 units ahead, shown white.
				sight.transform.position = transform.position + transform.forward * (gunRange - 0.8f);
				sight.renderer.material.SetColor("_SpecColor", Color.white);
				sight.renderer.material.SetColor("_Emission", Color.white);
				sight.renderer.material.SetColor("_Color", Color.white);
			}
		}
		// Any movement input drops a grabbed rigidbody, stops a pull and gives the player its
		// physics back, and pulls the hook back.
		if (Input.GetAxis("Horizontal") != 0f || Input.GetAxis("Vertical") != 0f)
		{
			if (grappling)
			{
				// Only a pull set the parent kinematic, so physics is restored only when one was
				// running.
				transform.parent.rigidbody.isKinematic = false;
			}
			grappling = false;
			grappleRigidbody = null;
			grapple.localPosition = Vector3.zero;
			((BoxCollider)grapple.collider).size = Vector3.one;
		}
	}

	public virtual void FixedUpdate()
	{
		if (grappling)
		{
			if (grappleRigidbody)
			{
				// A movable target is dragged: the hook faces the gun, advances 50 units per
				// second (1 unit per 0.02 s step) and the target is pinned to it, released within
				// 10 units.
				if (!grappleRigidbody.isKinematic)
				{
					grapple.LookAt(transform);
					grapple.rigidbody.MovePosition(grapple.rigidbody.position + grapple.forward * 50f * Time.deltaTime);
					grappleRigidbody.position = grapple.position;
					if (Vector3.Distance(transform.position, grappleRigidbody.transform.position) < 10f)
					{
						grappling = false;
						grappleRigidbody = null;
						grapple.localPosition = Vector3.zero;
					}
				}
				else
				{
					// A kinematic target pulls the player instead: the parent turns to tgPos and
					// moves 2 units per physics step until within 10 units.
					transform.parent.rigidbody.isKinematic = true;
					transform.parent.LookAt(tgPos);
					transform.parent.Translate(0f, 0f, 2f);
					if (Vector3.Distance(transform.parent.position, tgPos) < 10f)
					{
						transform.parent.rigidbody.isKinematic = false;
						grappling = false;
					}
				}
			}
		}
		else if (grappleRigidbody && Vector3.Distance(transform.parent.position, tgPos) < 10f)
		{
			transform.parent.position = tgPos;
		}
	}

	public virtual void Fire()
	{
		// fireTimer counts down in Update, so a shot is allowed only once fireRate seconds have
		// passed since the last.
		if (!(fireTimer > 0f))
		{
			if (audio)
			{
				audio.Play();
			}
			// Restarts the cooldown before the raycast, so a miss still costs a full fireRate
			// wait.
			fireTimer = fireRate;
			sparks.Emit();
			RaycastHit hitInfo = default(RaycastHit);
			int layerMask = 1 << 2;
			layerMask = ~layerMask;
			if (Physics.Raycast(transform.position, transform.forward, out hitInfo, gunRange, layerMask))
			{
				if (hitInfo.rigidbody)
				{
					// Push and damage both scale with gunPower; TakeDamage goes by SendMessage to
					// the hit object.
					hitInfo.rigidbody.AddForce(transform.forward * gunPower);
					hitInfo.collider.gameObject.SendMessage("TakeDamage", gunPower);
				}
				if (hitInfo.collider.gameObject.CompareTag("EnemyPolice"))
				{
					// Blood is placed at the hit point and turned so its up axis follows the
					// surface normal.
					blood.transform.position = hitInfo.point;
					blood.transform.rotation = Quaternion.FromToRotation(Vector3.up, hitInfo.normal);
					blood.Emit();
					if (Physics.Raycast(transform.position, transform.forward, out hitInfo, gunRange, layerMask) && hitInfo.rigidbody)
					{
						// Casts the same ray again and adds a push scaled by the target's mass.
						hitInfo.rigidbody.AddForce(transform.forward * gunPower * hitInfo.rigidbody.mass);
					}
				}
				else if (hitInfo.collider.gameObject.CompareTag("Roach"))
				{
					// Roach-tagged objects get TakeDamage here even when they have no rigidbody.
					hitInfo.collider.gameObject.SendMessage("TakeDamage", gunPower);
				}
			}
		}
	}

	public virtual void FireGrapple()
	{
		RaycastHit hitInfo = default(RaycastHit);
		int layerMask = 1 << 2;
		layerMask = ~layerMask;
		if (!grappleRigidbody)
		{
			if (Physics.Raycast(transform.position, transform.forward, out hitInfo, grappleRange, layerMask))
			{
				// The hook jumps to the hit point; without a rigidbody there it goes straight back
				// to the gun.
				grapple.position = hitInfo.point;
				if (hitInfo.rigidbody)
				{
					grappleRigidbody = hitInfo.rigidbody;
					tgPos = hitInfo.point;
				}
				else
				{
					grapple.localPosition = Vector3.zero;
					((BoxCollider)grapple.collider).size = Vector3.one;
				}
			}
		}
		else if (grappling)
		{
			// A second call while grappling releases the target and resets the hook.
			grappleRigidbody = null;
			grappling = false;
			grapple.localPosition = Vector3.zero;
			((BoxCollider)grapple.collider).size = Vector3.one;
		}
		else
		{
			// Latched but idle: this call starts the pull in FixedUpdate.
			grappling = true;
		}
	}

	public virtual void FireGrenade()
	{
		if (grenade)
		{
			// Spawned 3 units ahead so it starts outside the player, then pushed with 200 force
			// along the aim.
			GameObject thrown = (GameObject)Instantiate(grenade, transform.position + transform.forward * 3f, transform.rotation);
			thrown.rigidbody.AddForce(transform.forward * 200f);
			((MouseStats)transform.root.GetComponent(typeof(MouseStats))).grenades -= 1;
		}
	}

	public virtual void Main()
	{
	}
}

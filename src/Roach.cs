/*
 * Controls a roach enemy. While its health is above zero, it chases the player on sight and keeps
 * chasing briefly after losing sight. After biting it backs off for a while; otherwise it walks
 * back to its start point and idles there. At zero health it is flipped and destroyed after two
 * seconds.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
[RequireComponent (typeof(Rigidbody))]
public class Roach : MonoBehaviour
{
	public Transform target;
	public float moveSpeed = 3f;
	public int damageAmount = 1;
	public int health = 1;
	/// <summary>
	/// Home position captured in Main; the roach walks back here when it is not chasing.
	/// </summary>
	public Vector3 beginTarget;
	public int range = 10;
	public float timeAlert = 0f;
	/// <summary>
	/// Seconds left in the retreat after a bite. While this is above zero, the roach neither faces
	/// nor chases the player.
	/// </summary>
	private float hiding = 0;

	public void Update ()
	{
		if (this.health > 0) {
			this.hiding -= Time.deltaTime;
			this.timeAlert -= Time.deltaTime;
			// The player is looked up by tag only when no target is set yet.
			if (!this.target && GameObject.FindWithTag ("Player")) {
				this.target = GameObject.FindWithTag ("Player").transform;
			}

			// Within range but out of sight, the roach still turns to face the player.
			if (Vector3.Distance (this.target.position, this.transform.position) < this.range && !(this.hiding > 0f)) {
				this.transform.LookAt (this.target);
			}

			// While timeAlert is above zero the roach keeps chasing after losing sight. Each
			// sighting resets it to 2, so the chase lasts 2 seconds after the last sighting.
			bool inView = this.PlayerInView ();
			if ((inView || this.timeAlert > 0f) && !(this.hiding > 0f)) {
				Vector3 lookPoint = this.target.position;
				// Flattening the look point to the roach's own height keeps it level, turning only
				// about the vertical.
				lookPoint.y = this.transform.position.y;
				this.transform.LookAt (lookPoint);
				this.animation.Play ("Walk");
				this.transform.Translate (0, 0, this.moveSpeed * Time.deltaTime);
				if (inView) {
					this.timeAlert = 2f;
				}
			} else if (Vector3.Distance (this.transform.position, this.beginTarget) < 1f) {
				this.animation.Play ("Idle");
			} else {
				this.animation.Play ("Walk");
				// Overwriting the home height with the current one keeps LookAt level, and this
				// also changes the stored home point.
				this.beginTarget.y = this.transform.position.y;
				this.transform.LookAt (this.beginTarget);
				this.transform.Translate (0, 0, this.moveSpeed * Time.deltaTime);
			}
		} else {
			Quaternion rotation = this.transform.rotation;
			rotation.x = 180;
			this.transform.rotation = rotation;
			UnityEngine.Object.Destroy (this.gameObject, 2);
		}
	}

	/// <summary>
	/// Returns true only when the first thing hit on a ray toward the target is on layer 9, lies
	/// less than 90 degrees off the roach's forward axis, and is closer than range. The debug line
	/// colours show how far the test got: black for a hit, red for the layer, yellow for the angle,
	/// green for a pass.
	/// </summary>
	public bool PlayerInView ()
	{
		if (this.target) {
			Vector3 toTarget = this.target.position - this.transform.position;
			RaycastHit hitInfo = default(RaycastHit);
			// The ray is exactly as long as the distance to the target, so anything in between
			// blocks the view.
			if (Physics.Raycast (this.transform.position, toTarget, out hitInfo, toTarget.magnitude)) {
				Debug.DrawLine (this.transform.position, hitInfo.point, Color.black);
				if (RuntimeServices.EqualityOperator (RuntimeServices.GetProperty (RuntimeServices.GetProperty (hitInfo.collider, "gameObject"), "layer"), 9)) {
					Debug.DrawLine (this.transform.position, hitInfo.point, Color.red);
					float angle = Vector3.Angle (this.transform.TransformDirection (Vector3.forward), toTarget);
					if (angle < 90f) {
						Debug.DrawLine (this.transform.position, hitInfo.point, Color.yellow);
						if (toTarget.magnitude < this.range) {
							Debug.DrawLine (this.transform.position, hitInfo.point, Color.green);
							return true;
						}
					}
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Runs as a coroutine. On contact with the player it deals damageAmount times deltaTime to
	/// MouseStats, about 0.017 at 60 fps with the default of 1. It then waits half a second, turns
	/// toward home, and retreats for 2 seconds.
	/// </summary>
	public IEnumerator OnCollisionStay (Collision col)
	{
		if ((bool)RuntimeServices.Invoke (col.gameObject, "CompareTag", new object[] { "Player" })) {
			UnityRuntimeServices.Invoke (RuntimeServices.Invoke (col.gameObject, "GetComponent", new object[] { "MouseStats" }), "TakeDamage", new object[] { this.damageAmount * Time.deltaTime }, typeof(MonoBehaviour));
			yield return new WaitForSeconds (0.5f);
			this.transform.LookAt (this.beginTarget);
			this.hiding = 2f;
		}

		if ((bool)RuntimeServices.Invoke (col.gameObject, "CompareTag", new object[] { "MouseFist" })) {
			// Fist contact only hurts the roach while the target is playing Stomp, RightFist or
			// LeftJab.
			if (this.target.animation.IsPlaying ("Stomp") || this.target.animation.IsPlaying ("RightFist") || this.target.animation.IsPlaying ("LeftJab")) {
				this.TakeDamage (1);
			}
		}
	}

	public void TakeDamage (int damage)
	{
		this.health = this.health - damage;
	}

	public void Main ()
	{
		this.gameObject.tag = "Roach";
		this.beginTarget = this.transform.position;
	}

	public Roach ()
	{
		health = 1;
	}
}

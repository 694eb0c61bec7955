/*
 * Runs a timed grenade. Awake arms pinTimer from pinTime and Update counts it down each frame.
 * When the timer reaches zero, Explode plays a random clip, bursts three child particle emitters,
 * and pushes and damages everything within radius. The grenade is then destroyed one second later.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Grenade : MonoBehaviour
{
	public float pinTime = 4f;
	private object pinTimer;
	public int damage = 10;
	public float radius = 20;

	public void Awake ()
	{
		this.pinTimer = this.pinTime;
	}

	public void Update ()
	{
		this.pinTimer = RuntimeServices.InvokeBinaryOperator ("op_Subtraction", this.pinTimer, Time.deltaTime);
		if (RuntimeServices.ToBool (RuntimeServices.InvokeBinaryOperator ("op_LessThanOrEqual", this.pinTimer, 0))) {
			this.Explode ();
		}
	}

	public void Explode ()
	{
		// Pushes the timer far above zero so Update does not call Explode again during the
		// one-second wait before destruction.
		this.pinTimer = 1000;
		UnityRuntimeServices.Invoke (this.GetComponent (typeof(AudioClipper)), "PlayRandom", new object[] {  }, typeof(MonoBehaviour));
		this.transform.Find ("flame").particleEmitter.Emit ();
		this.transform.Find ("burnflame").particleEmitter.Emit ();
		this.transform.Find ("sparks").particleEmitter.Emit ();
		// The mask keeps every layer except layer 2, so OverlapSphere skips colliders on that
		// layer.
		int ignoredLayer = 1 << 2;
		Collider[] colliders = Physics.OverlapSphere (this.transform.position, this.radius, ~ignoredLayer);
		for (int i = 0; i < colliders.Length; i++) {
			Collider hitCollider = colliders [i];
			if (hitCollider.rigidbody) {
				// Turning the grenade to face the collider makes its forward axis the push
				// direction. VelocityChange ignores mass, so scaling by mass makes heavier bodies
				// fly faster: mass 2 gives a 20 units/s change.
				this.transform.LookAt (hitCollider.transform);
				hitCollider.rigidbody.AddForce (10 * hitCollider.rigidbody.mass * this.transform.forward, ForceMode.VelocityChange);
			}

			// Damage goes to every collider in range, whether or not it has a rigidbody.
			hitCollider.gameObject.SendMessage ("TakeDamage", this.damage);
		}

		UnityEngine.Object.Destroy (this.gameObject, 1);
	}

	public void Main ()
	{
	}

	public Grenade ()
	{
		this.pinTime = 4f;
		this.damage = 10;
		this.radius = 20;
	}
}

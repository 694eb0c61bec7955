/*
 * Uses the same countdown and explosion sequence as Grenade, but the blast only affects colliders
 * tagged EnemyPolice. Each of those gets a far stronger push and the damage; every other collider
 * in the sphere is left untouched.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class GrenadeLV4 : MonoBehaviour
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
		// Keeps the timer well above zero so Update cannot trigger a second explosion before the
		// one-second destroy.
		this.pinTimer = 1000;
		UnityRuntimeServices.Invoke (this.GetComponent (typeof(AudioClipper)), "PlayRandom", new object[] {  }, typeof(MonoBehaviour));
		this.transform.Find ("flame").particleEmitter.Emit ();
		this.transform.Find ("burnflame").particleEmitter.Emit ();
		this.transform.Find ("sparks").particleEmitter.Emit ();
		// The mask covers every layer except layer 2.
		int ignoredLayer = 1 << 2;
		Collider[] colliders = Physics.OverlapSphere (this.transform.position, this.radius, ~ignoredLayer);
		for (int i = 0; i < colliders.Length; i++) {
			Collider hitCollider = colliders [i];
			if (hitCollider.gameObject.CompareTag ("EnemyPolice")) {
				this.transform.LookAt (hitCollider.transform);
				// With 500 × mass under VelocityChange, a mass-1 body gains 500 units/s along the
				// line from the grenade to it.
				hitCollider.rigidbody.AddForce (500 * hitCollider.rigidbody.mass * this.transform.forward, ForceMode.VelocityChange);
				hitCollider.gameObject.SendMessage ("TakeDamage", this.damage);
			}
		}

		UnityEngine.Object.Destroy (this.gameObject, 1);
	}

	public void Main ()
	{
	}

	public GrenadeLV4 ()
	{
		this.pinTime = 4f;
		this.damage = 10;
		this.radius = 20;
	}
}

/*
 * Switches a gas hazard on and off on a timer. Every interval seconds, Update flips the
 * DetractHealth component's enabled flag and the emit flag of the child Gas emitter, so the damage
 * and the visible gas change together.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
[RequireComponent (typeof(DetractHealth))]
public class GasEmitter : MonoBehaviour
{
	public float interval = 2f;
	private float theTime;

	public void Update ()
	{
		if (this.theTime <= 0f) {
			RuntimeServices.SetProperty (this.GetComponent ("DetractHealth"), "enabled", !RuntimeServices.ToBool (RuntimeServices.GetProperty (this.GetComponent ("DetractHealth"), "enabled")));
			this.transform.Find ("Gas").particleEmitter.emit = !this.transform.Find ("Gas").particleEmitter.emit;
			// With the default interval of 2, each on or off phase lasts about 2 seconds.
			this.theTime = this.interval;
		}

		this.theTime -= Time.deltaTime;
	}

	public void Main ()
	{
		this.theTime = this.interval;
	}

	public GasEmitter ()
	{
		this.interval = 2f;
	}
}

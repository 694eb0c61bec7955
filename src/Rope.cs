/*
 * Lets the player climb a rope. When the player enters the trigger, Update pins them to a stored
 * position. Each frame that position's height moves by the Vertical axis times climbSpeed, until
 * Jump releases the player.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class Rope : MonoBehaviour
{
	public Transform target;
	public bool targetLocked;
	public Vector3 targetPos;
	public float climbSpeed;

	public void Update ()
	{
		if (!this.target) {
			this.target = GameObject.FindWithTag ("Player").transform;
		}

		if (this.targetLocked) {
			// The step is per frame: climbSpeed 0.1 with full up input raises the player 0.1 each
			// frame.
			this.targetPos.y = this.targetPos.y + this.climbSpeed * Input.GetAxis ("Vertical");
			this.target.position = this.targetPos;
		}

		if (Input.GetButtonDown ("Jump")) {
			this.targetLocked = false;
		}
	}

	public void OnTriggerEnter (Collider col)
	{
		if (col.transform == this.target) {
			this.targetLocked = true;
			// x and z stay fixed at the entry point; afterward only y changes.
			this.targetPos = this.target.position;
		}
	}

	public void Main ()
	{
		RuntimeServices.SetProperty (this.collider, "isTrigger", true);
		this.gameObject.tag = "Rope";
	}

	public Rope ()
	{
		this.targetLocked = false;
	}
}

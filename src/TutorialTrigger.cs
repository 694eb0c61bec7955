/*
 * Sends tutorial text to the LevelController on the GameController-tagged object when the player
 * touches this object. Messages go out either one per touch, in order, or all in sequence through
 * the SendAll coroutine. In SendAll, each message shows for sendDelay seconds and is then cleared
 * with a single space. With destroyOnSent, the collider is removed after the first touch, and the
 * whole object once SendAll finishes.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class TutorialTrigger : MonoBehaviour
{
	public string[] messages;
	public float sendDelay = 3f;
	public bool destroyOnSent = true;
	public bool sendAllOnTrigger = true;
	/// <summary>
	/// Index of the next message, shared by one-at-a-time mode and SendAll.
	/// </summary>
	private int counter = 0;

	public void OnTriggerEnter (Collider col)
	{
		if (col.gameObject.CompareTag ("Player")) {
			if (!this.sendAllOnTrigger && this.counter < this.messages.Length) {
				// In one-at-a-time mode each touch sends the next message, until the last has been
				// sent.
				UnityRuntimeServices.Invoke (GameObject.FindWithTag ("GameController").GetComponent (typeof(LevelController)), "TriggerTutorial", new object[] { this.messages [RuntimeServices.NormalizeArrayIndex (this.messages, this.counter)] }, typeof(MonoBehaviour));
				this.counter++;
			} else if (this.sendAllOnTrigger) {
				this.StartCoroutine (this.SendAll ());
			}

			if (this.destroyOnSent) {
				// Removing the collider ends further touches, so with destroyOnSent set,
				// one-at-a-time mode sends just the first message.
				UnityEngine.Object.Destroy (this.collider);
			}
		}
	}

	/// <summary>
	/// Applies the same handling as OnTriggerEnter.
	/// </summary>
	public void OnColliderEnter (Collider col)
	{
		if (col.gameObject.CompareTag ("Player")) {
			if (!this.sendAllOnTrigger && this.counter < this.messages.Length) {
				UnityRuntimeServices.Invoke (GameObject.FindWithTag ("GameController").GetComponent (typeof(LevelController)), "TriggerTutorial", new object[] { this.messages [RuntimeServices.NormalizeArrayIndex (this.messages, this.counter)] }, typeof(MonoBehaviour));
				this.counter++;
			} else if (this.sendAllOnTrigger) {
				this.StartCoroutine (this.SendAll ());
			}

			if (this.destroyOnSent) {
				UnityEngine.Object.Destroy (this.collider);
			}
		}
	}

	public IEnumerator SendAll ()
	{
		// Restarting at 0 means SendAll always begins from the first message, whatever
		// one-at-a-time mode has already sent.
		this.counter = 0;
		while (this.counter < this.messages.Length) {
			UnityRuntimeServices.Invoke (GameObject.FindWithTag ("GameController").GetComponent (typeof(LevelController)), "TriggerTutorial", new object[] { this.messages [RuntimeServices.NormalizeArrayIndex (this.messages, this.counter)] }, typeof(MonoBehaviour));
			this.counter++;
			// For example, three messages with sendDelay 3 take 9 seconds, each one visible for 3
			// seconds before it is blanked.
			yield return new WaitForSeconds (this.sendDelay);
			UnityRuntimeServices.Invoke (GameObject.FindWithTag ("GameController").GetComponent (typeof(LevelController)), "TriggerTutorial", new object[] { " " }, typeof(MonoBehaviour));
		}

		if (this.destroyOnSent) {
			UnityEngine.Object.Destroy (this.gameObject);
		}
	}

	public void Main ()
	{
		// Puts the collider into trigger mode so touches arrive through OnTriggerEnter rather than
		// as physical collisions.
		RuntimeServices.SetProperty (this.collider, "isTrigger", true);
	}

	public TutorialTrigger ()
	{
		this.sendDelay = 3f;
		this.destroyOnSent = true;
		this.sendAllOnTrigger = true;
		this.counter = 0;
	}
}

/*
 * Runs a spinning pickup. Update labels the attached TriggerText from theType and value and spins
 * the object by axis. Once the player touches it, by collision or trigger, Update slides it along
 * direction. When pickupTime seconds have passed after the touch, the object is destroyed.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
[AddComponentMenu ("Pickups/Powerup")]
public class Powerup : MonoBehaviour
{
	/// <summary>
	/// Holds a boxed flag that stays unset until a player touch stores true.
	/// </summary>
	private object playerCollided;
	private float animationTime = 0f;
	public int value = 5;
	/// <summary>
	/// Degrees per second for Rotate: (100,0,0) turns about 100 degrees a second around local x.
	/// </summary>
	public Vector3 axis = new Vector3 (100, 0, 0);
	/// <summary>
	/// Local units per second after pickup. Over the default 2 seconds this moves the object about
	/// 20 units along x.
	/// </summary>
	public Vector3 direction = new Vector3 (10, 0, 0);
	public int pickupTime = 2;
	public PowerType theType = PowerType.Cheese;

	public void Reset ()
	{
		// Unity calls Reset when the component is added or reset in the editor, so the Powerup tag
		// is applied there.
		this.gameObject.tag = "Powerup";
	}

	public void Update ()
	{
		// The label is rebuilt every frame, so changes to theType or value at runtime show up at
		// once.
		var triggerText = GetComponent(typeof(TriggerText)) as TriggerText;

		if (triggerText) {
			switch (theType) {
			case PowerType.Cheese:
				triggerText.pText = "Health +" + this.value;
				break;
			case PowerType.Chuck:
				// Chuck shows an empty label.
				triggerText.pText = string.Empty;
				break;
			case PowerType.GunPower:
				triggerText.pText = "Gun Power +" + this.value;
				break;
			case PowerType.Grenades:
				triggerText.pText = "Grenades +" + this.value;
				break;
			case PowerType.Key:
				triggerText.pText = "Key";
				break;
			case PowerType.Card:
				triggerText.pText = "Keycard";
				break;
			case PowerType.Cash:
				triggerText.pText = "Cash";
				break;
			case PowerType.RottenCheese:
				triggerText.pText = "Rotten Cheese -" + this.value;
				break;
			case PowerType.Poison:
				triggerText.pText = "Poision -" + this.value;
				break;	
			}
		}
		this.transform.Rotate (this.axis * Time.deltaTime);
		// The check runs before this frame's time is added, so destruction comes one frame after
		// animationTime reaches pickupTime. With pickupTime 2 and 0.5-second frames, the object
		// goes on the fifth frame after the touch.
		if (this.animationTime >= this.pickupTime) {
			UnityEngine.Object.Destroy (this.gameObject);
		}

		if (RuntimeServices.EqualityOperator (this.playerCollided, true)) {
			this.transform.Translate (this.direction * Time.deltaTime);
			this.animationTime += Time.deltaTime;
		}
	}

	public void OnCollisionEnter (Collision collision)
	{
		if (RuntimeServices.EqualityOperator (RuntimeServices.GetProperty (collision.gameObject, "tag"), "Player")) {
			this.playerCollided = true;
		}
	}

	public void OnTriggerEnter (Collider other)
	{
		if (other.gameObject.tag == "Player") {
			this.playerCollided = true;
		}
	}

	public void Main ()
	{
	}

	public Powerup ()
	{
		pickupTime = 2;
		theType = PowerType.Cheese;
	}
}

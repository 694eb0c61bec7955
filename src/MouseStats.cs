using UnityEngine;

/// <summary>
/// The player's health, items and weapon state. Takes damage, dies, and picks up the powerups it
/// touches.
/// </summary>
[System.Serializable]
public class MouseStats : MonoBehaviour {

	public int health = 100;
	public int grenades = 0;
	public int keys = 0;
	public int cards = 0;
	public int cash = 0;
	public bool isChuck = false;
	public string currentWeapon = "Hands";
	public string gunMode = "Gun";
	public int hitPower = 10;
	public float machineGunDamage = 5;
	private float damageTaken = 0;
	private bool dead = false;

	public void TakeDamage(float damage) {
		// Fractions add up, so damage scaled by deltaTime takes a whole point each time it mounts to
		// one.
		damageTaken += damage;
		health -= (int)damageTaken;
		damageTaken -= (int)damageTaken;
		if (health <= 0 && !dead) {
			// The controller keeps the carried items and brings a new player at Respawn.
			dead = true;
			((LevelController)GameObject.FindWithTag("GameController").GetComponent(typeof(LevelController))).PlayerDied();
			Destroy(gameObject);
		}
	}

	public void OnCollisionEnter(Collision col) {
		PickUp(col.gameObject);
	}

	public void OnTriggerEnter(Collider col) {
		PickUp(col.gameObject);
	}

	public void PickUp(GameObject item) {
		if (!item.CompareTag("Powerup")) {
			return;
		}
		var powerup = (Powerup)item.GetComponent(typeof(Powerup));
		switch (powerup.theType) {
		case PowerType.Cheese:
			health += powerup.value;
			break;
		case PowerType.Chuck:
			isChuck = true;
			break;
		case PowerType.GunPower:
			((Handgun)transform.Find("Gun").GetComponent(typeof(Handgun))).gunPower += powerup.value;
			break;
		case PowerType.Grenades:
			grenades += powerup.value;
			break;
		case PowerType.Key:
			keys += 1;
			break;
		case PowerType.Card:
			cards += 1;
			break;
		case PowerType.Cash:
			cash += 1;
			break;
		case PowerType.RottenCheese:
		case PowerType.Poison:
			TakeDamage(powerup.value);
			break;
		}
	}

	public void Main() {
	}
}

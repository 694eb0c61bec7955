/*
 * Reads button presses each frame against the MouseStats on the same object. Fire2 cycles Hands,
 * Handgun, Cash and Fire3 cycles Gun, Grapple, Grenade, with any other value going back to the
 * first. Both are handled before Fire1, so a switch pressed in the same frame already applies. The
 * two queries at the end answer from tagged objects and the Run button.
 */
using UnityEngine;

/// <summary>
/// Turns the player's buttons into weapon use: Fire2 switches weapons, Fire3 the handgun's mode, and
/// Fire1 uses what is in hand.
/// </summary>
[System.Serializable]
public class MouseController : MonoBehaviour {

	public float bribeRange = 5;

	public void Update() {
		var stats = (MouseStats)GetComponent(typeof(MouseStats));
		// Looked up every frame; the object needs a child named Gun with a Handgun, as the host's
		// Player has.
		var gun = (Handgun)transform.Find("Gun").GetComponent(typeof(Handgun));
		if (Input.GetButtonDown("Fire2")) {
			if (stats.currentWeapon == "Hands") {
				stats.currentWeapon = "Handgun";
			} else if (stats.currentWeapon == "Handgun") {
				stats.currentWeapon = "Cash";
			} else {
				stats.currentWeapon = "Hands";
			}
		}
		if (Input.GetButtonDown("Fire3")) {
			if (stats.gunMode == "Gun") {
				stats.gunMode = "Grapple";
			} else if (stats.gunMode == "Grapple") {
				stats.gunMode = "Grenade";
			} else {
				stats.gunMode = "Gun";
			}
		}
		if (Input.GetButtonDown("Fire1")) {
			if (stats.currentWeapon == "Handgun") {
				if (stats.gunMode == "Gun") {
					gun.Fire();
				} else if (stats.gunMode == "Grapple") {
					gun.FireGrapple();
				} else if (stats.grenades > 0) {
					gun.FireGrenade();
				}
			} else if (stats.currentWeapon == "Cash" && stats.cash > 0) {
				// Cash pays the nearest officer within bribeRange, who then changes side.
				GameObject closest = null;
				foreach (GameObject officer in GameObject.FindGameObjectsWithTag("EnemyPolice")) {
					float distance = Vector3.Distance(transform.position, officer.transform.position);
					// !closest is true while no officer is chosen yet. Only a strictly nearer
					// officer replaces the current one, so on a tie the first found is kept, and
					// each press pays one officer.
					if (distance <= bribeRange && (!closest || distance < Vector3.Distance(transform.position, closest.transform.position))) {
						closest = officer;
					}
				}
				if (closest) {
					((PoliceAI)closest.GetComponent(typeof(PoliceAI))).paid = true;
					stats.cash -= 1;
				}
			}
		}
	}

	public bool InRangeOfRoach(float range) {
		foreach (GameObject roach in GameObject.FindGameObjectsWithTag("Roach")) {
			if (Vector3.Distance(transform.position, roach.transform.position) < range) {
				return true;
			}
		}
		return false;
	}

	public bool Running() {
		return Input.GetButton("Run") && Input.GetAxis("Vertical") > 0;
	}

	public void Main() {
	}
}

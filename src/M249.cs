using UnityEngine;

[System.Serializable]
public class M249 : MonoBehaviour {

	public  GameObject police;
	public  float range;
	public  float power;
	public  float speed;
	public  float fireRate;
	public  bool playerLocked;
	public  float radius;
	private float shotTime ;
	
	public M249() {
		range = 60;
		power = 20;
		speed = 2.0f;
		fireRate = 0.1f;
		playerLocked = false;
		radius = 85;
		shotTime = 0.0f;
	}
		
	public void Update () {
	
		//Enable the gun camera when locked, set player weapon to "Hands"
		transform.Find("Camera").gameObject.active = playerLocked;
		// While locked, the player is pinned 2 units behind the gun and left with empty hands, so
		// it cannot use its own weapon.
		if (playerLocked) {
			GameObject.FindWithTag("Player").transform.position = transform.position - transform.forward * 2;
			((MouseStats)GameObject.FindWithTag("Player").GetComponent(typeof(MouseStats))).currentWeapon = "Hands";
		}
		//Disable mouse
		var mouse = (MouseLook)GetComponent(typeof(MouseLook));
		mouse.enabled = playerLocked;
		if (police) {
			//If PC is alive, have PC control M249
			police.transform.position = transform.position - transform.forward * 3;
			if (PlayerInView() == true) {
				var direction = Quaternion.LookRotation(GameObject.FindWithTag("Player").transform.position - (transform.position));
			
				// Turns toward the player gradually; speed 2 closes about 2 x deltaTime of the gap
				// per frame.
				transform.rotation = Quaternion.Slerp(transform.rotation, direction, Time.deltaTime * speed);
			
				Fire();
			}
			
		} else if (playerLocked) {
			//PC is dead. Have player control M249 
			if (Input.GetButton("Jump"))
				playerLocked = false;
			if (Input.GetButton("Fire1"))
				Fire();
		}
	}
	
	public void Fire() {
		// With fireRate 0.1, at most one shot per 0.1 s, so about 10 per second.
		if (Time.time > shotTime) {
			//Play sounds
			if (audio)
				audio.Play();
			//reset shot time
			shotTime = Time.time + fireRate;
			
			//Ignore Layer 2 (Ignore Raycast)
			int bitmask;
			bitmask = 1 << 2;
			// All layers except layer 2, the Ignore Raycast layer.
			bitmask = ~bitmask;
				
			RaycastHit hit;
			if (Physics.Raycast(transform.position, transform.forward, out hit, range, bitmask)) {
				//Damage
				hit.transform.gameObject.SendMessage("TakeDamage", power, SendMessageOptions.DontRequireReceiver);
				if (hit.rigidbody) {
					// Scaling by mass gives every body the same velocity change: power 20 gives a
					// force of 200 x mass.
					hit.rigidbody.AddForce(transform.forward * power * 10 * hit.rigidbody.mass);
				}
				Debug.DrawLine (transform.position, hit.point, Color.white);
			}
		}
	}
	
	public bool PlayerInView() {
		var player = GameObject.FindWithTag("Player").transform;
		if (player) {
			
			var vecToPlayer = player.position - transform.position;
		
			RaycastHit hit;
			
			//Cast a line from the M249 cannon toward the player
			//Ignore Layer 2 (Ignore Raycast)
			int bitmask;
			bitmask = 1 << 2;
			bitmask = ~bitmask;
			// The ray stops at the player's distance, so only obstacles between the gun and the
			// player can block it.
			if (Physics.Raycast(transform.position, vecToPlayer, out hit, vecToPlayer.magnitude, bitmask)) {
				Debug.DrawLine (transform.position, hit.point, Color.black);
				//If player is infront of the sentry gun
				if (hit.transform.IsChildOf(player)) {
					Debug.DrawLine (transform.position, hit.point, Color.red);
					var angle = Vector3.Angle(transform.TransformDirection(Vector3.forward), vecToPlayer);
					//If the player is within our viewing area
					if (angle < radius) {
						Debug.DrawLine (transform.position, hit.point, Color.yellow);
						//If the player is close enough, fire
						if (vecToPlayer.magnitude < range) {
							Debug.DrawLine (transform.position, hit.point, Color.green);
							return true;
						} 
					}
				}
			} 
		}
		return false;
	}
	
	public void OnCollisionEnter(Collision col) {
		//Hot wire attempt
		if (col.gameObject.CompareTag("Player") && !police) {
			playerLocked = true;
		}
	}
	
	public void Main() {}
}

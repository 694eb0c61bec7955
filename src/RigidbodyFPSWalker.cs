using UnityEngine;

/// <summary>
/// Walks the player's rigidbody from the movement axes, runs while Run is held, jumps when grounded,
/// and leaves the player to the rope while it climbs.
/// </summary>
[System.Serializable]
[RequireComponent(typeof(Rigidbody))]
public class RigidbodyFPSWalker : MonoBehaviour {

	public float speed = 6.0f;
	public float runSpeed = 12.0f;
	public float jumpSpeed = 6.0f;
	public bool isClimbing = false;
	// From the player's centre to just below its feet.
	public float groundDistance = 1.1f;
	private bool grounded = false;

	public void FixedUpdate() {
		// Asked of the ground itself, so a kinematic or trigger body (crouching, pulled by the hook)
		// still knows that it stands; the answer holds for this step, as the body stood before it moved.
		RaycastHit hit = default(RaycastHit);
		grounded = Physics.Raycast(transform.position, -Vector3.up, out hit, groundDistance);
		if (isClimbing) {
			// The rope moves the player, so no speed builds up while climbing.
			rigidbody.velocity = Vector3.zero;
		} else {
			Vector3 targetVelocity = transform.TransformDirection(new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical")));
			targetVelocity = targetVelocity * (Input.GetButton("Run") ? runSpeed : speed);
			Vector3 velocityChange = targetVelocity - rigidbody.velocity;
			velocityChange.y = 0;
			rigidbody.AddForce(velocityChange, ForceMode.VelocityChange);
			if (grounded && Input.GetButton("Jump")) {
				Vector3 velocity = rigidbody.velocity;
				velocity.y = jumpSpeed;
				rigidbody.velocity = velocity;
			}
		}
	}

	public void Update() {
		if (Input.GetButtonDown("Jump")) {
			isClimbing = false;
		}
	}

	public void OnTriggerEnter(Collider col) {
		if (col.gameObject.CompareTag("Rope")) {
			isClimbing = true;
		}
	}

	public bool Grounded() {
		return grounded;
	}

	public void Main() {
	}
}

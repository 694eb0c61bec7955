/*
 * Drives the player's Animation component from input and from state read off MouseStats,
 * RigidbodyFPSWalker and MouseController. Awake sets each clip's layer, speed and wrap mode, so
 * attacks and draw or sheath (layer 2) and jump or land (layer 10) play over walking clips (layer
 * 0) and idle stances (layer -1). Update chooses walking, idle, attack and weapon-switch clips
 * when grounded, a climb clip when climbing, and tilts the camera with mouse Y while the handgun
 * is out. LateUpdate then poses spine, arm and gun bones over the sampled animation, and
 * OnCollisionEnter plays Land after an airborne frame flagged in Update.
 */
using System;
using UnityEngine;

[Serializable]
[AddComponentMenu("Mouse/Mouse Animation")]
public class MouseAnimation : MonoBehaviour
{
	public int walkSpeed = 1;

	public int runSpeed = 1;

	public float comboTime = 0.5f;

	/// <summary>
	/// Starting at -1 puts the first press outside the combo window, so it always plays the opening
	/// strike.
	/// </summary>
	private float comboTimer = -1f;

	public bool shouldAnimate = true;

	private bool shouldLand = false;

	private string idleStance = "Ready";

	/// <summary>
	/// Arm pitch in degrees; LateUpdate turns the gun by armRot + 90, so at -90 the gun starts
	/// level.
	/// </summary>
	private float armRot = -90f;

	public float camHeight;

	public float aimSensitivity = 2f;

	public float stepTime = 0.3f;

	private RigidbodyFPSWalker walker;

	/// <summary>
	/// Weapon whose draw or sheath clip was last played; starting at "Hands" means no clip plays
	/// for the starting hands.
	/// </summary>
	private string weaponAnimVar = "Hands";

	/// <summary>
	/// Working camera height moved by mouse Y; it is reset to camHeight whenever the handgun is not
	/// out.
	/// </summary>
	private float pcamHeight;

	public virtual void Awake()
	{
		// Needs an object tagged MainCamera with a SmoothFollow when Awake runs.
		camHeight = ((SmoothFollow)GameObject.FindWithTag("MainCamera").GetComponent(typeof(SmoothFollow))).height;
		pcamHeight = camHeight;
		walker = (RigidbodyFPSWalker)GetComponent(typeof(RigidbodyFPSWalker));
		// Loop is the default; one-shot and held clips override it below.
		animation.wrapMode = WrapMode.Loop;
		animation["Run"].layer = 0;
		animation["Run"].speed = 1.25f;
		animation["RightStep"].layer = 0;
		animation["LeftStep"].layer = 0;
		animation["Walk"].layer = 0;
		animation["Walk"].speed = 1.25f;
		animation["Climb"].layer = 0;
		animation["Climb"].speed = 0.4f;
		animation["Idle"].layer = -1;
		animation["Ready"].layer = -1;
		animation["ChuckReady"].layer = -1;
		animation["Crouch"].layer = -1;
		// ClampForever holds the last frame for as long as the crouch is kept.
		animation["Crouch"].wrapMode = WrapMode.ClampForever;
		animation["ReadyGun"].layer = 0;
		animation["Jump"].wrapMode = WrapMode.ClampForever;
		animation["Land"].wrapMode = WrapMode.ClampForever;
		animation["Jump"].layer = 10;
		animation["Land"].layer = 10;
		animation["LeftJab"].layer = 2;
		animation["LeftJab"].speed = 1.25f;
		animation["LeftJab"].wrapMode = WrapMode.Once;
		animation["RHKick1"].layer = 2;
		animation["RHKick1"].speed = 2f;
		animation["RHKick1"].wrapMode = WrapMode.Once;
		animation["RHKick2"].layer = 2;
		animation["RHKick2"].speed = 2f;
		animation["RHKick2"].wrapMode = WrapMode.Once;
		animation["RightFist"].layer = 2;
		animation["RightFist"].speed = 1.25f;
		animation["RightFist"].wrapMode = WrapMode.Once;
		animation["Stomp"].layer = 2;
		animation["Stomp"].speed = 1.25f;
		animation["Stomp"].wrapMode = WrapMode.Once;
		animation["Fire"].layer = 2;
		animation["Fire"].wrapMode = WrapMode.Once;
		animation["Draw"].wrapMode = WrapMode.Once;
		animation["Draw"].layer = 2;
		animation["Sheath"].wrapMode = WrapMode.Once;
		animation["Sheath"].layer = 2;
		// Nothing plays until Update picks a clip.
		animation.Stop();
	}

	public virtual void Update()
	{
		// Clips are stopped, but the rest of Update still runs this frame.
		if (((MouseStats)GetComponent(typeof(MouseStats))).health <= 0)
		{
			animation.Stop();
		}
		// Same input feeds both: with sensitivity 2 and mouse Y of 1, armRot drops 2 degrees and
		// the camera height drops 0.2.
		armRot -= Input.GetAxis("Mouse Y") * aimSensitivity;
		pcamHeight -= Input.GetAxis("Mouse Y") * aimSensitivity / 10f;
		if (((MouseStats)GetComponent(typeof(MouseStats))).currentWeapon != "Handgun")
		{
			pcamHeight = camHeight;
		}
		((SmoothFollow)GameObject.FindWithTag("MainCamera").GetComponent(typeof(SmoothFollow))).height = pcamHeight;
		if (shouldAnimate)
		{
			if (walker.Grounded() && !walker.isClimbing)
			{
				// Only forward input walks or runs; backward input with no sideways input reaches
				// the idle branch.
				if (Input.GetAxis("Vertical") > 0f)
				{
					if (Input.GetButton("Run"))
					{
						animation.CrossFade("Run");
						stepTime = 0.2f;
						animation.Blend("Land", 0f);
					}
					else
					{
						stepTime = 0.3f;
						animation.CrossFade("Walk");
						animation.Blend("Land", 0f);
					}
				}
				else if (Input.GetAxis("Horizontal") > 0f)
				{
					if (!((RigidbodyFPSWalker)GetComponent("RigidbodyFPSWalker")).isClimbing)
					{
						animation.CrossFade("RightStep");
					}
				}
				else if (Input.GetAxis("Horizontal") < 0f)
				{
					if (!((RigidbodyFPSWalker)GetComponent("RigidbodyFPSWalker")).isClimbing)
					{
						animation.CrossFade("LeftStep");
					}
				}
				else
				{
					// Draw is left to finish before an idle stance takes over.
					if (!animation.IsPlaying("Draw"))
					{
						if (!((MouseStats)GetComponent("MouseStats")).isChuck || ((MouseStats)GetComponent("MouseStats")).currentWeapon == "Handgun")
						{
							animation.CrossFade("Ready");
						}
						else
						{
							animation.Play("ChuckReady");
						}
					}
					// ReadyGun holds the gun pose while idle and fades out over 0.3 s when Run is
					// held.
					if (((MouseStats)GetComponent(typeof(MouseStats))).currentWeapon == "Handgun" && !Input.GetButton("Run"))
					{
						animation.Play("ReadyGun");
					}
					else
					{
						animation.Blend("ReadyGun", 0f, 0.3f);
					}
					// Crouching makes the collider a trigger and the body kinematic; releasing
					// restores both each idle frame.
					if (Input.GetButton("Crouch"))
					{
						animation.CrossFade("Crouch");
						collider.isTrigger = true;
						rigidbody.isKinematic = true;
					}
					else
					{
						collider.isTrigger = false;
						rigidbody.isKinematic = false;
					}
					// Fades walking clips to zero weight over 0.3 s so the idle stance is not
					// mixed with them.
					animation.Blend("Walk", 0f, 0.3f);
					animation.Blend("Run", 0f, 0.3f);
					animation.Blend("Run", 0f, 0.3f);
					animation.Blend("RightStep", 0f, 0.3f);
					animation.Blend("LeftStep", 0f, 0.3f);
					animation.Blend("Climb", 0f, 0.3f);
				}
				if (Input.GetButton("Jump"))
				{
					animation.CrossFade("Jump");
				}
				if (Input.GetButtonDown("Fire1"))
				{
					// Within range 10 of a roach, the press becomes a stomp with bare hands, or
					// does nothing with a gun.
					if (!((MouseController)GetComponent("MouseController")).InRangeOfRoach(10))
					{
						if (((MouseStats)GetComponent(typeof(MouseStats))).currentWeapon == "Hands")
						{
							// The timer marks the opener only: opener at 3.0 s, press at 3.3 s
							// gives 0.3 ≤ 0.5, so the follow-up is queued after the current clip.
							if (Time.time - comboTimer > comboTime)
							{
								if (!((MouseStats)GetComponent("MouseStats")).isChuck)
								{
									animation.Play("LeftJab");
								}
								else
								{
									animation.Play("RHKick1");
								}
								comboTimer = Time.time;
							}
							else if (!((MouseStats)GetComponent("MouseStats")).isChuck)
							{
								animation.PlayQueued("RightFist");
							}
							else
							{
								animation.PlayQueued("RHKick2");
							}
						}
						else if (((MouseStats)GetComponent(typeof(MouseStats))).currentWeapon == "Handgun")
						{
							animation.Play("Fire");
						}
					}
					else if (((MouseStats)GetComponent("MouseStats")).currentWeapon == "Hands")
					{
						animation.Play("Stomp");
						animation.Blend("RightFist", 0f, 0.1f);
						animation.Blend("LeftJab", 0f, 0.1f);
					}
				}
				// A weapon change is seen as a mismatch with weaponAnimVar; it plays Sheath or
				// Draw once and records the new weapon.
				if (((MouseStats)GetComponent(typeof(MouseStats))).currentWeapon != weaponAnimVar)
				{
					MonoBehaviour.print("MouseAnimation caught weapon down");
					if (((MouseStats)GetComponent(typeof(MouseStats))).currentWeapon == "Hands")
					{
						animation.Play("Sheath");
						weaponAnimVar = "Hands";
					}
					else if (((MouseStats)GetComponent(typeof(MouseStats))).currentWeapon == "Handgun")
					{
						animation.Play("Draw");
						weaponAnimVar = "Handgun";
					}
				}
			}
			else if (walker.isClimbing)
			{
				if (Input.GetAxis("Vertical") > 0f)
				{
					animation.CrossFade("Climb");
					animation.Blend("Run", 0f, 0.3f);
					animation.Blend("Walk", 0f, 0.3f);
				}
				else
				{
					animation.Blend("Climb", 0f, 0.3f);
				}
			}
		}
		else
		{
			animation.Stop();
		}
		// Raised on any airborne frame and consumed by the next collision.
		if (!walker.Grounded())
		{
			shouldLand = true;
		}
	}

	public virtual void LateUpdate()
	{
		// Runs after animation is sampled, so these bone changes overwrite that frame's pose.
		if (((MouseStats)GetComponent(typeof(MouseStats))).currentWeapon == "Handgun")
		{
			if (((MouseController)GetComponent(typeof(MouseController))).Running())
			{
				transform.Find("Gun").position = transform.Find("Root/Spine/MidSpine/R_Arm/R_Elbow/R_Hand").position;
			}
			else
			{
				// Zeroes the y component of the spine's sampled rotation quaternion.
				Quaternion localRotation = transform.Find("Root/Spine/MidSpine").localRotation;
				localRotation.y = 0f;
				transform.Find("Root/Spine/MidSpine").localRotation = localRotation;
				// Arm and gun are reset and then pitched by armRot, so the aim follows mouse Y
				// only.
				transform.Find("Root/Spine/MidSpine/R_Arm").localRotation = Quaternion.identity;
				transform.Find("Root/Spine/MidSpine/R_Arm").Rotate(Vector3.right, armRot);
				transform.Find("Gun").rotation = Quaternion.identity;
				transform.Find("Gun").Rotate(Vector3.right, armRot + 90f);
				transform.Find("Gun").position = transform.Find("Root/Spine/MidSpine/R_Arm/R_Elbow/R_Hand/R_Finger").position;
			}
		}
	}

	public virtual void OnCollisionEnter(Collision collision)
	{
		if (shouldLand)
		{
			// The first collision after being airborne plays Land; every collision clears the
			// flag.
			animation.CrossFade("Land");
		}
		shouldLand = false;
	}

	public virtual void Main()
	{
		Screen.lockCursor = true;
	}
}

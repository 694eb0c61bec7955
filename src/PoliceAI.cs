/*
 * Runs one police officer each frame: choosing a target, waking on sight or damage, firing raycast
 * shots, patrolling waypoints, and swapping in a ragdoll clone on death. p_alertPause is the alert
 * timer. Seeing the target or taking damage resets it to alertPause, paid officers hold it at 10,
 * and while it is positive the officer faces and shoots at target instead of patrolling. pursue,
 * rolled once in Awake, decides whether an alert officer walks toward a target that is out of
 * range. PoliceAnimation reads dead, sleep, hit, isMoving and isFiring.
 */
using System;
using UnityEngine;
using System.Collections;
using Boo.Lang.Runtime;

[Serializable]
[AddComponentMenu("Police/Police AI")]
public class PoliceAI : MonoBehaviour
{
	public Transform[] targets;
	public Transform target;
	public int moveSpeed = 5;
	public int health = 25;
	public int pauseTime = 5;
	public int killPause = 5;
	public int alertPause = 5;
	public float visibleRange = 60F;
	public float range = 20.0F;
	public ParticleEmitter particles;
	public ParticleEmitter sparks;
	public float fireRate = 1.0F;
	public bool dead = false;
	public GameObject deadClone;
	/// <summary>
	/// Only the inspector value sets the first crouch roll interval; later intervals are 4 seconds.
	/// </summary>
	public float crouchTime = 4;
	public bool crouch = false;
	public bool crouching = false;
	public bool sleep = false;
	public float hitTime = 4;
	public float hitTimer = 0;
	public bool hit = false;
	/// <summary>
	/// Paid officers take the PaidPolice tag and hunt EnemyPolice officers instead of the player.
	/// </summary>
	public bool paid = false;
	public AudioClip damageSound;
	public AudioClip gunSound;
	private float nextShotTime = 0.0F;
	private bool isAlert = false;
	private int activeTarget = 0;
	public float p_alertPause;
	private float p_pauseTime;
	private bool moving = false;
	private bool firing = false;
	private bool pursue = false;

	public void Awake()
	{
		sparks.emit = false;
		SetRagdoll(false);
		target = GameObject.FindWithTag("Player").transform;
		
		if (particles) {
			particles.emit = false;
		}
		
		pursue = UnityEngine.Random.value > 0.5F;
	}
	
	public void SetRagdoll(bool ragdoll)
	{
		// The search also returns this object's own Rigidbody, so the two lines after the loop
		// must come last to give the root the opposite setting from the limbs.
		var comps = gameObject.GetComponentsInChildren(typeof(Rigidbody));
		
		foreach(Rigidbody comp in comps) {
			comp.isKinematic = !ragdoll;
			RuntimeServices.SetProperty(comp.collider, "isTrigger", !ragdoll);
		}
		
		rigidbody.isKinematic = ragdoll;
		RuntimeServices.SetProperty(collider, "isTrigger", ragdoll);
	}
	
	public void Update()
	{
		if(!dead) {
			crouchTime -= Time.deltaTime;
			// Every 4 seconds the officer rolls a 50% chance to crouch while firing; BlackPolice
			// never crouches.
			if(crouchTime <= 0) {
				crouchTime = 4;
				crouch = UnityEngine.Random.value < 0.5F;
				if((gameObject.name) == "BlackPolice") {
					crouch = false;
				}
			}
			
			// With the Root child's renderer switched off, AI and animation are skipped, but the
			// health check below still runs.
			if(transform.Find("Root").GetComponent<Renderer>().enabled == false) {
				GetComponent<PoliceAnimation>().enabled = false;
				animation.Stop();
			} else {
				GetComponent<PoliceAnimation>().enabled = true;
				gameObject.tag = !paid ? "EnemyPolice" : "PaidPolice";
				
				if(GameObject.FindWithTag("Player") && !paid) {
					var playerTrans = GameObject.FindWithTag("Player").transform;
					Transform closestTrans = null;
					
					if(GameObject.FindWithTag("PaidPolice")) {
						// Unpaid officers target the nearer of the player and the closest paid
						// officer; with the player 10 away and the paid officer 6 away, the paid
						// officer is chosen, and a tie also goes to the paid officer.
						closestTrans = FindClosestWithTag("PaidPolice").transform;
						if(Vector3.Distance(transform.position,playerTrans.position) < Vector3.Distance(transform.position,closestTrans.position)) {
							target = playerTrans;
						} else {
							target = closestTrans;
						}
					} else {
						target = GameObject.FindWithTag("Player").transform;
					}
				} else if (paid) {
					// Paid officers stay permanently alert while an enemy officer remains, since this
					// is refreshed every frame; with none left they have no target and stand down.
					p_alertPause = 10;
					if(GameObject.FindWithTag("EnemyPolice")) {
						target = FindClosestWithTag("EnemyPolice").transform;
					} else {
						target = null;
						p_alertPause = 0;
					}
				}
				
				// PlayerInView returns false while asleep, so only damage or a paid alert can wake
				// a sleeping officer.
				if(p_alertPause > 0) {
					sleep = false;
				}
				
				if(PlayerInView()) {
					p_alertPause = alertPause;
				}
				
				// Pursuers turn toward the target only horizontally, shoot when in range and
				// otherwise walk forward, and only this branch counts the alert timer down.
				if(p_alertPause > 0 && pursue) {
					LookAtTarget(target);
					if(PlayerInRange()) {
						firing = true;
						crouching = crouch;
						moving = false;
						// One shot per fireRate seconds.
						if(Time.time > nextShotTime) {
							nextShotTime = Time.time + fireRate;
							Fire();
						}
					} else if(!PlayerInRange()) {
						transform.Translate(new Vector3(0,0,moveSpeed*Time.deltaTime));
						firing = false;
						moving = true;
					}
					p_alertPause -= Time.deltaTime;
				} else if (p_alertPause > 0) {
					transform.LookAt(target);
					if(PlayerInRange()) {
						crouching = crouch;
						firing = true;
						moving = false;
						if(Time.time > nextShotTime) {
							nextShotTime = Time.time + fireRate;
							Fire();
						}
					}
				} else if(targets.Length > 0) {
					if(p_pauseTime > 0) {
						moving = false;
						p_pauseTime -= Time.deltaTime;
					} else {
						moving = true;
						if(Vector3.Distance(transform.position,targets[RuntimeServices.NormalizeArrayIndex(targets, activeTarget)].transform.position) < 2) {
							p_pauseTime = pauseTime;
							activeTarget = activeTarget + 1;
							if(activeTarget > targets.Length-1) {
								activeTarget = 0;
							}
						}
						LookAtTarget(targets[RuntimeServices.NormalizeArrayIndex(targets, activeTarget)]);
						transform.Translate(new Vector3(0,0,moveSpeed*Time.deltaTime));
					}
				}
			}
		}
		
		// This check sits outside the !dead block, so it also runs while the AI is skipped.
		if(health <= 0) {
			SetRagdoll(true);
			dead = true;
			UnityEngine.Object.Instantiate(deadClone,transform.position,transform.rotation);
			UnityEngine.Object.Destroy(gameObject);
		}
	}
	
	public void OnCollisionEnter(Collision collision)
	{
		// A punch counts only while Fire1 is held as the fist touches, and it deals
		// MouseStats.hitPower.
		if(RuntimeServices.EqualityOperator (RuntimeServices.GetProperty(collision.gameObject, "tag"), "MouseFist") && Input.GetButton("Fire1")) {
			TakeDamage(RuntimeServices.UnboxInt32(RuntimeServices.GetProperty(GameObject.FindWithTag("Player").GetComponent("MouseStats"), "hitPower")));
		}
	}

	public bool isMoving()
	{
		return moving;
	}

	public bool isFiring()
	{
		return firing;
	}
	
	public bool isDead()
	{
		return false;
	}
	
	public void TakeDamage(int damage) {
		if(audio && damageSound) {
			audio.volume = 2;
			audio.clip = damageSound;
			audio.Play();
		}
		
		// The hit animation flag can start at most once per hitTime seconds, while health and
		// alert update on every call.
		if(Time.time > hitTimer) {
			hitTimer = Time.time + hitTime;
			hit = true;
			StartCoroutine_Auto(ResetHit());
		}
		
		health = health - damage;
		p_alertPause = alertPause;
	}
	
	public IEnumerator ResetHit()
	{
		yield return new WaitForSeconds(animation["Hit"].length);
		hit = false;
	}
	
	public void LookAtTarget(Transform tar)
	{
		Vector3 tarPos = tar.position;
		tarPos.y = transform.position.y;
		transform.LookAt(tarPos);
	}
	
	public void Die()
	{
	}
	
	public bool PlayerInView()
	{
		// Sight needs the first ray hit, on any layer but 2, to be part of target, within 90
		// degrees of forward and closer than visibleRange.
		if(target && !sleep) {
			Vector3 dirToTarget = target.position - transform.position;
			RaycastHit hit; 
			hit = new RaycastHit();
			
			int layerMask = 1 << 2;
			layerMask = ~layerMask;
			
			if(Physics.Raycast(transform.position, dirToTarget, out hit, dirToTarget.magnitude, layerMask) && hit.transform.IsChildOf(target))  {
				float angleToTarget = Vector3.Angle(transform.TransformDirection(Vector3.forward), dirToTarget);
				if(angleToTarget < 90 && dirToTarget.magnitude < visibleRange) {
					return true;
				}
			}
		}
		
		return false;
	}
	
	public bool PlayerInRange()
	{
		bool inRange = false;
		
		if(PlayerInView()) {
			if(Vector3.Distance(transform.position, target.position) < range) {
				inRange = true;
			} else {
				inRange = false;
			}
		}
		
		return inRange;
	}
	
	public void Fire()
	{
		if(audio && gunSound) {
			audio.volume = 1;
			audio.clip = gunSound;
			audio.Play();
		}
		
		sparks.Emit();
		
		Vector3 tarPos = target.position;
		// Adds 0 to 1 unit on each axis as aim scatter.
		tarPos.x = tarPos.x + UnityEngine.Random.value;
		tarPos.y = tarPos.y + UnityEngine.Random.value;
		tarPos.z = tarPos.z + UnityEngine.Random.value;
		
		transform.Find("Gun").LookAt(tarPos);
		Vector3 bulletTravel = transform.Find("Gun").TransformDirection(Vector3.forward);
		RaycastHit hit;
		hit = new RaycastHit();
		
		int layerMask = 1 << 2;
		layerMask = ~layerMask;
		
		if(Physics.Raycast(transform.Find("Gun").position, bulletTravel, out hit, 20, layerMask)) {
			if(hit.rigidbody) {
				// A hit on the target pushes its body hard and deals the machineGunDamage from its
				// MouseStats; any other body gets a small push at the hit point.
				if(hit.transform.IsChildOf(target)) {
					target.rigidbody.AddForce(1000*bulletTravel);
					if(target.GetComponent("MouseStats")) {
						dynamic targetStats = target.GetComponent("MouseStats");
						targetStats.TakeDamage(targetStats.machineGunDamage);
					}
				} else {
					hit.rigidbody.AddForceAtPosition(10*bulletTravel, hit.point);
				}
			}
			
			if(particles && hit.transform.IsChildOf(target)) {
				particles.transform.rotation = Quaternion.FromToRotation(Vector3.up, hit.normal);
				particles.transform.position = hit.point;
				particles.Emit();
			}
		}
	}
	
	public GameObject FindClosestWithTag(string aTag)
	{
		GameObject[] obj = null;
		obj = GameObject.FindGameObjectsWithTag(aTag);
		GameObject friendClosest = null;
		float distance = Mathf.Infinity;
		Vector3 pos = transform.position;
		
		foreach(GameObject friend in obj) {
			Vector3 diff = friend.transform.position - pos;
			// Squared distances keep the same order without square roots; the result is null when
			// nothing has the tag.
			float curDistance = diff.sqrMagnitude;
			
			if(curDistance < distance) {
				friendClosest = friend;
				distance = curDistance;
			}
		}
		
		return friendClosest;
	}
	
	public void Main()
	{
	}
}

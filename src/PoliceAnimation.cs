/*
 * Picks clips each frame from the sibling PoliceAI's state: Fire, Walk or the Ready1 idle while
 * active, Sleep while asleep, Hit while hit, and otherwise it stops every animation, which covers
 * death.
 */
using System;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(PoliceAI))]
[AddComponentMenu("Police/Police Animation")]
public class PoliceAnimation : MonoBehaviour
{
	public bool rotate = true;
	
	public void Awake()
	{
		// Walk runs 1.5 times as fast, Fire and Hit run at three quarters speed, and Sleep is
		// optional.
		animation["Walk"].speed = 1.5F;
		if(animation["Sleep"]) {
			animation["Sleep"].speed = 0.5F;
		}
		animation["Fire"].speed = 0.75F;
		animation["Hit"].speed = 0.75F;
	}
	
	public void Update()
	{
		dynamic PoliceAIComponent = GetComponent(typeof(PoliceAI));
		
		if(!PoliceAIComponent.dead && !PoliceAIComponent.sleep && !PoliceAIComponent.hit) {
			Quaternion tempRot = transform.rotation;
			tempRot.x = 0;
			transform.rotation = tempRot;
			
			if(PoliceAIComponent.isFiring() == true) {
				animation.Play("Fire");
			} else {
				animation.Stop("Fire");
			}
			
			if(PoliceAIComponent.isMoving() == true) {
				animation.Play("Walk");
			} else if(PoliceAIComponent.isFiring() == false) {
				animation.Play("Ready1");
			}
		} else if (PoliceAIComponent.sleep) {
			animation.CrossFade("Sleep");
			// rotate makes the 270-degree lie-down turn happen only once for this component.
			if(rotate) {
				transform.Rotate(270,0,0);
			}
			rotate = false;
		} else if (PoliceAIComponent.hit) {
			animation.Play("Hit");
		} else {
			animation.Stop();
		}
	}

	public void Main()
	{
	}
}

/*
 * Plays a random clip from clips on the required AudioSource when the named input button is
 * pressed, or on any collision or trigger entry if playOnCollision is set.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
[RequireComponent(typeof(AudioSource))]
public class AudioClipper : MonoBehaviour
{
	public AudioClip[] clips;
	public string trigger = "Fire1";
	public bool playOnCollision = false;
	private float timeSinceStep = 0;
	private bool isFoot;
			
	public void Update()
	{
		// A trigger of "-1" turns off button playback and leaves only collision playback.
		if(trigger == "-1") {
			return;
		}
		
		if(Input.GetButtonDown(trigger)) {
			PlayRandom();			
		}
	}
	
	public void PlayRandom()
	{
		// With no clips, the source replays whatever clip it already holds.
		if(clips != null && clips.Length > 0) {
			float r = UnityEngine.Random.Range(0,clips.Length);
			audio.clip = clips[RuntimeServices.NormalizeArrayIndex(clips, (int)r)];
		}
		
		audio.Play();
	}
	
	public void OnCollisionEnter(Collision col)
	{
		if(playOnCollision) {
			PlayRandom();
		}
	}
	
	public void OnTriggerEnter(Collider col)
	{
		if(playOnCollision) {
			PlayRandom();
		}
	}
	
	public void Main()
	{
		isFoot = gameObject.name == "L_Ankle" || gameObject.name == "R_Ankle";
	}
}

/*
 * Damages a Player-tagged object in this trigger through its MouseStats.TakeDamage, either once on
 * entry or on every physics step while it stays inside.
 */
using System;
using UnityEngine;

[Serializable]
public class DetractHealth : MonoBehaviour
{
	public bool continuous = true;
	public int damage = 1;
	
	public void Update()
	{
	}
	
	public void OnTriggerEnter(Collider col)
	{
		if(col.gameObject.CompareTag("Player") && !continuous) {
			((dynamic)col.gameObject.GetComponent("MouseStats")).TakeDamage(damage);
		}
	}
	
	public void OnTriggerStay(Collider col)
	{
		// Scaling by Time.deltaTime makes damage 1 add up to about 1 per second of contact.
		if(col.gameObject.CompareTag("Player") && continuous) {
			((dynamic)col.gameObject.GetComponent("MouseStats")).TakeDamage(damage * Time.deltaTime);
		}
	}
	
	public void Main()
	{
	}
}

/*
 * TakeDamage lowers health, and once it reaches zero or less, Update replaces this object with a
 * deadClone at the same pose.
 */
using UnityEngine;

[System.Serializable]
public class Transport : MonoBehaviour {

	public int health = 100;

	public GameObject deadClone;
	public void  Update () {
		if (health <= 0) 
		{
			Instantiate (deadClone, transform.position, transform.rotation);
			Destroy(gameObject);
		}
	
	}
	
	public  void  TakeDamage ( int amount  ) {
		health -= amount;
	}
	
	public  void  Main () {
	}
}

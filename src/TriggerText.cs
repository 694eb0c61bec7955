/*
 * When an object tagged Player collides with this object or enters its trigger, sends pText to
 * DisplayMessage on the first object tagged DisplayText, doing nothing if none exists.
 */
using UnityEngine;

[System.Serializable]
public class TriggerText : MonoBehaviour {

   
    public string pText = "Trigger text here";
   
	public void  OnCollisionEnter ( Collision  col  ) {
		
		if (col.gameObject.CompareTag("Player"))
			if(GameObject.FindWithTag("DisplayText"))
			GameObject.FindWithTag("DisplayText").SendMessage("DisplayMessage", pText);

	}

	public void  OnTriggerEnter ( Collider  col  ) {
		
		if (col.gameObject.CompareTag("Player"))
			if(GameObject.FindWithTag("DisplayText"))
			GameObject.FindWithTag("DisplayText").SendMessage("DisplayMessage", pText);

	}
	
	public  void  Main () {
    }
}

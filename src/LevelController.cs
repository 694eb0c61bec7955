/*
 * Runs a level: it respawns the player, detects reaching the finish, and moves stats between the
 * player's MouseStats and PlayerPrefs. Start loads saved stats and a per-level position; Save
 * writes them back, and Finish and Quit call it. PlayerDied stores the player's inventory in the
 * count fields, and Update copies it onto the player instance it creates when no Player exists.
 * The "Level" key written by Save is what the menu's Play button loads.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class LevelController : MonoBehaviour {
	
	public string nextLevel;
	public int loadDelay;
	public GameObject playerGO;
	public bool finished;
	public bool paused;
	public string levelName;
	public string objective;
	public string tutorial;
	/// <summary>
	/// gCount, kCount, kcCount, cCount and chucky hold the dead player's grenades, keys, cards,
	/// cash and isChuck until Update applies them to the new player.
	/// </summary>
	public int gCount;
	public int kCount;
	public int kcCount;
	public int cCount;
	public bool chucky;
	private int enemyCount;
	private int remainingHealth;
	
	public LevelController() {
		loadDelay = 10;
		finished = false;
		paused = false;
		levelName = "LevelName";
		objective = "Level Objective";
		enemyCount = 0;
		remainingHealth = 0;
	}
	
	public void Reset() {
		gameObject.tag = "GameController";
	}
	public void OnGUI() {
		GUILayout.Label ("Finished = "+finished);
	}
	
	public void Update() {
		//Set up player
		if (!GameObject.FindWithTag("Player")) {
		// Spawns at the Respawn-tagged object's position, or at the world origin if there is none.
		var player = (GameObject)Instantiate(playerGO, GameObject.FindWithTag("Respawn")? GameObject.FindWithTag("Respawn").transform.position : Vector3.zero, Quaternion.identity);
		var myScript = (MouseStats)player.GetComponent(typeof(MouseStats));
		myScript.grenades = gCount;
		myScript.cards = kcCount;
		myScript.cash = cCount;
		myScript.keys = kCount;
		myScript.isChuck = chucky;
		} else if (GameObject.FindWithTag("Finish") && Vector3.Distance(GameObject.FindWithTag("Player").transform.position, GameObject.FindWithTag("Finish").transform.position) <= 5 && !finished) {
			Debug.Log("FINISHED");
			StartCoroutine(Finish());
		}
	}


	public void Start() 
	{
        gameObject.tag = "GameController";
		//Load old stats
        var myScript = (MouseStats)GameObject.FindWithTag("Player").GetComponent(typeof(MouseStats));
        myScript.health = PlayerPrefs.GetInt("Health", 100);
        myScript.grenades = PlayerPrefs.GetInt("Grenades", 1);
        myScript.keys = PlayerPrefs.GetInt("Keys", 0);
        myScript.isChuck = PlayerPrefs.GetInt("IsChuck", 0) != 0;
        myScript.cash = PlayerPrefs.GetInt("Cash", 0);
        myScript.cards = PlayerPrefs.GetInt("Cards", 0);
        myScript.keys = PlayerPrefs.GetInt("Keys", 0);
        Vector3 position = myScript.transform.position;
        // transform.position returns a Vector3 copy, so each axis is changed on the copy and
        // assigned back. If nothing is saved for this level, the Respawn position is the default.
        position.x = PlayerPrefs.GetFloat("PosX" + levelName, GameObject.FindWithTag("Respawn")? GameObject.FindWithTag("Respawn").transform.position.x : 0);   
        myScript.transform.position = position;
        position = myScript.transform.position;
       	// By operator precedence, with no Respawn object the fallback y is 2, not 0.
       	position.y = PlayerPrefs.GetFloat("PosY" + levelName, GameObject.FindWithTag("Respawn")? GameObject.FindWithTag("Respawn").transform.position.y : 0 + 2);   
        myScript.transform.position = position;
        position = myScript.transform.position;
       	position.z = PlayerPrefs.GetFloat("PosZ" + levelName, GameObject.FindWithTag("Respawn")? GameObject.FindWithTag("Respawn").transform.position.z : 0);   
        myScript.transform.position = position;
	}
	
	public IEnumerator Finish() {
		((Messager)GameObject.FindWithTag("DisplayText").GetComponent(typeof(Messager))).DisplayMessage("Level Complete");
        // Passing false saves the stats but no position, so the next level starts at its own spawn
        // point.
        Save(false);
		finished = true;
		tutorial = "Level Complete";
		objective = "Level Complete";
		// finished is already set before this wait, so Update does not start Finish again during
		// the delay.
		yield return new WaitForSeconds (loadDelay);
		Application.LoadLevel(nextLevel);
		yield return null;
	}
	
	public void TriggerTutorial(string tut) {
		tutorial = tut;
	}
	
	public void PlayerDied() {
		var playerStats = (MouseStats)GameObject.FindWithTag("Player").GetComponent(typeof(MouseStats));
		kCount = playerStats.keys; 
		gCount = playerStats.grenades;
		 chucky = playerStats.isChuck;
		 kcCount = playerStats.cards;
		 cCount = playerStats.cash;
	}
	
	//Save current player position, health, etc, for respawning
	public void Save(bool pos) {
		var myScript = (MouseStats)GameObject.FindWithTag("Player").GetComponent(typeof(MouseStats));
		PlayerPrefs.SetInt("Health", myScript.health);
		PlayerPrefs.SetInt("Grenades", myScript.grenades);
		PlayerPrefs.SetInt("Keys", myScript.keys);
		PlayerPrefs.SetInt("Cards", myScript.cards);
		PlayerPrefs.SetInt("Cash", myScript.cash);
		PlayerPrefs.SetInt("IsChuck", myScript.isChuck ? 1 : 0);
		PlayerPrefs.SetInt("GunPower", (int)((Handgun)myScript.transform.Find("Gun").GetComponent("Handgun")).gunPower);
		//Store the player position, so the game resumes there after quitting.
		if (pos) {
			PlayerPrefs.SetFloat("PosX" + levelName, myScript.transform.position.x);
			PlayerPrefs.SetFloat("PosY" + levelName, myScript.transform.position.y);
			PlayerPrefs.SetFloat("PosZ" + levelName, myScript.transform.position.z);
		}
        PlayerPrefs.SetString("Level", levelName);
	}
	
		public void Quit(bool save) {
		//forces a save before quiting, this is the feature for that level save mechanic
        if (save) {
            // Saving the position lets Start put the player back on this spot when the level is
            // loaded again.
            Save(true);
        }	
		Application.LoadLevel("Menu");
	}
	
	public void Main() {
		Screen.lockCursor = true;
	}
}

/*
 * Spawns police in timed waves and ends the level once all have spawned and none remain. Update
 * counts the timer down and calls Spawn, which drops a 5×4 grid of policeGuy copies at one of
 * three spawn points and subtracts 20 from manCount. With the defaults, 500 men take 25 waves, ten
 * seconds apart.
 */
using UnityEngine;
[System.Serializable]
public class Level4 : MonoBehaviour
{

	public Transform[] spawnPoints;
	public int rowX;
	public int rowZ;
	public int manCount;
	public float spawnTime;
	public float spawnTimer;
	public GameObject policeGuy;
	public Level4 ()
	{
		rowX = 5;
		rowZ = 4;
		manCount = 500;
		spawnTime = 10.0f;
		spawnTimer = 0.0f;
	}
	public void Update ()
	{

		// The timer starts at 0, so the first wave spawns on the first frame.
		spawnTimer -= Time.deltaTime;
	
		// Spawn Man
		if (spawnTimer <= 0.0f && manCount > 0) {
			Spawn ();
			spawnTimer = spawnTime;
		}
	
		if (manCount <= 0 && !GameObject.FindWithTag ("EnemyPolice")) {
			LevelController levelController = (LevelController)GetComponent (typeof(LevelController));
			// Destroying this component afterwards stops Finish from being started again on later
			// frames.
			levelController.StartCoroutine (levelController.Finish ());
			Destroy (this);	
		}
		if (!GameObject.FindWithTag ("Player")) {
			Application.LoadLevel ("Level4");
		}
	}

	public void Spawn ()
	{
		Transform sp = null;
		var random = Random.value;
		if (random < .3f)
			sp = spawnPoints [0];
		else if (random < .6f)
			sp = spawnPoints [1];
		else
			sp = spawnPoints [2];
		var i = 0;
		var ii = 0;		
		GameObject go = null;
		i = 0;
		while (i < rowX) {
			ii = 0;
			while (ii < rowZ) {
				// Grid cells are 4 units apart; for example, i=2 and ii=3 give sp.position +
				// right*8 + forward*12, before the extra 4-unit local push forward.
				go = (GameObject)Instantiate (policeGuy, sp.position + sp.right * 4 * i + sp.forward * 4 * ii, sp.rotation);
				((PoliceAI)go.GetComponent (typeof(PoliceAI))).p_alertPause = 10000;
				go.transform.Translate (0, 0, 4);
				ii++;
			}
			i++;
		}
		manCount -= rowX * rowZ;
	}
}

/*
 * Load rebuilds the engine and host from scratch and plays an empty line so Screen starts filled.
 * Play keeps each output in Screen. Lookups go by name over root objects only, so children are
 * reached through transform.Find.
 */
using System.Linq;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Runs the game as the example host runs it: loads a scene, plays lines of input, reads the screen.
public abstract class Game
{
	protected string Screen = "";
	protected void Load(string scene)
	{
		Engine.Reset();
		Host.Register();
		Engine.Load(scene);
		Play("");
	}
	protected string Play(string line) => Screen = Host.Play(line);
	protected static bool Exists(string name) => Engine.Roots.Any(g => g.name == name);
	/// <summary>
	/// First throws when no root has the name, so Find and Get fail the test at that call rather
	/// than returning null.
	/// </summary>
	protected static GameObject Find(string name) => Engine.Roots.First(g => g.name == name);
	protected static T Get<T>(string name) where T : Component => Find(name).GetComponent<T>();
	protected static GameObject Player => GameObject.FindWithTag("Player");
	protected static MouseStats Stats => Player.GetComponent<MouseStats>();
	protected static Vector3 At(string name) => Find(name).transform.position;
	protected static void Put(string name, float x, float y, float z) => Find(name).transform.position = new Vector3(x, y, z);
	protected static bool Playing(string name, string clip) => Find(name).GetComponent<Animation>().IsPlaying(clip);
}

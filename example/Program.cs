// The start: builds each scene in code on the engine stand-in, as Unity would load it, then reads one
// line of input a frame from standard input and prints the screen after each line. Art is blank
// placeholders with names.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Host
{
	static Vector3 V(float x, float y, float z) => new Vector3(x, y, z);

	// Makes an object with its components, added as the editor adds them, under a parent if given.
	public static GameObject Make(string name, Vector3 at, Transform parent, params Type[] components)
	{
		var go = new GameObject(name);
		// The parent setter keeps world position, so localPosition is set after it to make at an
		// offset from the parent; the other way round, at would end up as the world position.
		go.transform.parent = parent;
		go.transform.localPosition = at;
		// Components go on in the order given, which is also the order their messages are called
		// in later. AddComponent adds any required components first and runs Reset at once.
		foreach (var c in components) go.AddComponent(c);
		return go;
	}

	// Gives the object a box collider of that size; a trigger goes on the Ignore Raycast layer.
	static GameObject Box(GameObject go, float x, float y, float z, bool trigger = false)
	{
		var box = go.GetComponent<BoxCollider>() ?? go.AddComponent<BoxCollider>();
		box.size = V(x, y, z);
		box.isTrigger = trigger;
		if (trigger) go.layer = 2;
		return go;
	}

	static Animation Clips(GameObject go, string names)
	{
		var a = go.GetComponent<Animation>() ?? go.AddComponent<Animation>();
		foreach (var n in names.Split(' ')) a.AddClip(n, 1);
		return a;
	}

	static T Art<T>(string name) where T : UnityEngine.Object, new() => new T { name = name };

	public static void Register()
	{
		// Keys are the names that Engine.Load and Application.LoadLevel look up. A builder runs
		// after the old scene's non-prefab objects are cleared.
		Engine.Scenes["Menu"] = () => Make("Menu", V(0, 0, 0), null, typeof(Menu));
		Engine.Scenes["Story"] = () =>
		{
			var story = Make("Story", V(0, 0, 0), null, typeof(Story)).GetComponent<Story>();
			story.images = new[] { Art<Texture>("Slide1"), Art<Texture>("Slide2"), Art<Texture>("Slide3") };
			// Level1 names Story as next, Story goes on to Level4, and Level4 names Menu, which
			// closes the loop.
			story.level = "Level4";
		};
		Engine.Scenes["Level1"] = Level1;
		Engine.Scenes["Level4"] = Level4;
	}

	// What every level has: ground, Respawn, the message display, the camera, the player in the scene
	// and as the prefab that the GameController brings back after a death.
	static GameObject Level(string name, string objective, string next, GameObject grenade, params Type[] controllers)
	{
		// Centred at z 100 with depth 400, the ground spans z -100 to 300. A centre at y -0.5 with
		// height 1 puts its top at y 0, under the player's feet.
		Box(Make("Ground", V(0, -0.5f, 100), null), 200, 1, 400);
		Make("Respawn", V(0, 1, 0), null).tag = "Respawn";
		var display = Make("DisplayText", V(0, 0, 0), null, typeof(GUIText), typeof(Messager), typeof(HideGuiWhenPaused));
		display.tag = "DisplayText";
		Make("MainCamera", V(0, 5, -10), null, typeof(Camera), typeof(BostonCam)).tag = "MainCamera";
		Player(V(0, 1, 0), grenade);
		// Level-specific controllers come first, so on this object they get each message before
		// LevelController and HUD.
		var controller = Make("GameController", V(0, 0, 0), null, controllers.Concat(new[] { typeof(LevelController), typeof(HUD) }).ToArray());
		var level = controller.GetComponent<LevelController>();
		// The second player is built like the first but made a prefab, which keeps it out of tag
		// searches and frame calls; only copies made by Instantiate act.
		level.playerGO = Engine.Prefab(Player(V(0, 1, 0), grenade));
		level.levelName = name;
		level.objective = objective;
		level.nextLevel = next;
		return controller;
	}

	static GameObject Player(Vector3 at, GameObject grenade)
	{
		var p = Box(Make("Player", at, null, typeof(MouseStats), typeof(MouseController), typeof(RigidbodyFPSWalker), typeof(MouseAnimation)), 1, 2, 1);
		p.tag = "Player";
		p.layer = 9;
		// RigidbodyFPSWalker requires a Rigidbody, so AddComponent has already added one and
		// p.rigidbody is not null here.
		p.rigidbody.mass = 10;
		Clips(p, "Run RightStep LeftStep Walk Climb Idle Ready ChuckReady Crouch ReadyGun Jump Land LeftJab RHKick1 RHKick2 RightFist Stomp Fire Draw Sheath");
		// The right arm hangs down until MouseAnimation raises it to aim the gun; the left hand is the fist.
		var bone = Make("MidSpine", V(0, 0.5f, 0), Make("Spine", V(0, 0, 0), Make("Root", V(0, 0, 0), p.transform).transform).transform).transform;
		// With the player at (0, 1, 0) and nothing turned, the hand sits at (-0.4, 0.7, 0.6):
		// MidSpine adds 0.5 up, L_Arm 0.4 left, and the hand 0.8 down and 0.6 forward.
		var fist = Box(Make("L_Hand", V(0, -0.8f, 0.6f), Make("L_Arm", V(-0.4f, 0, 0), bone).transform), 0.5f, 1.4f, 0.6f);
		fist.tag = "MouseFist";
		fist.layer = 9;
		Make("R_Finger", V(0, 0, 0), Make("R_Hand", V(0, -0.4f, -0.2f), Make("R_Elbow", V(0, -0.4f, 0), Make("R_Arm", V(0.4f, 0, 0), bone).transform).transform).transform);
		var gun = Make("Gun", V(0.4f, 0.3f, 0.8f), p.transform, typeof(Handgun), typeof(AudioSource)).GetComponent<Handgun>();
		// Make adds the Rigidbody before Box runs, so the grapple is a kinematic trigger child of
		// the gun, on layer 2.
		Box(Make("Grapple", V(0, 0, 0), gun.transform, typeof(Rigidbody)), 1, 1, 1, true).rigidbody.isKinematic = true;
		gun.sight = Make("Sight", V(0, 0, 10), gun.transform, typeof(Renderer)).transform;
		gun.sparks = Make("Sparks", V(0, 0, 0), gun.transform, typeof(ParticleEmitter)).GetComponent<ParticleEmitter>();
		gun.blood = Make("Blood", V(0, 0, 0), gun.transform, typeof(ParticleEmitter)).GetComponent<ParticleEmitter>();
		gun.grenade = grenade;
		return p;
	}

	static GameObject GrenadePrefab(Type kind)
	{
		var g = Box(Make("Grenade", V(0, 0, 0), null, kind, typeof(AudioClipper), typeof(Rigidbody)), 0.3f, 0.3f, 0.3f);
		g.rigidbody.mass = 5;
		var sound = g.GetComponent<AudioClipper>();
		sound.trigger = "-1";
		sound.clips = new[] { Art<AudioClip>("Boom") };
		foreach (var part in new[] { "flame", "burnflame", "sparks" }) Make(part, V(0, 0, 0), g.transform, typeof(ParticleEmitter));
		// The grenade and its particle children become a prefab, so only copies made by
		// Instantiate run.
		return Engine.Prefab(g);
	}

	public static GameObject Officer(string name, Vector3 at, params Transform[] waypoints)
	{
		var o = Box(Make(name, at, null, typeof(PoliceAI), typeof(PoliceAnimation), typeof(AudioSource), typeof(Rigidbody)), 1, 2, 1);
		o.tag = "EnemyPolice";
		o.rigidbody.mass = 10;
		Clips(o, "Walk Fire Hit Ready1 Sleep");
		Make("Root", V(0, 0, 0), o.transform, typeof(Renderer));
		Make("Gun", V(0.4f, 0.3f, 0.6f), o.transform, typeof(PoliceGun));
		var ai = o.GetComponent<PoliceAI>();
		ai.sparks = Make("Sparks", V(0, 0, 0), o.transform, typeof(ParticleEmitter)).GetComponent<ParticleEmitter>();
		ai.targets = waypoints;
		ai.deadClone = Engine.Prefab(Make("DeadPolice", V(0, 0, 0), null, typeof(Renderer)));
		ai.damageSound = Art<AudioClip>("Ouch");
		ai.gunSound = Art<AudioClip>("Bang");
		return o;
	}

	static GameObject Piece(string name, Vector3 at, float x, float y, float z, bool trigger, params Type[] components) =>
		Box(Make(name, at, null, components), x, y, z, trigger);

	static void Level1()
	{
		Level("Level1", "Find the exit at the end of the road", "Story", GrenadePrefab(typeof(Grenade)));
		Make("Finish", V(0, 1, 120), null).tag = "Finish";
		Piece("Sign", V(0, 1, 5), 6, 2, 1, true, typeof(TriggerText)).GetComponent<TriggerText>().pText = "The exit is at the end of the road";
		Piece("Tutorial", V(0, 1, 8), 6, 2, 1, true, typeof(TutorialTrigger)).GetComponent<TutorialTrigger>().messages =
			new[] { "Fire2 switches hands, gun and cash", "Fire3 switches the gun's mode", "Fire1 uses what is in hand" };
		// This makes one powerup per PowerType value, in a row at x -4 from z 10 in steps of 2; an
		// underlying value of 3 lands at z 16.
		foreach (PowerType type in Enum.GetValues(typeof(PowerType)))
			Piece(type.ToString(), V(-4, 1, 10 + 2 * (int)type), 1, 1, 1, true, typeof(Powerup), typeof(TriggerText)).GetComponent<Powerup>().theType = type;
		Piece("Door", V(0, 1.5f, 30), 3, 3, 0.5f, false, typeof(Door));
		Piece("CardDoor", V(6, 1.5f, 30), 3, 3, 0.5f, false, typeof(Door)).GetComponent<Door>().requireCard = true;
		var radio = Piece("Radio", V(-4, 1, 34), 1, 1, 1, true, typeof(AudioClipper)).GetComponent<AudioClipper>();
		radio.trigger = "Music";
		radio.playOnCollision = true;
		radio.clips = new[] { Art<AudioClip>("Song1"), Art<AudioClip>("Song2") };
		Piece("Fire", V(0, 1, 40), 4, 2, 2, true, typeof(DetractHealth)).GetComponent<DetractHealth>().damage = 10;
		var vent = Piece("GasVent", V(4, 1, 46), 3, 2, 3, true, typeof(GasEmitter));
		// DetractHealth is not listed above, so this line needs GasEmitter to bring one with it as
		// a required component; otherwise GetComponent gives null.
		vent.GetComponent<DetractHealth>().damage = 10;
		Make("Gas", V(0, 0, 0), vent.transform, typeof(ParticleEmitter));
		var roach = Piece("Roach", V(-6, 0.3f, 52), 0.6f, 0.6f, 1, false, typeof(Roach));
		Clips(roach, "Walk Idle").transform.rotation = Quaternion.Euler(0, 180, 0);
		roach.GetComponent<Roach>().damageAmount = 10;
		Officer("Police", V(10, 1, 60), Make("Waypoint1", V(10, 1, 60), null).transform, Make("Waypoint2", V(10, 1, 70), null).transform);
		Piece("Rope", V(-6, 3, 75), 1, 6, 1, true, typeof(Rope)).GetComponent<Rope>().climbSpeed = 0.1f;
		// The sentry gun faces away from the road; its gunner stands 3 units behind it.
		var sentry = Make("M249", V(12, 1, 85), null);
		var gun = Box(Make("Gun", V(0, 0, 0), Make("50c Gun", V(0, 0, 0), sentry.transform).transform, typeof(M249), typeof(MouseLook), typeof(AudioSource)), 1, 1, 2);
		Make("Camera", V(0, 0.5f, -1), gun.transform, typeof(Camera));
		gun.GetComponent<M249>().police = Officer("Gunner", V(12, 1, 82));
		// Added once the gun and camera exist, since AddComponent runs the new component's Reset
		// straight away.
		sentry.AddComponent<DeactivateM249Cam>();
		// Turning the root last turns all its children with it, since their world rotation and
		// position are worked out from the parent's on each read.
		sentry.transform.rotation = Quaternion.Euler(0, 90, 0);
		var transport = Piece("Transport", V(-8, 1.5f, 95), 3, 3, 6, false, typeof(Transport), typeof(Rigidbody));
		transport.rigidbody.isKinematic = true;
		transport.GetComponent<Transport>().deadClone = Engine.Prefab(Make("Wreck", V(0, 0, 0), null, typeof(Renderer)));
		Make("Lamp", V(0, 4, 0), Make("Tree", V(0, 2, 600), null, typeof(LOD), typeof(Renderer)).transform, typeof(Light));
		Make("River", V(-20, 0, 50), null, typeof(UVScroller), typeof(Renderer));
		Make("Fan", V(20, 3, 50), null, typeof(Rotate));
		Make("Shell", V(2, 0.2f, 3), null, typeof(Bullet));
	}

	static void Level4()
	{
		var controller = Level("Level4", "Hold out until every squad has fallen", "Menu", GrenadePrefab(typeof(GrenadeLV4)), typeof(Level4));
		var waves = controller.GetComponent<Level4>();
		// Three spawn points at x -20, 0 and 20 along z 40, each turned half round.
		waves.spawnPoints = new[] { -20, 0, 20 }.Select(x => Make("SpawnPoint", V(x, 1, 40), null).transform).ToArray();
		foreach (var sp in waves.spawnPoints) sp.rotation = Quaternion.Euler(0, 180, 0);
		waves.policeGuy = Engine.Prefab(Officer("Police", V(0, 1, 0)));
		waves.rowX = 2;
		waves.rowZ = 2;
		waves.manCount = 8;
	}

	// One line of input: a count to repeat the frame, the buttons and keys held, axes as Name=value
	// (Mouse_Y=1 for "Mouse Y"), and "click <button text>"; or "look" to list the objects. Returns the screen.
	public static string Play(string line)
	{
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).ToList();
		if (words.FirstOrDefault() == "look") return Look();
		int count = 1;
		// A leading integer is the repeat count. TryParse leaves count at 0 when the first word is
		// not a number, hence the reset to 1. A count of 0 or less runs no frame and returns the
		// current screen.
		if (words.Count > 0 && int.TryParse(words[0], out count)) words.RemoveAt(0); else count = 1;
		string click = null;
		int at = words.IndexOf("click");
		// Every word after click forms the button text, joined by single spaces, so click Start
		// Game clicks the button labelled Start Game.
		if (at >= 0) { click = string.Join(" ", words.Skip(at + 1)); words = words.Take(at).ToList(); }
		// Mouse_Y=1 becomes axis Mouse Y with value 1. A name given twice makes ToDictionary
		// throw, and a value that is not a number makes float.Parse throw.
		var axes = words.Where(w => w.Contains('=')).ToDictionary(w => w.Split('=')[0].Replace('_', ' '), w => float.Parse(w.Split('=')[1], CultureInfo.InvariantCulture));
		for (int i = 0; i < count; i++)
		{
			// Input.Set moves the last held set to before, so a button repeated over count frames
			// is down only on the first, and not even then if the previous line held it too. The
			// click also lands only on the first frame.
			Input.Set(words.Where(w => !w.Contains('=')), axes, i == 0 ? click : null);
			Engine.Frame();
		}
		return Engine.Text();
	}

	static string Look() => string.Join("\n", Engine.Roots.Select(g =>
		$"{g.name} [{g.tag}] {g.transform.position}" + (g.GetComponent<Animation>() is Animation a && a.Playing.Any() ? " playing " + string.Join(", ", a.Playing) : "")));

	public static void Main(string[] args)
	{
		Register();
		// The first argument picks the starting scene; a name that is not registered makes the
		// lookup throw.
		Engine.Load(args.Length > 0 ? args[0] : "Menu");
		// One empty frame wakes and starts the scene and prints its first screen before any input
		// is read.
		Console.WriteLine(Play(""));
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			Console.WriteLine(Play(line));
			Console.WriteLine("--");
		}
	}
}

/*
 * Checks the player's controls by feeding input lines and reading positions, playing animation
 * clips, component fields and screen text. In Level1 the player starts at z 0 and walks along +z,
 * so z values read directly as distance moved. Other roots such as Police or Roach are moved next
 * to the player with Put rather than reached on foot.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The player: moving, fists, the handgun and its modes, grenades, pickups, doors, the rope and sounds.
public class PlayerTests : Game
{
	[Fact]
	public void WalkRunStepJumpAndCrouchWithTheirAnimations()
	{
		Load("Level1");
		Play("10 Vertical=1");
		Assert.Equal(3, Player.transform.position.z, 1);
		Assert.True(Playing("Player", "Walk"));
		Play("10 Vertical=1 Run");
		// Walking 10 reaches z 3, and running 10 more adds 6, twice the walking distance.
		Assert.Equal(9, Player.transform.position.z, 1);
		Assert.True(Playing("Player", "Run"));
		Play("5 Horizontal=1");
		Assert.Equal(1.5f, Player.transform.position.x, 1);
		Assert.True(Playing("Player", "RightStep"));
		Play("Jump");
		Play("3");
		// Three lines after the jump the player is above 1.5. After 30 more it is back at the
		// ground height of 1.
		Assert.True(Player.transform.position.y > 1.5f);
		Assert.True(Playing("Player", "Jump"));
		Play("30");
		Assert.Equal(1, Player.transform.position.y, 1);
		Play("Crouch");
		Assert.True(Playing("Player", "Crouch"));
		// Crouching makes the rigidbody kinematic. After an empty line, walking again moves from 9
		// to 12, so crouch does not persist.
		Assert.True(Player.rigidbody.isKinematic);
		Play("");
		Play("10 Vertical=1");
		Assert.Equal(12, Player.transform.position.z, 1);
		Assert.True(Playing("Player", "Walk"));
	}

	[Fact]
	public void CameraFollowsAndTheMouseAimsWithTheGun()
	{
		Load("Level1");
		Play("20 Vertical=1");
		var camera = Find("MainCamera").transform.position;
		// The camera trails 10 behind the player at height 6. With the gun drawn, Mouse_Y input
		// lowers it by 1 and lifts the gun above 1.4.
		Assert.Equal(Player.transform.position.z - 10, camera.z, 1);
		Assert.Equal(6, camera.y, 1);
		Play("Fire2");
		Play("5 Mouse_Y=1");
		Assert.Equal(6 - 1, Find("MainCamera").transform.position.y, 1);
		Assert.True(Player.transform.Find("Gun").position.y > 1.4f);
	}

	[Fact]
	public void FistsJabPunchAndKick()
	{
		Load("Level1");
		Play("Fire1");
		Assert.True(Playing("Player", "LeftJab"));
		Play("");
		Play("Fire1");
		Play("20");
		Assert.True(Playing("Player", "RightFist"));
		// Setting isChuck swaps the fist combo for a kick on the next Fire1.
		Stats.isChuck = true;
		Play("20");
		Play("Fire1");
		Assert.True(Playing("Player", "RHKick1"));
	}

	[Fact]
	public void FistHurtsAnOfficerOnlyWhileFire1IsHeld()
	{
		Load("Level1");
		var officer = Get<PoliceAI>("Police");
		Put("Police", 0, 1, 1.3f);
		Play("");
		Assert.Equal(25, officer.health);
		// The officer is moved away and back so that contact begins again while Fire1 is held. The
		// hit then takes 10 off its 25.
		Put("Police", 0, 1, 10);
		Play("");
		Put("Police", 0, 1, 1.3f);
		Play("Fire1");
		Assert.Equal(15, officer.health);
	}

	[Fact]
	public void StompKillsANearRoach()
	{
		Load("Level1");
		// A roach placed low at y 0.3 turns Fire1 into a stomp. The roach drops to 0 health and is
		// removed after 45.
		Put("Roach", 0, 0.3f, 1.2f);
		Play("Fire1");
		Assert.True(Playing("Player", "Stomp"));
		Play("");
		Assert.Equal(0, Get<Roach>("Roach").health);
		Play("45");
		Assert.False(Exists("Roach"));
	}

	[Fact]
	public void HandgunDrawsFiresAndSheathes()
	{
		Load("Level1");
		Play("Fire2");
		Assert.True(Playing("Player", "Draw"));
		Put("Police", 0.4f, 1, 12);
		Play("Fire1");
		// The shot takes 20 off the officer's 25. That matches a gun power of 20, which the
		// powerup test raises to 25.
		Assert.Equal(5, Get<PoliceAI>("Police").health);
		Assert.Equal(2, Player.GetComponentsInChildren(typeof(ParticleEmitter)).OfType<ParticleEmitter>().Sum(p => p.emitted));
		Play("");
		Play("Fire2");
		Play("");
		// Fire2 cycles fists, gun and cash, so a third press from the gun sheathes it.
		Play("Fire2");
		Assert.True(Playing("Player", "Sheath"));
	}

	[Fact]
	public void SightIsRedOnABodyGreenOnAWallWhiteOnNothing()
	{
		Load("Level1");
		var sight = Player.transform.Find("Gun/Sight").GetComponent<Renderer>().material;
		Play("Fire2");
		Put("Police", 0.4f, 1, 12);
		Play("");
		Assert.Equal(Color.red, sight.GetColor("_Emission"));
		Put("Police", 10, 1, 60);
		Play("");
		Assert.Equal(Color.green, sight.GetColor("_Emission"));
		Assert.Equal(Color.green, sight.GetColor("_Color"));
		// Lifting the Door out of the aim line leaves nothing to hit, and the sight turns white.
		Find("Door").transform.position = new Vector3(0, 100, 0);
		Play("");
		Assert.Equal(Color.white, sight.GetColor("_Emission"));
		Assert.Equal(Color.white, sight.GetColor("_SpecColor"));
	}

	[Fact]
	public void GrappleLatchesPullsAndLetsGo()
	{
		Load("Level1");
		var gun = Player.transform.Find("Gun").GetComponent<Handgun>();
		Play("Fire2");
		Play("Fire3");
		Play("");
		Put("Police", 0.4f, 1, 20);
		Play("Fire1");
		// In grapple mode the first Fire1 latches onto the officer's rigidbody, the next starts
		// the pull and a third lets go.
		Assert.Equal(Find("Police").rigidbody, gun.grappleRigidbody);
		Play("");
		Play("Fire1");
		Play("");
		Assert.True(gun.grappling);
		Play("Fire1");
		Assert.Null(gun.grappleRigidbody);
		Assert.False(gun.grappling);
		Play("");
		Play("Fire1");
		Play("");
		Play("Fire1");
		Play("10");
		// A pull of 10 drags the officer back under z 12 and ends the grapple by itself.
		Assert.True(At("Police").z < 12);
		Assert.False(gun.grappling);
		// From x -8.4 the hook latches on something without a rigidbody, so the pull moves the
		// player instead, to z 12. Backing off for 10 then reaches z 9.
		Put("Player", -8.4f, 1, 0);
		Play("Fire1");
		Play("");
		Play("Fire1");
		Play("5");
		Play("Fire1");
		Play("");
		Assert.Equal(12, Player.transform.position.z, 1);
		Play("10 Vertical=-1");
		Assert.Equal(9, Player.transform.position.z, 1);
		Play("Fire1");
		Play("");
		Play("Fire1");
		Play("2 Vertical=1");
		// After a fresh latch and pull, forward input leaves the grapple off and the rigidbody
		// non-kinematic again.
		Assert.False(gun.grappling);
		Assert.False(Player.rigidbody.isKinematic);
	}

	[Fact]
	public void GrappleOnAWallLetsGoAtOnce()
	{
		Load("Level1");
		var gun = Player.transform.Find("Gun").GetComponent<Handgun>();
		Play("Fire2");
		Play("Fire3");
		Play("");
		Play("Fire1");
		Assert.Null(gun.grappleRigidbody);
		// With no rigidbody to hold, the hook stays at the gun's position.
		Assert.Equal(gun.transform.position, gun.grapple.position);
	}

	[Fact]
	public void GrenadeIsThrownOnlyWhileThereAreAny()
	{
		Load("Level1");
		Stats.grenades = 1;
		Play("Fire2");
		Play("Fire3");
		Play("");
		// A second Fire3 moves the mode from Grapple on to Grenade.
		Play("Fire3");
		Assert.Contains("Grenade", Play(""));
		Play("Fire1");
		Assert.Equal(0, Stats.grenades);
		Assert.True(Exists("Grenade"));
		Play("");
		Play("Fire1");
		// With the count at 0, the later Fire1 throws nothing, so only one Grenade root exists.
		Assert.Single(Engine.Roots, g => g.name == "Grenade");
	}

	[Fact]
	public void GrenadeBlastPushesAndHurtsWhatIsInRadius()
	{
		Load("Level1");
		var grenade = (GameObject)Object.Instantiate(Player.transform.Find("Gun").GetComponent<Handgun>().grenade, new Vector3(10, 1, 55), Quaternion.identity);
		// The wait is split as 79 then 2 to check that nothing is hurt just before the blast. Just
		// after it, the officer has lost 10 and is thrown along +z. The player at the origin is
		// outside the radius and keeps 100.
		Play("79");
		Assert.Equal(25, Get<PoliceAI>("Police").health);
		Assert.Equal(100, Stats.health);
		Play("2");
		Assert.Equal(15, Get<PoliceAI>("Police").health);
		Assert.True(Find("Police").rigidbody.velocity.z > 50);
		Assert.Equal(100, Stats.health);
		Assert.Equal(1, grenade.transform.Find("flame").GetComponent<ParticleEmitter>().emitted);
		Play("20");
		Assert.False(grenade);
	}

	[Fact]
	public void Level4GrenadeHurtsOnlyEnemyPolice()
	{
		Load("Level4");
		// Machine gun damage is zeroed so that any change in the player's health could only come
		// from the grenade.
		Stats.machineGunDamage = 0;
		var grenade = (GameObject)Object.Instantiate(Player.transform.Find("Gun").GetComponent<Handgun>().grenade, Player.transform.position + new Vector3(0, 0, 2), Quaternion.identity);
		Put("Police", 0, 1, 6);
		Play("83");
		Assert.Equal(100, Stats.health);
		Assert.Equal(15, Engine.Roots.First(g => g.name == "Police" && g.transform.position.z > 100).GetComponent<PoliceAI>().health);
	}

	[Fact]
	public void EachPowerupLabelsItselfAndGivesItsEffect()
	{
		Load("Level1");
		var gun = Player.transform.Find("Gun").GetComponent<Handgun>();
		Assert.Equal("Health +5", Get<TriggerText>("Cheese").pText);
		Assert.Equal("", Get<TriggerText>("Chuck").pText);
		Assert.Equal("Gun Power +5", Get<TriggerText>("GunPower").pText);
		Assert.Equal("Grenades +5", Get<TriggerText>("Grenades").pText);
		Assert.Equal("Key", Get<TriggerText>("Key").pText);
		Assert.Equal("Keycard", Get<TriggerText>("Card").pText);
		Assert.Equal("Cash", Get<TriggerText>("Cash").pText);
		Assert.Equal("Rotten Cheese -5", Get<TriggerText>("RottenCheese").pText);
		Assert.Equal("Poision -5", Get<TriggerText>("Poison").pText);
		// Powerups sit at x -4 every 2 along z from 10 to 26. Cheese gives 100 + 5 = 105, gun
		// power goes 20 + 5 = 25, and later rotten cheese and poison take 5 each, leaving 95.
		Put("Player", -4, 1, 10);
		Assert.Contains("Health +5", Play(""));
		Assert.Equal(105, Stats.health);
		Put("Player", -4, 1, 12);
		Play("");
		Assert.True(Stats.isChuck);
		Put("Player", -4, 1, 14);
		Play("");
		Assert.Equal(25, gun.gunPower);
		Put("Player", -4, 1, 16);
		Play("");
		Put("Player", -4, 1, 18);
		Play("");
		Put("Player", -4, 1, 20);
		Play("");
		Put("Player", -4, 1, 22);
		Play("");
		// Grenades end at 6, one above the +5 given.
		Assert.Equal(new[] { 6, 1, 1, 1 }, new[] { Stats.grenades, Stats.keys, Stats.cards, Stats.cash });
		Put("Player", -4, 1, 24);
		Play("");
		Put("Player", -4, 1, 26);
		Play("");
		Assert.Equal(95, Stats.health);
	}

	[Fact]
	public void PowerupSpinsThenDriftsAwayOnceTouched()
	{
		Load("Level1");
		var cheese = Find("Cheese");
		Play("5");
		Assert.NotEqual(Quaternion.identity, cheese.transform.rotation);
		Assert.Equal(-4, cheese.transform.position.x);
		Put("Player", -4, 1, 10);
		Play("10");
		// Once touched, the cheese drifts from x -4 to about 1 over 10 and is gone after 35 more.
		Assert.Equal(1, cheese.transform.position.x, 1);
		Assert.Equal(105, Stats.health);
		Play("35");
		Assert.False(cheese);
	}

	[Fact]
	public void DoorsNeedAKeyOrThreeKeycards()
	{
		Load("Level1");
		Put("Player", 0, 1, 29.4f);
		Assert.Contains("Door Locked", Play(""));
		Put("Player", 6, 1, 29.4f);
		Stats.cards = 1;
		// The keycard door at x 6 wants 3 cards, so holding 1 reports 2 still needed.
		Assert.Contains("Need 2 keycards", Play(""));
		Stats.cards = 3;
		// Stepping back to z 27 ends the touch, so returning with 3 cards triggers the door again.
		Put("Player", 6, 1, 27);
		Play("");
		Put("Player", 6, 1, 29.4f);
		Assert.Contains("Door unlocked", Play(""));
		Play("");
		Assert.False(Exists("CardDoor"));
		Stats.keys = 1;
		Put("Player", 0, 1, 29.4f);
		Play("");
		Assert.False(Exists("Door"));
	}

	[Fact]
	public void RopeClimbsAndJumpLetsGo()
	{
		Load("Level1");
		Put("Player", -6, 1, 74);
		Play("");
		Assert.True(Player.GetComponent<RigidbodyFPSWalker>().isClimbing);
		Play("10 Vertical=1");
		// Climbing for 10 raises the player from 1 to 2. Jump drops off the rope, and after 20 it
		// is back at 1.
		Assert.Equal(2, Player.transform.position.y, 1);
		Assert.True(Playing("Player", "Climb"));
		Play("Jump");
		Assert.False(Player.GetComponent<RigidbodyFPSWalker>().isClimbing);
		Play("20");
		Assert.Equal(1, Player.transform.position.y, 1);
	}

	[Fact]
	public void RadioPlaysARandomClipOnItsButtonOrOnTouch()
	{
		Load("Level1");
		var radio = Get<AudioSource>("Radio");
		Play("Music");
		Assert.Equal(1, radio.plays);
		Assert.Contains(radio.clip.name, new[] { "Song1", "Song2" });
		Put("Player", -4, 1, 34);
		Play("");
		// Touching the radio at z 34 plays it again, so the play count rises past the one from the
		// button.
		Assert.True(radio.plays > 1);
	}
}

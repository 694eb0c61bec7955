/*
 * Loads levels through the Game base class, places objects with Put, runs input strings through
 * Play and asserts on positions, components, tags, Stats and screen text. Some tests call the AI's
 * checks directly, or send TakeDamage messages instead of fighting.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The police, bribes, roaches, the sentry gun, the Level 4 waves and the transport.
public class EnemyTests : Game
{
	[Fact]
	public void OfficerPatrolsBetweenWaypoints()
	{
		Load("Level1");
		Play("120");
		// Past z 65 after the first run and back below it after the second, so the patrol has
		// turned round in between.
		Assert.True(At("Police").z > 65);
		Play("200");
		Assert.True(At("Police").z < 65);
	}

	[Fact]
	public void OfficerNoticesShootsTakesDamageAndDies()
	{
		Load("Level1");
		Put("Player", 10, 1, 67);
		Play("200");
		Assert.True(Stats.health < 100);
		Assert.True(Get<PoliceAI>("Police").isFiring());
		// 20 damage leaves the officer alive and in its hit state; 5 more replaces it with
		// DeadPolice.
		Find("Police").SendMessage("TakeDamage", 20);
		Play("");
		Assert.True(Get<PoliceAI>("Police").hit);
		Assert.True(Playing("Police", "Hit"));
		Find("Police").SendMessage("TakeDamage", 5);
		Play("");
		Assert.False(Exists("Police"));
		Assert.True(Exists("DeadPolice"));
	}

	[Fact]
	public void OfficerSeesOnlyAheadUnblockedAndNearAndShootsOnlyInRange()
	{
		Load("Level1");
		var ai = Get<PoliceAI>("Police");
		Put("Police", 0, 1, 10);
		Assert.False(ai.PlayerInView());
		// Turned 180 degrees about y, the officer faces negative z, towards the player that its
		// default facing missed.
		Find("Police").transform.rotation = Quaternion.Euler(0, 180, 0);
		Assert.True(ai.PlayerInView());
		Assert.True(ai.PlayerInRange());
		// The player is in range with the officer at z 10 but not at z 25, so the shooting range
		// ends between the two.
		Put("Police", 0, 1, 25);
		Assert.True(ai.PlayerInView());
		Assert.False(ai.PlayerInRange());
		Put("Police", 0, 1, 61);
		// With the door moved far off, the check at z 61 fails on distance alone; the door at z 30
		// then stands between the officer at z 40 and the player.
		Put("Door", 0, 1.5f, 200);
		Assert.False(ai.PlayerInView());
		Put("Police", 0, 1, 40);
		Put("Door", 0, 1.5f, 30);
		Assert.False(ai.PlayerInView());
	}

	[Fact]
	public void CashPaysTheNearestOfficerWhoTurnsOnTheOthers()
	{
		Load("Level1");
		Stats.cash = 1;
		Play("Fire2");
		Play("");
		Play("Fire2");
		Put("Police", 0, 1, 6);
		// Paying misses the officer at z 6 and reaches him at z 4.
		Play("Fire1");
		Assert.False(Get<PoliceAI>("Police").paid);
		Put("Police", 0, 1, 4);
		Play("");
		Play("Fire1");
		Play("");
		Assert.Equal(0, Stats.cash);
		Assert.Equal("PaidPolice", Find("Police").tag);
		Assert.Equal(Find("Gunner").transform, Get<PoliceAI>("Police").target);
		Object.Destroy(Find("Gunner"));
		Play("40");
		// With the Gunner gone, the paid officer holds no target and the player's health stays
		// full.
		Assert.Null(Get<PoliceAI>("Police").target);
		Assert.Equal(100, Stats.health);
	}

	[Fact]
	public void PoliceGunLaserRunsFromTheGunToTheFarWall()
	{
		Load("Level1");
		Play("");
		var gun = Find("Police").transform.Find("Gun");
		var laser = gun.GetComponent<LineRenderer>();
		Assert.Equal(gun.position, laser.positions[0]);
		Assert.Equal(new Vector3(gun.position.x, gun.position.y, 50), laser.positions[1]);
		Assert.Equal(Color.green, laser.startColor);
		Assert.Equal(Color.red, laser.endColor);
	}

	[Fact]
	public void RoachChasesBitesRetreatsGoesHomeAndDies()
	{
		Load("Level1");
		Put("Player", -6, 1, 46);
		Play("10");
		Assert.True(At("Roach").z < 51);
		Assert.True(Playing("Roach", "Walk"));
		Put("Player", 0, 1, 0);
		Play("120");
		// Once the player leaves, the roach returns to z 51 to 52.
		Assert.InRange(At("Roach").z, 51, 52);
		Put("Player", -6, 1, 46);
		Play("10");
		Play("50");
		Assert.True(Stats.health < 100);
		Put("Player", 0, 1, 0);
		Play("100");
		Assert.InRange(At("Roach").z, 51, 52);
		Assert.True(Playing("Roach", "Idle"));
		// One point of damage kills the roach, which is still there after a run of 30 and gone
		// after 15 more.
		Find("Roach").SendMessage("TakeDamage", 1);
		Play("30");
		Assert.True(Exists("Roach"));
		Play("15");
		Assert.False(Exists("Roach"));
	}

	[Fact]
	public void SentryGunShootsThenTheTakenGunAimsFiresAndLetsGo()
	{
		Load("Level1");
		var sentry = Find("M249").transform.Find("50c Gun/Gun");
		Put("Player", 20, 1, 85);
		Play("5");
		Assert.True(Stats.health < 100);
		// The Gunner stands within 1 unit of the point 3 units behind the gun along its forward.
		Assert.Equal(0, Vector3.Distance(sentry.position - sentry.forward * 3, At("Gunner")), 1);
		Find("Gunner").SendMessage("TakeDamage", 25);
		Play("");
		Put("Player", 11.1f, 1, 85);
		Play("");
		Assert.True(sentry.GetComponent<M249>().playerLocked);
		Play("2 Mouse_X=1");
		Assert.True(sentry.Find("Camera").gameObject.active);
		// Assert.Equal with a precision rounds both sides, so the angle must round to 120 and the
		// distance to 2.0.
		Assert.Equal(120, Vector3.Angle(Vector3.forward, sentry.forward), 0);
		Assert.Equal(2, Vector3.Distance(sentry.position, Player.transform.position), 1);
		int shots = sentry.GetComponent<AudioSource>().plays;
		Play("Fire1");
		Assert.Equal(shots + 1, sentry.GetComponent<AudioSource>().plays);
		Play("Jump");
		Play("");
		Assert.False(sentry.GetComponent<M249>().playerLocked);
		Assert.False(sentry.Find("Camera").gameObject.active);
	}

	[Fact]
	public void Level4WavesComeUntilAllHaveFallenThenTheLevelEnds()
	{
		Load("Level4");
		Assert.Equal(4, GameObject.FindGameObjectsWithTag("EnemyPolice").Length);
		foreach (var p in GameObject.FindGameObjectsWithTag("EnemyPolice")) p.SendMessage("TakeDamage", 25);
		Play("190");
		Assert.Empty(GameObject.FindGameObjectsWithTag("EnemyPolice"));
		Assert.DoesNotContain("Level Complete", Screen);
		Play("20");
		// Zeroing spawnTimer brings the second wave at once instead of waiting for it.
		Get<Level4>("GameController").spawnTimer = 0;
		Play("");
		Assert.Equal(4, GameObject.FindGameObjectsWithTag("EnemyPolice").Length);
		foreach (var p in GameObject.FindGameObjectsWithTag("EnemyPolice")) p.SendMessage("TakeDamage", 25);
		Assert.Contains("Level Complete", Play("2"));
		Assert.Contains("[Play]", Play("210"));
	}

	[Fact]
	public void Level4RestartsWhenThePlayerIsGone()
	{
		Load("Level4");
		Play("10");
		Object.Destroy(Player);
		Play("3");
		Assert.Equal(4, GameObject.FindGameObjectsWithTag("EnemyPolice").Length);
		Assert.Equal(4, Get<Level4>("GameController").manCount);
	}

	[Fact]
	public void TransportTurnsIntoItsWreck()
	{
		Load("Level1");
		// 60 damage leaves the transport standing; 40 more, 100 in all, replaces it with the
		// wreck.
		Find("Transport").SendMessage("TakeDamage", 60);
		Play("");
		Assert.True(Exists("Transport"));
		Find("Transport").SendMessage("TakeDamage", 40);
		Play("");
		Assert.False(Exists("Transport"));
		Assert.Equal(new Vector3(-8, 1.5f, 95), At("Wreck"));
	}
}

/*
 * Checks hazards and scene upkeep by placing the player and reading health, component flags,
 * material offsets and root names after waits. Fire and gas damage are checked as ranges, while
 * DamageFractionsAddUp calls TakeDamage directly to pin exact values.
 */
using UnityEngine;
using Xunit;

// Hazards, damage, and the scene's upkeep.
public class SceneTests : Game
{
	[Fact]
	public void FireZoneHurtsEachSecondOrOnceOnEntry()
	{
		Load("Level1");
		Put("Player", 0, 1, 40);
		Play("20");
		// Continuous fire takes about 10 over the wait of 20. Stepping out first makes the next
		// entry a fresh one.
		Assert.InRange(Stats.health, 89, 91);
		Put("Player", 0, 1, 0);
		Play("");
		Get<DetractHealth>("Fire").continuous = false;
		Put("Player", 0, 1, 40);
		Play("40");
		// With continuous off, the 40 spent inside costs only about one more hit.
		Assert.InRange(Stats.health, 80, 81);
	}

	[Fact]
	public void GasGoesOnAndOffWithItsDamage()
	{
		Load("Level1");
		var gas = Find("GasVent").transform.Find("Gas").GetComponent<ParticleEmitter>();
		Put("Player", 4, 1, 46);
		Play("30");
		Assert.True(gas.emit);
		Assert.InRange(Stats.health, 84, 86);
		Play("20");
		int health = Stats.health;
		Assert.False(gas.emit);
		// When the gas stops, its DetractHealth is disabled and health holds still until the gas
		// returns.
		Assert.False(Get<DetractHealth>("GasVent").enabled);
		Play("20");
		Assert.Equal(health, Stats.health);
		Play("20");
		Assert.True(gas.emit);
		Assert.True(Stats.health < health);
	}

	[Fact]
	public void DamageFractionsAddUp()
	{
		Load("Level1");
		Stats.TakeDamage(0.4f);
		Stats.TakeDamage(0.4f);
		// The fractions add up: 0.8 leaves 100, 1.2 gives 99, and a total of 99.1 leaves 1, so
		// only whole points come off.
		Assert.Equal(100, Stats.health);
		Stats.TakeDamage(0.4f);
		Assert.Equal(99, Stats.health);
		Stats.TakeDamage(97.9f);
		Assert.Equal(1, Stats.health);
	}

	[Fact]
	public void FarThingsHideScrollSpinAndBulletsExpire()
	{
		Load("Level1");
		Play("");
		// The tree and its lamp stay hidden while the player is far away and appear once the
		// player is at z 150.
		Assert.False(Get<Renderer>("Tree").enabled);
		Assert.False(Find("Tree").transform.Find("Lamp").GetComponent<Light>().enabled);
		Put("Player", 0, 1, 150);
		Play("2");
		Assert.True(Get<Renderer>("Tree").enabled);
		Assert.True(Find("Tree").transform.Find("Lamp").GetComponent<Light>().enabled);
		var river = Get<Renderer>("River").material;
		// The main texture scrolls at 0.01 per unit of time, and the bump map scrolls the other
		// way at 0.1 / 7.
		Assert.Equal(Time.time * 0.01f, river.GetTextureOffset("_MainTex").x, 4);
		Assert.Equal(Time.time * -0.1f / 7, river.GetTextureOffset("_BumpMap").x, 4);
		Assert.Equal(4, Vector3.Angle(Vector3.forward, Find("Fan").transform.forward), 1);
		Play("100");
		Assert.False(Exists("Shell"));
	}
}

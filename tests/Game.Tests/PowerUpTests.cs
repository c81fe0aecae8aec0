/*
 * Covers power-up pickups placed on a block, the power-up manager's multipliers and boost timer,
 * and the values in Parameters. Most tests start from TestScene.Load, which resets the engine,
 * builds a GameScene and steps one frame. Pickups are taken from scene.bank when spawned and go
 * back under it when collected or reset.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine;
using Xunit;

public class PowerUpTests
{
	[Fact]
	public void SpawnPowerUpPlacesBankPickupsOnTheBlockAndResetTakesThemBack()
	{
		GameScene scene = TestScene.Load();
		scene.spawner.SpawnPowerUp(scene.block.gameObject, scene.bank);

		PowerupSpawnPoint[] points = scene.block.GetComponentsInChildren<PowerupSpawnPoint>();
		// Single makes the test fail unless each spawn point holds exactly one pickup.
		PowerupCollectable[] spawned = points.Select(p => p.GetComponentsInChildren<PowerupCollectable>().Single()).ToArray();
		for (int i = 0; i < points.Length; i++)
		{
			// Points flagged spawnEnergy must get a Battery and the others another type, and no
			// point ever gets a Magnet.
			Assert.Equal(points[i].spawnEnergy, spawned[i].PowerupType == UpgradeEnum.Battery);
			Assert.NotEqual(UpgradeEnum.Magnet, spawned[i].PowerupType);
			Assert.Equal(6f, spawned[i].transform.position.y);
			// The stub's DrawSphere draws nothing, so only the colour OnDrawGizmos leaves is
			// checked: blue for energy points, red for the rest.
			points[i].SendMessage("OnDrawGizmos");
			Assert.Equal(points[i].spawnEnergy ? Color.blue : Color.red, Gizmos.color);
		}

		PowerupSpawner.Reset(scene.block.gameObject, scene.bank);
		Assert.Empty(scene.block.GetComponentsInChildren<PowerupCollectable>());
		Assert.All(spawned, p => Assert.Same(scene.bank.transform, p.transform.parent));

		scene.spawner.SpawnPowerUp(scene.block.gameObject, scene.bank);
		// A second spawn must reuse the very pickups Reset put back in the bank; ordering by hash
		// code only lines the two sets up for comparison.
		Assert.Equal(spawned.OrderBy(p => p.GetHashCode()), scene.block.GetComponentsInChildren<PowerupCollectable>().OrderBy(p => p.GetHashCode()));
	}

	[Fact]
	public void CollectingEnergyRestoresItInThePlayersLanguageAndReturnsThePickup()
	{
		GameScene scene = TestScene.Load();
		// Language 2 selects the French message checked below.
		PlayerPrefsAdapter.Language = 2;
		scene.spawner.SpawnPowerUp(scene.block.gameObject, scene.bank);
		Engine.Step(0.02f);
		PowerupCollectable energy = scene.block.GetComponentsInChildren<PowerupCollectable>().Single(p => p.PowerupType == UpgradeEnum.Battery);
		scene.player.energy = 10f;

		energy.OnCollected();

		Assert.Equal(scene.player.maxEnergy, scene.player.energy);
		Assert.Equal("ENERGIE RESTAURÉE!", scene.infoText.text);
		Assert.False(energy.gameObject.activeSelf);
		Assert.Same(scene.bank.transform, energy.transform.parent);
		Assert.True(scene.pickupAudio.pitch > 1f);
		Material plane = scene.block.GetPlane().GetComponent<Renderer>().material;
		Assert.Equal(Color.blue, plane.color);
		// Five steps of 0.5 s, 2.5 s in all, bring the pickup sound's pitch and the plane's colour
		// back to normal.
		for (int i = 0; i < 5; i++) Engine.Step(0.5f);
		Assert.Equal(1f, scene.pickupAudio.pitch);
		Assert.Equal(new Color(0.5f, 0.5f, 0.5f), plane.color);
	}

	[Fact]
	public void CreditMultiplierRisesToSixUnlocksTheAchievementAndCountsBack()
	{
		GameScene scene = TestScene.Load();
		// The achievement is registered and the ranking signed in first, so reaching multiplier 6
		// has an achievement to unlock.
		GooglePlayManager.Instance.Achievements.Add(new GPAchievement { Id = "booster_frenzy", State = GPAchievementState.STATE_REVEALED });
		scene.ranking.p_rankingInstance.Login();
		Engine.Step(0.02f);

		// Five calls take the credit multiplier from 1 to 6, one step per call.
		for (int i = 0; i < 5; i++) PowerupManager.SetCreditMultiplier();
		Assert.Equal(6f, PowerupManager.GetCreditMultiplier());
		Assert.Equal(GPAchievementState.STATE_UNLOCKED, GooglePlayManager.Instance.GetAchievement("booster_frenzy").State);

		// The boost lasts 5 s times the Multiplier upgrade's factor: 0.1 s before that the value
		// is still 6, and 0.1 s after it is back to 1.
		float boostTime = 5f * PowerupManager.GetMultiplier(UpgradeEnum.Multiplier);
		Engine.Step(boostTime - 0.1f);
		Assert.Equal(6f, PowerupManager.GetCreditMultiplier());
		Engine.Step(0.2f);
		Assert.Equal(1f, PowerupManager.GetCreditMultiplier());

		PowerupManager.SetCreditMultiplier();
		// ResetAll ends a running boost at once, without waiting for its timer.
		PowerupManager.ResetAll();
		Assert.Equal(1f, PowerupManager.GetCreditMultiplier());
	}

	[Fact]
	public void UpgradeLevelSetsTheMultiplierAndThePickupAmount()
	{
		TestScene.Load();
		// Battery is at level 10 of 20, between the definition's 1 and 2; its pickup changes its amount of 2.
		Assert.Equal(1.5f, PowerupManager.GetMultiplier(UpgradeEnum.Battery));
		// 3 is the pickup's base amount of 2 scaled by that 1.5.
		Assert.Equal(3f, PowerupManager.GetPickUpList().Single(p => p.Type == UpgradeEnum.Battery).AmountPerSection);
	}

	[Fact]
	public void ParametersComeFromTheDefaultContainer()
	{
		Engine.Reset();
		JsonElement container = JsonDocument.Parse(File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "DefaultContainer.json"))).RootElement;
		foreach (PropertyInfo parameter in typeof(Parameters).GetProperties())
		{
			// Two properties are stored under other key names; every other property must have a
			// key with its own name.
			string key = parameter.Name == "crossPlatformAdsProbability" ? "CrossPlatformAds"
				: parameter.Name == "interactiveAdCountries" ? "InteractiveAdCountries" : parameter.Name;
			JsonElement value = container.GetProperty(key);
			// Strings are compared as strings and every other value as a float, so each Parameters
			// property must hold a string or a float.
			Assert.Equal(value.ValueKind == JsonValueKind.String ? (object)value.GetString() : value.GetSingle(), parameter.GetValue(null));
		}
	}
}

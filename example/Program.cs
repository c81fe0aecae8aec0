/*
 * Program.Main builds a fresh scene, advances the engine's clock, then drives the spawner, a
 * pickup, the ads button, the ranking backend and the store in turn, printing each result to the
 * console.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Does the engine's part: loads the game's scene, runs it, and makes the calls that the rest of the
/// game would make, printing what came back.
/// </summary>
public static class Program
{
	public static void Main()
	{
		Engine.Reset();
		var scene = new GameScene();
		Engine.Run(5f);
		Console.WriteLine("> Button ad shown: " + scene.buttonAds.gameObject.activeSelf + ", icon " + scene.buttonIcon.material.GetTexture("_ImageTex").width + " px");

		scene.spawner.SpawnPowerUp(scene.block.gameObject, scene.bank);
		Engine.Step(0.02f);
		PowerupCollectable[] pickups = scene.block.GetComponentsInChildren<PowerupCollectable>();
		foreach (PowerupCollectable pickup in pickups)
			Console.WriteLine("> Spawned " + pickup.PowerupType + " pickup at " + pickup.transform.position);

		// Energy is set to a known value first, so the printed energy shows what collecting the
		// battery changed.
		scene.player.energy = 10f;
		// First throws if no spawned pickup is a Battery.
		pickups.First(p => p.PowerupType == UpgradeEnum.Battery).OnCollected();
		Console.WriteLine("> Energy " + scene.player.energy + ", info text: " + scene.infoText.text);

		scene.buttonAds.OnButtonAdsClick();

		IRanking ranking = scene.ranking.p_rankingInstance;
		ranking.Login();
		// Engine time passes between login, the score report and the read, so each call's work can
		// run before the next.
		Engine.Run(0.1f);
		ranking.ReportScore(RCLeaderboard.leaderboard_high_score, 1200);
		Engine.Run(3f);
		RankingData rank = ranking.GetRankingData(RCLeaderboard.leaderboard_high_score).Value;
		Console.WriteLine("> Best score " + rank.m_score + ", rank " + rank.m_rank);

		scene.store.Purchase("coins_pack");
		Console.WriteLine("> Products bought: " + scene.store.m_purchasedProducts.Count);
	}
}

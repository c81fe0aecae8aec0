using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class TestScene
{
	public static GameScene Load()
	{
		Engine.Reset();
		var scene = new GameScene();
		Engine.Step(0.02f);
		return scene;
	}

	// The next start of the game: a new scene, with the player prefs and files the last one left.
	public static GameScene Relaunch(GameScene scene)
	{
		UnityEngine.Object.Destroy(scene.root);
		return new GameScene();
	}

	public static StringWriter CaptureLog()
	{
		var log = new StringWriter();
		Console.SetOut(log);
		return log;
	}
}

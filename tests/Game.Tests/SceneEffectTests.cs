/*
 * Tests scene effects one component at a time: the sky colour fade, repositioning by screen shape,
 * the falling pillar, the block's measurements, the debug switches and the 3D-touch debug panel.
 * AssertPose compares position and rotation within 1e-4, because poses built from angle-axis turns
 * do not match exactly.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SceneEffectTests
{
	static void AssertPose(Vector3 position, Quaternion rotation, Transform actual)
	{
		Assert.Equal(new[] { position.x, position.y, position.z, rotation.x, rotation.y, rotation.z, rotation.w },
			new[] { actual.position.x, actual.position.y, actual.position.z, actual.rotation.x, actual.rotation.y, actual.rotation.z, actual.rotation.w },
			(a, b) => Math.Abs(a - b) < 1e-4f);
	}

	[Fact]
	public void SkyColourFadesCameraAndFogTogetherToTheTarget()
	{
		GameScene scene = TestScene.Load();
		Camera camera = scene.colorManager.camera;
		scene.colorManager.changeSkyboxColor(Color.blue);
		Engine.Step(0.02f);
		// After one frame the fade has started but not reached blue.
		Assert.True(camera.backgroundColor.b > 0f && camera.backgroundColor.b < 1f);
		for (int frame = 0; frame < 100; frame++)
		{
			Engine.Step(0.02f);
			// The fog colour must equal the camera background in every frame of the fade, not only
			// at its end.
			Assert.Equal(camera.backgroundColor, RenderSettings.fogColor);
		}
		Assert.Equal(Color.blue, camera.backgroundColor);
	}

	/// <summary>
	/// Start (10, 20), OX 50 and OY 100; width over height is 0.5625, 0.75 and 0.65625, giving the
	/// start, the offset, and the point halfway between, since 0.65625 lies halfway between the
	/// other two ratios.
	/// </summary>
	[Theory]
	[InlineData(1080, 1920, 10f, 20f)]
	[InlineData(768, 1024, 50f, 100f)]
	[InlineData(672, 1024, 30f, 60f)]
	public void ChangePositionMovesTheTargetByTheScreenShape(int width, int height, float x, float y)
	{
		Engine.Reset();
		Screen.SetResolution(width, height, true);
		RectTransform target = new GameObject("Target").AddComponent<RectTransform>();
		target.localPosition = new Vector3(10f, 20f, 0f);
		ChangePosition mover = new GameObject("Mover").AddComponent<ChangePosition>();
		// target, OX and OY are set on the component before its first frame runs.
		Engine.SetField(mover, "target", target);
		Engine.SetField(mover, "OX", 50f);
		Engine.SetField(mover, "OY", 100f);
		Engine.Step(0.02f);
		Assert.Equal(x, target.localPosition.x, 3);
		Assert.Equal(y, target.localPosition.y, 3);
	}

	[Fact]
	public void FallingPillarTipsAboutItsEdgeAsThePlayerNearsAndStandsUpWhenDisabled()
	{
		GameScene scene = TestScene.Load();
		FallingPillar pillar = scene.pillar;
		Vector3 start = pillar.transform.position;
		// The column's bounds run from (-1, 0, 34) to (1, 10, 36).
		var cases = new[] {
			(Directions.left, new Vector3(0f, 0f, 1f), new Vector3(-1f, 0f, 34f)),
			(Directions.right, new Vector3(0f, 0f, -1f), new Vector3(1f, 0f, 34f)),
			(Directions.forward, new Vector3(1f, 0f, 0f), new Vector3(0f, 0f, 36f)),
			(Directions.back, new Vector3(-1f, 0f, 0f), new Vector3(0f, 0f, 34f)) };
		// Each direction tips the column about its bottom edge on that side, using the axis that
		// runs along that edge.
		foreach ((Directions direction, Vector3 axis, Vector3 pivot) in cases)
		{
			// Disabling the pillar must stand it back at its start pose before the next direction
			// is set.
			pillar.gameObject.SetActive(false);
			AssertPose(start, Quaternion.identity, pillar.transform);
			pillar.Direction = direction;
			pillar.gameObject.SetActive(true);

			scene.player.transform.position = new Vector3(0f, 0f, start.z - 4f);
			Engine.Step(0.02f);
			// With the player 4 units before the column, one frame turns it 60% of DegreesToRotate
			// about the pivot.
			Quaternion turn = Quaternion.AngleAxis(0.6f * pillar.DegreesToRotate, axis);
			AssertPose(pivot + turn * (start - pivot), turn, pillar.transform);

			// Moving the player past the column leaves the pose where it was.
			scene.player.transform.position = new Vector3(0f, 0f, start.z + 1f);
			Engine.Step(0.02f);
			AssertPose(pivot + turn * (start - pivot), turn, pillar.transform);
		}
	}

	[Fact]
	public void BlockIsMeasuredBetweenItsMarkersAndHoldsItsPlane()
	{
		GameScene scene = TestScene.Load();
		Assert.Equal(40f, scene.block.GetLength());
		Assert.Equal(10f, scene.block.GetWidth());
		Assert.Same(scene.block.transform, scene.block.GetPlane().transform.parent);
		Assert.Equal("Plane", scene.block.GetPlane().name);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void DebugModeSetsTheShowAlwaysSwitchesOnlyInDebugBuilds(bool debugBuild)
	{
		Engine.Reset();
		// The stub's flag can be set, so each case chooses its build type.
		Debug.isDebugBuild = debugBuild;
		AdAdapter ads = new GameObject("Ads").AddComponent<AdAdapter>();
		RateMeLikeMe rateMe = new GameObject("RateMe").AddComponent<RateMeLikeMe>();
		DebugMode debug = new GameObject("Debug").AddComponent<DebugMode>();
		debug.m_alwaysShowFullAds = true;
		debug.m_alwaysShowRateLike = true;
		debug.m_adManagerReference = ads;
		debug.m_rateMeReference = rateMe;
		Engine.Step(0.02f);
		Assert.Equal(debugBuild, ads.m_showAlways);
		Assert.Equal(debugBuild, rateMe.m_showAlways);
		// In a release build no DebugMode is left after its first frame.
		Assert.Equal(debugBuild, UnityEngine.Object.FindObjectOfType<DebugMode>() != null);
	}

	[Fact]
	public void Debug3DTouchPanelEditsThePressureBoost()
	{
		Engine.Reset();
		PlayerControl player = new GameObject("Player").AddComponent<PlayerControl>();
		var panel = new GameObject("Panel");
		Text text = panel.AddComponent<Text>();
		text.text = "3";
		panel.AddComponent<DEBUG_3DTOUCH>().tex = text;
		// The panel's text, 3, is read on the first frame as the starting boost.
		Engine.Step(0.02f);
		Assert.Equal(3f, player.pressureBoost);

		DEBUG_3DTOUCH touch = panel.GetComponent<DEBUG_3DTOUCH>();
		touch.Add();
		touch.Add();
		touch.Sub();
		// Two Adds and a Sub take 3 to 4, so each one changes the boost by 1 and writes the new
		// value back to the text.
		Assert.Equal(4f, player.pressureBoost);
		Assert.Equal("4", text.text);
	}
}

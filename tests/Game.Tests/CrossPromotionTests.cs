/*
 * Exercises the cross-promotion flow from start to finish: a GameScene's PlayFab manager fetches
 * ad images into the persistent folder and JSON into player prefs, and the button and full-screen
 * ad views show them. TestScene.Relaunch builds a new scene over the prefs and files the last one
 * left, so a relaunch checks that saved content is reused without a new request and refetched when
 * it is incomplete. Every test begins with Engine.Reset and moves time only with Engine.Run or
 * Engine.Step. The last test checks HttpRequest alone against a local HTTP server.
 */
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using PlayFab;
using UnityEngine;
using Xunit;

public class CrossPromotionTests
{
	/// <summary>
	/// An icon and a full-screen picture for each of two games; Files[0] is the one the later tests
	/// delete.
	/// </summary>
	static readonly string[] Files = { "GameA-Icon.png", "GameA-FullScreen.png", "GameB-Icon.png", "GameB-FullScreen.png" };

	[Fact]
	public void PlayFabManagerDownloadsTheContentOnceAndShowsTheButtonAd()
	{
		Engine.Reset();
		var scene = new GameScene();
		Engine.Run(3.5f);

		foreach (string file in Files)
			Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, file)), file);
		Assert.Contains("ads/GameB-FullScreen.png", PlayerPrefsAdapter.PlayFabJosnString);
		Assert.Contains("com.example.gamea", PlayerPrefsAdapter.GamesInfoJSON);
		Assert.True(scene.buttonAds.gameObject.activeSelf);
		Assert.Equal(64, scene.buttonIcon.material.GetTexture("_ImageTex").width);
		// p_fileData still holds the last download here, and after the relaunch it stays null, so
		// the second start made no request.
		Assert.NotNull(scene.playFab.GetComponent<HttpRequest>().p_fileData);

		scene = TestScene.Relaunch(scene);
		Engine.Run(3.5f);
		Assert.Null(scene.playFab.GetComponent<HttpRequest>().p_fileData);
	}

	[Fact]
	public void SavedContentShowsAdsThatOpenTheStoreAndSignInAgainOnClose()
	{
		Engine.Reset();
		GameScene scene = new GameScene();
		Engine.Run(3.5f);
		scene = TestScene.Relaunch(scene);
		// Console output is captured from here on, because the stub's OpenURL only logs the URL,
		// and the log is how store pages are checked.
		StringWriter log = TestScene.CaptureLog();

		Assert.Equal(scene.ads.ButtonAdsGameName, scene.ads.FullScreenAdsGameName);
		scene.buttonAds.OnButtonAdsClick();
		Assert.Contains("OpenURL: market://details?id=com.example.game", log.ToString());
		Assert.Contains("OpenURL: market://details?id=" + scene.ads.GetButtonGameId(), log.ToString());

		Assert.True(scene.fullScreenAds.gameObject.activeSelf);
		Rect crop = scene.fullScreenImage.sprite.rect;
		// The full-screen sprite keeps the full 540 width and a centred 74.6% of the 960 height:
		// 960 × 0.746 = 716.16 high, starting at y = (960 - 716.16) / 2 = 121.92.
		Assert.Equal(new[] { 0f, (960f - 960f * 0.746f) / 2f, 540f, 960f * 0.746f }, new[] { crop.x, crop.y, crop.width, crop.height });
		scene.fullScreenAds.StartGameOrStore();
		Assert.EndsWith("OpenURL: market://details?id=" + scene.ads.GetFullScreenGameId(), log.ToString().Trim());

		scene.fullScreenAds.OnCloseAdsClick();
		Assert.False(scene.fullScreenAds.gameObject.activeSelf);
		// Closing the ad starts signing in again, but not at once: after 0.12 s the ranking is
		// still signed out, and it is signed in only after a further 0.12 s.
		Engine.Step(0.1f);
		Engine.Step(0.02f);
		Assert.False(scene.ranking.p_rankingInstance.p_IsAuthenticated);
		Engine.Step(0.1f);
		Engine.Step(0.02f);
		Assert.True(scene.ranking.p_rankingInstance.p_IsAuthenticated);

		// With one saved image gone, the relaunch clears both JSON strings and the next run
		// downloads the file again.
		File.Delete(Path.Combine(Application.persistentDataPath, Files[0]));
		scene = TestScene.Relaunch(scene);
		Assert.Equal("", PlayerPrefsAdapter.PlayFabJosnString);
		Assert.Equal("", PlayerPrefsAdapter.GamesInfoJSON);
		Engine.Run(3.5f);
		Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, Files[0])));
		Assert.True(scene.buttonAds.gameObject.activeSelf);
	}

	[Fact]
	public void PlayFabManagerDownloadsTheOtherFilesWhenOneCannotBeHad()
	{
		Engine.Reset();
		new GameScene();
		// The title folder is copied into the persistent folder and TitleFolder pointed at the
		// copy, so one ad image can be deleted without touching the shared test data.
		string title = Path.Combine(Application.persistentDataPath, "title");
		foreach (string file in Directory.GetFiles(PlayFabSettings.TitleFolder, "*", SearchOption.AllDirectories))
		{
			string copy = Path.Combine(title, Path.GetRelativePath(PlayFabSettings.TitleFolder, file));
			Directory.CreateDirectory(Path.GetDirectoryName(copy));
			File.Copy(file, copy);
		}
		PlayFabSettings.TitleFolder = title;
		// Steps of 20 ms, at most 200 of them (4 s), until the content JSON arrives; the image is
		// deleted only after that, so the manager knows of it but cannot fetch it.
		for (int i = 0; i < 200 && PlayerPrefsAdapter.PlayFabJosnString == ""; i++) Engine.Step(0.02f);
		File.Delete(Path.Combine(title, "content", "ads", Files[0]));
		Engine.Run(0.5f);

		Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, Files[0])));
		foreach (string file in Files.Skip(1))
			Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, file)), file);
	}

	[Fact]
	public void HttpRequestReportsDataErrorsEmptyResponsesAndTimeoutsOnce()
	{
		Engine.Reset();
		// Binding port 0 lets the OS choose a free port, which is then released so HttpListener
		// can listen on the same number.
		var port = new TcpListener(IPAddress.Loopback, 0);
		port.Start();
		string url = "http://127.0.0.1:" + ((IPEndPoint)port.LocalEndpoint).Port + "/";
		port.Stop();
		using var server = new HttpListener();
		server.Prefixes.Add(url);
		server.Start();
		Task.Run(() => {
			while (server.IsListening)
			{
				HttpListenerContext context = server.GetContext();
				string path = context.Request.Url.AbsolutePath;
				// /slow is never answered, so that request can only end by its own timeout.
				if (path == "/slow") continue;
				// /missing answers 404, /data sends three bytes, and any other path, such as
				// /empty, gets 200 with no body.
				context.Response.StatusCode = path == "/missing" ? 404 : 200;
				if (path == "/data") context.Response.OutputStream.Write(new byte[] { 1, 2, 3 });
				context.Response.Close();
			}
		});
		HttpRequest request = new GameObject("Request").AddComponent<HttpRequest>();
		int finished = 0;
		request.OnRequestFinished += () => finished++;
		Engine.Step(0.02f);

		void Send(string path, float timeout)
		{
			int before = finished;
			request.SendRequest(url + path, timeout);
			// Up to 50 runs of 0.1 s, 5 s in all, waiting for OnRequestFinished to fire once more.
			for (int i = 0; i < 50 && finished == before; i++) Engine.Run(0.1f);
		}

		Send("data", 5f);
		Assert.Equal(HttpRequest.RequestError.NONE, request.p_error);
		Assert.Equal(new byte[] { 1, 2, 3 }, request.p_fileData);
		Send("missing", 5f);
		Assert.Equal(HttpRequest.RequestError.OTHER, request.p_error);
		Assert.StartsWith("404", request.p_errorMessage);
		Send("empty", 5f);
		Assert.Equal(HttpRequest.RequestError.EMPTY_RESPONSE, request.p_error);
		Send("slow", 0.5f);
		Assert.Equal(HttpRequest.RequestError.TIMEOUT, request.p_error);
		// Half a second after the timeout, finished must still be 4, one for each request, so the
		// timed-out request does not report a second time.
		Engine.Run(0.5f);
		Assert.Equal(4, finished);
	}
}

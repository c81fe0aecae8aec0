/*
 * Shows a full-screen cross-promotion image for the game CustomAdsManager picked, cropped
 * vertically to the screen's aspect. Clicking launches that game through Android's package manager
 * or, if that throws, opens its store page; closing hides the panel and may retry the ranking
 * login.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System.IO;

public class FullScreenCustomAdsManager : MonoBehaviour {

	[SerializeField] private CustomAdsManager customAdsManager;
	[SerializeField] private Image adsImage;

	// Use this for initialization
	void Start () {
	}
		
	void Awake(){
	}

	public void LoadFullScreenAds(){
		if (customAdsManager.CanShowAds ()) {
			SetImage ();
		} else {
			// Unlike a failed image load, which only deactivates the object, this removes it at
			// once.
			DestroyImmediate (gameObject);
		}
	}

	//Set ads image
	private void SetImage(){
		try{
			string path = Application.persistentDataPath + customAdsManager.contentList.Find (item => 
				item.Key.Contains(customAdsManager.FullScreenAdsGameName) && item.Key.Contains("FullScreen")).Key.Substring (customAdsManager.contentList.Find (item => 
					item.Key.Contains(customAdsManager.FullScreenAdsGameName)).Key.IndexOf('/'));
			var tex = new Texture2D (4, 4);
			tex.LoadImage(File.ReadAllBytes(path));

			float cutWidth = tex.width;
			// Keeps 74.6% to 100% of the height, centred, e.g. a 1080x1920 screen (factor 0) on a
			// 1000-pixel-high texture keeps 746 rows starting at y 127.
			float cutHeight = tex.height * Mathf.Lerp(0.746f, 1f, RatioFactor());
			float newY = (tex.height - cutHeight) / 2;

			Rect cutRect = new Rect(0.0f, newY, cutWidth, cutHeight);
			var sprite = Sprite.Create(tex, cutRect, new Vector2(0,0));
			adsImage.sprite = sprite;

			gameObject.GetComponent<CanvasGroup> ().alpha = 1;
			gameObject.SetActive (true);
		} 
		catch (System.Exception){ 
			gameObject.SetActive (false);
		}
	}

	public float RatioFactor(){
		float value = 0f;
		float MinAspect = 0.5625f;
		float MaxAspect = 0.75f;
		if (IsPortrait ()) {
			value = Screen.width / (float)Screen.height;
		} else {
			value = Screen.height / (float)Screen.width;
		}
		//Compering
		float MaxRestrict = MaxAspect - MinAspect;
		float Restrict = value - MinAspect;
		// Linear in the short-to-long side ratio: 0.5625 gives 0, 0.75 gives 1 and a square screen
		// about 2.33; the Lerp above clamps anything outside 0..1.
		return Restrict / MaxRestrict;
	}

	private bool IsPortrait(){
		// A square screen counts as landscape.
		if (Screen.height > Screen.width) {
			return true;
		} else {
			return false;
		}
	}

	//On ads click -> open app or store
	public void StartGameOrStore(){
		AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject pm = currentActivity.Call<AndroidJavaObject>("getPackageManager");
		AndroidJavaObject launchIntent = null;
		try {
			GoogleAnalyticsV3.instance.LogEvent("CrossPlatformAds", "FullScreenAdsClicked", customAdsManager.FullScreenAdsGameName + "-OpenGame", 1);
			// The game id is used as the Android package name; any exception here falls through to
			// the store URL.
			launchIntent = pm.Call<AndroidJavaObject>("getLaunchIntentForPackage", customAdsManager.GetFullScreenGameId());
			currentActivity.Call("startActivity",launchIntent);
		} 
		catch (System.Exception) {
			GoogleAnalyticsV3.instance.LogEvent("CrossPlatformAds", "FullScreenAdsClicked", customAdsManager.FullScreenAdsGameName + "-OpenStore", 1);
			Application.OpenURL("market://details?id=" + customAdsManager.GetFullScreenGameId());
		}
	}

	public void OnCloseAdsClick(){
		GoogleAnalyticsV3.instance.LogEvent("CrossPlatformAds", "FullScreenAdsClosed", customAdsManager.FullScreenAdsGameName + "-Closed", 1);
		gameObject.SetActive (false);
		if (!RankingCloudAdapter.Instance.p_rankingInstance.p_IsAuthenticated) {
			// Invoke finds the method by its name, so renaming ReconnectGameCenter means changing
			// this string too.
			Invoke ("ReconnectGameCenter", 0.2f);
		}
	}

	private void ReconnectGameCenter(){
		RankingCloudAdapter.Instance.p_rankingInstance.Login ();
	}
}

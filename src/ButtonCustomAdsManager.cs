/*
 * Shows the cross-promotion button for the game CustomAdsManager picked: LoadButtonAds hides it
 * unless ads can show, SetIcon loads the icon file from persistent storage into the image's
 * material, and a click opens that game's store page.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.Linq;

public class ButtonCustomAdsManager : MonoBehaviour {

	[SerializeField] private CustomAdsManager customAdsManager;
	[SerializeField] private Image icon;

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void Awake(){
	}
		
	public void LoadButtonAds(){
		if (customAdsManager.CanShowAds ()) {
			SetIcon ();
		} else {
			gameObject.SetActive (false);
		}
	}

	private void SetIcon(){
		try{
			// The disk path is persistentDataPath plus the Icon key from a '/' onward (the index
			// comes from the first key naming the game), e.g. 'ads/X_Icon.png' gives
			// persistentDataPath + '/X_Icon.png'; a missing key or file throws, and the catch
			// hides the button.
			string path = Application.persistentDataPath + customAdsManager.contentList.Find (item => 
				item.Key.Contains(customAdsManager.ButtonAdsGameName) && item.Key.Contains("Icon")).Key.Substring (customAdsManager.contentList.Find (item => 
					item.Key.Contains(customAdsManager.ButtonAdsGameName)).Key.IndexOf('/'));

			var tex = new Texture2D (4, 4);
			tex.LoadImage(File.ReadAllBytes(path));
			icon.material.SetTexture ("_ImageTex", tex);

			gameObject.GetComponent<CanvasGroup> ().alpha = 1;
			gameObject.SetActive (true);
		} 
		catch (System.Exception){ 
			gameObject.SetActive (false);
		}
	}

	public void OnButtonAdsClick(){
		Application.OpenURL ("market://details?id=" + customAdsManager.GetButtonGameId ());
		GoogleAnalyticsV3.instance.LogEvent("CrossPlatformAds", "ButtonAdsClicked", customAdsManager.ButtonAdsGameName, 1);
	}




}

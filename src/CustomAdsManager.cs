using UnityEngine;
using System.Collections.Generic;
using PlayFab.AdminModels;
using PlayFab;
using SimpleJSON;
using System.Linq;
using System.IO;

public class CustomAdsManager : MonoBehaviour {

	[SerializeField] private ButtonCustomAdsManager buttonCustomAdsManager;
	[SerializeField] private FullScreenCustomAdsManager fullScreenCustomAdsManager;

	public List<ContentInfo> contentList;
	public List<GamesInfo> gamesInfo;

	[HideInInspector] public string FullScreenAdsGameName;
	[HideInInspector] public string ButtonAdsGameName;

	private bool gameIsSelected; 
	[SerializeField] private PadController padController;

	void Awake(){
		TVAppController.DeviceTypeChecked += StartLoadAds;
		SA_Singleton<TVAppController>.Instance.CheckForATVDevice ();
	}

	private void StartLoadAds()
	{
		#if UNITY_IOS
		if(!SA_Singleton<TVAppController>.Instance.IsRuningOnTVDevice)
		{
		#endif
			LoadAds ();
		#if UNITY_IOS
		}
		#endif
		
		TVAppController.DeviceTypeChecked -= StartLoadAds;
	}

	private void LoadAds(){
		LoadContentJSON ();
		LoadGamesInfo ();
		IsDownloadAllContent ();
		if (contentList != null && gamesInfo != null) {
			SelectGamesToAds ();
			buttonCustomAdsManager.LoadButtonAds ();
			fullScreenCustomAdsManager.LoadFullScreenAds ();
		} else {
			gameIsSelected = false;
		}
	}

	//Load ads image after download them on disc
	public void LoadButtonAdsAfterDownload(){
		LoadContentJSON ();
		LoadGamesInfo ();
		SelectGamesToAds ();
		buttonCustomAdsManager.LoadButtonAds ();
	}
	/* ---------------------------------------------------------------------------- */
	private void LoadContentJSON()
	{
		//Read PlayFabJSON string and covert that into list of image
		string contentString = PlayerPrefsAdapter.PlayFabJosnString;
		if (contentString != string.Empty) {
			contentList = PlayFab.SimpleJson.DeserializeObject<GetContentListResult> (PlayerPrefsAdapter.PlayFabJosnString).Contents;
		}
	}
		

	private void LoadGamesInfo(){
		//Read GamesInfoJSON string and covert that into list of games
		string gamesInfoString = PlayerPrefsAdapter.GamesInfoJSON;
		if (gamesInfoString != string.Empty) {
			JSONArray gamesInfoJSON = JSONNode.Parse (PlayerPrefsAdapter.GamesInfoJSON) as JSONArray;
			gamesInfo = new List<GamesInfo> ();
			for (int i = 0; i < gamesInfoJSON.Count; i++) {
				gamesInfo.Add (new GamesInfo (gamesInfoJSON [i] ["GameName"].Value,
					gamesInfoJSON [i] ["GameID"].Value,
					gamesInfoJSON [i] ["Probability"].AsFloat));
			}
		}
	}

	public bool CanShowAds(){
		if (contentList != null && gamesInfo != null && gameIsSelected && IsDownloadAllContent()) {
			return true;
		} else {
			return false;
		}
	}

	// Check if content on disc is missing
	private bool IsDownloadAllContent(){
		if (contentList != null) {
			foreach (var content in contentList) {
				var path = Application.persistentDataPath + content.Key.Substring (content.Key.IndexOf ('/'));
				if (!File.Exists (path)) {
					ClearAll ();
					return false;
				}
			}
			return true;
		} else {
			return false;
		}
	}
		
	//Clear all to start new controll on PlayFab and GamesInfo
	private void ClearAll(){
		PlayerPrefsAdapter.PlayFabJosnString = string.Empty;
		PlayerPrefsAdapter.GamesInfoJSON = string.Empty;
		PlayerPrefsAdapter.PlayFabContentVersion = string.Empty;
		contentList = null;
		gamesInfo = null;
	}

	//Controll probability of popping up games ads
	private void SelectGamesToAds(){
		float probably = Random.Range (0f, 1f);
		if (probably <= Parameters.crossPlatformAdsProbability) {
			string game = RandomGame ();
			ButtonAdsGameName = game;
			FullScreenAdsGameName = game;
		} else {
			ButtonAdsGameName = RandomGame ();
			FullScreenAdsGameName = RandomGame ();
		}
		gameIsSelected = true;
	}

	//Random game for show
	private string RandomGame(){
		float weight = UnityEngine.Random.value;
		float weightSum = 0f;

		foreach (var game in gamesInfo.OrderBy(x => x.Probability)) {
			weightSum += game.Probability;
			if (weightSum >= weight)
				return game.GameName;
		}
		return gamesInfo.ElementAt (0).GameName;
	}

	public string GetButtonGameId(){
		return gamesInfo.Find (x => x.GameName == ButtonAdsGameName).GameID;
	}

	public string GetFullScreenGameId(){
		return gamesInfo.Find (x => x.GameName == FullScreenAdsGameName).GameID;
	}
}
